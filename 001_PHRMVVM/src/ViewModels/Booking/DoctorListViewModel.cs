/*
 * Backs a doctor list page filtered by speciality, consultation type (in clinic or online) and
 * day, and leads from a tapped time pattern to a booking or a doctor profile. On a forward
 * navigation, OnNavigatedTo reads the incoming parameters, builds reservationParameterModel, loads
 * today's doctors through LoadDoctorsListData and then loads the hospitals used by the filter
 * popup. LoadDoctorsListData turns the selected tab or date text into a request through
 * PrepareParameters, trims each hospital's patterns, caches the result in
 * doctorsWithoutFuturesPatterns and splits it into visiting and normal collections.
 * FilterDoctorsListWithospitals re-splits that same cache by the hospitals selected in
 * HospitalList, with no new request. The isClicked flag stops repeated pattern taps until a
 * navigation resets it, and every command is disabled while IsNotNavigating is false.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Doctor;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using PHR_MVVM.Business.Models.UserFavorites;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Booking;
using PHR_MVVM.Models.Reservation;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.Booking
{
    /// <summary>
    /// Relies on BaseViewModel members such as IsBusy, ShowEmptyView, IsLoggedUser,
    /// CheckNetworkConnection, BookingContext, NavigateToAsync and LogUnhandledException, which
    /// every data path here uses.
    /// </summary>
    public class DoctorListViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected through the constructor; used both to read the user's favourite doctors and to
        /// add or remove one.
        /// </summary>
        private UserFavoritesContext userFavoritesContext;

        #region Properties

        #region Lists

        /// <summary>
        /// Cache of the last non-empty response after pattern trimming. The hospital filter and the
        /// pattern tap handler search this list rather than the bound collections, so it must hold
        /// every doctor, including those hidden by a hospital filter. It is replaced only when a
        /// load returns at least one doctor.
        /// </summary>
        public DoctorListResponseDTO doctorsWithoutFuturesPatterns { get; set; } = new DoctorListResponseDTO();
        /// <summary>
        /// Bound collections that are cleared and refilled in place. They are plain auto-properties
        /// with no change notification, so assigning a new collection would not reach the view.
        /// </summary>
        public ObservableCollection<DoctorDTO> VisitingDoctorsList { get; set; } = new ObservableCollection<DoctorDTO>();
        public ObservableCollection<DoctorDTO> NormalDoctorsList { get; set; } = new ObservableCollection<DoctorDTO>();
        public bool IsShimmerVisible
        {
            get { return _isShimmerVisible; }
            set { SetProperty(ref _isShimmerVisible, value); }
        }

        /// <summary>
        /// Copied from the server's totalCount on each non-empty load.
        /// </summary>
        public int TotalCount { get; set; }

        /// <summary>
        /// Filled by GetFavoriteDoctorsPerUser and read by MarkDoctorsAsFavorite. It keeps its
        /// previous value when the device is offline.
        /// </summary>
        public List<FavDoctorDTO> FavoriteDoctorsList { get; set; }

        /// <summary>
        /// True only when at least one visiting doctor was returned and the consultation type is in
        /// clinic; each load and each filter pass recompute it.
        /// </summary>
        public bool isVisitingListVisible
        {
            get { return _isVisitingListVisible; }
            set { SetProperty(ref _isVisitingListVisible, value); }
        }
        #endregion Lists

        #region modal properties

        /// <summary>
        /// Reservation model built when a pattern is tapped. SelectSlot later adds the chosen slot
        /// to this same instance, so the slot popup path depends on it being set before the popup
        /// opens.
        /// </summary>
        ReservationUIModel pageParameter = new ReservationUIModel();

        /// <summary>
        /// Set by the date tab command to MinValue and then to today, tomorrow or the day after;
        /// the loading code does not read it.
        /// </summary>
        public DateTime CurrentSelectedDate
        {
            get { return currentSelectedDate; }
            set { SetProperty(ref currentSelectedDate, value); }
        }

        #endregion modal properties

        #region Hospital List

        /// <summary>
        /// Hospitals from GetHospitalByCountry. Their IsSelected flags decide both the HospitalIds
        /// sent by PrepareParameters and the local split done by FilterDoctorsListWithospitals.
        /// </summary>
        ObservableCollection<GeneralHospitalModelUI> _HospitalList = new ObservableCollection<GeneralHospitalModelUI>();
        public ObservableCollection<GeneralHospitalModelUI> HospitalList
        {
            get { return _HospitalList; }
            set { SetProperty(ref _HospitalList, value); }
        }

        #endregion Hospital List

        #region Physical Or Online

        //Physical or Online
        public ConsultationTypeEnum ConsultationType
        {
            get { return _ConsultationType; }
            set { SetProperty(ref _ConsultationType, value); }
        }

        /// <summary>
        /// Header text and image are chosen once in OnNavigatedTo from IsOnlineSelected.
        /// </summary>
        public string ConsultationTypeHeaderTxt
        {
            get { return _consultationTypeHeaderTxt; }
            set { SetProperty(ref _consultationTypeHeaderTxt, value); }
        }

        public string ConsultationTypeHeaderImage
        {
            get { return _consultationTypeHeaderImage; }
            set { SetProperty(ref _consultationTypeHeaderImage, value); }
        }

        /// <summary>
        /// Set in OnNavigatedTo from the incoming consultation type; it also selects which
        /// "Displayed" analytics event is tracked.
        /// </summary>
        public bool IsOnlineSelected
        {
            get { return _IsOnlineSelected; }
            set { SetProperty(ref _IsOnlineSelected, value); }
        }

        /// <summary>
        /// Set to true in the constructor.
        /// </summary>
        public bool DrlistHeaderEnabled
        {
            get { return _DrlistHeaderEnabled; }
            set { SetProperty(ref _DrlistHeaderEnabled, value); }
        }
        #endregion Physical Or Online

        #region Speciality

        /// <summary>
        /// Comes from the "specialityID" navigation parameter and is sent with every request built
        /// by PrepareParameters.
        /// </summary>
        public int SpecialityID
        {
            get { return _specialityID; }
            set { SetProperty(ref _specialityID, value); }
        }

        /// <summary>
        /// Stored upper-cased, or as an empty string when the parameter value is null.
        /// </summary>
        public string SpecialityName
        {
            get { return _specialityName; }
            set { SetProperty(ref _specialityName, value); }
        }

        #endregion Speciality

        #region Lazy Loading

        public bool LoadMore
        {
            get { return _loadMore; }
            set { SetProperty(ref _loadMore, value); }
        }

        #endregion Lazy Loading

        /// <summary>
        /// True only while FilterDoctorsListWithospitals is applying a selection of hospitals. Date
        /// and consultation type changes reset it before they reload.
        /// </summary>
        public bool ShowFliterIndicator
        {
            get { return _showFliterIndicator; }
            set { SetProperty(ref _showFliterIndicator, value); }
        }

        /// <summary>
        /// Becomes true once GetHospitalByCountry has at least one hospital, so the filter entry
        /// shows only when there is something to filter by.
        /// </summary>
        public bool ShowFliterIcon
        {
            get { return _showFliterIcon; }
            set { SetProperty(ref _showFliterIcon, value); }
        }

        /// <summary>
        /// The last request sent. Its Date string is reused by the pattern tap handler to check
        /// whether a pattern is fully booked, and its HospitalIds decide whether a load ends with a
        /// local hospital filter.
        /// </summary>
        private DoctorListFilterDTOModel filterModel = new DoctorListFilterDTOModel();

        /// <summary>
        /// The first two tab labels are the localized words for today and tomorrow, and the third
        /// is a dd/MM/yyyy date. ChangeSelectedDateCommandExt compares a tapped button's text with
        /// these, and PrepareParameters maps the same texts back to dates.
        /// </summary>
        public string FirstTabDate
        {
            get { return _firstTabDate; }
            set { SetProperty(ref _firstTabDate, value); }
        }

        public string SecondTabDate
        {
            get { return _secondTabDate; }
            set { SetProperty(ref _secondTabDate, value); }
        }

        public string ThirdTabDate
        {
            get { return _thirdTabDate; }
            set { SetProperty(ref _thirdTabDate, value); }
        }

        /// <summary>
        /// When true, SetTabsDates leaves the tab labels alone and PrepareParameters splits the
        /// date text on '-' rather than '/'. The tab command sets it false, and the picker command
        /// loads data only while it is already true.
        /// </summary>
        public bool IsDateFromCalendar
        {
            get { return _isDateFromCalendar; }
            set { SetProperty(ref _isDateFromCalendar, value); }
        }

        /// <summary>
        /// Either the text of the selected tab or a calendar date with '-' separators. Tapping the
        /// tab that matches it does not reload, and a consultation type change reloads with it.
        /// </summary>
        public string SelectedDate
        {
            get { return _selectedDate; }
            set { SetProperty(ref _selectedDate, value); }
        }

        /// <summary>
        /// Built as day/month/year without zero padding, so day 5 of month 3 begins "5/3/", unlike
        /// the padded dd/MM/yyyy third tab label.
        /// </summary>
        public string SelectedDateBtnText
        {
            get { return _selectedDateBtnText; }
            set { SetProperty(ref _selectedDateBtnText, value); }
        }

        /// <summary>
        /// EmptyViewImage and EmptyViewText are both set by SetNoDataView just before ShowEmptyView
        /// is raised.
        /// </summary>
        public string EmptyViewImage
        {
            get { return _emptyViewImage; }
            set { SetProperty(ref _emptyViewImage, value); }
        }

        public string EmptyViewText
        {
            get { return _emptyViewText; }
            set { SetProperty(ref _emptyViewText, value); }
        }

        /// <summary>
        /// Taken from navigation parameters, carried in reservationParameterModel and handed back
        /// in OnNavigatedFrom.
        /// </summary>
        public string SearchText
        {
            get { return _searchText; }
            set { SetProperty(ref _searchText, value); }
        }

        public string HeartIcon
        {
            get { return heartIcon; }
            set { SetProperty(ref heartIcon, value); }
        }

        #endregion Properties

        #region Globale parameters

        /// <summary>
        /// Created on each forward OnNavigatedTo and then changed by the consultation type command,
        /// pattern taps (Price) and profile navigation (doctorID, rootPage). The commands use it
        /// without a null check, so it must exist before any of them runs.
        /// </summary>
        public ReservationParameterModel reservationParameterModel { get; set; }

        /// <summary>
        /// Item width for the visiting doctors row: 80% of the screen when there is more than one
        /// visiting doctor, otherwise the full width less 33. On a 400-unit screen that gives 320
        /// or 367.
        /// </summary>
        public double ProperCollectionViewSize
        {
            get { return _ProperCollectionViewSize; }
            set { SetProperty(ref _ProperCollectionViewSize, value); }
        }

        #endregion Globale parameters

        #region Private Variables

        /// <summary>
        /// Guards pattern taps. It is set after a tap leads to a booking page, a profile or a
        /// chosen slot, and cleared in OnNavigatedTo and OnNavigatedFrom, so a tap is only handled
        /// again after navigating.
        /// </summary>
        private bool isClicked = false;
        private bool _isShimmerVisible;
        private bool _isVisitingListVisible = false;
        private DateTime currentSelectedDate;
        private ConsultationTypeEnum _ConsultationType;
        private string _consultationTypeHeaderTxt;
        private string _consultationTypeHeaderImage;
        private bool _IsOnlineSelected = false;
        private bool _DrlistHeaderEnabled = false;
        private int _specialityID;
        private string _specialityName;
        private bool _loadMore = false;
        private bool _showFliterIndicator = false;
        private bool _showFliterIcon = false;
        private string _firstTabDate;
        private string _secondTabDate;
        private string _thirdTabDate;
        private bool _isDateFromCalendar = false;
        private string _selectedDate;
        private string _selectedDateBtnText;
        private string _emptyViewImage;
        private string _emptyViewText;
        private double _ProperCollectionViewSize = 0;
        private string _searchText;
        private string heartIcon;
        /// <summary>
        /// Backing field for SuccessfullyAdded, which is true for 2500 ms after a doctor is added
        /// to favourites.
        /// </summary>
        private bool successfullyAdded;

        #endregion Private Variables

        #region Command

        public DelegateCommand<object> ShowFilterListCommand { get; }
        public DelegateCommand<object> ChangeConsultationTypeCommand { get; }
        public DelegateCommand<object> ChangeSelectedDateCommand { get; }
        public DelegateCommand<object> ChangeSelectedDatePickerCommand { get; }
        public DelegateCommand<object> HospitalPatternTappedCommand { get; }
        public DelegateCommand<object> NavigateToDoctorProfileCommand { get; }
        public DelegateCommand<object> AddFavoriteDoctorCommand { get; set; }

        #endregion Command
        public bool SuccessfullyAdded
        {
            get { return successfullyAdded; }
            set { SetProperty(ref successfullyAdded, value); }
        }

        #region Constructor
        public DoctorListViewModel(UserFavoritesContext userFavoritesContext, IMapper mapper, INavigationService navigationService)
            : base(mapper, navigationService)
        {
            PageTitle = Resource.DoctorsList;
            this.userFavoritesContext = userFavoritesContext;
            // All seven commands use ObservesCanExecute on IsNotNavigating, so setting that
            // property false (as ShowFilterListCommandExt does) disables all of them together. The
            // third constructor argument is LogUnhandledException for the consultation type and
            // both date commands and null for the others.
            ShowFilterListCommand = new BaseCommandHandler<object>(ShowFilterListCommandExt, null, null).ObservesCanExecute(() => IsNotNavigating);
            ChangeConsultationTypeCommand = new BaseCommandHandler<object>(ChangeConsultationTypeCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ChangeSelectedDateCommand = new BaseCommandHandler<object>(ChangeSelectedDateCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ChangeSelectedDatePickerCommand = new BaseCommandHandler<object>(ChangeSelectedDatePickerCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            HospitalPatternTappedCommand = new BaseCommandHandler<object>(HospitalPatternTappedCommandExt, null, null).ObservesCanExecute(() => IsNotNavigating);
            NavigateToDoctorProfileCommand = new BaseCommandHandler<object>(NavigateToDoctorProfileCommandExt, null, null).ObservesCanExecute(() => IsNotNavigating);
            AddFavoriteDoctorCommand = new BaseCommandHandler<object>(AddFavoriteDoctorCommandExecute, null, null).ObservesCanExecute(() => IsNotNavigating);
            // Fills the tab labels before any load. IsDateFromCalendar is still false here and the
            // date is today, so the today branch runs and SelectedDate becomes the "today" word.
            SetTabsDates(DateTime.Now);
            DrlistHeaderEnabled = true;
        }
        #endregion Constructor

        /// <summary>
        /// Toggle add/remove fav doctors
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private async Task AddFavoriteDoctorCommandExecute(object obj)
        {
            // A parameter that is not a DoctorDTO gives null and the method does nothing.
            var SelectedDoctor = obj as DoctorDTO;
            if (SelectedDoctor != null)
            {
                try
                {
                    // Returns before IsBusy is raised, so an offline tap leaves no busy indicator
                    // behind.
                    if (!CheckNetworkConnection())
                        return;
                    IsBusy = true;
                    // The request asks for the opposite of the doctor's current flag, which makes
                    // one command serve as both add and remove.
                    var tobeadded = !SelectedDoctor.IsFavorite;
                    // A non-empty active user id takes precedence over the account's own user id;
                    // GetFavoriteDoctorsPerUser picks the id the same way, so reads and writes
                    // target the same user.
                    var UserId = string.IsNullOrEmpty(ApplicationProperties.ActiveUserID)
                        ? ApplicationProperties.UserID
                        : ApplicationProperties.ActiveUserID;
                    var item = new UpdateFavDoctorsModel
                    {
                        DoctorId = SelectedDoctor.DoctorID,
                        IsFavorite = tobeadded,
                        UserId = UserId
                    };

                    // The local flag changes only when the update call reports success, so a
                    // failed or refused update leaves the heart as it was.
                    if (await userFavoritesContext.UpdateUserFavoriteDoctors(item))
                    {
                        if (tobeadded)
                        {
                            // The flag is set on the entry in NormalDoctorsList with the same
                            // DoctorID rather than on the command parameter, so only normal
                            // doctors are updated.
                            NormalDoctorsList.FirstOrDefault(d => d.DoctorID == SelectedDoctor.DoctorID).IsFavorite =
                                true;
                            // Busy is cleared before the 2500 ms confirmation, so the indicator
                            // does not stay up while SuccessfullyAdded is shown.
                            IsBusy = false;
                            SuccessfullyAdded = true;
                            await Task.Delay(2500);
                            SuccessfullyAdded = false;
                        }
                        else
                        {
                            NormalDoctorsList.FirstOrDefault(d => d.DoctorID == SelectedDoctor.DoctorID).IsFavorite = false;
                        }
                    }
                    // Reached on every path that does not throw, including a failed update.
                    IsBusy=false;
                }
                catch (Exception ex)
                {
                    LogUnhandledException(ex);
                    IsBusy=false;
                }
            }

        }

        #region Methods

        #region LoadCategoryData

        /// <summary>
        /// Reloads the whole list for one day. Callers pass the tab text, a calendar date or
        /// DateTime.Now.ToString(); every call in this class uses page 1, and both flags keep their
        /// defaults, which ask for visiting doctors and the hospital list. The lists are cleared
        /// and the shimmer is shown before the request, so stale doctors never show under a new
        /// date.
        /// </summary>
        public async Task LoadDoctorsListData(string selectedTabDate, int page = 1, bool getVisitingDoctors = true, bool getHospitalsList = true)
        {
            try
            {
                if (!CheckNetworkConnection())
                    return;

                // PrepareParameters may throw on a malformed date string; the catch below logs it
                // and nothing has been cleared yet.
                filterModel = PrepareParameters(selectedTabDate, page, getVisitingDoctors, getHospitalsList);

                // Realigns the tab labels and selection with the date actually requested. A
                // "tomorrow" tap gives tomorrow's date, so SelectedDate becomes the "tomorrow"
                // word and the button text becomes tomorrow in d/M/yyyy.
                SetTabsDates(filterModel.SendDateFormat);

                VisitingDoctorsList?.Clear();
                NormalDoctorsList?.Clear();
                isVisitingListVisible = false;
                ShowEmptyView = false;
                IsShimmerVisible = true;

                var DoctorsListResponse = await BookingContext.GetDoctorsListBySpeciality(filterModel);

                IsShimmerVisible = false;

                // A null response, a null list or an empty list all go to the empty branch below.
                if (DoctorsListResponse != null && DoctorsListResponse.List != null && DoctorsListResponse.List.Count > 0)
                {
                    {
                        // Copies the response's metadata into the cache and gives it a fresh list,
                        // so doctors from a previous day never mix with this one.
                        doctorsWithoutFuturesPatterns.HospitalsList = DoctorsListResponse.HospitalsList;
                        doctorsWithoutFuturesPatterns.minDate = DoctorsListResponse.minDate;
                        doctorsWithoutFuturesPatterns.showMore = DoctorsListResponse.showMore;
                        doctorsWithoutFuturesPatterns.totalCount = DoctorsListResponse.totalCount;
                        doctorsWithoutFuturesPatterns.List = new ObservableCollection<DoctorDTO>();
                        foreach (var doctorDTO in DoctorsListResponse.List)
                        {
                            // Each hospital's street is taken from its address before trimming,
                            // because the reservation model built on a tap reads HospitalStreet.
                            foreach (var h in doctorDTO?.Hospitals)
                            {
                                h.HospitalStreet = h.HospitalAddress;
                                // With more than one pattern and none available now, only the
                                // first pattern is kept: four patterns with none available lose
                                // the three from index 1, leaving index 0. Hospitals with zero or
                                // one pattern are left as they are.
                                if (h?.Patterns != null
                                    && h?.Patterns?.Count > 1
                                    && h.Patterns?.FirstOrDefault(pat => pat.IsAvailableNow) == null)
                                {
                                    h.Patterns.RemoveRange(1, (h.Patterns.Count - 1));
                                    // Skips the second rule, which applies only when some pattern
                                    // is available now.
                                    continue;
                                }

                                // With more than one pattern and at least one available now, every
                                // unavailable pattern is dropped: available, unavailable,
                                // available leaves the two available ones.
                                if (h?.Patterns != null
                                    && h?.Patterns?.Count > 1
                                    && h.Patterns?.FirstOrDefault(pat => pat.IsAvailableNow) != null)
                                {
                                    h.Patterns.RemoveAll(pat => !pat.IsAvailableNow);
                                }
                            }
                            doctorsWithoutFuturesPatterns.List.Add(doctorDTO);
                        }

                        TotalCount = doctorsWithoutFuturesPatterns.totalCount;

                        foreach (var doctor in doctorsWithoutFuturesPatterns.List)
                        {
                            // IsVisiting true puts a doctor in the visiting list; false or null
                            // puts it in the normal list. FilterDoctorsListWithospitals applies
                            // the same rule.
                            if (doctor.IsVisiting.HasValue)
                            {
                                if (doctor.IsVisiting.Value == true)
                                {
                                    VisitingDoctorsList.Add(doctor);
                                    continue;
                                }
                            }

                            // Hides the separator after each normal doctor's last hospital. The
                            // change is made on the cached object, so later filter passes keep it.
                            doctor.Hospitals.Last().ShowSeparator = false;
                            // Arabic UI passes the rating count through DigitsLocalizationHandler
                            // once per load; the filter reuses the same objects without doing it
                            // again.
                            doctor.NoRatingUser = ApplicationProperties.Language == "ar" ? doctor.NoRatingUser.DigitsLocalizationHandler() : doctor.NoRatingUser;

                            NormalDoctorsList.Add(doctor);
                        }

                        // The visiting row is hidden in online mode even when the server returned
                        // visiting doctors.
                        isVisitingListVisible =
                            VisitingDoctorsList?.Count > 0
                            && ConsultationType == ConsultationTypeEnum.InClinic;
                        // The empty view appears only when neither list would show anything. An
                        // online load that returns only visiting doctors therefore shows the empty
                        // view.
                        if (NormalDoctorsList.Count < 1 && !isVisitingListVisible)
                        {
                            SetNoDataView(ConsultationType);
                            ShowEmptyView = true;
                            IsShimmerVisible = false;
                        }
                        else
                        {
                            ShowEmptyView = false;
                            IsShimmerVisible = false;
                        }

                        ProperCollectionViewSize = VisitingDoctorsList?.Count > 1
                        ? ApplicationProperties.ScreenWidth * 0.8
                        : ApplicationProperties.ScreenWidth - 33;

                        // When hospitals were selected the request already carried their ids. The
                        // local pass then splits the cache again by the same selection and turns
                        // on the filter indicator.
                        if (filterModel.HospitalIds != null && filterModel.HospitalIds.Count > 0)
                        {
                            FilterDoctorsListWithospitals();
                        }

                        // Runs after the lists are filled, because MarkDoctorsAsFavorite searches
                        // NormalDoctorsList; guests skip it.
                        if (IsLoggedUser)
                            await SetFavourites();

                    }
                }
                else
                {

                    // The empty view text follows the consultation type that was sent in the
                    // request.
                    isVisitingListVisible = false;
                    SetNoDataView(filterModel.ConsultaionTypeID);
                    ShowEmptyView = true;
                    IsShimmerVisible = false;
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Splits the cached doctors into the two bound lists again using HospitalList's selection,
        /// with no network call. It runs after a load that had a selection, from the filter popup's
        /// FilterCommand and from FilterButton_Clicked.
        /// </summary>
        public void FilterDoctorsListWithospitals()
        {
            // Turned on again only in the branch that applies a selection.
            ShowFliterIndicator = false;

            VisitingDoctorsList?.Clear();
            NormalDoctorsList?.Clear();

            // Without a cache both lists stay empty and the empty view is left as it was.
            if (doctorsWithoutFuturesPatterns == null || doctorsWithoutFuturesPatterns.List == null)
                return;
            // No hospital selected: restores the full split so clearing a filter brings every
            // cached doctor back.
            if (HospitalList != null && HospitalList?.Where(x => x.IsSelected)?.FirstOrDefault() == null)
            {
                foreach (var doctor in doctorsWithoutFuturesPatterns.List)
                {
                    if (doctor.IsVisiting.HasValue)
                        if (doctor.IsVisiting.Value == true)
                        {
                            VisitingDoctorsList.Add(doctor);
                            continue;
                        }

                    NormalDoctorsList.Add(doctor);
                }

                isVisitingListVisible = VisitingDoctorsList?.Count > 0
                                        && ConsultationType == ConsultationTypeEnum.InClinic;
                if (NormalDoctorsList.Count < 1 && !isVisitingListVisible)
                {
                    SetNoDataView(ConsultationType);
                    ShowEmptyView = true;
                    return;
                }

                ShowEmptyView = false;
            }
            else
            {
                // Selected hospitals are collected by BU_ID and compared below with each doctor's
                // HospitalID values.
                var selectedHospitals = new List<int>();
                //Get Selected Hopsipatls Ids    ..  
                foreach (var hospital in HospitalList)
                    if (hospital.IsSelected)
                        selectedHospitals.Add(hospital.BU_ID);

                ShowFliterIndicator = true;

                // Filter doctor by hospital Selected   ..  
                foreach (var doctor in doctorsWithoutFuturesPatterns?.List)
                {
                    // A doctor stays when any of its hospitals is selected: hospitals 3 and 7
                    // against a selection of 7 and 9 share 7, so the doctor is kept.
                    var result = doctor.Hospitals.Select(X => X.HospitalID).Intersect(selectedHospitals);

                    if (result != null && result.Count() > 0)
                    {
                        if (doctor.IsVisiting.HasValue)
                        {
                            if (doctor.IsVisiting.Value == true)
                            {
                                VisitingDoctorsList.Add(doctor);
                                continue;
                            }
                        }

                        NormalDoctorsList.Add(doctor);
                    }
                }

                // Visibility and empty view use the same rules as a load, so a filter that matches
                // only visiting doctors in online mode shows the empty view.
                isVisitingListVisible = VisitingDoctorsList?.Count > 0
                                        && ConsultationType == ConsultationTypeEnum.InClinic;
                if (NormalDoctorsList.Count < 1 && !isVisitingListVisible)
                {
                    SetNoDataView(ConsultationType);
                    ShowEmptyView = true;
                    return;
                }

                ShowEmptyView = false;
            }
        }

        /// <summary>
        ///  Set no data message 
        /// </summary>
        /// <param name="consultationType"></param>
        private void SetNoDataView(ConsultationTypeEnum consultationType)
        {
            // Any type other than in clinic gets the online message and image.
            if (consultationType == ConsultationTypeEnum.InClinic)
            {
                EmptyViewText = Resource.NoDoctorPhysical;
                EmptyViewImage = "InClinicEmptyDoctor.png";
            }
            else
            {
                EmptyViewText = Resource.NoDoctorOnline;
                EmptyViewImage = "OnlineDoctorEmpty.png";
            }
        }


        #endregion LoadCategoryData

        /// <summary>
        /// Converts the date text into a DateTime and builds the request. Null or empty text, the
        /// "today" word, or any text containing ':' (such as DateTime.Now.ToString() from
        /// OnNavigatedTo) means now. The "tomorrow" word means one day ahead, and the day name of
        /// the day after tomorrow means two days ahead. Any other text is parsed as numbers.
        /// </summary>
        private DoctorListFilterDTOModel PrepareParameters(string sendDate, int page,
                                                           bool getVisitingDoctors, bool getHospitalsList)
        {
            DateTime tempDateTime = DateTime.Now;
            if (!string.IsNullOrEmpty(sendDate))
            {
                if (sendDate == Resource.Today || sendDate.Contains(':'))
                {
                    tempDateTime = DateTime.Now;
                }
                else if (sendDate == Resource.Tomorrow)
                {
                    tempDateTime = DateTime.Now.AddDays(1);
                }
                else if (sendDate == DateTime.Now.Date.AddDays(2).GetDayName())
                {
                    tempDateTime = DateTime.Now.AddDays(2);
                }
                else if (!string.IsNullOrEmpty(sendDate))
                {
                    // Calendar dates use '-' and tab labels use '/'. A dd/MM/yyyy third tab label
                    // is not a day name, so it reaches this parsing as three parts.
                    string[] dates;
                    if (IsDateFromCalendar)
                    {
                        dates = sendDate.Split('-');
                    }
                    else
                    {
                        dates = sendDate.Split('/');
                    }

                    // Three parts: English reads them as day, month, year, and other languages as
                    // year, month, day. int.Parse throws on a non-numeric part, and the caller
                    // logs it.
                    if (dates.Length == 3)
                    {
                        if (ApplicationProperties.Language == "en")
                        {
                            tempDateTime = new DateTime(int.Parse(dates[2]), int.Parse(dates[1]), int.Parse(dates[0]));
                        }
                        else
                        {
                            tempDateTime = new DateTime(int.Parse(dates[0]), int.Parse(dates[1]), int.Parse(dates[2]));
                        }
                    }
                    else if (dates.Length == 2)
                    {
                        if (ApplicationProperties.Language == "en")
                        {
                            var date = dates[0].Split(' ');
                            tempDateTime = new DateTime(DateTime.Now.Year, int.Parse(dates[1]), int.Parse(date[1]));
                        }
                        else
                        {
                            var date = dates[1].Split(' ');
                            tempDateTime = new DateTime(DateTime.Now.Year, int.Parse(date[1]), int.Parse(dates[0]));
                        }
                    }
                }
                else
                {
                    tempDateTime = DateTime.Now;
                }
            }
            else
            {
                tempDateTime = DateTime.Now;
            }

            // PageSize is fixed at 100 per request. Date is sent as a yyyy-MM-dd string and is
            // later reused for the fully booked check, while SendDateFormat keeps the DateTime for
            // SetTabsDates.
            var tempDoctorListFilterDTOModel = new DoctorListFilterDTOModel
            {
                Page = page,
                SpecialityID = SpecialityID,
                CountryID = LocationHelpers.GetCountryId(),
                IsArabic = ApplicationProperties.Language == "ar",
                Date = DateHelper.GetStringDate(tempDateTime.Date, "yyyy-MM-dd"),
                PageSize = 100,
                GetVisitingDoctors = getVisitingDoctors,
                GetHospitalsList = getHospitalsList,
                ConsultaionTypeID = ConsultationType,
                SendDateFormat = tempDateTime
            };

            // HospitalIds stays null unless at least one hospital is selected, and
            // LoadDoctorsListData checks it for null or empty before filtering locally.
            if (HospitalList != null && HospitalList?.Where(x => x.IsSelected)?.FirstOrDefault() != null)
            {
                tempDoctorListFilterDTOModel.HospitalIds = new List<int>();

                foreach (var hospital in HospitalList)
                    if (hospital.IsSelected)
                        tempDoctorListFilterDTOModel.HospitalIds.Add(hospital.BU_ID);
            }

            return tempDoctorListFilterDTOModel;
        }

        /// <summary>
        /// Skipped for calendar dates. Otherwise the first two labels are always the today and
        /// tomorrow words, and the selection follows the date: today and tomorrow select those
        /// words, and the day after selects the third label.
        /// </summary>
        private void SetTabsDates(DateTime sendDateFormat)
        {
            if (!IsDateFromCalendar)
            {
                if (sendDateFormat.Date == DateTime.Now.Date)
                {
                    FirstTabDate = Resource.Today;
                    SecondTabDate = Resource.Tomorrow;
                    ThirdTabDate = DateHelper.GetStringDate(DateTime.Now.Date.AddDays(2), "dd/MM/yyyy");
                    SelectedDate = Resource.Today;
                    // The button text is unpadded d/M/yyyy, while the third label is padded
                    // dd/MM/yyyy.
                    SelectedDateBtnText = $"{DateTime.Now.Day}/{DateTime.Now.Month}/{DateTime.Now.Year}";
                }
                else if (sendDateFormat.Date == DateTime.Now.AddDays(1).Date)
                {
                    FirstTabDate = Resource.Today;
                    SecondTabDate = Resource.Tomorrow;
                    ThirdTabDate = DateHelper.GetStringDate(DateTime.Now.Date.AddDays(2), "dd/MM/yyyy");
                    SelectedDate = Resource.Tomorrow;
                    SelectedDateBtnText = $"{DateTime.Now.AddDays(1).Day}/{DateTime.Now.AddDays(1).Month}/{DateTime.Now.AddDays(1).Year}";
                }
                else if (sendDateFormat.Date == DateTime.Now.Date.AddDays(2).Date)
                {
                    FirstTabDate = Resource.Today;
                    SecondTabDate = Resource.Tomorrow;
                    ThirdTabDate = DateHelper.GetStringDate(DateTime.Now.Date.AddDays(2), "dd/MM/yyyy");
                    SelectedDate = ThirdTabDate;
                    SelectedDateBtnText = ThirdTabDate;
                }
                else
                {
                    // A date further ahead replaces the third label with that date and leaves
                    // SelectedDate and the button text as they were. A load five days ahead
                    // therefore shows that date as the third tab.
                    FirstTabDate = Resource.Today;
                    SecondTabDate = Resource.Tomorrow;
                    ThirdTabDate = DateHelper.GetStringDate(sendDateFormat.Date, "dd/MM/yyyy");
                }
            }
        }

        #endregion Methods


        #region Commands Methods
        /// <summary>
        /// The parameter must be a Xamarin.Forms Button, because its Text is what gets compared and
        /// loaded. Any other object fails the cast and is logged.
        /// </summary>
        public async Task ChangeSelectedDateCommandExt(object selectedButtonDate)
        {
            try
            {
                ShowFliterIndicator = false;
                var SDate = (Button)selectedButtonDate;

                string newSelectedDate = SDate.Text;
                // Reset first so a repeated tap on the current tab leaves it at MinValue.
                CurrentSelectedDate = DateTime.MinValue;

                // Re-tapping the selected tab does nothing further, which saves a reload of the
                // same day.
                if (SelectedDate != newSelectedDate)
                {
                    SelectedDate = newSelectedDate;
                    // SelectedDate and IsDateFromCalendar change before the network check, so an
                    // offline tap still moves the selection without reloading.
                    IsDateFromCalendar = false;

                    if (!CheckNetworkConnection())
                        return;
                    // Any text that matches neither of the first two labels counts as the day
                    // after tomorrow.
                    if (newSelectedDate == FirstTabDate)
                        CurrentSelectedDate = DateTime.Today;
                    else if (newSelectedDate == SecondTabDate)
                        CurrentSelectedDate = DateTime.Today.AddDays(1);
                    else
                        CurrentSelectedDate = DateTime.Today.AddDays(2);

                    await LoadDoctorsListData(newSelectedDate);
                }

            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// The parameter's text is parsed with DateTime.TryParse; text that does not parse leaves
        /// convertedDate at DateTime.MinValue. The button text is updated before any check.
        /// </summary>
        public async Task ChangeSelectedDatePickerCommandExt(object selectedButtonDate)
        {
            ShowFliterIndicator = false;
            DateTime.TryParse(selectedButtonDate.ToString(), out var convertedDate);
            string convertedSelectedDate = DateHelper.GetStringDate(convertedDate.Date, null);

            SelectedDateBtnText = convertedDate.Day + "/" + convertedDate.Month + "/" + convertedDate.Year;

            if (!CheckNetworkConnection())
                return;

            // Loads only while IsDateFromCalendar is already true, which makes PrepareParameters
            // split the text on '-'.
            if (!IsDateFromCalendar)
                return;

            // '/' is replaced with '-' so the text matches the calendar parsing in
            // PrepareParameters.
            SelectedDate = convertedSelectedDate.ToString().Replace("/", "-");

            IsDateFromCalendar = true;

            await LoadDoctorsListData(convertedSelectedDate.ToString().Replace("/", "-"));
        }

        /// <summary>
        /// Expects "isPhysical" or "isOnline" as text. Any other value leaves the type unchanged
        /// but is still tracked as online and still reloads.
        /// </summary>
        private async Task ChangeConsultationTypeCommandExt(object obj)
        {
            // The lists are cleared before the network check, so going offline here leaves an
            // empty list with no reload.
            VisitingDoctorsList.Clear();
            NormalDoctorsList.Clear();
            ShowFliterIndicator = false;
            switch (obj.ToString())
            {
                case "isPhysical":
                    if (ConsultationType != ConsultationTypeEnum.InClinic)
                    {
                        // Both the view model and reservationParameterModel take the new type, so
                        // pages opened later and OnNavigatedFrom carry it.
                        reservationParameterModel.consultationType = ConsultationType = ConsultationTypeEnum.InClinic;
                    }

                    break;

                case "isOnline":
                    if (ConsultationType != ConsultationTypeEnum.Online)
                    {
                        reservationParameterModel.consultationType = ConsultationType = ConsultationTypeEnum.Online;
                    }

                    break;
            }

            var selectedConsultationType = obj.ToString() == "isPhysical" ? "Physical" : "Online";
            EventsHelper.TrackEvent("Dr_list_ConsultationType_Changed", new Dictionary<string, string>
            {
                { "SelectedConsultationType", selectedConsultationType }
            });

            if (!CheckNetworkConnection())
                return;

            // Reloads the currently selected day even when the type did not change.
            await LoadDoctorsListData(SelectedDate, getVisitingDoctors: true, getHospitalsList: true);
        }

        /// <summary>
        /// Bound to the filter popup's button. It applies the filter, tracks the event and closes
        /// the popup; a failure while closing is logged, and IsBusy is cleared either way.
        /// </summary>
        public async void FilterButton_Clicked()
        {
            FilterDoctorsListWithospitals();
            EventsHelper.TrackEvent("DoctorsList_Filter_Updated");
            try
            {
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Does nothing until at least one hospital has been loaded.
        /// </summary>
        private async Task ShowFilterListCommandExt(object obj)
        {
            if (HospitalList == null || HospitalList?.Count == 0)
                return;

            EventsHelper.TrackEvent("DoctorsList_Filter_Clicked");

            // Disables every command, since they all observe IsNotNavigating, until the push has
            // completed.
            IsNotNavigating = false;

            // The popup gets the same HospitalList instance, so the IsSelected flags it shows are
            // the ones PrepareParameters and FilterDoctorsListWithospitals read.
            FilterByHospitals FilterPopup = new FilterByHospitals
            {
                BGColor = (Color)Application.Current.Resources["White"],
                Hospitals_MenuSource = HospitalList,
                FilterCommand = new DelegateCommand(FilterDoctorsListWithospitals),
                FilterBtnCommand = new DelegateCommand(FilterButton_Clicked)
            };

            await PopupNavigation.Instance.PushAsync(FilterPopup, true);

            IsNotNavigating = true;
        }

        /// <summary>
        /// Handles a tap on a hospital time pattern. Only PatternDTO parameters are handled, and
        /// only while isClicked is false.
        /// </summary>
        private async void HospitalPatternTappedCommandExt(object obj)
        {
            try
            {
                if (obj != null && obj is PatternDTO && !isClicked)
                {
                    if (!CheckNetworkConnection())
                        return;

                    var selectedPattern = (PatternDTO)obj;

                    // The price is stored before the doctor lookup, so every branch below forwards
                    // it.
                    reservationParameterModel.Price = selectedPattern?.Price;

                    HospitalsDTO selectedHospital = null;
                    DoctorDTO selectedDoctor = null;
                    // Finds the doctor and hospital that own the tapped pattern by searching the
                    // cache with List.Contains. The outer loop stops at the first doctor found.
                    foreach (var doctor in doctorsWithoutFuturesPatterns?.List)
                    {
                        if (selectedDoctor != null)
                        {
                            break;
                        }
                        foreach (var hospital in doctor.Hospitals)
                        {
                            if (hospital.Patterns?.Contains(selectedPattern) == true)
                            {
                                selectedHospital = hospital;
                                selectedDoctor = doctor;
                                break;
                            }
                        }
                    }

                    IsBusy = true;

                    HospitalPatternCommandParamter selectedEntity = new HospitalPatternCommandParamter();
                    selectedEntity.Doctor = selectedDoctor;
                    selectedEntity.Pattern = selectedPattern;

                    bool FullyBooked = false;

                    // A pattern that is not available now opens the doctor's profile instead of
                    // booking. It passes a minimal DoctorDTO, with a null IsVisiting taken as
                    // false, and sets isClicked.
                    if (!selectedEntity.Pattern.IsAvailableNow)
                    {
                        NavigateToDoctorProfileCommand.Execute(new DoctorDTO()
                        {
                            DoctorID = selectedEntity.Doctor.DoctorID,
                            IsVisiting = selectedEntity.Doctor.IsVisiting ?? false,
                        });    // For DR Not Available Slots   ..
                        EventsHelper.TrackEvent("Dr_List_NearestButton_Clicked");

                        isClicked = true;
                        IsBusy = false;
                        return;
                    }

                    // Uses the date of the last request and the pattern id; a fully booked pattern
                    // ends the tap without navigating.
                    FullyBooked = await IsPatternFullyBooked(filterModel.Date, selectedPattern?.PatternID.ToString());

                    if (FullyBooked)
                    {
                        IsBusy = false;
                        return;
                    }

                    // Returns null when no owning hospital was found.
                    pageParameter = PopulateNormalDoctorReservationUIModel(selectedEntity.Pattern, selectedEntity.Doctor, selectedHospital);

                    // The slot popup is used only when the pattern is available now,
                    // QueueingModelId is 2, ClinicTypeID is 1 and the type is not online; every
                    // other case goes straight to the patient details flow.
                    if (selectedPattern.IsAvailableNow &&
                        selectedPattern.QueueingModelId != null &&
                        selectedPattern.QueueingModelId == 2 &&
                        selectedPattern.ClinicTypeID != null &&
                        selectedPattern.ClinicTypeID == 1 && this.ConsultationType != ConsultationTypeEnum.Online)
                    {
                        SlotDTOModel slotsInfo = null;

                        try
                        {
                            // Slots are requested for the pattern's own SendDate in yyyy-MM-dd,
                            // not for the list's date.
                            slotsInfo = await BookingContext.GetDividePatternSlots(selectedPattern?.PatternID.ToString(), selectedPattern.SendDate.Value.Date.ToString("yyyy-MM-dd"));
                            if (slotsInfo != null && slotsInfo.Slots != null && slotsInfo.Slots.Count > 0)
                            {
                                // Stays false while the popup is open; SelectSlot sets it once a
                                // slot leads on.
                                this.isClicked = false;

                                // The day name comes from the resources under the English
                                // DayOfWeek name in the app's language, with "en" used when the
                                // language is null.
                                string day = Resource.ResourceManager.GetString(selectedPattern?.SendDate.Value.DayOfWeek.ToString(), new CultureInfo(ApplicationProperties.Language ?? "en"));
                                SlotsViewPopup popupcomponent = new SlotsViewPopup
                                {
                                    DayOfWeek = day,
                                    ShortDate = DateHelper.ConvertDateToString(selectedPattern?.SendDate.Value),
                                    SlotsList = slotsInfo?.Slots,
                                    SlotSelectedCommand = new DelegateCommand<object>(async (s) => await SelectSlot(s)),
                                };

                                await PopupNavigation.Instance.PushAsync(popupcomponent, true);
                            }
                            else
                            {
                                // With no slots returned, the flow is the same as for patterns
                                // that need no slot.
                                pageParameter = PopulateNormalDoctorReservationUIModel(selectedEntity.Pattern, selectedEntity.Doctor, selectedHospital);

                                // Guests go to Login with ReturnPage set to "PatientDetaials" and
                                // both models, so the booking can carry on after sign-in.
                                if (ApplicationProperties.IsGuest)
                                {
                                    await NavigateToAsync("Login", new NavigationParameters
                                    {
                                        { "ReturnPage","PatientDetaials" },
                                        { "reservationUIModel",pageParameter},
                                        { "reservationParameterModel",reservationParameterModel }
                                    }, isAnimated: true);
                                }
                                else
                                {
                                    await NavigateToAsync("PatientDetaials", new NavigationParameters
                                    {
                                        { "reservationUIModel",pageParameter},
                                        { "reservationParameterModel",reservationParameterModel }
                                    }, isAnimated: true);
                                }

                                isClicked = true;
                            }

                        }
                        catch (Exception ex)
                        {
                            // A slot request failure is logged; isClicked stays false, so the
                            // pattern can be tapped again.
                            LogUnhandledException(ex);
                        }
                    }
                    else
                    {
                        pageParameter = PopulateNormalDoctorReservationUIModel(selectedEntity.Pattern, selectedEntity.Doctor, selectedHospital);

                        if (ApplicationProperties.IsGuest)
                        {
                            await NavigateToAsync("Login", new NavigationParameters
                            {
                                { "ReturnPage","PatientDetaials" },
                                { "reservationUIModel",pageParameter},
                                { "reservationParameterModel",reservationParameterModel }
                            }, isAnimated: true);
                        }
                        else
                        {
                            await NavigateToAsync("PatientDetaials", new NavigationParameters
                            {
                                { "reservationUIModel",pageParameter},
                                { "reservationParameterModel",reservationParameterModel }
                            }, isAnimated: true);
                        }

                        isClicked = true;
                    }

                    IsBusy = false;
                    selectedPattern = null;
                    selectedHospital = null;
                    selectedEntity = null;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Ignores a null slot and a slot that is not available, so the popup stays open.
        /// </summary>
        private async Task SelectSlot(object obj)
        {
            if (obj == null || !(obj as Slot).isAvailable)
            {
                return;
            }

            Slot selectedSlot = (Slot)obj;
            if (selectedSlot != null)
            {
                // The slot's start, end, id and display text are copied into pageParameter before
                // the popup is closed; navigation follows in both the guest and signed-in cases.
                if (!string.IsNullOrEmpty(selectedSlot.Start_Date.ToString()) && !string.IsNullOrEmpty(selectedSlot.End_Date.ToString()))
                {
                    pageParameter.SlotStartTime = selectedSlot.Start_Date;
                    pageParameter.SlotEndTime = selectedSlot.End_Date;
                    pageParameter.SlotID = selectedSlot.slot_Id;
                    pageParameter.SelectedSlotString = selectedSlot.DisplayingTime;

                    await PopupNavigation.Instance.PopAsync(true);
                }
            }


            if (ApplicationProperties.IsGuest)
            {
                await NavigateToAsync("Login", new NavigationParameters
                {
                    { "ReturnPage","PatientDetaials" },
                    { "reservationUIModel",pageParameter},
                    { "reservationParameterModel",reservationParameterModel }
                }, isAnimated: true);
            }
            else
            {
                await NavigateToAsync("PatientDetaials", new NavigationParameters
                {
                     { "reservationUIModel",pageParameter},
                     { "reservationParameterModel",reservationParameterModel }
                }, isAnimated: true);
            }

            // Blocks further pattern taps until this page is navigated to or from again.
            isClicked = true;
        }

        /// <summary>
        /// Points the shared reservationParameterModel at the chosen doctor and marks the doctor
        /// list as the root page before opening the profile.
        /// </summary>
        public async void NavigateToDoctorProfileCommandExt(object obj)
        {
            var reservationUIModel = (DoctorDTO)obj;
            reservationParameterModel.doctorID = reservationUIModel.DoctorID;
            reservationParameterModel.rootPage = "DoctorProfileFromDoctorList";

            var navParam = new NavigationParameters
            {
                { "reservationParameterModel", reservationParameterModel }
            };

            // A missing IsVisiting counts as a regular doctor. The call from a pattern tap always
            // sets it through "?? false".
            if (((DoctorDTO)obj).IsVisiting == true)
            {
                // Two analytics events are tracked per tap, chosen by the visiting flag and the
                // consultation type.
                EventsHelper.TrackEvent("Dr_List_VisitDr_Profile_Clicked");
                if (ConsultationType == ConsultationTypeEnum.InClinic)
                    EventsHelper.TrackEvent("Dr_List_OnlineVisiting_Clicked");
                else
                    EventsHelper.TrackEvent("Dr_List_PhysicalVisiting_Clicked");

            }
            else
            {
                EventsHelper.TrackEvent("DoctorsList_Dr_Profile_Clicked");
                if (ConsultationType == ConsultationTypeEnum.InClinic)
                    EventsHelper.TrackEvent("DoctorsList_Physical_Clicked");
                else
                    EventsHelper.TrackEvent("DoctorsList_Online_Clicked");
            }

            // The events are tracked even when the device is offline; only the navigation is
            // skipped.
            if (!CheckNetworkConnection())
                return;

            await NavigateToAsync("DoctorProfile", navParam, isAnimated: true);
        }
        #endregion Commands Methods

        #region CRUD
        /// <summary>
        /// Builds the reservation model for a tapped pattern. It returns null when no hospital was
        /// found, and reads pattern.SendDate.Value, so the pattern must carry a date.
        /// </summary>
        private ReservationUIModel PopulateNormalDoctorReservationUIModel(PatternDTO pattern, DoctorDTO doctor, HospitalsDTO hospital)
        {
            if (hospital == null)
                return null;

            // The placeholder logo names are cleared on the doctor object itself, so the cached
            // doctor keeps an empty Logo after the tap.
            if (doctor.Logo == "MaleDoctor.png"
                || doctor.Logo == "FemaleDoctor.png")
            {
                doctor.Logo = string.Empty;
            }

            // ImageType picks the female placeholder when GenderID is 2 and the male one
            // otherwise. Both dates use en-US formatting so the digits do not depend on the UI
            // language. Visit and payment types are fixed as a new case paid in cash.
            var tempReservationUIModel = new ReservationUIModel
            {
                MainSpeciality = doctor.SpecialtyName,
                DoctorName = doctor.DoctorName,
                DoctorDefaultImagesModel = new DefaultImagesUIModel
                {
                    ImagePath = doctor.Logo == "MaleDoctor.png" || doctor.Logo == "FemaleDoctor.png" ? string.Empty : doctor.Logo,
                    ImageType = doctor.GenderID == 2 ? DefaultImagesType.DoctorFemalePlaceHolder : DefaultImagesType.DoctorMalePlaceHolder
                },
                PatternInstanceDate = pattern.SendDate.Value.ToString("dd/MM/yyyy", CultureInfo.GetCultureInfo("en-US")),
                PatternInstanceFullDate = pattern.SendDate.Value.ToString("dd/MM/yyyy", CultureInfo.GetCultureInfo("en-US")),
                PatternInstanceStartTime = pattern.StartTime.ToString(),
                PatternInstanceEndTime = pattern.EndTime.ToString(),
                ClinicName = hospital.HospitalName,
                SupervisoryLevel = doctor.TitleRelatedToGender,
                MarketingTips = doctor.MarketingTips,
                HospitalDefaultImagesModel = new DefaultImagesUIModel
                {
                    ImageType = DefaultImagesType.HospitalPlaceHolder,
                    ImagePath = hospital.HospitalLogo ?? string.Empty
                },
                HospitalStreet = hospital.HospitalStreet,
                IsVisitingDoctor = false,
                PatternID = pattern.PatternID,
                ADSPatternID = pattern.ADSPatternID,
                PatternPrice = pattern.Price,
                Currency = pattern.Currency,
                DoctorID = doctor.DoctorID,
                ForIntegration = hospital.ForIntegration,
                BusinessUnitID = hospital.HospitalID,
                BusinessUnitPhoneNumber = hospital.HopspitalPhoneNumber,
                ConsultaionType = ConsultationType,
                IsPhysical = ConsultationType == ConsultationTypeEnum.InClinic,
                VisitType = VisitTypeEnum.NewCase,
                PaymentType = PaymentTypeEnum.Cash,
                DoctorRole = doctor.TitleRelatedToGender,
                IsArabic = ApplicationProperties.Language == "ar" ? true : false,
                CountryId = LocationHelpers.GetCountryId(),
                DoctorAverageRate = doctor.DoctorAverageRate,
                NoRatingUser = doctor.NoRatingUser
            };

            return tempReservationUIModel;
        }

        /// <summary>
        /// Offline returns early and keeps the previous FavoriteDoctorsList.
        /// </summary>
        private async Task GetFavoriteDoctorsPerUser()
        {
            if (!CheckNetworkConnection())
                return;

            var userId = string.IsNullOrEmpty(ApplicationProperties.ActiveUserID)
                        ? ApplicationProperties.UserID
                        : ApplicationProperties.ActiveUserID;

            var IsArabic = ApplicationProperties.Language == "ar" ? true : false;

            FavoriteDoctorsList = await userFavoritesContext.GetFavoriteDoctorsPerUser(userId, IsArabic);
        }

        /// <summary>
        /// Only sets flags to true and never clears them. A doctor is matched by DoctorID in the
        /// normal list only and must have an id above zero.
        /// </summary>
        private void MarkDoctorsAsFavorite()
        {
            if (FavoriteDoctorsList != null && FavoriteDoctorsList?.Count > 0 && NormalDoctorsList != null && NormalDoctorsList?.Count > 0)
            {
                foreach (var item in FavoriteDoctorsList)
                {
                    var doctor = NormalDoctorsList.FirstOrDefault(d => d.DoctorID == item.DoctorID);
                    if (doctor != null && doctor.DoctorID > 0)
                    {
                        NormalDoctorsList.FirstOrDefault(d => d.DoctorID == item.DoctorID).IsFavorite = true;
                    }
                }
            }
        }

        /// <summary>
        /// Failures in reading or marking favourites are logged so they do not disturb a list that
        /// has already loaded.
        /// </summary>
        private async Task SetFavourites()
        {
            try
            {
                await GetFavoriteDoctorsPerUser();
                MarkDoctorsAsFavorite();
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Runs through Task.Run after the first doctor load. It maps the response with AutoMapper
        /// and replaces HospitalList only when at least one hospital comes back; otherwise the
        /// previous list stays.
        /// </summary>
        private async Task GetHospitalByCountry()
        {
            try
            {
                var _HospitalsListResponse = await BookingContext.GetHospitalByCountry(LocationHelpers.GetCountryId());

                if (_HospitalsListResponse != null && _HospitalsListResponse?.Count > 0)
                {
                    var _mapper = Mapper.Map<ObservableCollection<GeneralHospitalModelUI>>(_HospitalsListResponse);
                    if (_mapper != null)
                    {
                        HospitalList = new ObservableCollection<GeneralHospitalModelUI>(_mapper);
                    }
                }

                // The filter entry shows only when hospitals are present.
                ShowFliterIcon = (HospitalList?.Count > 0) ? true : false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        #endregion CRUD

        /// <summary>
        /// Async void override. Returning to this page by back navigation only resets isClicked and
        /// refreshes IsLoggedUser, so the loaded list, date and filters stay as they were.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            RaisePropertyChanged(nameof(IsLoggedUser));
            isClicked = false;
            base.OnNavigatedTo(parameters);
            if (parameters.GetNavigationMode() == NavigationMode.Back)
                return;

            try
            {
                if (parameters.ContainsKey("specialityID"))
                    SpecialityID = parameters.GetValue<int>("specialityID");

                if (parameters.ContainsKey("specialityName"))
                    SpecialityName = parameters.GetValue<string>("specialityName")?.ToUpper() ?? string.Empty;

                if (parameters.ContainsKey("SearchText"))
                    SearchText = parameters.GetValue<string>("SearchText") ?? string.Empty;

                if (parameters.ContainsKey("consultationType"))
                {
                    // Without a "consultationType" parameter the page defaults to in clinic.
                    ConsultationType = parameters.GetValue<ConsultationTypeEnum>("consultationType"); ;
                }
                else
                    ConsultationType = ConsultationTypeEnum.InClinic;

                IsOnlineSelected = ConsultationType == ConsultationTypeEnum.Online;
                if (IsOnlineSelected)
                    EventsHelper.TrackEvent("DoctorsList_Online_Displayed");
                else
                    EventsHelper.TrackEvent("DoctorsList_Physical_Displayed");

                // A fresh model is built on each forward navigation from the values just read; the
                // commands and OnNavigatedFrom use it from then on.
                reservationParameterModel = new ReservationParameterModel
                {
                    specialityID = SpecialityID,
                    specialityName = SpecialityName,
                    consultationType = ConsultationType,
                    SearchText = SearchText,
                    rootPage = "DoctorList"
                };

                ConsultationTypeHeaderTxt = IsOnlineSelected ? Resource.BookingHomeConsultOnlineTxt : Resource.BookingHomeInClinicTxt;
                ConsultationTypeHeaderImage = IsOnlineSelected ? "onlineHomeIcon.png" : "inclinicHomeIcon.png";

                // On the "DateSelectedFromIos" message the sending DatePicker is unfocused. The
                // subscription is made again on every forward navigation.
                MessagingCenter.Subscribe<App, DatePicker>(Application.Current, "DateSelectedFromIos", (sender, value) =>
                {
                    value.Unfocus();
                });

                // DateTime.Now.ToString() normally contains ':', which PrepareParameters maps to
                // now, so the first load is for today.
                await LoadDoctorsListData(DateTime.Now.ToString());

                // Hospitals load after the doctors, so the first request carries no hospital
                // filter unless an earlier selection is still in HospitalList.
                await Task.Run(GetHospitalByCountry);

            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Hands speciality, consultation type, search text and the reservation model back through
        /// the outgoing parameters so another page can restore this list's context.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            isClicked = false;
            base.OnNavigatedFrom(parameters);

            // A model already present in the parameters replaces the local one before the values
            // are copied out.
            if (parameters.ContainsKey("reservationParameterModel"))
            {
                reservationParameterModel = parameters.GetValue<ReservationParameterModel>("reservationParameterModel");
            }

            parameters.Add("SearchText", reservationParameterModel.SearchText ?? string.Empty);
            parameters.Add("reservationParameterModel", reservationParameterModel ?? new ReservationParameterModel());
            parameters.Add("consultationType", reservationParameterModel.consultationType);
            parameters.Add("specialityID", reservationParameterModel.specialityID);
            parameters.Add("specialityName", reservationParameterModel.specialityName ?? string.Empty);
            RaisePropertyChanged(nameof(IsLoggedUser));
        }
    }

}
