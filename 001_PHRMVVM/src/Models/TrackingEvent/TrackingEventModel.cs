/*
 * Two tracking switches that both start true until they are set to false.
 */
namespace PHR_MVVM.Models.TrackingEvent
{
    public class TrackingEventModel
    {
        public bool AppCenterOpen { get; set; } = true;
        public bool GoogleAnalyticsOpen { get; set; } = true;
    }
}
