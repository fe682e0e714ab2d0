// Stands in for the phone's native projects' [assembly: Dependency] registrations: the device services the app asks DependencyService for.
using PHR_MVVM.Interfaces;
using PHR_MVVM.TrackEvent;
using Xamarin.Forms;

namespace Phone
{
    /// <summary>The device services of one phone, registered in DependencyService at boot.</summary>
    public sealed class DeviceServices
    {
        public PushCancel PushCancel { get; } = new PushCancel();
        public KeyboardHelper Keyboard { get; } = new KeyboardHelper();
        public HashService Hash { get; } = new HashService();
        public AppleSignInService AppleSignIn { get; } = new AppleSignInService();
        public AppSettings AppSettings { get; } = new AppSettings();
        public SaveOpenPdf Pdf { get; } = new SaveOpenPdf();
        public FirebaseAnalytics Analytics { get; } = new FirebaseAnalytics();
        public LocalNotification Notifications { get; } = new LocalNotification();

        /// <summary>
        /// Registers these exact instances, so what the app gets from DependencyService is what
        /// these properties expose, not objects DependencyService creates itself.
        /// </summary>
        internal void Register()
        {
            DependencyService.RegisterSingleton<IPushCancel>(PushCancel);
            DependencyService.RegisterSingleton<IKeyboardHelper>(Keyboard);
            DependencyService.RegisterSingleton<IHashService>(Hash);
            DependencyService.RegisterSingleton<IAppleSignInService>(AppleSignIn);
            DependencyService.RegisterSingleton<IAppSettings>(AppSettings);
            DependencyService.RegisterSingleton<IXamarinFormsSaveOpenPDFPackage>(Pdf);
            DependencyService.RegisterSingleton<IFirebaseAnalyticsService>(Analytics);
            DependencyService.RegisterSingleton<ILocalNotification>(Notifications);
        }
    }
}
