namespace CustomActions.Common.Config
{
    /// <summary>
    /// Fixed values the app sends with some requests, and two run-time flags.
    /// </summary>
    public static class AppConfiguration
    {
        // Header pair sent with every risk-assessment request.
        public const string RiskAppNameKey = "AppName";
        public const string RiskAppName = "PHR";
        public const string RiskAppVersionKey = "AppVersion";
        public const string RiskAppVersion = "1.0.0";

        /// <summary>Header name that tells the articles service which client is calling.</summary>
        public const string Channel = "Channel";
        /// <summary>The client's value for Channel; also the "source" of article likes, favourites and comments.</summary>
        public const string ValueOfSource = "mobile";
        /// <summary>App type given to the risk-assessment specialities.</summary>
        public const string AppType = "phr";
        /// <summary>App type given to the article list.</summary>
        public const string ArticlesApptype = "phr";
        /// <summary>Source of business of a hospital-integrated booking.</summary>
        public const string SourceofBusiness = "2";

        /// <summary>True until the update check has run and the user moved on.</summary>
        public static bool CheckAppUpdate { get; set; } = true;
        public static bool SyncfusionLicenseRegistered { get; set; }
    }
}
