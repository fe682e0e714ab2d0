/*
 * Xamarin.Forms page whose constructor only loads its paired XAML layout.
 */
using Xamarin.Forms;

namespace PHR_MVVM.Views.MedicalHistory
{
    public partial class BMIDetailsPage : ContentPage
    {

        public BMIDetailsPage()
        {
            // XAML-named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
