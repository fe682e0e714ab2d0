/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllergyDetailsPage : ContentPage
    {
        public AllergyDetailsPage()
        {
            // Builds the XAML-declared controls; none exist before this call.
            InitializeComponent();
        }
    }
}
