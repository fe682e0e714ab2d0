/*
 * Constructs the offer details page, setting scroll bars to never show before its XAML content
 * loads.
 */
using PHR_MVVM.ViewModels.Offer;
using CustomActions.Common.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PHR_MVVM.Views.Offer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferDetailsPage : ContentPage
    {
        public OfferDetailsPage()
        {
            // Runs before InitializeComponent, so the XAML-defined controls don't exist yet.
            this.ConfigureScrollView(ScrollBarVisibility.Never);
            InitializeComponent();
        }
    
    }
}
