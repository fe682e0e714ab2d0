// Stand-in for Prism's page navigation service (Prism.Navigation), written from the app's calls. Each page has its
// own service, bound to it (the application's service is bound to none and starts from the main page). A route is
// a list of registered page names separated by '/', each optionally followed by "?key=value&..." parameters:
// a leading '/' replaces the main page (the pages replaced are destroyed); a page after a NavigationPage is pushed
// into it; otherwise a page is pushed modally when asked, or when the current page is in no NavigationPage, else
// pushed onto the current NavigationPage. Pages are built with their parameterless constructor (the container
// would pick NavigationPage(Page) and give it a blank root). Each new page gets its view model (ViewModelLocator), then the page left
// gets OnNavigatedFrom and the new one OnNavigatedTo. GoBackAsync pops the page (modally or from its
// NavigationPage), calls OnNavigatedTo with NavigationMode.Back on the page now on top and destroys the popped one.
// Errors end in the result's Exception.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public interface INavigationResult
    {
        bool Success { get; }

        Exception Exception { get; }
    }

    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);

        Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true);
    }

    internal class NavigationResult : INavigationResult
    {
        public bool Success { get; set; }

        public Exception Exception { get; set; }
    }

    internal class PageNavigationService : INavigationService
    {
        internal static readonly Dictionary<string, Type> Pages = new Dictionary<string, Type>();

        // Pages this service pops itself; the device-back handling leaves them alone.
        static readonly HashSet<Page> Popping = new HashSet<Page>();

        internal Page Page { get; set; }

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            try
            {
                var current = name.StartsWith("/") ? null : Page ?? Application.Current.MainPage;
                foreach (var segment in name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
                    current = await PushAsync(current, segment, parameters, useModalNavigation, animated);
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Exception = ex };
            }
        }

        public async Task<INavigationResult> GoBackAsync(INavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true)
        {
            try
            {
                var page = Page ?? Top();
                var navigationPage = page.Parent as NavigationPage;
                var modalStack = Application.Current.MainPage.Navigation.ModalStack;
                var modal = useModalNavigation ?? (navigationPage == null || navigationPage.RootPage == page);
                var popped = modal ? modalStack[modalStack.Count - 1] : page;
                Popping.Add(popped);
                if (modal) await Application.Current.MainPage.Navigation.PopModalAsync(animated);
                else await navigationPage.PopAsync(animated);
                Popped(popped, With(parameters, "", NavigationMode.Back));
                return new NavigationResult { Success = true };
            }
            catch (Exception ex)
            {
                return new NavigationResult { Exception = ex };
            }
        }

        internal static void OnDeviceBack(Page popped)
        {
            if (!Popping.Remove(popped)) Popped(popped, new NavigationParameters { Mode = NavigationMode.Back });
        }

        static async Task<Page> PushAsync(Page current, string segment, INavigationParameters given, bool? useModalNavigation, bool animated)
        {
            var query = segment.IndexOf('?');
            var parameters = With(given, query < 0 ? "" : segment.Substring(query + 1), NavigationMode.New);
            var page = CreatePage(query < 0 ? segment : segment.Substring(0, query));
            var left = Top();
            var navigationPage = current as NavigationPage ?? current?.Parent as NavigationPage;
            if (current == null)
            {
                var application = Application.Current;
                var replaced = new List<Page>();
                if (application.MainPage != null)
                {
                    replaced.Add(application.MainPage);
                    replaced.AddRange(application.MainPage.Navigation.ModalStack);
                    foreach (var modal in replaced.Skip(1).Reverse())
                    {
                        Popping.Add(modal);
                        await application.MainPage.Navigation.PopModalAsync(false);
                    }
                }
                application.MainPage = page;
                Arrived(left, page, parameters);
                foreach (var old in replaced) Destroy(old);
                return page;
            }
            if (current is NavigationPage && !(page is NavigationPage))
                await navigationPage.PushAsync(page, animated);
            else if (navigationPage == null || page is NavigationPage || useModalNavigation == true)
                await current.Navigation.PushModalAsync(page, animated);
            else
                await navigationPage.PushAsync(page, animated);
            Arrived(left, page, parameters);
            return page;
        }

        static Page CreatePage(string name)
        {
            var page = (Page)Activator.CreateInstance(Pages[name]);
            if (ViewModelLocator.GetAutowireViewModel(page) == null) ViewModelLocator.SetAutowireViewModel(page, true);
            if (page is NavigationPage navigationPage) navigationPage.Popped += (sender, e) => OnDeviceBack(e.Page);
            return page;
        }

        static NavigationParameters With(INavigationParameters given, string query, NavigationMode mode)
        {
            var parameters = new NavigationParameters(query) { Mode = mode };
            if (given != null)
                foreach (var entry in given) parameters.Add(entry.Key, entry.Value);
            return parameters;
        }

        static void Arrived(Page left, Page page, INavigationParameters parameters)
        {
            foreach (var aware in Aware(left)) aware.OnNavigatedFrom(parameters);
            foreach (var aware in Aware(Shown(page))) aware.OnNavigatedTo(parameters);
        }

        static void Popped(Page popped, INavigationParameters parameters)
        {
            foreach (var aware in Aware(Shown(popped))) aware.OnNavigatedFrom(parameters);
            foreach (var aware in Aware(Top())) aware.OnNavigatedTo(parameters);
            Destroy(popped);
        }

        static IEnumerable<INavigationAware> Aware(Page page)
            => new[] { page, page?.BindingContext }.OfType<INavigationAware>();

        static void Destroy(Page page)
        {
            if (page is NavigationPage)
                foreach (var child in page.Navigation.NavigationStack.Reverse()) Destroy(child);
            (page as IDestructible)?.Destroy();
            (page.BindingContext as IDestructible)?.Destroy();
        }

        // The page on top: the last modal page, else the main page; inside a NavigationPage, its current page.
        internal static Page Top()
        {
            var main = Application.Current.MainPage;
            var modalStack = main?.Navigation.ModalStack;
            return Shown(modalStack?.Count > 0 ? modalStack[modalStack.Count - 1] : main);
        }

        static Page Shown(Page page) => page is NavigationPage navigationPage ? navigationPage.CurrentPage : page;

        // The registered names of the pages from the main page up to this service's page.
        internal string UriPath()
        {
            var main = Application.Current.MainPage;
            var path = new StringBuilder();
            foreach (var root in new[] { main }.Concat(main.Navigation.ModalStack))
                foreach (var page in root is NavigationPage ? new[] { root }.Concat(root.Navigation.NavigationStack) : new[] { root })
                {
                    path.Append('/').Append(Pages.FirstOrDefault(entry => entry.Value == page.GetType()).Key ?? page.GetType().Name);
                    if (page == Page) return path.ToString();
                }
            return path.ToString();
        }
    }

    public static class INavigationServiceExtensions
    {
        public static string GetNavigationUriPath(this INavigationService navigationService)
            => ((PageNavigationService)navigationService).UriPath();
    }
}
