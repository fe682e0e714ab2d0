/*
 * Code-behind for a page that builds its XAML layout and records a tracking event each time its
 * scroll handler runs.
 */
using Xamarin.Forms;

using PHR_MVVM.Helpers;

namespace PHR_MVVM.Views.Booking
{
    public partial class VisitingDoctorsPage : ContentPage
    {
        public VisitingDoctorsPage()
        {
            InitializeComponent();
        }

        private void VisitingDoctorCollection_Scrolled(object sender, ItemsViewScrolledEventArgs e)
        {
            // ItemsView raises Scrolled repeatedly while scrolling, so one gesture can record this
            // event many times.
            EventsHelper.TrackEvent("VisitingDoctor_Scroll_VerticalScroll", null);
        }
    }
}
