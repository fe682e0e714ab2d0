/*
 * Gathers the app's page route keys as public string constants on one static class, so callers
 * name a page by member instead of repeating the literal. The class holds no state and no methods.
 * Every value is a C# const, so it is copied into each calling assembly at compile time, and
 * changing a value means rebuilding those assemblies.
 */
namespace PHR_MVVM.Routes
{
    /// <summary>
    /// Member names and values do not always match. Some values add a 'Page', 'View' or 'Template'
    /// suffix that the name lacks, and one drops it, so any string comparison sees the value, never
    /// the member name.
    /// </summary>
    public static class AppRoutes
    {
        public const string NavigationPage = "NavigationPage";
        public const string HomeTabbed = "HomeTabbed";
        public const string DashBoard = "DashBoard";
        public const string Booking = "Booking";
        public const string Specialities = "Specialities";
        /// <summary>
        /// The value is 'Timeline' with a lowercase l, while the member is TimeLine, so a
        /// case-sensitive match must use the value's casing.
        /// </summary>
        public const string TimeLine = "Timeline";
        /// <summary>
        /// Profile carries the value 'ProfileView', so the key differs from the member name.
        /// </summary>
        public const string Profile = "ProfileView";
        public const string Welcome = "Welcome";
        /// <summary>
        /// This is the only value here written wholly in lowercase, so code matching on it must use
        /// exactly 'innerpage'.
        /// </summary>
        public const string InnerPage = "innerpage";
        public const string CardResult = "CardResult";
        public const string AddMedication = "AddMedication";
        public const string MedicalCondition = "MedicalCondition";
        public const string Register = "Register";
        public const string Login = "Login";
        public const string ForgetPass = "ForgetPass";
        public const string VerificationCode = "VerificationCode";
        public const string ResetPassword = "ResetPassword";
        public const string SearchSpecialities = "SearchSpecialities";
        public const string Settings = "Settings";
        public const string Appointments = "Appointments";
        public const string FloatingButton = "FloatingButton";
        public const string DoctorProfile = "DoctorProfile";
        public const string ConfrirmReservation = "ConfrirmReservation";
        public const string PaymentDetails = "PaymentDetails";
        public const string PatientDetaials = "PatientDetaials";
        public const string SignUpRequest = "SignUpRequest";
        public const string DoctorList = "DoctorList";
        public const string DoctorsSearchResult = "DoctorsSearchResult";
        public const string WebViewPage = "WebViewPage";
        public const string ImageFullScreenPage = "ImageFullScreenPage";
        /// <summary>
        /// The value ends in 'Template' although the member name does not.
        /// </summary>
        public const string MediaPickerOption = "MediaPickerOptionTemplate";
        public const string VisitingDoctors = "VisitingDoctorsPage";
        public const string RelatedAccountInfo = "RelatedAccountInfo";
        public const string HomeCareTypes = "HomeCareTypes";
        public const string HomeCareReservationDetails = "HomeCareReservationDetails";
        public const string NotificationCenter = "NotificationCenterPage";
        public const string FilterByCity = "FilterByCity";
        /// <summary>
        /// This is the only value that starts with an underscore.
        /// </summary>
        public const string Test = "_TestView";
        public const string GalteRiaMainPage = "GalteRiaMainPage";
        public const string HealthScorePage = "HealthScorePage";
        /// <summary>
        /// Unlike most members, this name ends in Page while its value, 'RedeemPoints', does not.
        /// </summary>
        public const string RedeemPointsPage = "RedeemPoints";
        public const string AppointementReportView = "AppointementReportView";
        public const string UploadFilesPage = "UploadFilesPage";
        public const string AccountsPage = "AccountsPage";
        /// <summary>
        /// The value is plural ('HospitalFilesPage') while the member name is singular.
        /// </summary>
        public const string HospitalFilePage = "HospitalFilesPage";
        public const string IdentityVerificationPage = "IdentityVerificationPage";

        //Offer Module
        public const string OfferDetails = "OfferDetailsPage";
        public const string OfferList = "OfferListPage";
        public const string CustomerInfo = "CustomerInfoPage";
        public const string MyOffer = "MyOfferPage";
        public const string MainOffer = "Offer";


        /// <summary>
        /// This block has no heading. Names and values match except GetNumber ('GetNumberPage'),
        /// RiskAssessmentQuestions ('RiskAssessmentQuestionsPage') and Complainpage
        /// ('ComplainPage', with a capital P).
        /// </summary>
        public const string RatingActions       = "RatingActions";
        public const string MonitorQueue        = "MonitorQueue";
        public const string GetNumber           = "GetNumberPage";
        public const string QMSFirstPage        = "QMSFirstPage";
        public const string AddRecordReminder   = "AddRecordReminder";
        public const string ReminderDetails     = "ReminderDetails";
        public const string RiskAssessmentSpeciality = "RiskAssessmentSpeciality";
        public const string RiskAssessmentQuestions = "RiskAssessmentQuestionsPage";
        public const string ToWhomPage = "ToWhomPage";
        public const string ResultOfRiskAssessment = "ResultOfRiskAssessment";
        public const string AllergiesChronicPage = "AllergiesChronicPage";
        public const string Complainpage = "ComplainPage";
        public const string AddNewRecord = "AddNewRecord";
        public const string FilterResult = "FilterResult";
        public const string ExportRecords = "ExportRecords";
        public const string VisitsView = "VisitsView";
        public const string BMIDetailsPage = "BMIDetailsPage";
        public const string VitalSignDetailsPage = "VitalSignDetailsPage";
        public const string AllergyDetailsPage = "AllergyDetailsPage";
        public const string VisitDetails = "VisitDetails";
        public const string MyFavorite = "MyFavorite";
        public const string ArticlesList = "ArticlesList";
        public const string ArticleDetails = "ArticleDetails";
    }
}
