using PHR_MVVM.CustomComponents;
using PHR_MVVM.Interfaces;
using PHR_MVVM.ViewModels.MedicalHistory;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    public partial class VisitDetailsPage : ContentPage
    {
    }
}
