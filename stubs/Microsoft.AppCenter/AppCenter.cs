// Stands in for Microsoft.AppCenter (with Analytics and Crashes): every start, event and error is recorded in memory;
// nothing is sent.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        static readonly List<string> starts = new List<string>();

        /// <summary>The app secrets AppCenter was started with.</summary>
        public static IReadOnlyList<string> Starts
        {
            get { lock (starts) return starts.ToArray(); }
        }

        public static void Start(string appSecret, params Type[] services)
        {
            lock (starts) starts.Add(appSecret);
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        static readonly List<KeyValuePair<string, IDictionary<string, string>>> events = new List<KeyValuePair<string, IDictionary<string, string>>>();

        /// <summary>The events tracked, each with its properties (or null).</summary>
        public static IReadOnlyList<KeyValuePair<string, IDictionary<string, string>>> Events
        {
            get { lock (events) return events.ToArray(); }
        }

        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            lock (events) events.Add(new KeyValuePair<string, IDictionary<string, string>>(name, properties));
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        static readonly List<Exception> errors = new List<Exception>();

        /// <summary>The errors tracked.</summary>
        public static IReadOnlyList<Exception> Errors
        {
            get { lock (errors) return errors.ToArray(); }
        }

        public static void TrackError(Exception exception)
        {
            lock (errors) errors.Add(exception);
        }
    }
}
