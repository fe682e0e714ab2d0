/*
 * Builds reminder rows as CareCalendarTemplate views wrapped in ViewCells, with each row's item
 * command bound to the navigation command on the page's own binding context.
 */
using PHR_MVVM.DataTemplates;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class UserMedicalRecord : BaseContentPage
    {
        private DataTemplate CreateReminderItemTemplate()
        {
            // The factory runs for every cell created, so each row gets its own view and binding.
            return new DataTemplate(() =>
            {
                var reminderTemplate = new CareCalendarTemplate
                {
                    Margin = new Thickness(0)
                };
                // The source is the element named "RootPage", so the command comes from the page's
                // BindingContext rather than from the row's item.
                reminderTemplate.SetBinding(
                    CareCalendarTemplate.DT_ItemCommandProperty,
                    new Binding(
                        "BindingContext.NavigateToReminderDetailsCommand",
                        source: this.FindByName<Element>("RootPage")));

                return new ViewCell
                {
                    View = reminderTemplate
                };
            });
        }
    }
}
