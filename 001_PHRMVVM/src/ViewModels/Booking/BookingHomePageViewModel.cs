/*
 * Backs the booking home page: each wired command checks connectivity, records an analytics event
 * and navigates to a booking area. The two consultation commands follow one path. They fetch
 * specialities for the current language and location through BookingContext and map them to UI
 * models with AutoMapper. Then they fill in missing images, filter by consultation kind, sort by
 * name, and pass the result and the consultation type to the Specialities page. The appointments
 * command sends guests to Login with a return target, and the queue command opens a web view on a
 * configured URL. Each command built in the constructor is enabled only while IsNotNavigating is
 * true.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs;
using PHR_MVVM.Models.Booking;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using CustomActions.Common.Translation.Resx;

namespace PHR_MVVM.ViewModels.Booking
{
    public class BookingHomePageViewModel : BaseViewModel
    {
        private readonly BookingContext _bookingContext;
        private readonly HomeCareContext _homeCareContext;
        public DelegateCommand<object> NavigatToInClinicSpesCommand { get; }
        public DelegateCommand<object> NavigatToOnlineConsultationSpesCommand { get; }
        public DelegateCommand<object> NavigatToHomeCareCommand { get; }
        public DelegateCommand<object> NavigatToAppointmentCommand { get; }
        public DelegateCommand<object> NavigatToQueueCommand { get; }

        public DelegateCommand<object> CountrySelectionChangedCommand { get; set; }

        public DelegateCommand<object> CitySelectionChangedCommand { get; set; }
        public DelegateCommand SubmitCitySelectionCommand { get; set; }
        public DelegateCommand<object> GoBackCommand { get; set; }

        #region UI Methods
        public BookingHomePageViewModel(
            BookingContext bookingContext,
            HomeCareContext homeCareContext,
            IMapper mapper,
            INavigationService navigationService
            )
            : base(mapper, navigationService)
        {
            PageTitle = Resource.Booking;
            _bookingContext = bookingContext;
            _homeCareContext = homeCareContext;

            // GoBackCommand passes null as the third handler argument where the navigation
            // commands pass LogUnhandledException. ObservesCanExecute re-evaluates the command's
            // enabled state whenever IsNotNavigating raises a change notification.
            GoBackCommand = new BaseCommandHandler<object>(GoBackCommandExecute, null, null).
                ObservesCanExecute(() => IsNotNavigating);

            NavigatToInClinicSpesCommand = new BaseCommandHandler<object>(NavigatToInClinicSpesCommandExt, null, LogUnhandledException).
                ObservesCanExecute(() => IsNotNavigating);

            NavigatToOnlineConsultationSpesCommand = new BaseCommandHandler<object>(NavigatToOnlineConsultationSpesCommandExt, null, LogUnhandledException).
               ObservesCanExecute(() => IsNotNavigating);

            NavigatToAppointmentCommand = new BaseCommandHandler<object>(NavigatToAppointmentCommandExt, null, LogUnhandledException).
               ObservesCanExecute(() => IsNotNavigating);

            NavigatToQueueCommand = new BaseCommandHandler<object>(NavigatToQueueCommandExt, null, LogUnhandledException).
               ObservesCanExecute(() => IsNotNavigating);
        }

        private async Task GoBackCommandExecute(object obj)
        {
            NavigationParameters param = new NavigationParameters();
            // The dashboard tab index goes with the back navigation under the SelectedTabKey key.
            param.Add(ApplicationProperties.SelectedTabKey, ApplicationProperties.DashBoardTabIndex);
            await GoBackAsync(false, true, param);
        }

        private async Task NavigatToInClinicSpesCommandExt(object obj)
        {
            try
            {
                // Stops before any busy state, request or analytics event when
                // CheckNetworkConnection reports false.
                if (CheckNetworkConnection() == false)
                    return;

                // Location "egypt" maps to 1, and every other value, including null, maps to 2. A
                // language of "ar" sets IsArabic to true, and "en" sets it to false.
                int LocationId = ApplicationProperties.Location == "egypt" ? 1 : 2;
                var IsArabic = ApplicationProperties.Language == "ar";

                List<SpecialityDTOModel> specList = null;
                // IsBusy covers only the fetch; if GetSpecialities throws, the catch block clears
                // it.
                IsBusy = true;
                specList = await _bookingContext.GetSpecialities(IsArabic, LocationId);
                IsBusy = false;
                // A null or empty result ends the command with no navigation and no message to the
                // user.
                if (specList != null && specList.Count > 0)
                {
                    List<SpecialityUIModel> specListUImodle = null;
                    specListUImodle = Mapper.Map<List<SpecialityUIModel>>(specList).ToList();
                    // Specialities without an image get "DefaultSpecialty.png", so the list never
                    // binds an empty image path.
                    specListUImodle.ForEach((spec) =>
                    {
                        if (string.IsNullOrEmpty(spec.ImagePath))
                        {
                            spec.ImagePath = "DefaultSpecialty.png";
                        }
                    });
                    if (specListUImodle != null)
                    {
                        ObservableCollection<SpecialityUIModel> observableCollection = null;
                        // Keeps only specialities whose IsPhysical is true and sorts them by
                        // SpecialtyName. For example, A (physical), B (online only) and C (both)
                        // become A, C.
                        observableCollection = specListUImodle.Where(x => x.IsPhysical == true).OrderBy(s => s.SpecialtyName).ToObservableCollection();
                        if (observableCollection != null)
                        {
                            Analytics.TrackEvent("Booking_PhysicalConsultation_Clicked");
                            var Params = new NavigationParameters();
                            Params.Add("specs", observableCollection);
                            Params.Add("consultationType", ConsultationTypeEnum.Physical);
                            // The Specialities page receives the list under "specs" and the type
                            // under "consultationType"; the online path uses the same keys.
                            await NavigateToAsync("Specialities", Params, true, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Clearing IsBusy here stops a failure during the fetch from leaving the page
                // stuck in its busy state.
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Same flow as the in-clinic command, except for the IsOnline filter, the analytics event
        /// name and ConsultationTypeEnum.Online, so a change to one path often needs the same
        /// change in the other.
        /// </summary>
        private async Task NavigatToOnlineConsultationSpesCommandExt(object obj)
        {
            try
            {
                if (CheckNetworkConnection() == false)
                    return;

                int LocationId = ApplicationProperties.Location == "egypt" ? 1 : 2;
                var IsArabic = ApplicationProperties.Language == "ar";

                List<SpecialityDTOModel> specList = null;
                IsBusy = true;
                specList = await _bookingContext.GetSpecialities(IsArabic, LocationId);
                IsBusy = false;
                if (specList != null && specList.Count > 0)
                {
                    List<SpecialityUIModel> specListUImodle = null;
                    specListUImodle = Mapper.Map<List<SpecialityUIModel>>(specList).ToList();
                    specListUImodle.ForEach((spec) =>
                    {
                        if (string.IsNullOrEmpty(spec.ImagePath))
                        {
                            spec.ImagePath = "DefaultSpecialty.png";
                        }
                    });
                    if (specListUImodle != null)
                    {
                        ObservableCollection<SpecialityUIModel> observableCollection = null;
                        observableCollection = specListUImodle.Where(x => x.IsOnline == true).OrderBy(s => s.SpecialtyName).ToObservableCollection();
                        if (observableCollection != null)
                        {
                            Analytics.TrackEvent("Booking_OnlineConsultation_Clicked");
                            var Params = new NavigationParameters();
                            Params.Add("specs", observableCollection);
                            Params.Add("consultationType", ConsultationTypeEnum.Online);
                            await NavigateToAsync("Specialities", Params, true, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        private async Task NavigatToAppointmentCommandExt(object obj)
        {
            try
            {
                if (CheckNetworkConnection() == false)
                    return;
                Analytics.TrackEvent("Booking_MyAppointments_Clicked");
                // The analytics event is recorded before this check, so guest taps are counted
                // too. Guests go to Login with ReturnPage set to "Appointments" instead of opening
                // the list directly.
                if (ApplicationProperties.IsGuest)
                {
                    var Params = new NavigationParameters();
                    Params.Add("ReturnPage", "Appointments");
                    await NavigateToAsync("Login", Params, true, true);
                    return;
                }

                await NavigateToAsync("Appointments", null, true, true);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        private async Task NavigatToQueueCommandExt(object obj)
        {
            try
            {
                if (CheckNetworkConnection() == false)
                    return;

                Analytics.TrackEvent("Booking_Queue_Clicked");
                var Params = new NavigationParameters();
                Params.Add("Title", Resource.MonitorClinicQueue);
                // Opens the shared WebViewPage with the localized queue title and the URL in
                // ApplicationProperties.QueueHomePageURL. No busy state is set, so the catch
                // block's reset has nothing to undo.
                Params.Add("PageURL", ApplicationProperties.QueueHomePageURL);
                await NavigateToAsync("WebViewPage", Params, true, true);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        #endregion
    }
}
