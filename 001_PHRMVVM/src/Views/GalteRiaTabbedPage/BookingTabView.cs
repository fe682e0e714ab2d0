/*
 * Builds the booking tab page from its compiled XAML and, for Arabic on iOS, mirrors its main
 * container.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookingTabView : BaseContentPage
    {
        public BookingTabView()
        {
            InitializeComponent();

            if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar" && Device.RuntimePlatform == "iOS")
            {
                // Rotating 180 degrees around the Y axis flips the layout left to right.
                MainContainer.RotationY = 180;
            }

        }
    }
}
