// The backend base address comes from the PHR_API_URL setting (read at each use); the online-booking ones from ApplicationProperties.OnlineBookingBaseURL.
using System;
using CustomActions.Common.Cache;

namespace CustomActions.Common.Config
{
    /// <summary>
    /// Backend addresses. Each is computed when read. Where callers fill placeholders with
    /// string.Format, the placeholders form a query string named after the callers' arguments.
    /// </summary>
    public static class URI
    {
        /// <summary>
        /// An unset (null) or empty value falls back to a local loopback default. A set value must
        /// end with a slash, because every path below is appended directly; a base without one
        /// would run its last segment into "api/".
        /// </summary>
        public static string BaseURL
        {
            get
            {
                var url = Environment.GetEnvironmentVariable("PHR_API_URL");
                return string.IsNullOrEmpty(url) ? "http://127.0.0.1:5080/" : url;
            }
        }

        #region Store links
        /// <summary>
        /// Fixed store addresses. These are the only values here that depend neither on BaseURL nor
        /// on the booking base.
        /// </summary>
        public static string AppStore => "https://apps.apple.com/";
        public static string PlayStore => "https://play.google.com/store/apps";
        #endregion

        #region Files under the backend
        /// <summary>
        /// Equal to BaseURL. The next two values are bare relative fragments with no base.
        /// profilePicturePath also lacks the trailing slash that attachmentPath has, so a file name
        /// joined to it needs its own separator.
        /// </summary>
        public static string BaseAttachmentURL => BaseURL;
        public static string attachmentPath => "files/";
        public static string profilePicturePath => "profile-pictures";
        /// <summary>
        /// These four already include BaseURL and end with a slash, so a caller appends just the
        /// file name. For example, innerPagePath_Server + "scan.png" gives BaseURL +
        /// "files/records/images/scan.png".
        /// </summary>
        public static string BaseURLShare => BaseURL + "files/articles/";
        public static string BaseURLSpiciality => BaseURL + "files/specialities/";
        public static string innerPagePath_Server => BaseURL + "files/records/images/";
        public static string innerPageDocumentsPath_Server => BaseURL + "files/records/documents/";
        #endregion

