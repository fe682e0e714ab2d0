using PHR_MVVM.EntityServices;
using PHR_MVVM.ViewModels;
using Prism.Commands;
using Syncfusion.XForms.Core;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SingleValueCharts_XForms;
using PHR_MVVM.Models.Entity;
using PHR_MVVM.Models;

namespace PHR_MVVM.Views.RiskAssessment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ResultOfAssessmentPage : ContentPage
    {
        
    }
}
