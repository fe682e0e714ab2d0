/*
 * Drives a booking tab whose commands open pages for in-clinic and online specialities, home-care
 * types, favourite doctors, appointments and the queue. All eight commands log exceptions through
 * LogUnhandledException and can run only while IsNotNavigating is true. Speciality lists come from
 * a shared singleton cache, which is refilled from the server only when it is flagged for update.
 * The queue flow runs in a fixed order: a command loads QMS business units and opens a sheet
 * passed in by the view, the user marks a unit as selected, and the submit command then opens a
 * web view, the login page or MonitorQueue. QMSBusinessUnitsList and QueueAppointments hold the
 * state these steps share.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Newtonsoft.Json;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs;
using PHR_MVVM.Business.Models.DTOs.Queue;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Booking;
using PHR_MVVM.Models.Queue;
using PHR_MVVM.Singletons;
using PHR_MVVM.Views;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.GalteRiaTabbedPage
{
    public class BookingTabViewViewModel : BaseViewModel
    {
        /// <summary>
        /// Assigned only in NavigatToMonitorQueueCommandExt, from the command parameter.
        /// SubmitHospitalOfQmsCommandExecute closes it on each of its three branches.
        /// </summary>
        public SheetContainer MonitorQueueSheet;
        private readonly  QueueContext _queueContext;
        /// <summary>
        /// Replaced as a whole by GetQMSBusinessUnit. A fetch that is offline, fails or maps to
        /// null keeps the previous list. The IsSelected flag on its items picks the unit that the
        /// submit command acts on.
        /// </summary>
        private ObservableCollection<QMSHospitalUI> _QMSBusinessUnitsList = new ObservableCollection<QMSHospitalUI>();
        /// <summary>
        /// Replaced as a whole by GetQueuingAppointements. It is reset to empty before each
        /// hospital's fetch, so it stays empty when that fetch is skipped, returns null or fails.
        /// </summary>
        private ObservableCollection<QueueAppointmentsUI> _QueueAppointments = new ObservableCollection<QueueAppointmentsUI>();
        /// <summary>
        /// Because the whole collection is swapped rather than edited, the setter's SetProperty
        /// call is what makes bound views pick up a new list.
        /// </summary>
        public ObservableCollection<QMSHospitalUI> QMSBusinessUnitsList
        {
            get { return _QMSBusinessUnitsList; }
            set { SetProperty(ref _QMSBusinessUnitsList, value); }
        }
        public ObservableCollection<QueueAppointmentsUI> QueueAppointments
        {
            get { return _QueueAppointments; }
            set { SetProperty(ref _QueueAppointments, value); }
        }
        /// <summary>
        /// Has no initializer, so it stays null until GetHomeCareServices assigns a result.
        /// </summary>
        private ObservableCollection<HomeCareType> homeCareTypeList;
        public ObservableCollection<HomeCareType> HomeCareTypeList
        {
            get { return homeCareTypeList; }
            set { SetProperty(ref homeCareTypeList, value); }
        }
        #region Commands

        public DelegateCommand SubmitHospitalOfQms { get; set; }

        public DelegateCommand FavDocCommand { get; set; }

        public DelegateCommand<object> NavigatToInClinicSpesCommand { get; set; }

        public DelegateCommand<object> NavigatToOnlineConsultationSpesCommand { get; set; }

        public DelegateCommand NavigatToHomeCareTypesCommand { get; set; }

        public DelegateCommand<object> NavigatToQueueCommand { get; set; }

        public DelegateCommand NavigatToGetNumberCommand { get; set; }

        public DelegateCommand<object> NavigatToAppointmentCommand { get; set; }

        #endregion
        /// <summary>
        /// Initializes the commands.
        /// </summary>
        public BookingTabViewViewModel(IMapper mapper, INavigationService navigationService, QueueContext queueContext) : base(mapper, navigationService)
        {
            _queueContext = queueContext;
            initCommands();
        }

        #region Methods
        /// <summary>
        /// Each command observes IsNotNavigating, so a tap made while a navigation is still running
        /// is not executed. The pairs are not matched by name: NavigatToQueueCommand opens the
        /// monitor sheet, and NavigatToGetNumberCommand runs NavigatToQueueCommandExt.
        /// </summary>
        private void initCommands()
        {
            SubmitHospitalOfQms = new BaseCommandHandler(SubmitHospitalOfQmsCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            FavDocCommand = new BaseCommandHandler(NavigateToFavoriteDoctorsCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigatToInClinicSpesCommand = new BaseCommandHandler<object>(NavigatToInClinicSpesCommandExt, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigatToOnlineConsultationSpesCommand = new BaseCommandHandler<object>(NavigatToOnlineConsultationSpesCommandExt, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigatToHomeCareTypesCommand = new BaseCommandHandler(navigateToHomecareTypes, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigatToAppointmentCommand = new BaseCommandHandler<object>(NavigatToAppointmentCommandExt, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigatToQueueCommand = new BaseCommandHandler<object>(NavigatToMonitorQueueCommandExt, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigatToGetNumberCommand = new BaseCommandHandler(NavigatToQueueCommandExt, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
        }
        /// <summary>
        /// Does nothing when no unit is marked IsSelected. If several units are selected,
        /// FirstOrDefault takes the first one in list order.
        /// </summary>
        private async void SubmitHospitalOfQmsCommandExecute()
        {
            #region Get QMS Broadcast
            var BussinessUnit = QMSBusinessUnitsList.Where(x => x.IsSelected).FirstOrDefault();
            if (BussinessUnit != null)
            {
                // A unit not flagged IsNewQMS is shown through its MonitorQueueURL in a web view,
                // titled with the Resource.MonitorQueue text.
                if (!BussinessUnit.IsNewQMS)
                {
                    IsBusy= false;    
                   MonitorQueueSheet.CloseSheet();
                    OpenWebView(Resource.MonitorQueue,BussinessUnit.MonitorQueueURL);

                }
                else if (ApplicationProperties.IsGuest)
                {
                    IsBusy = false;
                    // A guest is sent to Login modally, with ReturnPage "MonitorQueue" and the
                    // hospital Id passed along.
                    var parameter = new NavigationParameters();
                    parameter.Add("ReturnPage", "MonitorQueue");
                    parameter.Add("HospitalId", BussinessUnit.Id);
                    MonitorQueueSheet.CloseSheet();
                    await NavigateToAsync("Login", parameter, isModal: true);
                }
                else
                {
                    IsBusy = false;
                    QueueAppointments = new ObservableCollection<QueueAppointmentsUI>();
                    await GetQueuingAppointements(BussinessUnit.Id);
                    var parameter = new NavigationParameters();
                    // Passes whatever GetQueuingAppointements left behind. When the fetch was
                    // skipped or failed, this is the empty collection from the reset above, and
                    // MonitorQueue still opens.
                    parameter.Add("QueuingList", QueueAppointments);
                    parameter.Add("HospitalId", BussinessUnit.Id);
                    MonitorQueueSheet.CloseSheet();
                    await NavigateToAsync("MonitorQueue", parameter, isModal: true);

                }
            }
            #endregion

        }
        private async Task NavigatToInClinicSpesCommandExt(object obj)
        {
            try
            {
                if (!CheckNetworkConnection())
                {
                    return;
                }
                // True only when Language is exactly "ar". Any other value, including null, gives
                // false.
                bool langbool = ApplicationProperties.Language == "ar" ? true : false;
                List<SpecialityDTOModel> lstSpec = null;
                // The server is asked only when the singleton is flagged for update. A null result
                // leaves the flag set, so the next tap tries again, and in that case nothing is
                // shown.
                if (SingletonSpecialities.CurrentInstance.IsSpecialitiesNeedUpdate())
                {
                    IsBusy = true;
                    lstSpec = await BookingContext.GetSpecialities(langbool, LocationHelpers.GetCountryId());
                    IsBusy = false;
                    if (lstSpec != null)
                    {
                        SingletonSpecialities.CurrentInstance.SetSpecialitiesNeedUpdateValue(false);
                        SingletonSpecialities.CurrentInstance.SetSpecialities(lstSpec);
                    }
                }
                else
                {
                    lstSpec = SingletonSpecialities.CurrentInstance.GetSpecialities();
                }
                // A null or empty list ends the command silently, with no navigation and no
                // message.
                if (lstSpec != null && lstSpec.Count > 0)
                {
                    List<SpecialityUIModel> SpecilaitiesList = null;
                    SpecilaitiesList = Mapper.Map<List<SpecialityUIModel>>(lstSpec).ToList();
                    if (SpecilaitiesList != null)
                    {
                        ObservableCollection<SpecialityUIModel> Specilaities = null;
                        // Keeps only specialities whose IsPhysical is true; a null IsPhysical
                        // counts as false. The result is sorted by SpecialtyName with the default
                        // string comparer, so "Cardiology" comes before "Dermatology".
                        Specilaities = SpecilaitiesList.Where(x => x.IsPhysical != null && x.IsPhysical.Value).OrderBy(s => s.SpecialtyName).ToObservableCollection();
                        if (Specilaities != null)
                        {
                            EventsHelper.TrackEvent("Booking_Physical_Clicked");
                            var parameter = new NavigationParameters();
                            parameter.Add("specs", Specilaities);
                            parameter.Add("consultationType", ConsultationTypeEnum.Physical);
                            await NavigateToAsync("Specialities", parameter, isModal: true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Resetting IsBusy here is needed because an exception from GetSpecialities skips
                // the reset after the await.
                IsBusy = false;
                LogUnhandledException(ex);
            }

        }
        /// <summary>
        /// Follows the same cache-then-filter flow as the in-clinic command. It differs in the
        /// IsOnline filter, the Online consultation type, the tracked event name and the default
        /// image step.
        /// </summary>
        private async Task NavigatToOnlineConsultationSpesCommandExt(object obj)
        {
            try
            {
                if (!CheckNetworkConnection())
                {
                    return;
                }
                bool langbool = ApplicationProperties.Language == "ar" ? true : false;
                List<SpecialityDTOModel> lstSpec = null;
                if (SingletonSpecialities.CurrentInstance.IsSpecialitiesNeedUpdate())
                {
                    IsBusy = true;
                    lstSpec = await BookingContext.GetSpecialities(langbool, LocationHelpers.GetCountryId());
                    IsBusy = false;
                    if (lstSpec != null)
                    {
                        SingletonSpecialities.CurrentInstance.SetSpecialitiesNeedUpdateValue(false);
                        SingletonSpecialities.CurrentInstance.SetSpecialities(lstSpec);
                    }
                }
                else
                {
                    lstSpec = SingletonSpecialities.CurrentInstance.GetSpecialities();
                }
                if (lstSpec != null && lstSpec.Count > 0)
                {
                    List<SpecialityUIModel> SpecilaitiesList = null;
                    SpecilaitiesList = Mapper.Map<List<SpecialityUIModel>>(lstSpec).ToList();
                    // Gives every mapped speciality that has a null or empty ImagePath the image
                    // "DefaultSpecialty.png" before filtering, so the Specialities page always
                    // gets a path.
                    SpecilaitiesList.ForEach(spec => {
                        if (string.IsNullOrEmpty(spec.ImagePath))
                        {
                            spec.ImagePath = "DefaultSpecialty.png";
                        }
                    });
                    if (SpecilaitiesList != null)
                    {
                        ObservableCollection<SpecialityUIModel> Specilaities = null;
                        // As with IsPhysical, a null IsOnline excludes the speciality.
                        Specilaities = SpecilaitiesList.Where(x => x.IsOnline != null && x.IsOnline.Value).OrderBy(s => s.SpecialtyName).ToObservableCollection();
                        if (Specilaities != null)
                        {
                            EventsHelper.TrackEvent("Booking_Online_Clicked");
                            var parameter = new NavigationParameters();
                            parameter.Add("specs", Specilaities);
                            parameter.Add("consultationType", ConsultationTypeEnum.Online);
                            await NavigateToAsync("Specialities", parameter, isModal: true);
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
        /// <summary>
        /// This method has no try/catch, so an exception falls through to the command's
        /// LogUnhandledException handler.
        /// </summary>
        private async Task navigateToHomecareTypes()
        {
            var CountryID = LocationHelpers.GetCountryId();
            ObservableCollection<HomeCareType> type = null;
            // When offline, GetHomeCareServices returns an empty, non-null collection, so
            // HomeCareTypes still opens with no entries. The page is skipped only when the
            // returned value is null.
            var services = await GetHomeCareServices(CountryID);
            if (services != null)
            {
                type = new ObservableCollection<HomeCareType>(services);
            }
            
            if (type!=null)
            {
                var parameter = new NavigationParameters();
                parameter.Add("homecaretypes", type);
                parameter.Add("consultationType", ConsultationTypeEnum.Home);
                parameter.Add("CountryId", CountryID);
                await NavigateToAsync("HomeCareTypes", parameter, isModal: true);
            }
            // Tracked after the navigation attempt, whether or not a page was opened.
            EventsHelper.TrackEvent("Booking_HomeCare_Clicked");
        }
        /// <summary>
        /// Returns the HomeCareTypeList property rather than a local. After a failed fetch it
        /// therefore returns the list from an earlier successful call, or null if there was none.
        /// The caught exception is logged and not rethrown.
        /// </summary>
        private async Task<ObservableCollection<HomeCareType>> GetHomeCareServices(int IdOfCountry)
        {
            if (!CheckNetworkConnection())
            {
                return new ObservableCollection<HomeCareType>();
            }
            IsBusy = true;
            
            try
            {
                bool langbool = ApplicationProperties.Language == "ar" ? true : false;
                HomeCareTypeList = await _homeCareContext.GetHomeCareTypes(IdOfCountry,langbool);
                
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
            // Reached on both the success path and the failure path, so IsBusy ends false either
            // way.
            IsBusy = false;
            return HomeCareTypeList;
        }
        private async Task NavigatToQueueCommandExt()
        {
            try
            {
                if (!CheckNetworkConnection())
                {
                    return;
                }
                // A guest is sent to Login with ReturnPage "QMSFirstPage", and the business units
                // are never loaded.
                if (ApplicationProperties.IsGuest)
                {
                    var Parameter = new NavigationParameters();
                    Parameter.Add("ReturnPage", "QMSFirstPage");
                    await NavigateToAsync("Login", Parameter, isModal: true);

                    return ;
                }
              
                await GetQMSBusinessUnit();
                var parameter = new NavigationParameters();
                // The list is added only when it has at least one unit. Otherwise QMSFirstPage
                // opens with an empty parameter set.
                if (QMSBusinessUnitsList != null && QMSBusinessUnitsList.Count > 0)
                {
                    parameter.Add("BusinessUnitsList", QMSBusinessUnitsList);
                }
                await NavigateToAsync("QMSFirstPage", parameter, isModal: true);

            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }

        }
        /// <summary>
        /// When offline or a guest, returns without touching QueueAppointments. The caller's reset
        /// value then stands.
        /// </summary>
        private async Task GetQueuingAppointements(int hospitalId)
        {
            if (!CheckNetworkConnection())
            {
                return;
            }
            if (ApplicationProperties.IsGuest)
            {
                return;
            }
            try
            {
                IsBusy = true;               
                var QueuingList = await _queueContext.GetMonitorQueuingAppointements(ApplicationProperties.ActiveUserID,hospitalId);
                if (QueuingList != null)
                {
                    // Mapped into a new collection and assigned through the property, so bindings
                    // see the replacement. A null server result leaves the collection unchanged.
                    QueueAppointments = Mapper.Map<List<QueueAppointmentsUI>>(QueuingList).ToObservableCollection();
                }
                
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }

        }
        /// <summary>
        /// Loads the units before opening the sheet, so the sheet shows the list as it stands after
        /// the fetch. There is no network check here; when offline, GetQMSBusinessUnit returns
        /// early and the sheet opens with the previous list.
        /// </summary>
        private async Task NavigatToMonitorQueueCommandExt(object obj)
        {
            try
            {
                await GetQMSBusinessUnit();
                // The command parameter must be a SheetContainer. Any other type throws an
                // InvalidCastException, which the catch below logs, and the sheet does not open.
                MonitorQueueSheet = (SheetContainer)obj;
               await MonitorQueueSheet.OpenSheet();



            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }
        private async Task GetQMSBusinessUnit()
        {
            if (!CheckNetworkConnection())
            {
                return;
            }
            try
            {
                IsBusy = true;
                int CountryId = LocationHelpers.GetCountryId();
                var BusinessUnits = await _queueContext.GetQMSBusinessUnits(CountryId);
                // Cleared before mapping, so a mapping exception reaches the catch with IsBusy
                // already false. The catch sets it again anyway.
                IsBusy = false;
                if (BusinessUnits != null)
                {
                
                    var BusinessUnitsUI = Mapper.Map<ObservableCollection<QMSHospitalUI>>(BusinessUnits);
                    // A null mapping result returns early and keeps the previous list.
                    if (BusinessUnitsUI == null)
                        return;

                    QMSBusinessUnitsList = BusinessUnitsUI;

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
                if (!CheckNetworkConnection())
                {
                    return;
                }
                // Tracked before the guest check, so guest taps are counted too.
                EventsHelper.TrackEvent("Booking_MyAppointments_Clicked");
                if (ApplicationProperties.IsGuest)
                {                   
                    NavigationParameters parameter = new NavigationParameters();
                    parameter.Add("ReturnPage", "Appointments");
                    await NavigateToAsync("Login", parameter, isModal: true);
                    return;
                }
               
                await NavigateToAsync("Appointments", isModal: true);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Unlike the other handlers, this one has no network check and tracks no event.
        /// </summary>
        private async Task NavigateToFavoriteDoctorsCommandExecute()
        {                       
            await NavigateToAsync("MyFavorite", isModal: true);
        }
        /// <summary>
        /// Runs the inherited CloseEmergencyCommand every time the page is left, after the base
        /// handling has finished.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            CloseEmergencyCommand.Execute();
        }

        #endregion
    }
}
