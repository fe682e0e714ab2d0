/*
 * Registers the app's pages for Prism navigation, pairing each view with a view model under a
 * string key. Navigation calls elsewhere must pass these keys exactly as written, and many differ
 * from the page class name, so renaming a key here breaks every call that still uses the old
 * string. When a page is created through navigation, Prism uses the paired view model type given
 * here instead of its naming convention. Several view models come from namespaces other than the
 * one matching their view, so the folder of a view does not tell where its view model lives.
 */
using PHR_MVVM.ViewModels.GalteRiaTabbedPage;
using PHR_MVVM.ViewModels.General;
using PHR_MVVM.ViewModels.Onboarding;
using PHR_MVVM.Views.GalteRiaTabbedPage;
using PHR_MVVM.Views.General;
using PHR_MVVM.Views.Onboarding;
using Prism.Ioc;
using Prism.Modularity;
using Xamarin.Forms;

namespace PHR_MVVM.PrismModules
{
    /// <summary>
    /// Registers each page under the name the code navigates to, with its view model.
    /// </summary>
    internal class NavigationModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        /// <summary>
        /// Only records mappings; pages and view models are created later, when a key is navigated
        /// to.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // With no name given, Prism uses the type name "NavigationPage" as the key, and no
            // view model type is paired with it.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            // Keyed by its class name, "OnboardingPage".
            containerRegistry.RegisterForNavigation<OnboardingPage, OnboardingPageViewModel>("OnboardingPage");
            // Keyed "Welcome", without the Page suffix of WelcomePage, so calls must use
            // "Welcome".
            containerRegistry.RegisterForNavigation<WelcomePage, WelcomeViewModel>("Welcome");
            // Keyed by the class name, "GalteRiaMainPage".
            containerRegistry.RegisterForNavigation<GalteRiaMainPage, GalteRiaMainPageViewModel>("GalteRiaMainPage");
            // Keyed "Settings", not "SettingsPage".
            containerRegistry.RegisterForNavigation<SettingsPage, SettingsViewModel>("Settings");
            // The WebViewPage, ComplainPage and NewUpdateAvalaiblePage keys repeat their class
            // names exactly as spelled.
            containerRegistry.RegisterForNavigation<WebViewPage, WebViewViewModel>("WebViewPage");
            containerRegistry.RegisterForNavigation<ComplainPage, ComplainPageViewModel>("ComplainPage");
            containerRegistry.RegisterForNavigation<NewUpdateAvalaiblePage, NewUpdateAvalaiblePageViewModel>("NewUpdateAvalaiblePage");
            // MedicalRecord: the care tab's record cards, adding records, allergies, BMI, vital signs, visits.
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.CardResultPage, ViewModels.MedicalHistory.CardResultViewModel>("CardResult");
            // Keyed "FilterResult", dropping the Page suffix of the class name.
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.FilterResultPage, ViewModels.MedicalHistory.FilterResultPageViewModel>("FilterResult");
            // The view model for this MedicalHistory page comes from ViewModels.Modals, not
            // ViewModels.MedicalHistory.
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.AddNewRecordPage, ViewModels.Modals.AddNewRecordPageViewModel>("AddNewRecord");
            // Keyed "FloatingButton"; the next two keys likewise drop the Page suffix.
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.FloatingButtonPage, ViewModels.MedicalHistory.FloatingButtonViewModel>("FloatingButton");
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.AddMedicationPage, ViewModels.MedicalHistory.AddMedicationViewModel>("AddMedication");
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.MedicalConditionPage, ViewModels.MedicalHistory.MedicalConditionViewModel>("MedicalCondition");
            // Keyed in lower case as "innerpage", unlike the PascalCase keys around it; callers
            // must use it exactly as written.
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.ManageInnerPage, ViewModels.MedicalHistory.ManageInnerViewModel>("innerpage");
            // The allergy pages keep the Page suffix in their keys, unlike the medical record
            // pages above.
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.AllergiesChronicPage, ViewModels.MedicalHistory.AllergiesChronicPageViewModel>("AllergiesChronicPage");
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.AllergyDetailsPage, ViewModels.MedicalHistory.AllergyDetailsPageViewModel>("AllergyDetailsPage");
            // BMIDetailsPageViewModel, like VitalSignDetailsPageViewModel on the next line, sits
            // in the root ViewModels namespace rather than ViewModels.MedicalHistory.
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.BMIDetailsPage, ViewModels.BMIDetailsPageViewModel>("BMIDetailsPage");
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.VitalSignDetailsPage, ViewModels.VitalSignDetailsPageViewModel>("VitalSignDetailsPage");
            // Keyed "VisitDetails" without the Page suffix, while ImageFullScreenPage below keeps
            // its full class name.
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.VisitDetailsPage, ViewModels.MedicalHistory.VisitDetailsPageViewModel>("VisitDetails");
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.ImageFullScreenPage, ViewModels.MedicalHistory.ImageFullScreenViewModel>("ImageFullScreenPage");
            // Keyed "ExportRecords", dropping the Page suffix.
            containerRegistry.RegisterForNavigation<Views.MedicalHistory.ExportRecordsPage, ViewModels.MedicalHistory.ExportRecordsPageViewModel>("ExportRecords");
            // Care calendar: reminders and treatment plans
            containerRegistry.RegisterForNavigation<Views.CareCalendar.AddRecordPage, ViewModels.CareCalendar.AddRecordPageViewModel>("AddRecordReminder");
            // Keyed "ReminderDetails"; the care-calendar AddRecordPage before it is keyed
            // "AddRecordReminder", which keeps it apart from the medical record "AddNewRecord"
            // key.
            containerRegistry.RegisterForNavigation<Views.CareCalendar.ReminderDetailsPage, ViewModels.CareCalendar.ReminderDetailsPageViewModel>("ReminderDetails");
            // Dashboard: notifications, rating, health points
            containerRegistry.RegisterForNavigation<PHR_MVVM.Views.Notification.NotificationCenterPage, PHR_MVVM.ViewModels.Notification.NotificationCenterPageViewModel>("NotificationCenterPage");
            // The RatingActions view is paired with a view model from the root ViewModels
            // namespace.
            containerRegistry.RegisterForNavigation<PHR_MVVM.Views.Rating.RatingActions, PHR_MVVM.ViewModels.RatingActionsViewModel>("RatingActions");
            // Keyed by its class name, "HealthScorePage".
            containerRegistry.RegisterForNavigation<PHR_MVVM.Views.Gamifications.HealthScorePage, PHR_MVVM.ViewModels.Gamifications.HealthScorePageViewModel>("HealthScorePage");
            // Articles and Risk
            containerRegistry.RegisterForNavigation<Views.Articles.ArticlesListPage, ViewModels.Articles.ArticlesListPageViewModel>("ArticlesList");
            containerRegistry.RegisterForNavigation<Views.Articles.ArticleDetailsPage, ViewModels.Articles.ArticleDetailsPageViewModel>("ArticleDetails");
            // Keyed "RiskAssessmentSpeciality", without the Page suffix.
            containerRegistry.RegisterForNavigation<Views.RiskAssessment.RiskAssessmentSpecialityPage, ViewModels.RiskAssessment.RiskAssessmentSpecialityPageViewModel>("RiskAssessmentSpeciality");
            // Keeps the Page suffix in its key, and its view model comes from the root ViewModels
            // namespace, unlike the other risk pages.
            containerRegistry.RegisterForNavigation<Views.RiskAssessment.RiskAssessmentQuestionsPage, ViewModels.RiskAssessmentQuestionsPageViewModel>("RiskAssessmentQuestionsPage");
            containerRegistry.RegisterForNavigation<Views.RiskAssessment.ToWhomPage, ViewModels.RiskAssessment.ToWhomPageViewModel>("ToWhomPage");
            // Keyed "ResultOfRiskAssessment", a different word order from the class name
            // ResultOfAssessmentPage.
            containerRegistry.RegisterForNavigation<Views.RiskAssessment.ResultOfAssessmentPage, ViewModels.RiskAssessment.ResultOfAssessmentPageViewModel>("ResultOfRiskAssessment");
            // Booking: find a doctor, the profile, and the reservation flow
            containerRegistry.RegisterForNavigation<Views.Booking.SpecialitiesPage, ViewModels.Booking.SpecialitiesViewModel>("Specialities");
            // The search and doctor-list keys drop the Page suffix of their classes.
            containerRegistry.RegisterForNavigation<Views.Booking.SearchSpecialitiesPage, ViewModels.Booking.SearchSpecialitiesViewModel>("SearchSpecialities");
            containerRegistry.RegisterForNavigation<Views.Booking.DoctorsSearchResultPage, ViewModels.Booking.DoctorsSearchResultViewModel>("DoctorsSearchResult");
            containerRegistry.RegisterForNavigation<Views.Booking.DoctorListPage, ViewModels.Booking.DoctorListViewModel>("DoctorList");
            containerRegistry.RegisterForNavigation<Views.Booking.DoctorProfilePage, ViewModels.Booking.DoctorProfileViewModel>("DoctorProfile");
            // Keeps the Page suffix, so calls use "VisitingDoctorsPage".
            containerRegistry.RegisterForNavigation<Views.Booking.VisitingDoctorsPage, ViewModels.Booking.VisitingDoctorsViewModel>("VisitingDoctorsPage");
            // Keyed "PatientDetaials" as spelled here; callers must use this exact string.
            containerRegistry.RegisterForNavigation<Views.Reservation.PatientDetailsPage, ViewModels.Reservation.PatientDetailsViewModel>("PatientDetaials");
            // Keyed "PaymentDetails", without the Page suffix.
            containerRegistry.RegisterForNavigation<Views.Reservation.PaymentDetailsPage, ViewModels.Reservation.PaymentDetailsViewModel>("PaymentDetails");
            // Keyed "ConfrirmReservation" as spelled here, not after the class name
            // ConfirmationDetailsPage.
            containerRegistry.RegisterForNavigation<Views.Reservation.ConfirmationDetailsPage, ViewModels.Reservation.ConfirmationDetailsViewModel>("ConfrirmReservation");
            // Account: log in, register, verify, reset password, family member, profile
            containerRegistry.RegisterForNavigation<Views.Authentication.Login, ViewModels.Authentication.LoginViewModel>("Login");
            // The authentication keys match their view class names, which carry no Page suffix.
            containerRegistry.RegisterForNavigation<Views.Authentication.Register, ViewModels.Authentication.RegisterViewModel>("Register");
            // ForgetPass is paired with ForgetPasswordViewModel, whose name differs from the
            // view's.
            containerRegistry.RegisterForNavigation<Views.Authentication.ForgetPass, ViewModels.Authentication.ForgetPasswordViewModel>("ForgetPass");
            containerRegistry.RegisterForNavigation<Views.Authentication.VerificationCode, ViewModels.Authentication.VerificationCodeViewModel>("VerificationCode");
            containerRegistry.RegisterForNavigation<Views.Authentication.ResetPassword, ViewModels.Authentication.ResetPasswordViewModel>("ResetPassword");
            // RelatedAccountInfoViewModel comes from the root ViewModels namespace although the
            // view sits under Views.Authentication.
            containerRegistry.RegisterForNavigation<Views.Authentication.RelatedAccountInfo, ViewModels.RelatedAccountInfoViewModel>("RelatedAccountInfo");
            // ProfileView is paired with ProfileViewViewModel from the root ViewModels namespace.
            containerRegistry.RegisterForNavigation<ProfileView, ViewModels.ProfileViewViewModel>("ProfileView");
            // Sync: import records from a hospital (identity check with a one-time code, hospital files)
            containerRegistry.RegisterForNavigation<Views.Sync.AccountsPage, ViewModels.Sync.AccountsPageViewModel>("AccountsPage");
            // The sync keys repeat their class names, Page suffix included.
            containerRegistry.RegisterForNavigation<Views.Sync.IdentityVerificationPage, ViewModels.Sync.IdentityVerificationPageViewModel>("IdentityVerificationPage");
            containerRegistry.RegisterForNavigation<Views.Sync.HospitalFilesPage, ViewModels.Sync.HospitalFilesPageViewModel>("HospitalFilesPage");
            // Home care and the hospital queue
            containerRegistry.RegisterForNavigation<Views.HomeCare.HomeCareTypes, ViewModels.HomeCare.HomeCareTypesViewModel>("HomeCareTypes");
            // HomeCareReservationDetailsViewModel comes from the root ViewModels namespace, unlike
            // HomeCareTypesViewModel.
            containerRegistry.RegisterForNavigation<Views.HomeCare.HomeCareReservationDetails, ViewModels.HomeCareReservationDetailsViewModel>("HomeCareReservationDetails");
            // The queue pages are keyed by their class names.
            containerRegistry.RegisterForNavigation<Views.Queue.QMSFirstPage, ViewModels.Queue.QMSFirstPageViewModel>("QMSFirstPage");
            containerRegistry.RegisterForNavigation<Views.Queue.GetNumberPage, ViewModels.Queue.GetNumberPageViewModel>("GetNumberPage");
            containerRegistry.RegisterForNavigation<Views.Queue.MonitorQueue, ViewModels.Queue.MonitorQueueViewModel>("MonitorQueue");
            // Offers: the list by category, details, booking (customer info) and my offers
            containerRegistry.RegisterForNavigation<Views.Offer.OfferListPage, ViewModels.Offer.OfferListPageViewModel>("OfferListPage");
            // The offer keys repeat their class names, Page suffix included.
            containerRegistry.RegisterForNavigation<Views.Offer.OfferDetailsPage, ViewModels.Offer.OfferDetailsPageViewModel>("OfferDetailsPage");
            containerRegistry.RegisterForNavigation<Views.Offer.CustomerInfoPage, ViewModels.Offer.CustomerInfoPageViewModel>("CustomerInfoPage");
            containerRegistry.RegisterForNavigation<Views.Offer.MyOfferPage, ViewModels.Offer.MyOfferPageViewModel>("MyOfferPage");
            // Appointments: the list, the visit report, files, favourites
            containerRegistry.RegisterForNavigation<Views.Appointement.AppointmentsPage, ViewModels.Appointement.AppointmentsViewModel>("Appointments");
            // MedReportView is keyed "AppointementReportView", not by its class name, so calls
            // must use that string.
            containerRegistry.RegisterForNavigation<Views.Appointement.MedReportView, ViewModels.Appointement.MedReportViewViewModel>("AppointementReportView");
            // Keyed by its class name, "UploadFilesPage".
            containerRegistry.RegisterForNavigation<Views.Appointement.UploadFilesPage, ViewModels.Appointement.UploadFilesPageViewModel>("UploadFilesPage");
            // MyFavoritesPage is keyed "MyFavorite", singular and without the Page suffix.
            containerRegistry.RegisterForNavigation<Views.MyFavorites.MyFavoritesPage, ViewModels.MyFavorites.MyFavoritesPageViewModel>("MyFavorite");
        }
    }
}
