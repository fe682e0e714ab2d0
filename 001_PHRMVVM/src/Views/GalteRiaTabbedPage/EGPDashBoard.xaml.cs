/*
 * Code-behind for a dashboard page that gives two item lists templates built in code and logs page
 * scrolls and visiting-doctor list scrolls as tracked events.
 */
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EGPDashBoard : BaseContentPage
    {
        public EGPDashBoard()
        {
            InitializeComponent();
            // This must follow InitializeComponent, which creates the named lists; assigning
            // earlier would hit null fields.
            HomeCardsList.ItemTemplate = CreateHomeCardTemplate();
            VisitingDoctorCollection.ItemTemplate = CreateVisitingDoctorTemplate();
        }
        private void EGPDashBoard_Scrolled(object sender, ScrolledEventArgs e)
        {
            // This fires on each scroll event, so one gesture can log many events.
            EventsHelper.TrackEvent("Home_Scroll_VerticalScroll", null);
        }
        private void VisitingDoctorCollection_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            EventsHelper.TrackEvent("VisitingDoctor_Scroll_HScroll", null);
        }

    }
}
