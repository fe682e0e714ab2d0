/*
 * Drives a doctor profile screen. It loads the doctor's schedule one more week per request through
 * BookingContext.GetDoctorProfile and merges each later response into the DoctorProfile already
 * held. Patterns are grouped into per-day lists, and hospitals are exposed through HospitalsList.
 * Switching between physical and online consultation clears that state and reloads from the first
 * week. OnNavigatedTo only stores doctorID, SpecailtyID and ConsultationType from
 * reservationParameterModel, so the first load comes from LoadMoreCommand or a type change. A
 * booking tap builds a ReservationUIModel, sometimes after a slot popup, and navigates to patient
 * details, or to Login for guests.
 */
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Models.Booking;
using PHR_MVVM.Models.Reservation;
using Prism.Commands;
using PHR_MVVM.Helpers;
using Prism.Navigation;
using NavigationMode = Prism.Navigation.NavigationMode;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Models.DTOs.Doctor;
using AutoMapper;
using PHR_MVVM.Business.Interfaces;
using System.Linq;
using Rg.Plugins.Popup.Services;
using System.Collections.ObjectModel;
using System.Globalization;

namespace PHR_MVVM.ViewModels.Booking
{
    /// <summary>
    /// Members such as IsBusy, IsNotNavigating, CheckNetworkConnection, BookingContext,
    /// NavigateToAsync, ShowEmptyView and LogUnhandledException are not declared here and come from
    /// BaseViewModel.
    /// </summary>
    public class DoctorProfileViewModel : BaseViewModel
    {
        #region Binding Properties
        public DelegateCommand<object> BookingBtnTappedCommand { get; }
        public DelegateCommand<object> AppointmentTypeChangeCommand { get; }
        public DelegateCommand<object> LoadMoreCommand { get; }
        /// <summary>
        /// Null until the first load maps a response. It is set back to null on a consultation type
        /// change so the next load maps a fresh profile instead of merging into the old one.
        /// </summary>
        private DoctorProfileUIModel _doctorProfile;
        /// <summary>
        /// Starts at -1 in the constructor, and nothing else in this class changes it.
        /// </summary>
        private double _CarouselHeight;
        private bool _showExpandIcon;
        /// <summary>
        /// Number of days sent with each profile request. It grows by 7 per load and returns to 0
        /// on a type change. For example, the first load asks for 7 days, the next for 14, then 21.
        /// </summary>
        private int _countDays;
        private string _emptyViewText;
        private string _emptyViewImage;
        /// <summary>
        /// Collection bound to the view. Each hospital ID is added once, and later loads only
        /// replace an existing entry's Daylist.
        /// </summary>
        private ObservableCollection<DoctorHospitalUIModel> hospitalsList;
        private bool _IsPhysical;
        private bool _IsOnline;
        /// <summary>
        /// The pattern from the last booking tap. It supplies the slot request's ID and date and
        /// decides which analytics event is sent.
        /// </summary>
        private DoctorHospitalPatternUIModel _patternUIModel;
        private double _ProperCollectionViewSize;
        /// <summary>
        /// The last consultation option string, kept so a repeated tap on the same option does not
        /// clear and reload the profile.
        /// </summary>
        private string radioButtonSelectedIndex;
        /// <summary>
        /// Shared between BookingBtnTappedCommandExt, which rebuilds it on every tap, and
        /// SelectSlot, which adds the chosen slot before navigating.
        /// </summary>
        private ReservationUIModel reservationModel = new ReservationUIModel();
        /// <summary>
        /// Request generation counter. GetDoctorProfile captures it before awaiting and drops the
        /// response if it has changed, so a reply for the previous consultation type is never
        /// merged into the new one.
        /// </summary>
        private int profileRequestVersion;
        /// <summary>
        /// Get or set doctorID.
        /// </summary>
        public long doctorID { get; set; }
        /// <summary>
        /// Taken from the navigation parameters. A value of 0 is sent to the profile request as
        /// null.
        /// </summary>
        public int? SpecailtyID { get; set; }
        public DoctorProfileUIModel DoctorProfile
        {
            get { return _doctorProfile; }
            set
            {
                SetProperty(ref _doctorProfile, value);
            }
        }

        public double CarouselHeight
        {
            get { return _CarouselHeight; }
            set { SetProperty(ref _CarouselHeight, value); }
        }

