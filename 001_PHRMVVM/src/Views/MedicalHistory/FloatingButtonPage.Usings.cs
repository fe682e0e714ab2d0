using PHR_MVVM.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    public partial class FloatingButtonPage : ContentPage
    {

    }
}
