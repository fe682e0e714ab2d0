using PHR_MVVM.ViewModel.Booking;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Booking
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoctorListPage : ContentPage
    {
        public DoctorListPage()
        {
            // Builds the compiled layout; named elements from the markup are null until this runs.
            InitializeComponent();
        }

        private void NavigateToBooking(object sender, System.EventArgs e)
        {
        }
    }
}
