/*
 * Notification page whose constructor builds the XAML-defined layout, and whose scroll handler
 * records a fixed tracking event name.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static System.Net.Mime.MediaTypeNames;

namespace PHR_MVVM.Views.Notification
{
    public partial class NotificationCenterPage : CentralizedContentPage
    {
        public NotificationCenterPage()
        {
            InitializeComponent();
        }

        private void NotificationlistView_Scrolled(object sender, ScrolledEventArgs e)
        {
            // This runs on every Scrolled update, so a single swipe can log this name several
            // times.
            Helpers.EventsHelper.TrackEvent(
                "Notifications_Scroll_VerticalScroll",null);
        }
    }
}
