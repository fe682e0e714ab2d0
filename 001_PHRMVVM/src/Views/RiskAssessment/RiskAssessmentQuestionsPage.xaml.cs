using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.ViewModels.RiskAssessment;
using PHR_MVVM.Models.RiskAssessment;
using Syncfusion.SfCarousel.XForms;
using Button = Xamarin.Forms.Button;
using PHR_MVVM.Views.Controls;
using Syncfusion.XForms.TabView;
using Syncfusion.XForms.Accordion;

namespace PHR_MVVM.Views.RiskAssessment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RiskAssessmentQuestionsPage : ContentPage
    {
        public RiskAssessmentQuestionsPage()
        {
            // Builds the controls declared in the page's XAML; named elements stay null until this
            // call returns.
            InitializeComponent();
        }
    }
}
