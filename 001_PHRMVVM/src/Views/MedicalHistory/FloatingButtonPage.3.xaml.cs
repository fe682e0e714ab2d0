using PHR_MVVM.Helpers.Logging;
using PHR_MVVM.Services;
using PHR_MVVM.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FloatingButtonPage : ContentPage
    {

    }
}
