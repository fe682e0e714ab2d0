/*
 * Code-behind for a Xamarin.Forms content page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.HomeCare
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeCareTypes : ContentPage
    {
        public HomeCareTypes()
        {
            // Builds the controls declared in the page's XAML markup.
            InitializeComponent();
        }
    }
}
