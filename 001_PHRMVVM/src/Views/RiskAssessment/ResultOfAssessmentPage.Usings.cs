using PHR_MVVM.ViewModels;
using Prism.Commands;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.Models;

namespace PHR_MVVM.Views.RiskAssessment
{
    public partial class ResultOfAssessmentPage : ContentPage
    {
        
    }
}
