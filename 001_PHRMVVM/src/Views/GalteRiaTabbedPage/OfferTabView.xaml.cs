/*
 * Builds the offers tab from its compiled XAML and mirrors its main container when the cached
 * language is Arabic on iOS.
 */
using PHR_MVVM.ViewModels.GalteRiaTabbedPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OffersTabView : BaseContentPage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public OffersTabView()
        {
            // Must run first, because it creates MainContainer.
            InitializeComponent();
            
            if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar" && Device.RuntimePlatform=="iOS")
            {

                // A 180-degree turn about the Y axis flips the layout left to right.
                MainContainer.RotationY = 180;
            }
        }

      
    }
}
