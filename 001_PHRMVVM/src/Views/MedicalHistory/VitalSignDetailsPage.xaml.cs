/*
 * Backs a Xamarin.Forms page; its constructor only loads the XAML-declared layout.
 */
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    public partial class VitalSignDetailsPage : ContentPage
    {
        public  VitalSignDetailsPage()
        {
            
            // Builds the XAML-declared controls; without this the page shows nothing.
            InitializeComponent();
        }
    }
}
