/*
 * Appointments page that sends the hardware back button to its view model's back command instead
 * of the platform's own back navigation.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Appointement
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppointmentsPage : ContentPage
	{
		public AppointmentsPage ()
		{
			InitializeComponent ();
		}

        protected override bool OnBackButtonPressed()
        {
            (BindingContext as PHR_MVVM.ViewModels.Appointement.AppointmentsViewModel)?.BackFromAppointmentsCommandExec(null);
            // True marks the press as handled, so default navigation is suppressed even when the
            // binding context is not that view model.
            return true;
        }

    }
}
