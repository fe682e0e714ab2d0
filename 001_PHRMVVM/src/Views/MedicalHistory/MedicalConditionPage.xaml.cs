/*
 * Code-behind for a XAML page whose markup is compiled at build time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicalConditionPage : CentralizedContentPage
    {
        public MedicalConditionPage()
        {
            // Builds the controls declared in the page's XAML; without this call the page shows
            // none of them.
            InitializeComponent();
        }
    }
}
