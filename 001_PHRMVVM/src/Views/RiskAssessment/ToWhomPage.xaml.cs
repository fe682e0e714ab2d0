/*
 * Code-behind for a XAML-compiled content page whose constructor only builds the controls declared
 * in its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.RiskAssessment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToWhomPage : ContentPage
    {
        public ToWhomPage()
        {
            InitializeComponent();
        }
    }
}