        #region PHR endpoints
        /// <summary>
        /// string.Format fills the placeholders by position and inserts each value verbatim, with
        /// no URL escaping. Text such as a comment's content must therefore be escaped by the
        /// caller first. The {4} placeholder takes AppConfiguration.ValueOfSource.
        /// </summary>
        public static string AddArticleToFavoriteOrNot => BaseURL + "api/AddArticleToFavoriteOrNot?id={0}&lang={1}&userId={2}&favorite={3}&source={4}";
        public static string AddCommentsToArticle => BaseURL + "api/AddCommentsToArticle?articleId={0}&lang={1}&userId={2}&content={3}&source={4}";
        /// <summary>
        /// Addresses with no placeholders carry their data elsewhere, in the request object or the
        /// body. UploadFileContext does this with GetReservationFiles and UploadReservationFile.
        /// </summary>
        public static string AddDiagnose => BaseURL + "api/AddDiagnose";
        public static string AddMedication => BaseURL + "api/AddMedication";
        public static string AddRecordForReminder => BaseURL + "api/AddRecordForReminder";
        public static string AddRelatedAccountInfoURL => BaseURL + "api/AddRelatedAccountInfoURL";
        public static string AssignActionsToUser => BaseURL + "api/AssignActionsToUser?userId={0}&actionId={1}";
        public static string BookOfferURL => BaseURL + "api/BookOfferURL";
        /// <summary>
        /// A single-placeholder example: string.Format(URI.CancelAppointement, 42) yields BaseURL +
        /// "api/CancelAppointement?reservationId=42".
        /// </summary>
        public static string CancelAppointement => BaseURL + "api/CancelAppointement?reservationId={0}";
        public static string CheckIfSocialUserExist => BaseURL + "api/CheckIfSocialUserExist";
        /// <summary>
        /// Here the date comes first and the pattern second, while GetDividePatternSlots takes the
        /// same two values in the opposite order. string.Format renders a DateTime with the current
        /// culture, so passing one directly gives culture-dependent text.
        /// </summary>
        public static string CheckPatternIsFullyBooked => BaseURL + "api/CheckPatternIsFullyBooked?reservationDate={0}&patternId={1}";
        public static string CheckPromocode => BaseURL + "api/CheckPromocode";
        public static string CreatePlan => BaseURL + "api/CreatePlan";
        public static string CreateSocialUserUrl => BaseURL + "api/CreateSocialUserUrl";
        public static string CreateUserUrl => BaseURL + "api/CreateUserUrl";
        public static string DeleteInnerPageRecord => BaseURL + "api/DeleteInnerPageRecord";
        public static string DeleteOfferURL => BaseURL + "api/DeleteOfferURL?bookedOfferId={0}";
        public static string DeleteReminder => BaseURL + "api/DeleteReminder?id={0}";
        /// <summary>
        /// UploadFileContext calls this with a GET, giving the file id as an anonymous object
        /// rather than as a placeholder.
        /// </summary>
        public static string DeleteReservationFile => BaseURL + "api/DeleteReservationFile";
        /// <summary>
        /// The first three arguments are id, lang and userId, the same as AddArticleToFavoriteOrNot
        /// and LikeOrUnlikeArticle, which add a flag and the source after them.
        /// </summary>
        public static string DetailsOfArticle => BaseURL + "api/DetailsOfArticle?id={0}&lang={1}&userId={2}";
        public static string EditRecordForReminder => BaseURL + "api/EditRecordForReminder";
        public static string EnableNotificationReminder => BaseURL + "api/EnableNotificationReminder?reminderId={0}";
        public static string FavoriteArticles => BaseURL + "api/FavoriteArticles?lang={0}&page={1}&userId={2}";
        public static string ForgetPass1Url => BaseURL + "api/ForgetPass1Url";
        public static string GetAllChronicURL => BaseURL + "api/GetAllChronicURL";
        public static string GetAllEntities => BaseURL + "api/GetAllEntities";
        public static string GetAllergiesById => BaseURL + "api/GetAllergiesById?id={0}";
        public static string GetAllergiesURL => BaseURL + "api/GetAllergiesURL?userId={0}";
        public static string GetAllUserCourageBadgeURL => BaseURL + "api/GetAllUserCourageBadgeURL?userId={0}";
        public static string GetAllUserVoucherBadgeURL => BaseURL + "api/GetAllUserVoucherBadgeURL?userId={0}";
        /// <summary>
        /// Takes six arguments in this order: appType, lang, page, perPage, search, userId. For
        /// example, ("phr", "en", 1, 10, "", "u1") ends in
        /// ?appType=phr&amp;lang=en&amp;page=1&amp;perPage=10&amp;search=&amp;userId=u1, where the
        /// empty search leaves its value blank.
        /// </summary>
        public static string GetArticles => BaseURL + "api/GetArticles?appType={0}&lang={1}&page={2}&perPage={3}&search={4}&userId={5}";
        /// <summary>
        /// Here appType is AppConfiguration.AppType. countryId comes last, unlike GetSpecialities,
        /// where it comes first.
        /// </summary>
        public static string GetAssessmentOfSpeciality => BaseURL + "api/GetAssessmentOfSpeciality?specialityId={0}&appType={1}&language={2}&countryId={3}";
        public static string GetCardUrl => BaseURL + "api/GetCardUrl";
        public static string GetCitiesByCountryId => BaseURL + "api/GetCitiesByCountryId?countryId={0}";
        public static string GetCommentsOfArticle => BaseURL + "api/GetCommentsOfArticle?articleId={0}&lang={1}&page={2}";
        public static string GetDetailsOfBMIUrl => BaseURL + "api/GetDetailsOfBMIUrl?id={0}";
        public static string GetDetailsOfVitalSignsUrl => BaseURL + "api/GetDetailsOfVitalSignsUrl?id={0}";
        public static string GetDividePatternSlots => BaseURL + "api/GetDividePatternSlots?patternId={0}&reservationDate={1}";
        /// <summary>
        /// BusinessContext.SetDomainURLsFromServer calls this address to learn the online-booking
        /// base. As a PHR endpoint it depends only on BaseURL, so it can be built before the
        /// booking base is known.
        /// </summary>
        public static string GetDomainsURL => BaseURL + "api/GetDomainsURL";
        /// <summary>
        /// UserFavoritesContext passes userId and isArabic as an anonymous object, not as
        /// placeholders. UpdateUserFavoriteDoctors further on receives its model as a POST body.
        /// </summary>
        public static string GetFavoriteDoctorsPerUser => BaseURL + "api/GetFavoriteDoctorsPerUser";
        public static string GetHomeCareShiftPeriod => BaseURL + "api/GetHomeCareShiftPeriod";
        public static string GetHomeCareTypesURL => BaseURL + "api/GetHomeCareTypesURL";
        public static string GetHomeScreenLatestAppoitements => BaseURL + "api/GetHomeScreenLatestAppoitements?userId={0}";
        public static string GetHospitalByCountry => BaseURL + "api/GetHospitalByCountry?countryId={0}";
        public static string GetHotlineByCityId => BaseURL + "api/GetHotlineByCityId?cityId={0}";
        public static string GetHotOfferURL => BaseURL + "api/GetHotOfferURL?countryId={0}";
        public static string GetLabPdfUrl => BaseURL + "api/GetLabPdfUrl?labId={0}&userId={1}";
        public static string GetMainPersonalDataPerUser => BaseURL + "api/GetMainPersonalDataPerUser?userId={0}&businessUnitId={1}";
        public static string GetMobileLocalSettings => BaseURL + "api/GetMobileLocalSettings";
        public static string GetMyOfferURL => BaseURL + "api/GetMyOfferURL?userId={0}";
        public static string GetOfferByCategoryURL => BaseURL + "api/GetOfferByCategoryURL?countryId={0}&categoryId={1}";
        public static string GetOfferCategoriesURL => BaseURL + "api/GetOfferCategoriesURL";
        /// <summary>
        /// The phone number goes into the query unescaped. A leading "+" is not encoded, and a
        /// query parser may read it as a space.
        /// </summary>
        public static string GetPatientHospitalFilesURL => BaseURL + "api/GetPatientHospitalFilesURL?phoneNumber={0}&buId={1}";
        public static string GetPaymentMetods => BaseURL + "api/GetPaymentMetods";
        public static string GetPlanList => BaseURL + "api/GetPlanList?userId={0}";
        public static string GetProfileData => BaseURL + "api/GetProfileData";
        public static string GetProfileProgressURL => BaseURL + "api/GetProfileProgressURL?userId={0}";
        public static string GetQMSHospitalUrl => BaseURL + "api/GetQMSHospitalUrl?countryId={0}";
        /// <summary>
        /// Takes riskAssessmentId, then language. GetSingleRiskAssessmentResult further on takes
        /// riskId, then a Lead's id, then language.
        /// </summary>
        public static string GetQuestionsById => BaseURL + "api/GetQuestionsById?riskAssessmentId={0}&language={1}";
        public static string GetRateTopics => BaseURL + "api/GetRateTopics?appointmentId={0}";
        public static string GetRecommendedDocs => BaseURL + "api/GetRecommendedDocs?specialtyId={0}&countryId={1}";
        public static string GetRedeemVoucherBages => BaseURL + "api/GetRedeemVoucherBages?userId={0}";
        public static string GetRelatedOfferURL => BaseURL + "api/GetRelatedOfferURL?countryId={0}&offerId={1}";
        public static string GetRelatedUsersByUserURL => BaseURL + "api/GetRelatedUsersByUserURL";
        public static string GetRelationShipLookup => BaseURL + "api/GetRelationShipLookup";
        public static string GetReminderDetails => BaseURL + "api/GetReminderDetails?id={0}";
        public static string GetReservationFiles => BaseURL + "api/GetReservationFiles";
        public static string GetSingleRiskAssessmentResult => BaseURL + "api/GetSingleRiskAssessmentResult?riskId={0}&leadId={1}&language={2}";
        public static string GetSpecialities => BaseURL + "api/GetSpecialities?countryId={0}&appType={1}&language={2}";
        /// <summary>
        /// Read by TermsPrivacyContext; one reply holds both the Arabic and the English links.
        /// </summary>
        public static string GetTermsPrivacyURL => BaseURL + "api/GetTermsPrivacyURL";
        public static string GetTodayActions => BaseURL + "api/GetTodayActions?userId={0}";
        public static string GetTreatmentPlanRecords => BaseURL + "api/GetTreatmentPlanRecords?userId={0}";
        public static string GetUserHealthScoreURL => BaseURL + "api/GetUserHealthScoreURL?userId={0}";
        /// <summary>
        /// string.Format renders a bool as "True" or "False", so isArabic true yields
        /// &amp;isArabic=True. The same holds for PayWithFawryURI, ViewVisit's isManual, and the
        /// booking widget's isArabic and getList.
        /// </summary>
        public static string GetUserNotification => BaseURL + "api/GetUserNotification?accountId={0}&isArabic={1}";
        public static string GetUserNotificationCount => BaseURL + "api/GetUserNotificationCount?accountId={0}";
        public static string GetWhatsappNumber => BaseURL + "api/GetWhatsappNumber";
        public static string IsUserExistUrl => BaseURL + "api/IsUserExistUrl";
        public static string LifeStyleDataUser => BaseURL + "api/LifeStyleDataUser";
        public static string LifeStyleLookups => BaseURL + "api/LifeStyleLookups";
        public static string LikeOrUnlikeArticle => BaseURL + "api/LikeOrUnlikeArticle?id={0}&lang={1}&userId={2}&like={3}&source={4}";
        public static string Log => BaseURL + "api/Log";
        public static string LoginURL => BaseURL + "api/LoginURL";
        public static string MissedApointmentReasonUrl => BaseURL + "api/MissedApointmentReasonUrl";
        public static string NotifyRegisterURL => BaseURL + "api/NotifyRegisterURL";
        public static string NurseShiftDurationURl => BaseURL + "api/NurseShiftDurationURl";
        public static string PayWithFawryURI => BaseURL + "api/PayWithFawryURI?reservationId={0}&isArabic={1}";
        public static string RedeemPointsUrl => BaseURL + "api/RedeemPointsUrl?userId={0}&badgeId={1}";
        public static string SaveInnnerPageRecord => BaseURL + "api/SaveInnnerPageRecord";
        public static string SendOTPMessage => BaseURL + "api/SendOTPMessage";
        public static string SendSMS => BaseURL + "api/SendSMS";
        public static string SetNewPassword => BaseURL + "api/SetNewPassword";
        /// <summary>
        /// Posted by BusinessContext.SetUserConfiguration, with the user id, language and country
        /// id in the body.
        /// </summary>
        public static string SetUserConfiguration => BaseURL + "api/SetUserConfiguration";
        public static string SkipApointmentRateUrl => BaseURL + "api/SkipApointmentRateUrl?appointmentId={0}";
        public static string StopNotifyURL => BaseURL + "api/StopNotifyURL?deviceId={0}";
        public static string StreamFileUrl => BaseURL + "api/StreamFileUrl";
        /// <summary>
        /// Only the language is a placeholder here; nothing else in the submission goes into the
        /// address.
        /// </summary>
        public static string SubmitAssessmentAnswers => BaseURL + "api/SubmitAssessmentAnswers?language={0}";
        public static string SubmitComplainUrl => BaseURL + "api/SubmitComplainUrl";
        public static string SubmitFeedBack => BaseURL + "api/SubmitFeedBack";
        public static string SubmitHomeCareRequest => BaseURL + "api/SubmitHomeCareRequest";
        public static string SyncPatientDataByProvider => BaseURL + "api/SyncPatientDataByProvider";
        public static string SyncTimelineData => BaseURL + "api/SyncTimelineData";
        public static string UpdateLifeStyleLookup => BaseURL + "api/UpdateLifeStyleLookup";
        /// <summary>
        /// Takes propertyName, propertyValue and userId in that order. The value is inserted
        /// unescaped, so one containing "&amp;" or "=" would be split by the query parser.
        /// </summary>
        public static string UpdatePersonalDataPerSingleEntry => BaseURL + "api/UpdatePersonalDataPerSingleEntry?propertyName={0}&propertyValue={1}&userId={2}";
        public static string UpdatePersonalUserDataPerSingleEntry => BaseURL + "api/UpdatePersonalUserDataPerSingleEntry";
        public static string UpdateUserData => BaseURL + "api/UpdateUserData";
        public static string UpdateUserFavoriteDoctors => BaseURL + "api/UpdateUserFavoriteDoctors";
        public static string UpdateUserName => BaseURL + "api/UpdateUserName?userId={0}&fName={1}&sName={2}";
        public static string UpdateUserPhoto => BaseURL + "api/UpdateUserPhoto?userId={0}&newPhoto={1}";
        public static string UploadReservationFile => BaseURL + "api/UploadReservationFile";
        public static string ViewVisit => BaseURL + "api/ViewVisit?userId={0}&isManual={1}";
        public static string VisitDetails => BaseURL + "api/VisitDetails?id={0}";
        #endregion

