/*
 * Code-behind for a XAML page whose markup is compiled at build time and loaded on construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Offer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOfferPage : ContentPage
    {
        public MyOfferPage()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
