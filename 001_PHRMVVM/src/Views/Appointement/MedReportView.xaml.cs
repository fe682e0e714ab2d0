/*
 * Code-behind for a content page whose layout is compiled from XAML.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Appointement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedReportView : ContentPage
    {
        public MedReportView()
        {
            // Builds the XAML-defined layout; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
