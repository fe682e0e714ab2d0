/*
 * Shows the home-care service types for a country and reacts when the user taps one. OnNavigatedTo
 * takes the list, consultation type and country id from navigation parameters, and
 * LoadHomeCareTypesCommandExecute can fetch the list instead through HomeCareContext using
 * CountryId and the app language. A tap runs HomeCareTypeClickedCommandExecute, which switches on
 * the item's ActionCode. "ambulance" and "emergency" look up the city hotline and open a call
 * popup guarded by a visibility flag, while the visit, lab and radiology codes navigate to the
 * reservation details page. IsBusy is shared between the lookups and the tap handler, so taps made
 * while a lookup runs are dropped.
 */
using CustomActions.Common;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Models.InnerPage;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Helpers;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using AutoMapper;
using PHR_MVVM.CustomComponents.Popups;
using Xamarin.Essentials;

namespace PHR_MVVM.ViewModels.HomeCare
{
    public class HomeCareTypesViewModel : BaseViewModel
    {
        /// <summary>
        /// Used both for the hotline lookup and for fetching the type list.
        /// </summary>
        private HomeCareContext _HomeCareContext;
        private ObservableCollection<HomeCareType> _HomeCareTypeList;
        /// <summary>
        /// Set once in the constructor: "ksa" in ApplicationProperties.Location picks one resource,
        /// and any other value picks the other.
        /// </summary>
        public string ServiceCitiesNote { get; private set; }
        public ObservableCollection<HomeCareType> HomeCareTypeList
        {
            get { return _HomeCareTypeList; }
            set { SetProperty(ref _HomeCareTypeList, value); }
        }
        /// <summary>
        /// Only written, from the "consultationType" parameter, with ScheduledConsultation when the
        /// list arrives without that key.
        /// </summary>
        public ConsultationTypeEnum ConsultaionType { get; set; }
        /// <summary>
        /// Keeps the last hotline between taps; OpenDailer dials whatever is stored here when the
        /// user presses call.
        /// </summary>
        public string PhoneNumberByCity { get; set; }
        private int countryId;

        /// <summary>
        /// Sent to GetHomeCareTypes and forwarded to the reservation page; it stays 0 until a
        /// "CountryId" parameter arrives.
        /// </summary>
        public int CountryId
        {
            get { return countryId; }
            set { SetProperty(ref countryId, value); }
        }

        private bool _ambulancePopVisible;

        /// <summary>
        /// Set true just before the ambulance popup is pushed and cleared only by that popup's
        /// background command; while it is true, another ambulance tap does the hotline lookup and
        /// then returns without a second popup.
        /// </summary>
        public bool AmbulancePopVisible
        {
            get { return _ambulancePopVisible; }
            set { SetProperty(ref _ambulancePopVisible, value); }
        }
        private bool _emergencyPopVisible;

        /// <summary>
        /// Same guard as AmbulancePopVisible, for the emergency popup.
        /// </summary>
        public bool EmergencyPopVisible
        {
            get { return _emergencyPopVisible; }
            set { SetProperty(ref _emergencyPopVisible, value); }
        }

