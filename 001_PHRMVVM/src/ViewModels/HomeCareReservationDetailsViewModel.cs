/*
 * Drives the home-care booking details screen: the user picks a service date, a shift period and,
 * by visit type, a nurse shift or a doctor speciality, and may attach images; the view model then
 * packs these into a reservation model and navigates on. OnNavigatedTo loads the shift periods
 * first and reads the visit type, city and country from the navigation parameters, so
 * HomeCareShifts must be filled before any date or shift handler runs. Each selection handler
 * writes into reservationModel and then recomputes IsValidView through ValidateReservationObject.
 * The rules that validation applies depend on HomeCareActionCode.
 */
using AutoMapper;
using CustomActions.Common;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs.HomeCare;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Booking;
using PHR_MVVM.Models.HomeCare;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

using PHR_MVVM.Helpers;

using CustomAction = CustomActions.Common.Translation.Resx;
using PHR_MVVM.Business.Models.DTOs;
using CustomActions.Common.Cache;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using static PHR_MVVM.ViewModels.BaseViewModel;

namespace PHR_MVVM.ViewModels
{
    /// <summary>
    /// Inherits mapping, navigation, busy state and exception logging from BaseViewModel and uses
    /// them throughout the selection and navigation flow.
    /// </summary>
    public class HomeCareReservationDetailsViewModel : BaseViewModel
    {
        #region Propreties
        public IMediaHelper _MediaHelper { get; set; }
        /// <summary>
        /// Set while the speciality popup is opening or open, so that a second tap cannot push
        /// another popup; cleared on selection, on a background click or on failure.
        /// </summary>
        private bool IsClicked;
        public HomeCareReservationModel reservationModel
        {
            get => _reservationModel;
            set => SetProperty(ref _reservationModel, value);
        }
        public SpecialityUIModel HomeCareDoctorSpeciality
        {
            get => _HomeCareDoctorSpeciality;
            set => SetProperty(ref _HomeCareDoctorSpeciality, value);
        }
        /// <summary>
        /// Set from the incoming HomeCareType; "nurse-visit" and "doctor-visit" each add one
        /// required field in ValidateReservationObject, and any other value needs only a date and a
        /// shift.
        /// </summary>
        private string HomeCareActionCode = string.Empty;
        public string lblSelectedDate
        {
            get => _lblSelectedDate;
            set => SetProperty(ref _lblSelectedDate, value);
        }
        /// <summary>
        /// Shown until a date is chosen, after which DateSelectedCommandExecute replaces it with
        /// the formatted date.
        /// </summary>
        private string _lblSelectedDate = CustomActions.Common.Translation.Resx.Resource.Select;
        public DateTime SelectedDate
        {
            get => selectedDate;
            set => SetProperty(ref selectedDate, value);
        }
        public ObservableCollection<NurseShiftDuration> Shifts
        {
            get => _Shifts;
            set => SetProperty(ref _Shifts, value);
        }
        public List<HomeCareShiftPeriodUIModel> HomeCareShifts
        {
            get => _HomeCareShifts;
            set => SetProperty(ref _HomeCareShifts, value);
        }
        public bool NurseVisitShiftsVisible
        {
            get => _NurseVisitShiftsVisible;
            set => SetProperty(ref _NurseVisitShiftsVisible, value);
        }
        public bool DoctorVisitVisible
        {
            get => _DoctorVisitVisible;
            set => SetProperty(ref _DoctorVisitVisible, value);
        }
        public bool IsValidView
        {
            get => _IsValidView;
            set => SetProperty(ref _IsValidView, value);
        }
        /// <summary>
        /// Plain auto-property without change notification; HandleReservationModel reads its Id, so
        /// it must be set from the navigation parameters before the user proceeds.
        /// </summary>
        public HomeCareType SelectedHomeCareType { get; set; }
        public bool NoShiftsAvaliable
        {
            get => _NoShiftsAvaliable;
            set => SetProperty(ref _NoShiftsAvaliable, value);

        }
        public DateTime MinimumDate
        {
            get => minimumDate;
            set => SetProperty(ref minimumDate, value);
        }
        public int SelectedCityId
        {
            get => selectedCityId;
            set => SetProperty(ref selectedCityId, value);
        }
        public int SelectedCountryId
        {
            get => _selectedCountryId;
            set => SetProperty(ref _selectedCountryId, value);
        }
        public DelegateCommand<object> HomeCareShiftsChangedCommand { get; }
        public DelegateCommand DateSelectedCommand { get; }
        public DelegateCommand<object> AddAttachementCardImagesCommand { get; }
        public DelegateCommand<object> ChangeNurseShiftCommand { get; }
        public DelegateCommand<object> HomeCareDoctorSpecialityCommand { get; }
        public DelegateCommand<object> GoToPatientDetailsCommand { get; }
        public DelegateCommand<object> DeleteAttachementImagesCommand { get; }
        private readonly HomeCareContext _HomeCareContext;
        private readonly BookingContext _BookingContext;
        private HomeCareReservationModel _reservationModel;
        /// <summary>
        /// Starts at MinValue, so running the date command before a pick clamps the date to the
        /// current moment.
        /// </summary>
        private DateTime selectedDate = DateTime.MinValue;
        private bool _NurseVisitRequiredVisible = false;
        /// <summary>
        /// These four flags are only written inside ValidateReservationObject and combined there
        /// into its result; nothing else reads them.
        /// </summary>
        private bool _DateRequiredVisible = false;
        private bool _DoctorVisitRequiredVisible = false;
        private bool _ShiftTimeRequiredVisible = false;
        private bool _IsValidView = false;
        private bool _NoShiftsAvaliable = false;
        private bool FromKsaDashboard = false;
        /// <summary>
        /// Captured once at construction, so it does not advance if the page stays open past
        /// midnight.
        /// </summary>
        private DateTime minimumDate = DateTime.Now;
        private SpecialityUIModel _HomeCareDoctorSpeciality;
        private ObservableCollection<NurseShiftDuration> _Shifts;
        private List<HomeCareShiftPeriodUIModel> _HomeCareShifts;
        private bool _NurseVisitShiftsVisible = false;
        private bool _DoctorVisitVisible = false;
        /// <summary>
        /// Holds the last nurse shift id as text, so that choosing the same radio button again is
        /// ignored.
        /// </summary>
        private string NurseShiftRadioButtonSelectedIndex;
        private int selectedCityId = 0;
        private int _selectedCountryId = 0;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="navigationService">Navigation Service.</param>
        public HomeCareReservationDetailsViewModel
        (
            IMapper mapper,
            IMediaHelper mediaHelper,
            INavigationService navigationService,
            HomeCareContext homeCareContext,
            BookingContext bookingContext
        ) : base(mapper, navigationService)
        {
            _HomeCareContext = homeCareContext;
            _BookingContext = bookingContext;

            _MediaHelper = mediaHelper;

            reservationModel = new HomeCareReservationModel();
            // Each command routes exceptions to LogUnhandledException, and through
            // ObservesCanExecute it can only run while IsNotNavigating is true.
            DateSelectedCommand = new BaseCommandHandler(() => DateSelectedCommandExecute(), null, exception => LogUnhandledException(exception)).ObservesCanExecute(() => IsNotNavigating);
            // Attachment adding and deleting are handed entirely to the media helper, which later
            // supplies the collection encoded in ImageCollectionToBase64.
            AddAttachementCardImagesCommand = new BaseCommandHandler<object>((obj) => _MediaHelper.AddMediaFilesCommandExecute(obj), null, exception => LogUnhandledException(exception)).ObservesCanExecute(() => IsNotNavigating);
            ChangeNurseShiftCommand = new BaseCommandHandler<object>((obj) => ChangeNurseShiftCommandExecute(obj), null, exception => LogUnhandledException(exception)).ObservesCanExecute(() => IsNotNavigating);
            HomeCareDoctorSpecialityCommand = new BaseCommandHandler<object>(async (obj) =>
            {
                await HomeCareDoctorSpecialityCommandExecute(obj);
            }, null, exception => LogUnhandledException(exception)).ObservesCanExecute(() => IsNotNavigating);
            GoToPatientDetailsCommand = new BaseCommandHandler<object>((obj) =>
            {
                GoToPatientDetailsCommandExecute(obj);
            }, null, exception => LogUnhandledException(exception)).ObservesCanExecute(() => IsNotNavigating);
            DeleteAttachementImagesCommand = new BaseCommandHandler<object>(param => _MediaHelper.DeleteImageCommandExecute(param), null, exception => LogUnhandledException(exception)).ObservesCanExecute(() => IsNotNavigating);
            HomeCareShiftsChangedCommand = new BaseCommandHandler<object>((obj) => HomeCareShiftsChangedCommandExecute(obj), null, exception => LogUnhandledException(exception)).ObservesCanExecute(() => IsNotNavigating);
            // Puts the speciality selector into its placeholder state before any speciality has
            // been chosen.
            init();
            Shifts = new ObservableCollection<NurseShiftDuration>();
        }
        /// <summary>
        /// Gives the speciality card a local default image and the translated generic label until
        /// the popup replaces the whole model.
        /// </summary>
        private void init()
        {
            HomeCareDoctorSpeciality = new SpecialityUIModel();
            HomeCareDoctorSpeciality.ImagePath = "DefaultSpecialty.png";
            HomeCareDoctorSpeciality.SpecialtyName = CustomActions.Common.Translation.Resx.Resource.Speciality;
        }
        private byte[] GetImageBytes(string path)
        {
            var myWebClient = new WebClient();
            return myWebClient.DownloadData(path);
        }
        #endregion

