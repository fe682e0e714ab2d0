using PHR_MVVM.ViewModels.CareCalendar;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.CareCalendar
{
    /// <summary>
    /// A reminder's details (navigation name "ReminderDetails"); the nav bar's menu opens the sheet of
    /// ActionSheetCollection (edit, notification on or off, delete), which its view model closes through CloseReminderSheet.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReminderDetailsPage : ContentPage
    {
        public ReminderDetailsPage()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            // Set before the children take the binding context, so the nav bar binds the menu command.
            if (BindingContext is ReminderDetailsPageViewModel vm)
            {
                vm.GoToSettingsPopUPCommand = new DelegateCommand<object>(async obj => await ReminderSheet.OpenSheet());
                vm.CloseReminderSheet = new DelegateCommand<object>(obj => ReminderSheet.CloseSheet());
            }
            base.OnBindingContextChanged();
        }
    }
}
