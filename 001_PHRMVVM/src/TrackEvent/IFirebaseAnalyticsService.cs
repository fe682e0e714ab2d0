/*
 * Declares one logging call that takes only an event name.
 */
namespace PHR_MVVM.TrackEvent
{
    public interface IFirebaseAnalyticsService
    {
       public void LogEvent(string eventName);
    }
}