        #region Commands
        public DelegateCommand<object> HomeCareTypeClickedCommand { get; }
        #endregion
        public HomeCareTypesViewModel(IMapper mapper, INavigationService navigationService, HomeCareContext homeCareContext) : base(mapper, navigationService)
        {
            PageTitle = Resource.HomeCareTittle;
            _HomeCareContext = homeCareContext;
            ServiceCitiesNote = ApplicationProperties.Location == "ksa" ? Resource.ServiceInJeddah : Resource.ServiceInCairoAndAlexandria;
            // The command can execute only while IsNotNavigating, so taps made during a page
            // transition are ignored.
            HomeCareTypeClickedCommand = new BaseCommandHandler<object>(
                                    HomeCareTypeClickedCommandExecute).ObservesCanExecute(() => IsNotNavigating);
        }
        /// <summary>
        /// Looks up the hotline for the current city and falls back to "19999" when the lookup
        /// returns null. If the call throws, the number from the previous lookup is kept, or
        /// "19999" is used when none has been loaded yet.
        /// </summary>
        private async Task GetHotline()
        {
            try
            {
                // While this is true, HomeCareTypeClickedCommandExecute returns at once, so a
                // second tap during the await is dropped.
                IsBusy = true;
                var hotline = await _HomeCareContext.GetHotlineByCityId(LocationHelpers.GetCityId());
                IsBusy = false;
                if (hotline != null)
                    PhoneNumberByCity = hotline;
                else
                    PhoneNumberByCity = "19999";
            }
            catch (Exception ex)
            {
                IsBusy = false;
                if (PhoneNumberByCity == null)
                    PhoneNumberByCity = "19999";
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Dials PhoneNumberByCity and records analytics: 1 tracks the ambulance event, and any
        /// other value tracks the emergency event. If Open throws, the exception is logged and no
        /// event is tracked.
        /// </summary>
        private void OpenDailer(int HomeCareType)
        {
            try
            {
                PhoneDialer.Open(PhoneNumberByCity);
                if (HomeCareType == 1)
                {
                    EventsHelper.TrackEvent("HomeCare_Ambulance_Called");
                }
                else
                {
                    EventsHelper.TrackEvent("HomeCare_Emergency_Called");
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Checks in order: a null item, no network, then a busy flag, each returning silently. The
        /// item is cast to HomeCareType, so any other object type throws. An unknown ActionCode
        /// does nothing.
        /// </summary>
        public async Task HomeCareTypeClickedCommandExecute(object obj)
        {
            if (obj == null)
                return;
            if (!CheckNetworkConnection())
                return;
            if (IsBusy)
                return;
            HomeCareType homeCareTypesModel = (HomeCareType)obj;
            switch (homeCareTypesModel.ActionCode)
            {
                case "ambulance":
                    // The hotline is refreshed before the visibility check on every tap, so the
                    // number follows the current city even when the popup is already open.
                    await GetHotline();
                    if (AmbulancePopVisible)
                        return;
                    AmbulancePopVisible = true;
                    // Call now dials with code 1 (ambulance). The background command clears the
                    // flag so the popup can be opened again, and the click event is tracked only
                    // after the push completes.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new HomeCarePopup() { CallNowCommand = new DelegateCommand(() => { OpenDailer(1); }), HomeCareTypeName = Resource.Ambulance, HomeCareTypeImage = "AmbulancePopup.png", HomeCareTypeMsg = Resource.DoYouNeedAn , BackgroundClickedCommand = new DelegateCommand(() => { AmbulancePopVisible = false; })});
                    EventsHelper.TrackEvent("HomeCare_Ambulance_Clicked");
                    break;
                case "emergency":
                    await GetHotline();
                    
                    if (EmergencyPopVisible)
                        return;
                    EmergencyPopVisible = true;
                    // Same flow as the ambulance case, but it dials with code 2 and clears
                    // EmergencyPopVisible.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new HomeCarePopup() { CallNowCommand = new DelegateCommand(() => { OpenDailer(2); }), HomeCareTypeName = Resource.EmergencyRoom, HomeCareTypeImage = "emergency.png", HomeCareTypeMsg = Resource.DoYouNeedAn ,BackgroundClickedCommand = new DelegateCommand(()=> { EmergencyPopVisible = false; }) });
                    EventsHelper.TrackEvent("HomeCare_Emergency_Clicked");
                    break;
                case "doctor-visit":
                    // Each reservation case sends the tapped item under "HomeCareTypeAction", plus
                    // CountryId and the current city id, to the same page; only the analytics
                    // event name differs.
                    var NavigationParameterDoctorVisit = new NavigationParameters { { "HomeCareTypeAction", homeCareTypesModel } };
                    NavigationParameterDoctorVisit.Add("CountryId", CountryId);
                    NavigationParameterDoctorVisit.Add("CityId", LocationHelpers.GetCityId());
                    EventsHelper.TrackEvent("HomeCare_DoctorVisit_Clicked");
                    await NavigateToAsync("HomeCareReservationDetails", NavigationParameterDoctorVisit);
                    break;
                case "nurse-visit":
                    var NavigationParameterNurseVisit = new NavigationParameters { { "HomeCareTypeAction", homeCareTypesModel } };
                    NavigationParameterNurseVisit.Add("CountryId", CountryId);
                    NavigationParameterNurseVisit.Add("CityId", LocationHelpers.GetCityId());
                    EventsHelper.TrackEvent("HomeCare_NurseVisit_Clicked");
                    await NavigateToAsync("HomeCareReservationDetails", NavigationParameterNurseVisit);
                    break;
                case "physiotherapy":
                    var NavigationParameterPhysiotherapy = new NavigationParameters { { "HomeCareTypeAction", homeCareTypesModel } };
                    NavigationParameterPhysiotherapy.Add("CountryId", CountryId);
                    NavigationParameterPhysiotherapy.Add("CityId", LocationHelpers.GetCityId());
                    EventsHelper.TrackEvent("HomeCare_Physiotherapy_Clicked");
                    await NavigateToAsync("HomeCareReservationDetails", NavigationParameterPhysiotherapy);
                    break;
                case "lab":
                    var NavigationParameterLab = new NavigationParameters { { "HomeCareTypeAction", homeCareTypesModel } };
                    NavigationParameterLab.Add("CountryId", CountryId);
                    NavigationParameterLab.Add("CityId", LocationHelpers.GetCityId());
                    EventsHelper.TrackEvent("HomeCare_Lab_Clicked");
                    await NavigateToAsync("HomeCareReservationDetails", NavigationParameterLab);
                    break;
                case "rad":
                    var NavigationParameterRad = new NavigationParameters { { "HomeCareTypeAction", homeCareTypesModel } };
                    NavigationParameterRad.Add("CountryId", CountryId);
                    NavigationParameterRad.Add("CityId", LocationHelpers.GetCityId());
                    EventsHelper.TrackEvent("HomeCare_Rad_Clicked");
                    await NavigateToAsync("HomeCareReservationDetails", NavigationParameterRad);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Returns without touching IsBusy when there is no network. On failure the exception is
        /// logged and the list is left as it was, and IsBusy is reset on both paths.
        /// </summary>
        public async Task LoadHomeCareTypesCommandExecute()
        {
            if (!CheckNetworkConnection())
                return;
            IsBusy = true;
            try
            {
                // Arabic is requested only when Language is exactly "ar"; every other value
                // fetches the non-Arabic names.
                var isArabic = ApplicationProperties.Language == "ar" ? true : false;
                HomeCareTypeList = await _HomeCareContext.GetHomeCareTypes(CountryId, isArabic);
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
            IsBusy = false;
        }
        /// <summary>
        /// The list and consultation type are read only when "homecaretypes" is present. CountryId
        /// is read separately, so it can arrive with or without a list.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters != null)
            {
                if (parameters.ContainsKey("homecaretypes"))
                {
                    HomeCareTypeList = parameters.ContainsKey("homecaretypes") ?
                    parameters.GetValue<ObservableCollection<HomeCareType>>("homecaretypes") :
                    new ObservableCollection<HomeCareType>();

                    // A null value under the key becomes an empty collection, so the bound list is
                    // never null after this step.
                    if (HomeCareTypeList == null)
                        HomeCareTypeList = new ObservableCollection<HomeCareType>();

                    ConsultaionType = parameters.ContainsKey("consultationType") ?
                    parameters.GetValue<ConsultationTypeEnum>("consultationType") : ConsultationTypeEnum.ScheduledConsultation;

                }
            }
            if (parameters != null)
            {
                if (parameters.ContainsKey("CountryId"))
                {
                    CountryId = parameters.GetValue<int>("CountryId");
                }
            }
        }
    }

}
