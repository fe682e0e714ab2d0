// Stands in for Rg.Plugins.Popup's navigation: a real stack of popups shown over the application's pages.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }

        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);

        Task PopAllAsync(bool animate = true);

        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation : IPopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack
        {
            get { lock (stack) return stack.ToList(); }
        }

        /// <summary>Puts the page on top, under the application (so its resources and alerts reach it), and shows it.</summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            lock (stack) stack.Add(page);
            page.Parent = Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        /// <summary>Closes the top popup; with none open there is nothing to close.</summary>
        public Task PopAsync(bool animate = true)
        {
            PopupPage top;
            lock (stack) top = stack.LastOrDefault();
            return top == null ? Task.CompletedTask : RemovePageAsync(top, animate);
        }

        public async Task PopAllAsync(bool animate = true)
        {
            foreach (var page in PopupStack.Reverse())
                await RemovePageAsync(page, animate);
        }

        public Task RemovePageAsync(PopupPage page, bool animate = true)
        {
            bool removed;
            lock (stack) removed = stack.Remove(page);
            if (removed)
                page.SendDisappearing();
            return Task.CompletedTask;
        }
    }
}
