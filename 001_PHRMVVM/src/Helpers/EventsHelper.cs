/*
 * Sends named analytics events to App Center, Firebase or both, adding a country suffix to each
 * name from the stored location. Config starts App Center with test keys (0) or live keys (1).
 * TrackEvent then reads the flags on the lazily created shared TrackingEventModel to decide which
 * backends get the event.
 */
using System.Collections.Generic;
using CustomActions.Common.Cache;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using PHR_MVVM.Models.TrackingEvent;
using PHR_MVVM.TrackEvent;
using Xamarin.Forms;

namespace PHR_MVVM.Helpers
{
    public static  class EventsHelper
    {
        /// <summary>
        /// The lock makes concurrent first reads of EventsInstance create and share a single
        /// TrackingEventModel.
        /// </summary>
        private static readonly object padlock = new object();
        private static TrackingEventModel eventsInstance;
        public static TrackingEventModel EventsInstance {
            get {
                lock (padlock)
                {
                    if (eventsInstance == null)
                    {
                        eventsInstance = new TrackingEventModel();
                    }
                    return eventsInstance;
                }
            }
        }

        /// <summary>
        /// Any value other than 0 or 1 matches no case, so App Center is not started.
        /// </summary>
        public static void Config(int _trackingEventSandBox = 0)
        {
            switch (_trackingEventSandBox)
            {
                case 0:
                    AppCenter.Start($"android={ApplicationProperties.appCenterAndroidTestKey};" +
                 $"ios={ApplicationProperties.appCenteriOSTestKey};",
                 typeof(Analytics), typeof(Crashes));
                    break;
                case 1:
                    AppCenter.Start($"android={ApplicationProperties.appCenterAndroidLiveKey};" +
                              $"ios={ApplicationProperties.appCenteriOSLiveKey};",
                              typeof(Analytics), typeof(Crashes));
                    break;
            }

        }
        /// <summary>
        /// Only App Center receives the parameters; Firebase logs just the suffixed event name.
        /// </summary>
        public static void TrackEvent(string name, Dictionary<string, string> paramter = null)
        {
            if (EventsInstance.AppCenterOpen)
            {
                if (paramter != null)
                    Analytics.TrackEvent(EventNameForCountry(name), paramter);
                else
                    Analytics.TrackEvent(EventNameForCountry(name));
            }
            if (EventsInstance.GoogleAnalyticsOpen)
            {
                DependencyService.Get<IFirebaseAnalyticsService>().LogEvent(EventNameForCountry(name));
            }
        }
        public static string EventNameForCountry(string name)
        {
            // Example: with Location "ksa" the country id is 2, so "Login" becomes "Login_KSA";
            // any other location gives "Login_EGP".
            return LocationHelpers.GetCountryId() == 2 ? $"{name}_KSA" : $"{name}_EGP";
        }
    }


}
