// Stands in for the native IFirebaseAnalyticsService: records the logged event names.
using System.Collections.Generic;
using PHR_MVVM.TrackEvent;

namespace Phone
{
    public sealed class FirebaseAnalytics : IFirebaseAnalyticsService
    {
        public List<string> Events { get; } = new List<string>();

        public void LogEvent(string eventName) => Events.Add(eventName);
    }
}
