using PHR_MVVM.ViewModels.Booking;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Booking
{
    public partial class DoctorListPage : ContentPage
    {
       
    }
}
