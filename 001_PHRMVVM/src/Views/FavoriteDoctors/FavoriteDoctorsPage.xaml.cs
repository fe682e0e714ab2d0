/*
 * Code-behind for a Xamarin.Forms content page whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.FavoriteDoctors 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FavoriteDoctorsPage : ContentPage
    {
        public FavoriteDoctorsPage()
        {
            // Creates the XAML-declared controls, which stay null until this call runs.
            InitializeComponent();
        }
    }
}
