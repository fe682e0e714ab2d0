/*
 * Adds an event handler with the standard sender and event-arguments signature to the doctor list
 * page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Booking
{
    public partial class DoctorListPage : ContentPage
    {
        private void NavigateToBooking(object sender, System.EventArgs e)
        {
        }
    }
}