        #region Public Abstractions Methods

        /// <summary>
        /// Reads the whole file into memory and encodes every byte, from offset 0 for the full
        /// length, as one Base64 string.
        /// </summary>
        public static string convertToBase64(string imagePath)
        {
            byte[] imageArray = System.IO.File.ReadAllBytes(imagePath);
            return System.Convert.ToBase64String(imageArray, 0, imageArray.Length);
        }


        #endregion
        /// <summary>
        /// The argument arrives as a shift id in text form. For example, "3" sets NurseShiftId to
        /// 3, unchecks every shift and checks the one with Id 3. A second "3" returns early, before
        /// any state changes.
        /// </summary>
        private void ChangeNurseShiftCommandExecute(object obj)
        {
            if (obj == null)
                return;
            // Parsing happens before the duplicate check, so text that is not a number throws even
            // when it would otherwise be ignored.
            int parm = int.Parse(obj.ToString());
            if (NurseShiftRadioButtonSelectedIndex == obj.ToString())
                return;
            NurseShiftRadioButtonSelectedIndex = obj.ToString();
            reservationModel.NurseShiftId = parm;
            Shifts.ForEach(x => x.IsChecked = false);
            Shifts.Where(x => x.Id == parm).FirstOrDefault().IsChecked = true;
            IsValidView = ValidateReservationObject();
        }

