/*
 * Xamarin.Forms page whose constructor only loads the layout from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FloatingButtonPage : ContentPage
    {
        public FloatingButtonPage()
        {
            InitializeComponent();
        }
    }
}