        #region Online-booking endpoints
        /// <summary>
        /// Built on ApplicationProperties.OnlineBookingBaseURL, which
        /// BusinessContext.SetDomainURLsFromServer fills. Before that runs the base is null or
        /// empty, and C# concatenation then yields just "DotCare/CheckOTP", a relative path. The
        /// stored base must end with a slash, because each path here is appended directly.
        /// </summary>
        public static string CheckOTP => ApplicationProperties.OnlineBookingBaseURL + "DotCare/CheckOTP";
        public static string GetAppointementMedicalReport => ApplicationProperties.OnlineBookingBaseURL + "DotCare/GetAppointementMedicalReport";
        public static string GetDoctorsListBySpeciality => ApplicationProperties.OnlineBookingBaseURL + "DotCare/GetDoctorsListBySpeciality";
        public static string GetHomeCard => ApplicationProperties.OnlineBookingBaseURL + "DotCare/GetHomeCard";
        /// <summary>
        /// Takes userId, then hospitalId. GetNumbersQueuingAppointements adds mobileNumber as a
        /// third argument, and PullNumberUrl adds appointmentId.
        /// </summary>
        public static string GetMonitorQueuingAppointements => ApplicationProperties.OnlineBookingBaseURL + "DotCare/GetMonitorQueuingAppointements?userId={0}&hospitalId={1}";
        public static string GetNextThreeDaysReservationsByUserIdURL => ApplicationProperties.OnlineBookingBaseURL + "DotCare/GetNextThreeDaysReservationsByUserIdURL";
        /// <summary>
        /// The mobileNumber is inserted unescaped, with the same "+" caveat as phoneNumber above.
        /// </summary>
        public static string GetNumbersQueuingAppointements => ApplicationProperties.OnlineBookingBaseURL + "DotCare/GetNumbersQueuingAppointements?userId={0}&hospitalId={1}&mobileNumber={2}";
        public static string GetProfile => ApplicationProperties.OnlineBookingBaseURL + "DotCare/GetProfile";
        public static string GetReservationByUserId => ApplicationProperties.OnlineBookingBaseURL + "DotCare/GetReservationByUserId";
        public static string GetSearchDoctor => ApplicationProperties.OnlineBookingBaseURL + "DotCare/GetSearchDoctor";
        public static string GetSearchSpecialty => ApplicationProperties.OnlineBookingBaseURL + "DotCare/GetSearchSpecialty";
        public static string GetSpecs => ApplicationProperties.OnlineBookingBaseURL + "DotCare/GetSpecs";
        /// <summary>
        /// Takes six arguments: countryId, isArabic, getList, pageNumber, pageSize,
        /// consultaionTypeId. For example, (1, false, true, 1, 20,
        /// (int)ConsultationTypeEnum.Online) ends in
        /// &amp;isArabic=False&amp;getList=True&amp;pageNumber=1&amp;pageSize=20&amp;consultaionTypeId=2.
        /// Passing the enum without the cast would format its name instead of its number.
        /// </summary>
        public static string GetVisitingDoctorsByCountryWidget => ApplicationProperties.OnlineBookingBaseURL + "DotCare/GetVisitingDoctorsByCountryWidget?countryId={0}&isArabic={1}&getList={2}&pageNumber={3}&pageSize={4}&consultaionTypeId={5}";
        public static string PullNumberAppointmentObjectUrl => ApplicationProperties.OnlineBookingBaseURL + "DotCare/PullNumberAppointmentObjectUrl";
        public static string PullNumberUrl => ApplicationProperties.OnlineBookingBaseURL + "DotCare/PullNumberUrl?userId={0}&hospitalId={1}&appointmentId={2}";
        public static string ResendVerificationCode => ApplicationProperties.OnlineBookingBaseURL + "DotCare/ResendVerificationCode";
        public static string SaveQuotaReservationOnlineBooking => ApplicationProperties.OnlineBookingBaseURL + "DotCare/SaveQuotaReservationOnlineBooking";
        public static string SaveVisitingReservation => ApplicationProperties.OnlineBookingBaseURL + "DotCare/SaveVisitingReservation";
        public static string SendOPDReservation => ApplicationProperties.OnlineBookingBaseURL + "DotCare/SendOPDReservation";
        /// <summary>
        /// Like the rest of this region, this resolves against whatever booking base is stored at
        /// the moment it is read. A forced CheckDomainsURl(true) therefore changes the address on
        /// the next read.
        /// </summary>
        public static string UpdateReservationOnlineBooking => ApplicationProperties.OnlineBookingBaseURL + "DotCare/UpdateReservationOnlineBooking";
        public static string VerifyAccount => ApplicationProperties.OnlineBookingBaseURL + "DotCare/VerifyAccount";
        #endregion
    }
}
