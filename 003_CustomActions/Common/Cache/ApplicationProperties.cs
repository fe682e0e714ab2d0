using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CustomActions.Common.Cache
{
    /// <summary>
    /// App-wide settings. Values read back at the next start are kept in Preferences, the token in
    /// SecureStorage; screen sizes and flags live in memory; the rest are fixed configuration.
    /// </summary>
    public static class ApplicationProperties
    {
        /// <summary>
        /// GetToken, SetToken and ClearChache share this key; changing it loses a token stored
        /// under the old key.
        /// </summary>
        const string TokenKey = "Token";

        #region Kept on the phone
        /// <summary>
        /// Null until chosen. The checks against "ar" treat null or any other value as English,
        /// left to right.
        /// </summary>
        public static string Language { get => Preferences.Get(nameof(Language), null); set => Preferences.Set(nameof(Language), value); }
        /// <summary>
        /// Unlike the others, an unset Location reads as an empty string, not null.
        /// </summary>
        public static string Location { get => Preferences.Get(nameof(Location), string.Empty); set => Preferences.Set(nameof(Location), value); }
        public static string UserID { get => Preferences.Get(nameof(UserID), null); set => Preferences.Set(nameof(UserID), value); }
        public static string ActiveUserID { get => Preferences.Get(nameof(ActiveUserID), null); set => Preferences.Set(nameof(ActiveUserID), value); }
        public static string RelatedUserID { get => Preferences.Get(nameof(RelatedUserID), null); set => Preferences.Set(nameof(RelatedUserID), value); }
        public static string UserType { get => Preferences.Get(nameof(UserType), null); set => Preferences.Set(nameof(UserType), value); }
        /// <summary>Nobody has signed in until a login or registration says otherwise.</summary>
        public static bool IsGuest { get => Preferences.Get(nameof(IsGuest), true); set => Preferences.Set(nameof(IsGuest), value); }
        /// <summary>
        /// A string that stays null until set; ClearChache keeps it.
        /// </summary>
        public static string OnboardingShown { get => Preferences.Get(nameof(OnboardingShown), null); set => Preferences.Set(nameof(OnboardingShown), value); }
        /// <summary>"1" shows the timeline by record, "2" by visit.</summary>
        public static string InitialTimeLineView { get => Preferences.Get(nameof(InitialTimeLineView), null); set => Preferences.Set(nameof(InitialTimeLineView), value); }

        // Addresses the server gives (GetDomainsURL).
        public static string OnlineBookingBaseURL { get => Preferences.Get(nameof(OnlineBookingBaseURL), null); set => Preferences.Set(nameof(OnlineBookingBaseURL), value); }
        public static string OnlineBookingUIDomain { get => Preferences.Get(nameof(OnlineBookingUIDomain), null); set => Preferences.Set(nameof(OnlineBookingUIDomain), value); }
        public static string PaymentURL { get => Preferences.Get(nameof(PaymentURL), null); set => Preferences.Set(nameof(PaymentURL), value); }
        public static string ShowQueueURL { get => Preferences.Get(nameof(ShowQueueURL), null); set => Preferences.Set(nameof(ShowQueueURL), value); }
        public static string QueueHomePageURL { get => Preferences.Get(nameof(QueueHomePageURL), null); set => Preferences.Set(nameof(QueueHomePageURL), value); }
        public static string QueueNumberURL { get => Preferences.Get(nameof(QueueNumberURL), null); set => Preferences.Set(nameof(QueueNumberURL), value); }

        /// <summary>
        /// SecureStorage.GetAsync returns null when no token is stored, for example after
        /// ClearChache.
        /// </summary>
        public static Task<string> GetToken() => SecureStorage.GetAsync(TokenKey);

        public static Task SetToken(string token) => SecureStorage.SetAsync(TokenKey, token);

        /// <summary>
        /// Forgets the signed-in user (logout): ids, user type, timeline view and token. Language,
        /// location, onboarding and the server addresses stay.
        /// </summary>
        public static void ClearChache()
        {
            Preferences.Remove(nameof(UserID));
            Preferences.Remove(nameof(ActiveUserID));
            Preferences.Remove(nameof(RelatedUserID));
            Preferences.Remove(nameof(UserType));
            Preferences.Remove(nameof(InitialTimeLineView));
            // Removed rather than set to false, so IsGuest reads true again through its default.
            Preferences.Remove(nameof(IsGuest));
            SecureStorage.Remove(TokenKey);
        }
        #endregion

        #region In memory
        /// <summary>
        /// Zero until something sets them.
        /// </summary>
        public static double ScreenWidth { get; set; }
        public static double ScreenHeight { get; set; }
        /// <summary>
        /// Computed from Language on every read, so it follows a language change at once.
        /// </summary>
        public static FlowDirection FlowDirection => Language == "ar" ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        public static bool HasConnectionPopup { get; set; }
        /// <summary>
        /// Assumed true until set otherwise.
        /// </summary>
        public static bool IsGoogleServicesAvailable { get; set; } = true;
        #endregion

        #region Navigation: tab order of GalteRiaMainPage and parameter keys
        /// <summary>
        /// These must stay in step with the tab order of GalteRiaMainPage; a moved tab needs its
        /// index changed here too.
        /// </summary>
        public const int DashBoardTabIndex = 0;
        public const int MedicalRecordsTabIndex = 1;
        public const int BookingTabIndex = 2;
        public const int OfferTabIndex = 3;
        public const int MoreTabIndex = 4;
        /// <summary>The key GalteRiaMainPageViewModel reads the tab index from.</summary>
        public const string SelectedTabKey = "SelectedTabIndex";
        /// <summary>
        /// Parameter keys: the sender and the receiver must use the same string.
        /// </summary>
        public const string BackFromSuccessReservationKey = "BackFromSuccessReservation";
        public const string BackFromSuccessAddingMedicalRecordKey = "BackFromSuccessAddingMedicalRecord";
        #endregion

        #region Configuration
        /// <summary>
        /// Defaults until replaced. Numbers are held as strings and must be parsed where used; for
        /// example, "10" means 10 megabytes for all images together.
        /// </summary>
        public static string LiveAndroidVersion { get; set; } = "1.0.0";
        public static string LiveIOSVersion { get; set; } = "1.0.0";
        public static string MinimumAndroidSupportedVersion { get; set; } = "1.0.0";
        public static string MinimumIOSSupportedVersion { get; set; } = "1.0.0";
        public static string MaximumNumberOfUploadedImages { get; set; } = "5";
        public static string MaximumNumberOfUploadedDocs { get; set; } = "5";
        /// <summary>Megabytes for all images together.</summary>
        public static string MaximumAcceptableSizePerAllUploadedImages { get; set; } = "10";
        /// <summary>Megabytes for all documents together.</summary>
        public static string MaximumAcceptableSizePerAllUploadedDocs { get; set; } = "20";
        public static string UploadMedicalFilesEn { get; set; } = "I agree to upload these medical files to my health record.";
        public static string UploadMedicalFilesAr { get; set; } = "أوافق على رفع هذه الملفات الطبية إلى سجلي الصحي.";
        public static string BranetorEmailDomain { get; set; } = "@example.com";
        public static string SyncLicenseKey { get; set; } = "";
        public static string appCenterAndroidTestKey { get; set; } = "";
        public static string appCenteriOSTestKey { get; set; } = "";
        public static string appCenterAndroidLiveKey { get; set; } = "";
        public static string appCenteriOSLiveKey { get; set; } = "";
        #endregion
    }
}
