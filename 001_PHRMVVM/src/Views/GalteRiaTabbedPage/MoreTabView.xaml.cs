/*
 * Builds the More tab page from its XAML and mirrors its main container when the app language is
 * Arabic on iOS.
 */
using CustomActions.Common.Cache;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoreTabView : BaseContentPage
    {
        public MoreTabView()
        {
            InitializeComponent();

            // This check must follow InitializeComponent, which creates MainContainer.
            if (ApplicationProperties.Language == "ar" && Device.RuntimePlatform == "iOS")
            {
                MainContainer.RotationY = 180;
            }
        }

    }
}
