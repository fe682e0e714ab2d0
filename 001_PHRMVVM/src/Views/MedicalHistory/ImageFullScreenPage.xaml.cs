/*
 * Builds a content page whose layout comes from its XAML, which is compiled at build time.
 */
using PHR_MVVM.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageFullScreenPage : ContentPage
    {
        public ImageFullScreenPage()
        {
            // Loads the XAML-defined elements so they exist before the page is used.
            InitializeComponent();
        }
    }
}
