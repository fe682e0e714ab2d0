/*
 * Sets up the Prism application and decides which page it opens on. It subscribes to the "all"
 * Firebase push topic and hands each received notification to a platform local-notification
 * service. It clears shown notifications on construction, start and resume, and records whether
 * the app is in the foreground. At initialization it stores the screen size in device-independent
 * units. SetupMainPage then picks the start route from the stored location, language, onboarding
 * flag and the shared IsPushNotification flag, navigates there and reports navigation exceptions
 * to App Center. App links on the matching host are either shown as an alert or opened by the
 * system.
 */
using Plugin.FirebasePushNotification;
using PHR_MVVM.Theme;
using Prism;
using Prism.Ioc;
using Prism.Unity;
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.Licensing;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Views;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using PHR_MVVM.Helpers;
using Unity;
using Microsoft.AppCenter.Crashes;
using PHR_MVVM.Interfaces;

namespace PHR_MVVM
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : PrismApplication
    {
        /// <summary>
        /// Set true on construction, start and resume and false on sleep;
        /// Current_OnNotificationOpened reads it to avoid re-navigating while the app is visible.
        /// </summary>
        private static bool isInForeground = false;
        public static bool IsSessionStarted;
        public static bool IsPushNotification;
        /// <summary>
        /// On Android a "Notification" message navigates only when its value equals this field,
        /// which is reset to empty after every message.
        /// </summary>
        static string tempNotificationId;

        public App() : this(null) { }
        private void CancelNotification()
        {
            var pushCancel = DependencyService.Get<IPushCancel>();
            // Resolved from the platform each time; called on construction, start and resume, so
            // stale notifications are cleared whenever the app comes up.
            pushCancel.CancelPush();
        }
        public App(IPlatformInitializer initializer) : base(initializer)
        {
            isInForeground = true;
            CrossFirebasePushNotification.Current.Subscribe("all");
            CancelNotification();
            CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) => {
            };
            CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
            {
                // The service is resolved per notification and receives the raw event arguments to
                // present them locally.
                var notifi = DependencyService.Get<ILocalNotification>();
                notifi.Notifi(p);
            };
            InitializeComponent();
            // Resize makes the page shrink when the soft keyboard appears; this setting applies to
            // Android only.
            global::Xamarin.Forms.PlatformConfiguration.AndroidSpecific.Application
                .SetWindowSoftInputModeAdjust(this,
                    WindowSoftInputModeAdjust.Resize);
        }
        protected override void OnAppLinkRequestReceived(Uri uri)
        {
            // For a path like /hello/abc the segments are "/", "hello/" and "abc", giving length
            // 3; any host ending in the domain, subdomains included, is accepted.
            if (uri.Host.EndsWith("phr.example", StringComparison.OrdinalIgnoreCase) &&
                                  uri.Segments != null &&
                                  uri.Segments.Length == 3) // strict matching
            {
                // The trailing slash is stripped, so "hello/" becomes "hello".
                var controller = uri.Segments[1].Replace("/", "");
                var msg = uri.Segments[2];

                switch(controller)
                {
                    case "hello": // strict matching
                        if (!string.IsNullOrEmpty(msg))
                        {
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                // Alerts must run on the UI thread; ampersands become spaces, so
                                // "a&b" is shown as "a b".
                                await Current.MainPage.DisplayAlert("hello", msg.Replace("&", " "), "ok");
                            });
                        }
                        break;
                    default:
                        // Any other controller segment is passed to the system to open.
                        Device.OpenUri(uri);
                        break;
                }
            }
        }

        protected override async void OnInitialized()
        {
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            var width = mainDisplayInfo.Width;
            var density = mainDisplayInfo.Density;

            // Pixels divided by density, e.g. 1080 px at density 3 gives a width of 360.
            ApplicationProperties.ScreenWidth = width / density;
            ApplicationProperties.ScreenHeight = mainDisplayInfo.Height / density;
            LocationHelpers.GetCountryId();
            // The handler sets IsPushNotification before navigating, so SetupMainPage routes to
            // the notification center.
            MessagingCenter.Subscribe<object, string>(this, "Notification", async (obj, value) =>
            {
                IsPushNotification = true;
                if (DeviceInfo.Platform == DevicePlatform.Android)
                {
                    if (value == tempNotificationId)
                    {
                        await SetupMainPage();
                    }
                }
                else
                {
                    await SetupMainPage();
                }
                tempNotificationId = string.Empty;
            });


            // When a notification has already set the flag, the message handler does the
            // navigation and this call is skipped.
            if (!IsPushNotification)
            {
                await SetupMainPage();
            }
        }
        async void Current_OnNotificationOpened(object source, FirebasePushNotificationResponseEventArgs e)
        {
            // The page is already visible when in the foreground, so no new navigation is started.
            if (isInForeground)
                return;
            await SetupMainPage();
        }
        protected override void OnResume()
        {
            isInForeground = true;
            CancelNotification();
            base.OnResume();
        }
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
        }

        protected override void OnStart()
        {
            isInForeground = true;
            IsSessionStarted = true;
            CancelNotification();
            base.OnStart();
        }

        protected override void OnSleep()
        {
            isInForeground = false;
            base.OnSleep();
        }
        protected override void ConfigureModuleCatalog(Prism.Modularity.IModuleCatalog moduleCatalog)
        {
            // Modules are added in this order: mapping, business context, core, navigation.
            moduleCatalog.AddModule<PHR_MVVM.PrismModules.MappingModule>();
            moduleCatalog.AddModule<PHR_MVVM.PrismModules.BusinessContextModule>();
            moduleCatalog.AddModule<PHR_MVVM.PrismModules.CoreModule>();
            moduleCatalog.AddModule<PHR_MVVM.PrismModules.NavigationModule>();
        }


        #region Methods
        async Task SetupMainPage()
        {
            // A guest gets a new random user ID on every setup, and any pending push routing is
            // dropped.
            if(ApplicationProperties.IsGuest)
            {
                IsPushNotification = false;
                ApplicationProperties.UserID = Guid.NewGuid().ToString();
            }

            string mainPage;
            if (string.IsNullOrEmpty(ApplicationProperties.Location) || string.IsNullOrEmpty(ApplicationProperties.Language))
            {
                // Falls back to the device UI language, e.g. "fr-CA" becomes "fr", and persists it
                // as the chosen language.
                Resource.Culture = new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
                ApplicationProperties.Language = Resource.Culture.TwoLetterISOLanguageName;
                mainPage = "Welcome";
            }
            else
            {
                Resource.Culture = new CultureInfo(ApplicationProperties.Language);
                mainPage = "GalteRiaMainPage";
            }
            if(IsPushNotification)
            {
                // The iOS route starts with "/", which in Prism resets the navigation stack; the
                // Android route wraps the pages in a NavigationPage instead.
                if(DeviceInfo.Platform == DevicePlatform.iOS)
                {
                    mainPage = $"/GalteRiaMainPage/NotificationCenterPage";
                }
                else
                {
                    mainPage = "NavigationPage/GalteRiaMainPage/NotificationCenterPage";
                }
                IsPushNotification = false;
            }
            // Checked last, so onboarding overrides every earlier route, the push route included;
            // setting the flag means it is shown only once.
            if (string.IsNullOrEmpty(ApplicationProperties.OnboardingShown) || string.IsNullOrEmpty(ApplicationProperties.Location))
            {
                Resource.Culture = new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
                ApplicationProperties.Language = Resource.Culture.TwoLetterISOLanguageName;
                mainPage = "OnboardingPage";
                ApplicationProperties.OnboardingShown = "shown";
            }
            // Registered before navigation, so the license is in place before any Syncfusion
            // control on the target page is created.
            SyncfusionLicenseProvider.RegisterLicense("<SYNCFUSION_LICENSE_KEY>");
            XFonts.Instasnce.switchFonts(ApplicationProperties.FlowDirection);
            // NavigateAsync reports failure through the result rather than throwing, so the outer
            // exception and each inner exception are tracked separately below.
            var navigationResult = await NavigationService.NavigateAsync(mainPage);
            EventsHelper.TrackEvent(mainPage, null);
            if (navigationResult.Exception != null)
            {
                Crashes.TrackError(navigationResult.Exception);
                Exception ex = navigationResult.Exception.InnerException;
                while (ex != null)
                {
                    Crashes.TrackError(ex);
                    ex = ex.InnerException;
                }
            }
            // Cleared on every path, so a later setup does not reuse a handled notification route.
            IsPushNotification = false;
        }

        #endregion
    }
}