        public bool ShowExpandIcon
        {
            get { return _showExpandIcon; }
            set { SetProperty(ref _showExpandIcon, value); }
        }
        public int CountDays
        {
            get { return _countDays; }
            set
            {
                SetProperty(ref _countDays, value);
            }
        }
        public string EmptyViewText
        {
            get
            { return _emptyViewText; }
            set
            {
                SetProperty(ref _emptyViewText, value);
            }
        }
        public string EmptyViewImage
        {
            get { return _emptyViewImage; }
            set
            {
                SetProperty(ref _emptyViewImage, value);
            }
        }
        public ObservableCollection<DoctorHospitalUIModel> HospitalsList
        {
            get
            {
                return hospitalsList;
            }
            set
            {
                SetProperty(ref hospitalsList, value);
            }
        }
        /// <summary>
        /// Plain auto-property that raises no change notification; IsPhysical and IsOnline are the
        /// bindable mirrors kept in step with it.
        /// </summary>
        public ConsultationTypeEnum ConsultationType { get; set; }
        public bool IsPhysical
        {
            get
            {
                return _IsPhysical;
            }
            set
            {
                SetProperty(ref _IsPhysical, value);
            }
        }
        public bool IsOnline
        {
            get
            {
                return _IsOnline;
            }
            set
            {
                SetProperty(ref _IsOnline, value);
            }
        }
        /// <summary>
        /// Get or set reservationParameterModel.
        /// </summary>
        public ReservationParameterModel reservationParameterModel { get; set; }
        public DoctorHospitalPatternUIModel patternUIModel { get { return _patternUIModel; } set { SetProperty(ref _patternUIModel, value); } }
        /// <summary>
        /// Only set when the doctor is visiting, from the screen width and the hospital count.
        /// </summary>
        public double ProperCollectionViewSize { get { return _ProperCollectionViewSize; } set { SetProperty(ref _ProperCollectionViewSize, value); } }
        #endregion
        #region Constructor
        public DoctorProfileViewModel(IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            PageTitle = Resource.DocProfile;
            // All three commands send unhandled exceptions to LogUnhandledException and are
            // disabled while IsNotNavigating is false.
            BookingBtnTappedCommand = new BaseCommandHandler<object>(BookingBtnTappedCommandExt, null, LogUnhandledException).
                ObservesCanExecute(() => IsNotNavigating);
            AppointmentTypeChangeCommand = new BaseCommandHandler<object>(AppointmentTypeChangeCommandExt, null, LogUnhandledException).
               ObservesCanExecute(() => IsNotNavigating);
            LoadMoreCommand = new BaseCommandHandler<object>(LoadMoreCommandExt, null, LogUnhandledException).
               ObservesCanExecute(() => IsNotNavigating);
            CarouselHeight = -1;
            // Created up front so GetDoctorProfile and PrepareDayListOfPattern can add to it
            // without a null check.
            HospitalsList = new ObservableCollection<DoctorHospitalUIModel>();
        }
        #endregion
        #region Logic Functions
        /// <summary>
        /// Each call fetches one more week, because GetDoctorProfile adds 7 to CountDays. IsBusy is
        /// cleared on both the normal path and the exception path.
        /// </summary>
        public async Task LoadMoreCommandExt(object obj)
        {
            try
            {
                if (!CheckNetworkConnection()) return;
                // Dropping the call while busy keeps two overlapping loads from both raising
                // CountDays and appending the same patterns twice.
                if (IsBusy) return;
                IsBusy = true;
                await GetDoctorProfile();
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                LogUnhandledException(e);
            }

        }
        /// <summary>
        /// obj is the selected option as a string: "1" selects physical, and any other non-empty
        /// value selects online. A change wipes the loaded schedule and reloads it from the first
        /// week.
        /// </summary>
        public async Task AppointmentTypeChangeCommandExt(object obj)
        {
            if (obj == null) return;
            try
            {
                if (!CheckNetworkConnection()) return;
                string x = obj as string;
                // Empty input, or the same option as before, returns without reloading.
                if (string.IsNullOrEmpty(x) || radioButtonSelectedIndex == x) return;
                radioButtonSelectedIndex = x;
                if (x == 1.ToString())
                {
                    IsPhysical = true;
                    IsOnline = false;
                    ConsultationType = ConsultationTypeEnum.Physical;
                    EventsHelper.TrackEvent("DoctorProfile_Physical_Displayed");
                }
                else
                {
                    IsPhysical = false;
                    IsOnline = true;
                    ConsultationType = ConsultationTypeEnum.Online;
                    EventsHelper.TrackEvent("DoctorProfile_Online_Displayed");
                }
                // Raised before the state is cleared, so a GetDoctorProfile call still awaiting
                // its response returns without touching the cleared list.
                profileRequestVersion++;
                HospitalsList?.Clear();
                // CountDays goes back to 0 so the following load asks for 7 days. DoctorProfile
                // goes to null so that load takes the mapping path rather than the merge path.
                CountDays = 0;
                DoctorProfile = null;
                await GetDoctorProfile();
                ChangeEmptyTextAndImageByConsultationType(ConsultationType);
                EventsHelper.TrackEvent("Dr_ProfileConsultatTypeChanged", new Dictionary<string, string>() { { "ConsultationTypeSelected", ConsultationType.ToString() } });
            }
            catch (Exception e)
            {
                IsBusy = false;
                LogUnhandledException(e);
            }
        }
        /// <summary>
        /// Only Physical and Online change the empty view. Any other value leaves the text and
        /// image as they were.
        /// </summary>
        private void ChangeEmptyTextAndImageByConsultationType(ConsultationTypeEnum consultationType)
        {
            if (consultationType == ConsultationTypeEnum.Physical)
            {
                EmptyViewText = Resource.NoClinicPhysical;
                EmptyViewImage = "InClinicEmptyDoctor.png";
            }
            else if (consultationType == ConsultationTypeEnum.Online)
            {
                EmptyViewText = Resource.NoClinicOnlineConsultation;
                EmptyViewImage = "OnlineDoctorEmpty.png";
            }
        }
        /// <summary>
        /// obj is either a DoctorHospitalUIModel, which GetDoctorProfile puts straight into
        /// HospitalsList for visiting doctors, or a DoctorHospitalPatternUIModel from a day list.
        /// Closed patterns are ignored, and an ongoing operation (IsBusy) blocks the tap.
        /// </summary>
        public async Task BookingBtnTappedCommandExt(object obj)
        {
            if (obj == null || (obj is DoctorHospitalPatternUIModel && (obj as DoctorHospitalPatternUIModel).IsClosed)) return;

            if (!CheckNetworkConnection()) return;
            if (IsBusy) return;

            IsBusy = true;
            DoctorHospitalUIModel hospital = obj as DoctorHospitalUIModel;
            // A new model on every tap keeps slot, price or pattern values from an earlier tap
            // from carrying over.
            reservationModel = new ReservationUIModel();
            try
            {
                if (hospital == null)
                {
                    patternUIModel = obj as DoctorHospitalPatternUIModel;
                    // Finds the hospital whose patterns include the tapped pattern's ID; hospitals
                    // with no patterns are skipped. If no hospital or pattern matches, nothing is
                    // booked and the method goes on to the analytics events.
                    DoctorHospitalUIModel myHosptial = DoctorProfile.Hospitals.Where(h => h.Patterns.Count > 0 ? h.Patterns.FirstOrDefault(p => p.ID == patternUIModel.ID) != null : false).FirstOrDefault();
                    // Matching the calendar date as well as the ID picks the instance for the
                    // tapped day when the same pattern ID is listed on several dates.
                    DoctorHospitalPatternUIModel patternUIModel1 = myHosptial?.Patterns?.FirstOrDefault(pat => pat.ID == patternUIModel.ID && pat.Date.Date == patternUIModel.Date.Date);
                    if (patternUIModel1 != null && myHosptial != null)
                    {
                        // The pattern date is sent as yyyy-MM-dd, and a true result stops the
                        // booking after clearing IsBusy.
                        bool fullyBooked = await IsPatternFullyBooked(patternUIModel1.Date.Date.ToString("yyyy-MM-dd"), patternUIModel1 != null ? patternUIModel1.ID.ToString() : null);
                        if (fullyBooked)
                        {
                            IsBusy = false;
                            return;
                        }
                        // Prices go into the shared reservationParameterModel, which is passed to
                        // the next page. This step expects OnNavigatedTo to have set
                        // reservationParameterModel.
                        reservationParameterModel.Price = patternUIModel1.Price;
                        reservationParameterModel.FollowUpPrice = patternUIModel1.FollowUpPrice;
                        reservationModel.PatternPrice = patternUIModel1.Price;
                        // For a visiting doctor, reservationModel carries only PatternPrice from
                        // this branch.
                        if (!DoctorProfile.IsVisiting)
                            reservationModel = PopulateDoctorsConfirmationViewModel(reservationModel, patternUIModel1, myHosptial);
                        // The slot popup is only offered when the pattern is open, QueueingModelId
                        // is 2, ClinicTypeID is 1 and the type is not Online. Every other case
                        // goes straight to patient data with no slot.
                        if (!patternUIModel1.IsClosed && patternUIModel1.QueueingModelId != null && patternUIModel1.QueueingModelId == 2 && patternUIModel1.ClinicTypeID != null &&
                           patternUIModel1.ClinicTypeID == 1 && ConsultationType != ConsultationTypeEnum.Online)
                        {
                            SlotDTOModel slot = null;
                            try
                            {
                                // Uses the tapped pattern's ID and date, which equal
                                // patternUIModel1's by the match above. A failure is logged and
                                // leaves slot null, so the flow falls through to navigation
                                // without a slot.
                                slot = await BookingContext.GetDividePatternSlots(patternUIModel.ID.ToString(), patternUIModel.Date.ToString("yyyy-MM-dd"));
                            }
                            catch (Exception ex)
                            {
                                IsBusy = false;
                                LogUnhandledException(ex);
                            }
                            if (slot != null && slot.Slots != null && slot.Slots.Count > 0)
                            {
                                // The weekday's DayOfWeek name, such as "Monday", is used as the
                                // resource key, looked up in the app language or "en" when none is
                                // set.
                                string DayOFTheWeekString = Resource.ResourceManager.GetString(patternUIModel?.Date.DayOfWeek.ToString(), new System.Globalization.CultureInfo(ApplicationProperties.Language ?? "en"));
                                string ShortDate = DateHelper.ConvertDateToString(patternUIModel?.Date);
                                SlotsViewPopup slotsViewPopup = new SlotsViewPopup()
                                {
                                    DayOfWeek = DayOFTheWeekString,
                                    ShortDate = ShortDate,
                                    SlotsList = slot?.Slots,
                                    SlotSelectedCommand = new DelegateCommand<object>(async s => await SelectSlot(s))
                                };
                                await PopupNavigation.Instance.PushAsync(slotsViewPopup);
                            }
                            else
                                await NavigateToPatientData(reservationModel);
                        }
                        else
                            await NavigateToPatientData(reservationModel);
                    }
                }
                else
                {
                    reservationModel = PopulateVisitingDoctorsConfirmationViewModel(reservationModel, hospital.Patterns.FirstOrDefault(), hospital);
                    await NavigateToPatientData(reservationModel);
                }
                // The analytics event follows patternUIModel's ConsultationTypeID. A null ID sends
                // no event.
                if (patternUIModel != null && patternUIModel.ConsultationTypeID != null && (patternUIModel.ConsultationTypeID == ConsultationTypeEnum.Physical))
                    EventsHelper.TrackEvent("DoctorProfile_Physical_Clicked");
                if (patternUIModel != null && patternUIModel.ConsultationTypeID != null && (patternUIModel.ConsultationTypeID == ConsultationTypeEnum.Online))
                    EventsHelper.TrackEvent("DoctorProfile_Online_Clicked");
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                LogUnhandledException(e);
            }
        }
        /// <summary>
        /// obj is expected to be a Slot, and unavailable slots are ignored. When the slot has start
        /// and end text, its times, ID and display string are copied into the shared
        /// reservationModel. Either way the popup is closed before navigating, so it does not stay
        /// on top of the next page.
        /// </summary>
        private async Task SelectSlot(object obj)
        {
            if (obj == null || !(obj as Slot).isAvailable) return;
            Slot slot = obj as Slot;
            if (slot != null && (!string.IsNullOrEmpty(slot.Start_Date.ToString())) && (!string.IsNullOrEmpty(slot.End_Date.ToString())))
            {
                reservationModel.SlotStartTime = slot.Start_Date;
                reservationModel.SlotEndTime = slot.End_Date;
                reservationModel.SlotID = slot.slot_Id;
                reservationModel.SelectedSlotString = slot.DisplayingTime;
                await PopupNavigation.Instance.PopAsync();
                await NavigateToPatientData(reservationModel);
            }
            else
            {
                await PopupNavigation.Instance.PopAsync();
                await NavigateToPatientData(reservationModel);
            }
        }
        /// <summary>
        /// Fills a missing specialty (0 or less) from the loaded profile. It then passes the
        /// reservation and parameter models on, under the same keys, to both targets.
        /// </summary>
        private async Task NavigateToPatientData(ReservationUIModel reservationModel)
        {
            if (reservationParameterModel != null && reservationParameterModel.specialityID <= 0)
            {
                reservationParameterModel.specialityID = DoctorProfile.SpecialityId;
            }
            NavigationParameters navigationParameters = new NavigationParameters
            {
                { "reservationUIModel", reservationModel },
                { "reservationParameterModel", reservationParameterModel }
            };

            if (ApplicationProperties.IsGuest)
            {
                // Guests are sent to Login with ReturnPage naming the patient details page, plus
                // both models, so the flow can continue after signing in.
                await NavigateToAsync("Login", new NavigationParameters { { "ReturnPage", "PatientDetaials" }, { "reservationUIModel", reservationModel }, { "reservationParameterModel", reservationParameterModel } }, true, true);
            }
            else
                await NavigateToAsync("PatientDetaials", navigationParameters, true, true);
        }
        /// <summary>
        /// Fills the reservation for a visiting doctor from a pattern's StartDate/EndDate range
        /// rather than a single instance date. A missing bound becomes an empty string. The en-US
        /// culture keeps the dd/MM/yyyy text in Gregorian Latin digits whatever the app language.
        /// It mutates and returns the same object it receives.
        /// </summary>
        private ReservationUIModel PopulateVisitingDoctorsConfirmationViewModel(ReservationUIModel reservationModel, DoctorHospitalPatternUIModel pattern, DoctorHospitalUIModel hospital)
        {
            reservationModel.MainSpeciality = DoctorProfile.MainSpeciality;
            reservationModel.DoctorName = DoctorProfile.Name;
            reservationModel.DoctorDefaultImagesModel = DoctorProfile.DefaultImagesModel;
            reservationModel.MarketingTips = DoctorProfile.MarketingTips;
            reservationModel.DoctorID = DoctorProfile.ID;
            reservationModel.IsVisitingDoctor = DoctorProfile.IsVisiting;
            reservationModel.SupervisoryLevel = DoctorProfile.SupervisoryLevel;
            reservationModel.PatternID = pattern.ID;
            reservationModel.PatternPrice = pattern.Price;
            reservationModel.Currency = pattern.Currency;
            reservationModel.HospitalStreet = hospital.Address;
            reservationModel.ClinicName = hospital.Name;
            reservationModel.EndDate = pattern.EndDate.HasValue ? pattern.EndDate.Value.ToString("dd/MM/yyyy", new CultureInfo("en-US")) : "";
            reservationModel.StartDate = pattern.StartDate.HasValue ? pattern.StartDate.Value.ToString("dd/MM/yyyy", new CultureInfo("en-US")) : "";
            reservationModel.HospitalDefaultImagesModel = hospital.DefaultImagesModel;
            reservationModel.BusinessUnitPhoneNumber = hospital.BusinessUnitPhoneNumber;
            reservationModel.ConsultaionType = ConsultationType;
            reservationModel.DoctorRole = DoctorProfile.Role;
            reservationModel.IsPhysical = ConsultationType == ConsultationTypeEnum.Physical;
            reservationModel.VisitType = VisitTypeEnum.NewVisit;
            reservationModel.PaymentType = PaymentTypeEnum.CreditCard;
            reservationModel.IsArabic = ApplicationProperties.Language == "ar";
            reservationModel.specialityID = DoctorProfile.SpecialityId;
            return reservationModel;
        }
        /// <summary>
        /// Fills the reservation for a regular doctor from one pattern instance: business unit,
        /// integration flag, ADS pattern ID, start and end times, the instance date in dd/MM/yyyy
        /// with en-US culture, and the rating data. It writes into the passed model and returns it.
        /// </summary>
        private ReservationUIModel PopulateDoctorsConfirmationViewModel(ReservationUIModel reservationModel, DoctorHospitalPatternUIModel pattern, DoctorHospitalUIModel hospital)
        {
            reservationModel.MainSpeciality = DoctorProfile.MainSpeciality;
            reservationModel.DoctorName = DoctorProfile.Name;
            reservationModel.DoctorDefaultImagesModel = DoctorProfile.DefaultImagesModel;
            reservationModel.MarketingTips = DoctorProfile.MarketingTips;
            reservationModel.DoctorID = DoctorProfile.ID;
            reservationModel.IsVisitingDoctor = DoctorProfile.IsVisiting;
            reservationModel.SupervisoryLevel = DoctorProfile.SupervisoryLevel;
            reservationModel.HospitalDefaultImagesModel = hospital.DefaultImagesModel;
            reservationModel.ClinicName = hospital.Name;
            reservationModel.BusinessUnitID = hospital.ID;
            reservationModel.HospitalStreet = hospital.Address;
            reservationModel.ForIntegration = hospital.ForIntegration;
            reservationModel.PatternID = pattern.ID;
            reservationModel.PatternPrice = pattern.Price;
            reservationModel.Currency = pattern.Currency;
            reservationModel.ADSPatternID = pattern.ADS_ID;
            reservationModel.PatternInstanceStartTime = pattern.StartTime.ToString();
            reservationModel.PatternInstanceEndTime = pattern.EndTime.ToString();
            reservationModel.PatternInstanceDate = pattern.Date.ToString("dd/MM/yyyy", new CultureInfo("en-US"));
            reservationModel.BusinessUnitPhoneNumber = hospital.BusinessUnitPhoneNumber;
            reservationModel.ConsultaionType = ConsultationType;
            reservationModel.DoctorRole = DoctorProfile.Role;
            reservationModel.PatternInstanceFullDate = pattern.Date.ToString("dd/MM/yyyy", new CultureInfo("en-US"));
            reservationModel.IsPhysical = ConsultationType == ConsultationTypeEnum.Physical;
            reservationModel.VisitType = VisitTypeEnum.NewVisit;
            reservationModel.PaymentType = PaymentTypeEnum.CreditCard;

            reservationModel.DoctorAverageRate = DoctorProfile.DoctorAverageRate;
            reservationModel.NoRatingUser = DoctorProfile.NoRatingUser;
            reservationModel.specialityID = DoctorProfile.SpecialityId;
            reservationModel.IsArabic = ApplicationProperties.Language == "ar";

            return reservationModel;
        }
        /// <summary>
        /// OnNavigatedTo.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Reads the incoming reservationParameterModel and copies the doctor ID, specialty and
            // consultation type into this view model without starting a load.
            base.OnNavigatedTo(parameters);
            // Returning from a later page skips the reset, so the loaded profile, day lists and
            // selected type stay as they were.
            if (parameters.GetNavigationMode() == NavigationMode.Back) return;
            if (parameters.ToList().Count() > 0)
            {
                // Whenever any parameter is present, this expects reservationParameterModel among
                // them; its fields are read straight away.
                reservationParameterModel = parameters.GetValue<ReservationParameterModel>("reservationParameterModel");
                doctorID = reservationParameterModel.doctorID;
                SpecailtyID = reservationParameterModel.specialityID;
                ConsultationType = reservationParameterModel.consultationType;
                IsPhysical = reservationParameterModel.consultationType == ConsultationTypeEnum.Physical;
                IsOnline = reservationParameterModel.consultationType == ConsultationTypeEnum.Online;
            }
        }
        /// <summary>
        /// OnNavigatedFrom.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            // If the outgoing parameters already carry a reservationParameterModel, that one
            // replaces the local copy first. Its search text, consultation type and specialty ID
            // and name are then added for the destination page.
            base.OnNavigatedFrom(parameters);
            if (parameters.ContainsKey("reservationParameterModel")) reservationParameterModel = parameters.GetValue<ReservationParameterModel>("reservationParameterModel");
            parameters.Add("SearchText", reservationParameterModel.SearchText);
            parameters.Add("reservationParameterModel", reservationParameterModel);
            parameters.Add("consultationType", reservationParameterModel.consultationType);
            parameters.Add("specialityID", reservationParameterModel.specialityID);
            parameters.Add("specialityName", reservationParameterModel.specialityName);
        }
        /// <summary>
        /// Fetches CountDays days of schedule. The first response is mapped into DoctorProfile;
        /// later responses have their patterns appended to the matching existing hospitals. Day
        /// lists, or the visiting hospital list, are then rebuilt, and the expand icon and empty
        /// view are updated. Example: after the first call CountDays is 7 and DoctorProfile is new;
        /// after the second it is 14 and the second response's patterns are appended.
        /// </summary>
        private async Task GetDoctorProfile()
        {
            IsBusy = true;
            CountDays += 7;
            bool isArabicLanguage = ApplicationProperties.Language == "ar";
            int consultationType = (int)ConsultationType ;
            int requestVersion = profileRequestVersion;
            // A SpecailtyID of 0 is sent as null.
            DoctorProfileDTOModel NextWeek = await BookingContext.GetDoctorProfile(doctorID, CountDays, LocationHelpers.GetCountryId(), consultationType, isArabicLanguage, SpecailtyID ==0 ? null : SpecailtyID);
            // The counter changed during the await, meaning the consultation type was switched, so
            // this response is dropped.
            if (requestVersion != profileRequestVersion) return;
            DoctorProfileUIModel toBeAddedNextWeek = null;
            if (DoctorProfile == null)
            {
                try
                {
                    // A null average rating becomes 0 before mapping.
                    if (NextWeek.DoctorAverageRate == null)
                        NextWeek.DoctorAverageRate = 0;
                    DoctorProfile = Mapper.Map<DoctorProfileUIModel>(NextWeek);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            else
            {
                // Only hospitals already in DoctorProfile receive patterns. A hospital that
                // appears for the first time in a later response is not added.
                toBeAddedNextWeek = Mapper.Map<DoctorProfileUIModel>(NextWeek);
                // On later loads, each hospital's patterns from the response are appended to the
                // Patterns of the hospital with the same ID. The day lists are rebuilt
                // separately in PrepareDayListOfPattern from toBeAddedNextWeek.
                foreach (DoctorHospitalUIModel existingHospital in DoctorProfile.Hospitals)
                {
                    DoctorHospitalUIModel addedHospital = toBeAddedNextWeek.Hospitals.FirstOrDefault(c => c.ID == existingHospital.ID);
                    if (addedHospital?.Patterns != null)
                        existingHospital.Patterns.AddRange(addedHospital.Patterns);
                }
            }
            if (!DoctorProfile.IsVisiting)
            {
                // In Arabic, GeneralHelpers.DigitsLocalizationHandler rewrites the rating count's
                // digits.
                DoctorProfile.NoRatingUser = ApplicationProperties.Language == "ar" ? GeneralHelpers.DigitsLocalizationHandler(DoctorProfile.NoRatingUser) : DoctorProfile.NoRatingUser;
                PrepareDayListOfPattern(toBeAddedNextWeek);
            }
            else
            {
                foreach (var hospital in DoctorProfile.Hospitals)
                {
                    HospitalsList.Add(hospital);
                }
                // With more than one hospital each card gets 80% of the screen width; otherwise it
                // gets the width minus 33. For a width of 400 that is 320 or 367.
                ProperCollectionViewSize = (HospitalsList?.Count > 1) ? (ApplicationProperties.ScreenWidth) * 0.8 : ApplicationProperties.ScreenWidth - 33;
            }
            HandelMarketingTips();
            IsBusy = false;
            ChangeEmptyTextAndImageByConsultationType(ConsultationType);
            // The empty view shows exactly when the profile lists no hospitals.
            if (DoctorProfile.Hospitals.Count() == 0)
                ShowEmptyView = true;
            else
                ShowEmptyView = false;
        }
        /// <summary>
        /// ShowExpandIcon is true only when MarketingTips is not null and its Count() is above 85.
        /// </summary>
        private void HandelMarketingTips()
        {
            if (DoctorProfile.MarketingTips != null)
            {
                if (DoctorProfile.MarketingTips.Count() > 85)
                    ShowExpandIcon = true;
                else
                    ShowExpandIcon = false;
            }
            else
                ShowExpandIcon = false;
        }
        /// <summary>
        /// Builds each hospital's Daylist, grouping patterns by date. A hospital with an empty
        /// Daylist, as on the first load, is built from all its patterns. Otherwise only that
        /// hospital's patterns from NextWeek are added. Exceptions are logged and not rethrown, so
        /// GetDoctorProfile carries on afterwards.
        /// </summary>
        private void PrepareDayListOfPattern(DoctorProfileUIModel NextWeek)
        {
            try
            {
                foreach (DoctorHospitalUIModel hospital in DoctorProfile.Hospitals)
                {

                    List<DoctorHospitalPatternUIModel> patternOfNextWeek = new List<DoctorHospitalPatternUIModel>();

                    if (hospital.Daylist.Count == 0)
                    {
                        hospital.Daylist = new ObservableCollection<DayUIModel>();
                        patternOfNextWeek = hospital.Patterns;
                    }
                    else
                        patternOfNextWeek = NextWeek.Hospitals.FirstOrDefault(c => c.ID == hospital.ID).Patterns;
                    foreach (var pattern in patternOfNextWeek)
                    {
                        // A pattern with ID 0 is marked closed and always gets its own day entry,
                        // even when that date already has one. BookingBtnTappedCommandExt then
                        // ignores it.
                        if (pattern.ID == 0)
                        {
                            pattern.IsClosed = true;
                            hospital.Daylist.Add(new DayUIModel()
                            {
                                DayDate = pattern.Date,
                                DayName = GetDayName(pattern.Date),
                                Pattern = new ObservableCollection<DoctorHospitalPatternUIModel>() { pattern }
                            });
                        }
                        else
                        {
                            if (IsDayExist(pattern.Date, hospital.Daylist))
                            {
                                // Copies the day's existing patterns and adds the new one. The old
                                // entry is removed and a new one added, so the updated day moves
                                // to the end: [Sun, Mon] plus a Sunday pattern gives [Mon, Sun
                                // with 2 patterns].
                                ObservableCollection<DoctorHospitalPatternUIModel> patterns = new ObservableCollection<DoctorHospitalPatternUIModel>(hospital.Daylist.FirstOrDefault(c => c.DayDate.ToString("dd/MM/yyyy") == pattern.Date.ToString("dd/MM/yyyy"))?.Pattern);
                                patterns.Add(pattern);
                                hospital.Daylist.Remove(hospital.Daylist.FirstOrDefault(c => c.DayDate.ToString("dd/MM/yyyy") == pattern.Date.ToString("dd/MM/yyyy")));
                                hospital.Daylist.Add(new DayUIModel()
                                {
                                    DayDate = pattern.Date,
                                    DayName = GetDayName(pattern.Date),
                                    Pattern = patterns
                                });
                            }
                            else
                            {
                                hospital.Daylist.Add(new DayUIModel()
                                {
                                    DayDate = pattern.Date,
                                    DayName = GetDayName(pattern.Date),
                                    Pattern = new ObservableCollection<DoctorHospitalPatternUIModel>() { pattern }
                                });
                            }
                        }

                    }
                    // A hospital is added to HospitalsList once per ID. Later passes give the
                    // existing entry a new collection holding the same days.
                    if (HospitalsList.Where(c => c.ID == hospital.ID).FirstOrDefault() == null)
                        HospitalsList.Add(hospital);
                    else
                    {
                        HospitalsList.Where(c => c.ID == hospital.ID).FirstOrDefault().Daylist = new ObservableCollection<DayUIModel>(hospital.Daylist);
                    }

                }
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }
        }
        /// <summary>
        /// Compares calendar dates, while the lookups above compare dd/MM/yyyy strings; both treat
        /// the same calendar day as equal.
        /// </summary>
        private bool IsDayExist(DateTime date, ObservableCollection<DayUIModel> Daylist)
        {
            return (Daylist.Where(a => a.DayDate.Date == date.Date).Count() > 0);
        }
        /// <summary>
        /// Labels today and tomorrow with the localized words "Today" and "Tomorrow" plus the
        /// current date. Other dates get their localized weekday name plus the date. The language
        /// falls back to "en" when unset. All seven weekdays have a case, so string.Empty is only
        /// returned for a DayOfWeek value outside them.
        /// </summary>
        private string GetDayName(DateTime date)
        {
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo(ApplicationProperties.Language ?? "en");
            if (date.Date == DateTime.Now.Date)
            {
                return Resource.ResourceManager.GetString("Today", cultureInfo) + " - " + DateHelper.ConvertDateToString(DateTime.Now);
            }
            else if (date.Date == DateTime.Now.Date.AddDays(1))
            {
                return Resource.ResourceManager.GetString("Tomorrow", cultureInfo) + " - " + DateHelper.ConvertDateToString(DateTime.Now.AddDays(1));
            }

            switch (date.DayOfWeek)
            {
                case DayOfWeek.Saturday:
                    return Resource.ResourceManager.GetString("Saturday", cultureInfo) + " - " + DateHelper.ConvertDateToString(date);

                case DayOfWeek.Sunday:
                    return Resource.ResourceManager.GetString("Sunday", cultureInfo) + " - " + DateHelper.ConvertDateToString(date);

                case DayOfWeek.Monday:
                    return Resource.ResourceManager.GetString("Monday", cultureInfo) + " - " + DateHelper.ConvertDateToString(date);
                case DayOfWeek.Thursday:
                    return Resource.ResourceManager.GetString("Thursday", cultureInfo) + " - " + DateHelper.ConvertDateToString(date);
                case DayOfWeek.Tuesday:
                    return Resource.ResourceManager.GetString("Tuesday", cultureInfo) + " - " + DateHelper.ConvertDateToString(date);
                case DayOfWeek.Wednesday:
                    return Resource.ResourceManager.GetString("Wednesday", cultureInfo) + " - " + DateHelper.ConvertDateToString(date);

                case DayOfWeek.Friday:
                    return Resource.ResourceManager.GetString("Friday", cultureInfo) + " - " + DateHelper.ConvertDateToString(date);
            }

            return string.Empty;
        }
        #endregion
    }
}
