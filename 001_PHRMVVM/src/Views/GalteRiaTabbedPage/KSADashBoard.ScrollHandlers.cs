/*
 * Logs one analytics event for each scroll notification from the dashboard's vertical scroll and
 * its three horizontal lists, ignoring the sender and offsets. Since each invocation logs, one
 * scroll gesture can record many events.
 */
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class KSADashBoard : BaseContentPage
    {


        #region event   
        private void KSADashBoard_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Null sends the event name with no extra properties, as every handler here does.
            EventsHelper.TrackEvent("Home_Scroll_VerticalScroll", null);
        }

        private void TopOffer_Scrolled(object sender, ScrolledEventArgs e)
        {
            EventsHelper.TrackEvent("TopOffers_Scroll_HorizontalScroll", null);
        }

        private void AppointmentList_Scrolled(object sender, ScrolledEventArgs e)
        {
            EventsHelper.TrackEvent("Appointment_Scroll_HScroll", null);
        }

        private void FavoriteDoctor_Scrolled(object sender, ScrolledEventArgs e)
        {
            EventsHelper.TrackEvent("FavoriteDoctor_Scroll_HScroll", null);
        }
        #endregion event
    }
}