        /// <summary>
        /// Skips the call when offline. Passes true when the app language is Arabic, so the service
        /// returns shift names localized for that language.
        /// </summary>
        private async Task GetNurseShiftsDuration()
        {
            if (!CheckNetworkConnection())
                return;
            try
            {
                IsBusy = true;
                var lang = ApplicationProperties.Language == "ar" ? true : false;
                // Replaces the whole collection rather than filling it, so bindings see a new
                // Shifts instance.
                Shifts = await _HomeCareContext.GetNurseShiftsDuration(lang);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// A date earlier than today is replaced by the current moment. The chosen date is written
        /// to the model and the label, the shift choice is cleared to 0, and shift availability is
        /// recomputed, so the user must pick a shift again after every date change.
        /// </summary>
        public void DateSelectedCommandExecute()
        {
            var date = SelectedDate;
            if (date.Date < DateTime.Now.Date)
                date = DateTime.Now;
            lblSelectedDate = DateHelper.ConvertDateToString_DayName_Day_Month_Year(date);
            reservationModel.HomeCareReservationServiceDate = date;
            reservationModel.ShiftPeriodId = 0;
            ResetUIForAllItems();
            // Relies on HomeCareShifts having been loaded by GetShiftsList; ResetUIForAllItems on
            // the previous line iterates it as well.
            HandleShiftsValidation(date);
            IsValidView = ValidateReservationObject();
        }

        /// <summary>
        /// Only the current day disables shifts. For example, at 14:30 (870 minutes) a shift ending
        /// at 14:00 (840 minutes) is marked invalid and styled apart, while one ending at 18:00
        /// stays valid. If every shift ends up invalid, NoShiftsAvaliable is raised.
        /// </summary>
        private void HandleShiftsValidation(DateTime selectedDate)
        {
            foreach (HomeCareShiftPeriodUIModel item in HomeCareShifts)
            {
                item.ValidTime = true;
                if (selectedDate.Date == DateTime.Now.Date)
                {
                    // A shift ending exactly at the current minute counts as past, because the
                    // comparison uses less-than-or-equal.
                    if (item.TimeTo.TotalMinutes <= DateTime.Now.TimeOfDay.TotalMinutes)
                    {
                        item.ValidTime = false;
                        item.BorderColor = "#80045dad";
                        item.BackGroundColor = "White";
                    }
                    bool IsAllInValid = HomeCareShifts.All(a => a.ValidTime == false);
                    if (IsAllInValid)
                    {
                        NoShiftsAvaliable = true;
                    }
                }
                else
                {
                    // For a future date, every item keeps ValidTime true and the default colours
                    // are restored.
                    ResetUIForAllItems();
                }
            }
        }

        /// <summary>
        /// Fetches the specialities for the current country in the app language, keeps only those
        /// whose IsHomeCare flag is set and true, maps them to UI models and shows them in a popup.
        /// The IsClicked guard blocks a second popup while one is pending.
        /// </summary>
        private async Task HomeCareDoctorSpecialityCommandExecute(object obj)
        {
            bool isConnected = CheckNetworkConnection();
            bool lang = ApplicationProperties.Language == "ar" ? true : false;
            if (!isConnected)
                return;
            if (IsClicked)
                return;
            try
            {
                IsClicked = true;
                IsBusy = true;
                var response = await _BookingContext.GetSpecialities(lang, LocationHelpers.GetCountryId());

                IsBusy = false;
                response = response.Where(s => s.IsHomeCare.HasValue && s.IsHomeCare.Value).ToList();
                List<SpecialityUIModel> specialityListModel = Mapper.Map<List<SpecialityUIModel>>(response);
                specialityListModel.ForEach(spec =>
                {
                    // A server image name becomes a full URL by prefixing the speciality base URL
                    // and adding ".png"; an empty name falls back to the bundled default image.
                    if (!string.IsNullOrEmpty(spec.ImagePath))
                        spec.ImagePath = CustomActions.Common.Config.URI.BaseURLSpiciality + spec.ImagePath + ".png";
                    else
                        spec.ImagePath = "DefaultSpecialty.png";
                });
                await PopupNavigation.Instance.PushAsync(new SpecialitiesListPopup()
                {
                    SpecialitiesList = specialityListModel,
                    SelectSpecialityCommand = new DelegateCommand<object>(SelectSpecialityCommandExecute),
                    BackgroundClickedCommand = new DelegateCommand(() =>
                    {
                        this.IsClicked = false;
                    })
                });
            }
            catch (Exception ex)
            {
                IsBusy = false;
                IsClicked = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Called by the popup with the tapped SpecialityUIModel. It stores the speciality and its
        /// id on the reservation, revalidates, releases the IsClicked guard and closes the popup.
        /// </summary>
        private async void SelectSpecialityCommandExecute(object obj)
        {
            var specialityModel = obj as SpecialityUIModel;
            HomeCareDoctorSpeciality = specialityModel;
            reservationModel.SpecialtyId = (long)HomeCareDoctorSpeciality.SpecialityId;
            IsValidView = ValidateReservationObject();
            IsClicked = false;
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Loads the available shift periods and maps them to UI models; the date and shift
        /// handlers iterate this list, so on failure they have nothing to work with.
        /// </summary>
        private async Task GetShiftsList()
        {
            try
            {
                IsBusy = true;
                var shiftPeriods = await _HomeCareContext.GetHomeCareShiftPeriodAsync();
                HomeCareShifts = Mapper.Map<List<HomeCareShiftPeriodUIModel>>(shiftPeriods);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Taps on a shift whose ValidTime is false are ignored. Otherwise every tile is restyled
        /// to default, the tapped one is highlighted and its Id becomes the reservation's
        /// ShiftPeriodId.
        /// </summary>
        private void HomeCareShiftsChangedCommandExecute(object obj)
        {
            var model = obj as HomeCareShiftPeriodUIModel;
            if (!model.ValidTime)
                return;
            ResetUIForAllItems();
            SetSelectedItemUI(model);
            reservationModel.ShiftPeriodId = model.Id;
            IsValidView = ValidateReservationObject();
        }

        private void SetSelectedItemUI(HomeCareShiftPeriodUIModel item)
        {
            // The selected style swaps the default colours: the background takes the colour the
            // reset gives the border, and the border becomes white.
            HomeCareShifts.FirstOrDefault(a => a.Id == item.Id).BackGroundColor = "#045dad";
            HomeCareShifts.FirstOrDefault(a => a.Id == item.Id).BorderColor = "White";
        }

        private void ResetUIForAllItems()
        {
            // Also clears the no-shifts message, which HandleShiftsValidation raises again if
            // every shift for today has passed.
            NoShiftsAvaliable = false;
            foreach (var item in HomeCareShifts)
            {
                item.BackGroundColor = "White";
                item.BorderColor = "#045dad";
            }
        }

        /// <summary>
        /// Recomputes the required-field flags from reservationModel and returns whether the
        /// booking may proceed. For example, with "nurse-visit" the booking needs a date from today
        /// onward, ShiftPeriodId of 1 or more and NurseShiftId of 1 or more; with "doctor-visit" it
        /// needs SpecialtyId of 1 or more instead of the nurse shift.
        /// </summary>
        private bool ValidateReservationObject()
        {
            if (reservationModel.HomeCareReservationServiceDate.Date < DateTime.Now.Date)
                _DateRequiredVisible = true;
            else
                _DateRequiredVisible = false;

            // A null id or an id below 1 both count as not chosen, which covers the 0 written by
            // DateSelectedCommandExecute.
            if (reservationModel.ShiftPeriodId == null || reservationModel.ShiftPeriodId < 1)
                _ShiftTimeRequiredVisible = true;
            else
                _ShiftTimeRequiredVisible = false;

            if (this.HomeCareActionCode == "nurse-visit")
            {
                if (reservationModel.NurseShiftId == null || reservationModel.NurseShiftId < 1)
                    _NurseVisitRequiredVisible = true;
                else
                    _NurseVisitRequiredVisible = false;
            }
            if (this.HomeCareActionCode == "doctor-visit")
            {
                if (reservationModel.SpecialtyId == null || reservationModel.SpecialtyId < 1)
                    _DoctorVisitRequiredVisible = true;
                else
                    _DoctorVisitRequiredVisible = false;
            }
            if (this.HomeCareActionCode == "nurse-visit")
            {
                return (!_NurseVisitRequiredVisible
                    && !_DateRequiredVisible
                    && !_ShiftTimeRequiredVisible);
            }
            else if (this.HomeCareActionCode == "doctor-visit")
            {
                return (!_DateRequiredVisible
                    && !_DoctorVisitRequiredVisible
                    && !_ShiftTimeRequiredVisible);
            }
            else
            {
                return (!_DateRequiredVisible
                    && !_ShiftTimeRequiredVisible);
            }
        }

        /// <summary>
        /// Validates again before leaving, then completes the model. Guests are sent to Login with
        /// a return page and the reservation; signed-in users go straight to patient details along
        /// with the country id and the dashboard flag.
        /// </summary>
        private async void GoToPatientDetailsCommandExecute(object obj)
        {
            if (!ValidateReservationObject())
            {
                IsValidView = false;
                return;
            }
            HandleReservationModel();
            var parameters = new NavigationParameters();
            parameters.Add("CountryId", SelectedCountryId);
            parameters.Add("HomeCareReservationModel", reservationModel);
            if (ApplicationProperties.IsGuest)
            {
                string PageName = "Login";
                NavigationParameters navigationParams = new NavigationParameters();
                navigationParams.Add("ReturnPage", "PatientDetaials");
                navigationParams.Add("HomeCareReservationModel", reservationModel);
                await NavigateToAsync(PageName, navigationParams, true);
            }
            else
            {
                parameters.Add("FromKsaDashboard", FromKsaDashboard);
                await NavigateToAsync("PatientDetaials", parameters, true);
            }

        }

        /// <summary>
        /// Builds the From and To strings from the service date in "yyyy-MM-dd" format, each
        /// followed by a space and the start or end time of the chosen shift. It also copies city,
        /// country, visit type and the encoded attachments, so it must run after validation has
        /// confirmed that a shift is chosen.
        /// </summary>
        private void HandleReservationModel()
        {
            reservationModel.HomeCareTypeId = this.SelectedHomeCareType.Id;
            reservationModel.FromDate = DateHelper.GetStringDate(reservationModel.HomeCareReservationServiceDate.Date, "yyyy-MM-dd");
            reservationModel.ToDate = DateHelper.GetStringDate(reservationModel.HomeCareReservationServiceDate.Date, "yyyy-MM-dd");
            // Looks up the shift period by the id stored on the reservation; its start and end
            // times go into From and To respectively.
            HomeCareShiftPeriodUIModel item = this.HomeCareShifts?.FirstOrDefault(shift => shift.Id == reservationModel.ShiftPeriodId);
            reservationModel.FromDate += " " + item.TimeFrom.ToString();
            reservationModel.ToDate += " " + item.TimeTo.ToString();
            reservationModel.CityId = SelectedCityId;
            reservationModel.CountryId = SelectedCountryId;
            reservationModel.AttachmentsBase64 = ImageCollectionToBase64();
        }

        /// <summary>
        /// Returns one Base64 string for each media file, in the order the media helper returns
        /// them; with no files the list is empty.
        /// </summary>
        private List<string> ImageCollectionToBase64()
        {
            List<string> base64String = new List<string>();
            var list = _MediaHelper.GetMediaFileCollection();
            foreach (var item in list)
            {
                var x = convertToBase64(item.Path);
                base64String.Add(x);
            }

            return base64String;
        }


        /// <summary>
        /// On back navigation it only re-runs the date handling, which clears the shift choice and
        /// recomputes availability for the current time. On forward navigation it loads shifts
        /// first, then reads the parameters.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == Prism.Navigation.NavigationMode.Back)
            {
                DateSelectedCommandExecute();
                return;
            }
            // Awaited before the parameters are read, so HomeCareShifts is filled before the
            // visit-type handling and any later date selection.
            await GetShiftsList();

            if (parameters != null && parameters.ContainsKey("FromKsaDashboard"))
            {
                FromKsaDashboard = parameters.GetValue<bool>("FromKsaDashboard");
            }
            if (parameters != null && parameters.ContainsKey("HomeCareTypeAction"))
            {
                HomeCareType homeCareTypeAction = parameters.GetValue<HomeCareType>("HomeCareTypeAction");
                this.SelectedHomeCareType = homeCareTypeAction;
                this.HomeCareActionCode = homeCareTypeAction.ActionCode;

                // A nurse visit shows the nurse shift picker and loads its options, and a doctor
                // visit shows the speciality selector; any other code shows neither.
                switch (homeCareTypeAction.ActionCode)
                {
                    case "nurse-visit":
                        NurseVisitShiftsVisible = true;
                        await GetNurseShiftsDuration();
                        break;
                    case "doctor-visit":
                        DoctorVisitVisible = true;
                        break;
                    default:
                        break;
                }
            }
            // City and country are only stored here and copied onto the reservation in
            // HandleReservationModel; the country also travels to patient details.
            if (parameters != null && parameters.ContainsKey("CityId"))
            {
                SelectedCityId = parameters.GetValue<int>("CityId");
            }
            if (parameters != null && parameters.ContainsKey("CountryId"))
            {
                SelectedCountryId = parameters.GetValue<int>("CountryId");
            }
        }
    }
}
