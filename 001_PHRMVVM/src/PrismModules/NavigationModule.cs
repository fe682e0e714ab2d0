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

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<OnboardingPage, OnboardingPageViewModel>("OnboardingPage");
            containerRegistry.RegisterForNavigation<WelcomePage, WelcomeViewModel>("Welcome");
            containerRegistry.RegisterForNavigation<GalteRiaMainPage, GalteRiaMainPageViewModel>("GalteRiaMainPage");
            containerRegistry.RegisterForNavigation<SettingsPage, SettingsViewModel>("Settings");
            containerRegistry.RegisterForNavigation<WebViewPage, WebViewViewModel>("WebViewPage");
            containerRegistry.RegisterForNavigation<ComplainPage, ComplainPageViewModel>("ComplainPage");
            containerRegistry.RegisterForNavigation<NewUpdateAvalaiblePage, NewUpdateAvalaiblePageViewModel>("NewUpdateAvalaiblePage");
            // Booking: find a doctor, the profile, and the reservation flow
            containerRegistry.RegisterForNavigation<Views.Booking.SpecialitiesPage, ViewModels.Booking.SpecialitiesViewModel>("Specialities");
            containerRegistry.RegisterForNavigation<Views.Booking.SearchSpecialitiesPage, ViewModels.Booking.SearchSpecialitiesViewModel>("SearchSpecialities");
            containerRegistry.RegisterForNavigation<Views.Booking.DoctorsSearchResultPage, ViewModels.Booking.DoctorsSearchResultViewModel>("DoctorsSearchResult");
            containerRegistry.RegisterForNavigation<Views.Booking.DoctorListPage, ViewModels.Booking.DoctorListViewModel>("DoctorList");
            containerRegistry.RegisterForNavigation<Views.Booking.DoctorProfilePage, ViewModels.Booking.DoctorProfileViewModel>("DoctorProfile");
            containerRegistry.RegisterForNavigation<Views.Booking.VisitingDoctorsPage, ViewModels.Booking.VisitingDoctorsViewModel>("VisitingDoctorsPage");
            containerRegistry.RegisterForNavigation<Views.Reservation.PatientDetailsPage, ViewModels.Reservation.PatientDetailsViewModel>("PatientDetaials");
            containerRegistry.RegisterForNavigation<Views.Reservation.PaymentDetailsPage, ViewModels.Reservation.PaymentDetailsViewModel>("PaymentDetails");
            containerRegistry.RegisterForNavigation<Views.Reservation.ConfirmationDetailsPage, ViewModels.Reservation.ConfirmationDetailsViewModel>("ConfrirmReservation");
        }
    }
}
