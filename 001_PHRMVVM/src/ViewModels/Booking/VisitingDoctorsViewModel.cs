/*
 * Drives a screen that lists visiting doctors under an in-clinic tab and an online tab. The doctor
 * list comes either from a navigation parameter or, when that parameter asks for more, from
 * DoctorContext. Both paths do the same three things: they drop doctors that have a hospital whose
 * first pattern lacks a start or end date, fill the display fields through AddDisplayedValues, and
 * apply the physical tab. AppointmentTypeChangeCommandExt rebuilds BindableList from
 * VisitingDoctorsList for the chosen tab. Taps on a doctor or on a hospital pattern fill the
 * shared reservationParameterModel and navigate to the profile, login or patient details page.
 */
using Xamarin.Essentials;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PHR_MVVM.Models;
using System.Collections.ObjectModel;
using PHR_MVVM.ViewModels;
using Prism.Navigation;
using Prism.Commands;
using AutoMapper;
using PHR_MVVM.Models.Reservation;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Doctor;
using PHR_MVVM.Helpers;
using CustomActions.Common.Enums;
using CustomActions.Common.Translation.Resx;
using CustomActions.Common.Cache;
using System.Globalization;
using CustomActions.Common;
using PHR_MVVM.Abstractions;
using Xamarin.Forms.Internals;

namespace PHR_MVVM.ViewModels.Booking
{
    public class VisitingDoctorsViewModel : BaseViewModel
    {
        #region Context
        /// <summary>
        /// Set once in the constructor and used only by LoadingCommandExe to fetch a fresh list.
        /// </summary>
        private readonly DoctorContext DoctorContext;
        #endregion

        #region Properties

        /// <summary>
        /// Tab value last applied by AppointmentTypeChangeCommandExt, as the consultation enum's
        /// number in string form. It starts null, so the first call always gets past the
        /// repeat-value guard.
        /// </summary>
        private string AppointmentTypeRadioButtonSelectedIndex;

        private ObservableCollection<RadioButtonModel> _radioBtnList;
        public ObservableCollection<RadioButtonModel> RadioBtnList
        {
            get => _radioBtnList;
            set => SetProperty(ref _radioBtnList, value);
        }

        /// <summary>
        /// Set by each tab change and reset to Physical on every navigation to this page; both
        /// navigation paths copy it into the reservation models.
        /// </summary>
        public ConsultationTypeEnum ConsultationType { get; set; }

        private DoctorListResponseDTO _VisitingDoctorsList;
        /// <summary>
        /// Full filtered list that each tab is built from. It must be set before
        /// AppointmentTypeChangeCommandExt runs, because that method reads its List without a null
        /// check on the list object itself.
        /// </summary>
        public DoctorListResponseDTO VisitingDoctorsList
        {
            get => _VisitingDoctorsList;
            set => SetProperty(ref _VisitingDoctorsList, value);
        }

        private DoctorListResponseDTO _VisitingDoctorsList2;
        public DoctorListResponseDTO VisitingDoctorsList2
        {
            get => _VisitingDoctorsList2;
            set => SetProperty(ref _VisitingDoctorsList2, value);
        }

        private bool _noDoctorsFounded;
        /// <summary>
        /// True only when the current tab filter left BindableList empty; every tab change clears
        /// it before filtering.
        /// </summary>
        public bool NoDoctorsFounded
        {
            get => _noDoctorsFounded;
            set => SetProperty(ref _noDoctorsFounded, value);
        }

        private string _noDoctorsTxt;
        public string NoDoctorsTxt
        {
            get => _noDoctorsTxt;
            set => SetProperty(ref _noDoctorsTxt, value);
        }
        private string _emptyViewImage;

        public string EmptyViewImage
        {
            get => _emptyViewImage;
            set => SetProperty(ref _emptyViewImage, value);
        }

        #endregion
        #region Commands

        public DelegateCommand<object> AppointmentTypeChangeCommand { get; }
        public DelegateCommand<object> GoToDoctorProfileCommand { get; set; }
        public DelegateCommand<object> HospitalPatternTappedCommand { get; set; }
        public DelegateCommand<object> LoadingCommand { get; set; }

        #endregion

        /// <summary>
        /// Doctors shown for the current tab. It is cleared and refilled in place rather than
        /// replaced, so the bound view keeps the same collection instance.
        /// </summary>
        public ObservableCollection<DoctorDTO> BindableList { get; set; }= new ObservableCollection<DoctorDTO>();
        /// <summary>
        /// One instance serves both navigation paths from this page; each tap overwrites its fields
        /// before passing it along.
        /// </summary>
        public ReservationParameterModel reservationParameterModel { get; set; } = new ReservationParameterModel();
        #region Constructor
        public VisitingDoctorsViewModel(DoctorContext doctorContext, IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {

            PageTitle = Resource.VisitingDoctors;

            DoctorContext = doctorContext;

            // Only the in-clinic option is listed, and it starts checked. Its ParmValue is the
            // Physical enum value as a string, which is the same string
            // AppointmentTypeChangeCommandExt compares against.
            RadioBtnList = new ObservableCollection<RadioButtonModel>
            {
              new RadioButtonModel
              {
           
               Image="inclinicHomeIcon.png",
               LabelTitle=Resource.Clinic,
                  ParmValue=((int)CustomActions.Common.ConsultationTypeEnum.Physical).ToString(),
                IsChecked=true
              }
            };

            RaisePropertyChanged(nameof(RadioBtnList));

            // The tab change and both tap commands are gated on IsNotNavigating. This one passes
            // no error handler, while the two tap commands pass LogUnhandledException.
            AppointmentTypeChangeCommand = new BaseCommandHandler<object>(AppointmentTypeChangeCommandExt, null, null)
                         .ObservesCanExecute(() => IsNotNavigating);

            GoToDoctorProfileCommand = new BaseCommandHandler<object>(
               GoToDoctorProfile,
               null,
               LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            HospitalPatternTappedCommand = new BaseCommandHandler<object>(
               HospitalPatternTapped,
               null,
               LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            // Not gated on IsNotNavigating; OnNavigatedTo runs it when the incoming list has
            // showMore set.
            LoadingCommand = new BaseCommandHandler<object>(
               LoadingCommandExe,
               null,
               LogUnhandledException);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reloads the list for the current country and language. IsBusy is set only after the
        /// network check, so an offline call returns without touching the busy flag. The finally
        /// block clears it even when the request or the processing throws.
        /// </summary>
        private async Task LoadingCommandExe(object obj)
        {

            if (!CheckNetworkConnection())
                return;

            IsBusy = true;

            var IsArabicLanguage = ApplicationProperties.Language == "ar";
            try
            {
                // The Arabic flag is derived from the app language code, so any language other
                // than "ar" requests non-Arabic data.
                var result = await DoctorContext.GetVisitingDoctorsByCountryWidgetAsync(LocationHelpers.GetCountryId(), IsArabicLanguage, true, 1, 10, null);

                if (result != null)
                {
                    // Doctors to drop are collected first and removed afterwards, because removing
                    // items from a List while a foreach is enumerating it throws.
                    var hospitalPatterns = new List<DoctorDTO>();
                    // A null List throws here; the catch logs it and the
                    // screen keeps its previous data.
                    foreach (var doctor in result?.List)
                    {
                        foreach (var hospital in doctor?.Hospitals ?? Enumerable.Empty<HospitalsDTO>())
                        {
                            if (hospital.Patterns != null)
                            {
                                // Only the first pattern of each hospital is checked. A doctor
                                // whose second hospital's first pattern has no EndDate is removed
                                // entirely. The continue ends only the current hospital, so a
                                // doctor with two dateless hospitals is added twice, and the
                                // second Remove finds nothing and returns false.
                                if (hospital.Patterns[0].StartDate == null || hospital.Patterns[0].EndDate == null) //condition doesnt have dates
                                {
                                    hospitalPatterns.Add(doctor);
                                    continue;
                                }
                            }
                        }
                    }
                    foreach (var pattern in hospitalPatterns)
                    {
                        result?.List?.Remove(pattern);
                    }

                    // The filtered result is stored before AddDisplayedValues, which then edits
                    // the same DTO objects in place.
                    VisitingDoctorsList = result;
                    AddDisplayedValues(VisitingDoctorsList);
                    // Applies the physical tab. If that tab value was already applied, the guard
                    // in AppointmentTypeChangeCommandExt returns before BindableList is touched.
                    AppointmentTypeChangeCommand.Execute(((int)ConsultationTypeEnum.Physical).ToString());
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// The command parameter must be the tapped DoctorDTO. SpecialtyId is read through .Value,
        /// so the doctor is expected to carry a specialty.
        /// </summary>
        async Task GoToDoctorProfile(object obj)
        {
            if (!CheckNetworkConnection())
                return;

            EventsHelper.TrackEvent("VisitingDoctors_ViewProfile_Clicked");  

            reservationParameterModel.doctorID = ((DoctorDTO)obj).DoctorID;
            reservationParameterModel.rootPage = "VisitingDoctorsList";
            reservationParameterModel.consultationType = ConsultationType;
            reservationParameterModel.specialityID = ((DoctorDTO)obj).SpecialtyId.Value;
            reservationParameterModel.specialityName = ((DoctorDTO)obj).SpecialtyName;

            NavigationParameters param = new NavigationParameters
            {
                { "reservationParameterModel", reservationParameterModel },
            };

            await NavigateToAsync("DoctorProfile", param);
        }

        /// <summary>
        /// The command parameter is the tapped HospitalsDTO, and its first pattern is the one
        /// booked. The owning doctor is found by scanning VisitingDoctorsList, and both models are
        /// then built for the patient data step.
        /// </summary>
        async Task HospitalPatternTapped(object obj)
        {
            if (!CheckNetworkConnection())
                return;

            EventsHelper.TrackEvent("VisitingDoctors_BookPattern_Clicked");
            var hospital = obj as HospitalsDTO;
            var pattern = hospital.Patterns?.FirstOrDefault();
            int patternID = pattern.PatternID;
            DoctorDTO selectedDoctor = null;

            #region Selected doctor
            // The found check runs at the top of each pass, so the scan stops one doctor after the
            // match. FirstOrDefault matches a hospital only by its first pattern's PatternID; the
            // inner loop then confirms the ID within that hospital.
            foreach (DoctorDTO doctor in VisitingDoctorsList.List)
            {
                if (selectedDoctor != null)

                    break;

                var tempHospitals = doctor.Hospitals?.FirstOrDefault(hosp => hosp.Patterns?[0].PatternID == patternID);
                if (tempHospitals != null)
                {
                    foreach (var pat in tempHospitals.Patterns)
                    {
                        if (pat.PatternID == patternID)
                        {
                            selectedDoctor = doctor;
                            break;
                        }
                    }
                }
            }

            #endregion

            reservationParameterModel.doctorID = selectedDoctor.DoctorID;
            reservationParameterModel.rootPage = "VisitingDoctorsList";
            reservationParameterModel.consultationType = ConsultationType;
            reservationParameterModel.specialityID = selectedDoctor.SpecialtyId.Value;
            reservationParameterModel.specialityName = selectedDoctor.SpecialtyName;
            // Price is copied from the pattern as is; the ReservationUIModel below carries the
            // same value as PatternPrice.
            reservationParameterModel.Price = pattern.Price;

            var reservationModel = new ReservationUIModel
            {
                MainSpeciality = selectedDoctor.SpecialtyName,
                DoctorName = selectedDoctor.DoctorName,
                DoctorDefaultImagesModel = new DefaultImagesUIModel
                {
                    ImagePath = selectedDoctor.Logo == "MaleDoctor.png" || selectedDoctor.Logo == "FemaleDoctor.png" ?
                     string.Empty : selectedDoctor.Logo,
                    ImageType = selectedDoctor.GenderID == 2 ? DefaultImagesType.FemaleDoctor : DefaultImagesType.MaleDoctor
                },
                MarketingTips = selectedDoctor.MarketingTips,
                DoctorID = selectedDoctor.DoctorID,
                DoctorRole = selectedDoctor.TitleRelatedToGender,
                IsVisitingDoctor = true,
                SupervisoryLevel = selectedDoctor.SupervisorLevelName,
                PatternID = pattern.PatternID,
                PatternPrice = pattern.Price,
                Currency = pattern.Currency,
                BusinessUnitID = hospital.HospitalID,
                HospitalStreet = hospital.HospitalAddress,
                ClinicName = hospital.HospitalName,
                EndDate = pattern.EndDate?.Date.ToString("dd/MM/yyyy", CultureInfo.GetCultureInfo("en-US")) ?? "NOENDDATE",
                StartDate = pattern.StartDate?.Date.ToString("dd/MM/yyyy", CultureInfo.GetCultureInfo("en-US")) ?? "NOSTARTDATE",
                HospitalDefaultImagesModel = new DefaultImagesUIModel
                {
                    ImagePath = !string.IsNullOrEmpty(hospital.HospitalLogo) ?
                    hospital.HospitalLogo : "DefaultHospital.png",
                    ImageType = DefaultImagesType.HospitalClinic
                },
                ADSPatternID = pattern.ADSPatternID,
                BusinessUnitPhoneNumber = hospital.HopspitalPhoneNumber,
                ConsultaionType = ConsultationType,
                IsPhysical = ConsultationType == ConsultationTypeEnum.Physical,
                VisitType = VisitTypeEnum.VisitingDoctor,
                PaymentType = PaymentTypeEnum.Cash,
                IsArabic = ApplicationProperties.Language == "ar",
                CountryId = LocationHelpers.GetCountryId()
            };

            await NavigateToPatientData(reservationModel);
        }
        /// <summary>
        /// Sends both models onward. Guests go to Login instead, with ReturnPage naming the patient
        /// details page and both models attached.
        /// </summary>
        async Task NavigateToPatientData(ReservationUIModel reservationModel)
        {
            NavigationParameters param = new NavigationParameters
            {
                { "reservationUIModel", reservationModel },
                { "reservationParameterModel", reservationParameterModel },
            };

            if (ApplicationProperties.IsGuest)
            {
                await NavigateToAsync("Login", new NavigationParameters{
                    { "ReturnPage", "PatientDetaials" },
                    { "reservationUIModel", reservationModel },
                    { "reservationParameterModel", reservationParameterModel },
                });
            }
            else
            {
                await NavigateToAsync("PatientDetaials", param);
            }
        }

        /// <summary>
        /// Switches tabs. A call carrying the value already applied returns at once. Otherwise the
        /// radio states are reset, ConsultationType and the empty-state text are set, and
        /// BindableList is refilled from VisitingDoctorsList.
        /// </summary>
        public void AppointmentTypeChangeCommandExt(object obj)
        {
            if (!CheckNetworkConnection())
                return;

            var selectedIndex = obj as string;
            if (AppointmentTypeRadioButtonSelectedIndex == selectedIndex)
                return;

            AppointmentTypeRadioButtonSelectedIndex = selectedIndex;
            RadioBtnList.ForEach(x => x.IsChecked = false);
            // Compares against obj.ToString(), so a non-string parameter still selects by its text
            // form even though selectedIndex would be null.
            RadioBtnList.Where(x => x.ParmValue == obj.ToString()).FirstOrDefault().IsChecked = true;

            BindableList.Clear();
            NoDoctorsFounded = false;
            // Any value other than the Physical string falls into the online branch.
            if (selectedIndex == ((int)CustomActions.Common.ConsultationTypeEnum.Physical).ToString())
            {
                ConsultationType = ConsultationTypeEnum.Physical;
                NoDoctorsTxt = Resource.noPhysicalVisitingFoundedTxt;

                VisitingDoctorsList.List?.ForEach(x =>
                {
                    // Only the first hospital's first pattern decides inclusion. A doctor with
                    // type ID 3 appears under both tabs. Prices are hidden on every hospital of an
                    // in-clinic doctor.
                    if (x.Hospitals?[0].Patterns?[0].ConsultaionTypeID == 3
                    || x.Hospitals?[0].Patterns?[0].ConsultaionTypeID == 1)
                    {
                        x.Hospitals?.ForEach(hos => hos.ShowPrice = false);
                        BindableList.Add(x);
                    }
                });



                // An empty result replaces the default text with the no-doctor text and sets the
                // empty image; the return skips nothing else in this branch.
                if (BindableList.Count < 1)
                {
                    NoDoctorsFounded = true;
                    NoDoctorsTxt = Resource.NoDoctorPhysical;
                    EmptyViewImage = "InClinicEmptyDoctor.png";
                    return;

                }
            }
            else
            {
                ConsultationType = ConsultationTypeEnum.Online;
                NoDoctorsTxt = Resource.noOnlineVisitingFoundedTxt;
                var price = 0.0;
                // The ID test mirrors the physical branch, with 2 in place of 1, so ID 3 doctors
                // show here as well.
                VisitingDoctorsList.List?.ForEach(x =>
                {
                    if (x.Hospitals?[0].Patterns?[0].ConsultaionTypeID == 3
                    || x.Hospitals?[0].Patterns?[0].ConsultaionTypeID == 2)
                    {

                        x.Hospitals?.ForEach(hos =>
                        {
                            if (hos.Patterns?[0].Price != null)
                            {
                                hos.ShowPrice = true;
                                // The price goes through a string round trip. Since TryParse
                                // writes 0 when parsing fails, such a hospital is treated as free.
                                // A Price of 150 gives ShowPrice true and IsFree false; a Price of
                                // 0 gives ShowPrice true and IsFree true.
                                double.TryParse(hos.Patterns?[0].Price.Value.ToString(), out price);

                            }
                            else
                                hos.ShowPrice = false;

                            hos.IsFree = price <= 0;

                        });
                        BindableList.Add(x);
                    }
                });



                if (BindableList.Count < 1)
                {
                    NoDoctorsFounded = true;
                    NoDoctorsTxt = Resource.NoDoctorOnline;
                    EmptyViewImage = "OnlineDoctorEmpty.png";
                }
            }
        }

        /// <summary>
        /// Fills display-only fields on the DTOs in place: a default doctor logo, the currency and
        /// price of the first pattern, a localized date range, and a full hospital logo path. Any
        /// exception is logged and leaves the remaining doctors unformatted.
        /// </summary>
        private void AddDisplayedValues(DoctorListResponseDTO dTO)
        {
            try
            {
                foreach (var doc in dTO?.List)
                {
                    if (string.IsNullOrEmpty(doc.Logo))
                    {
                        // GenderID 1 selects the male placeholder; any other value, including an
                        // unset one, selects the female one.
                        doc.Logo = doc.GenderID == 1 ? "MaleDoctor.png" : "FemaleDoctor.png";
                    }
                    if (doc.Hospitals != null)
                    {
                        foreach (var pattern in doc.Hospitals)
                        {
                            // Read from the first pattern only; a hospital with no patterns gets
                            // null for both values.
                            pattern.DisplayingCurrency = pattern.Patterns?[0]?.Currency;
                            pattern.DisplayingPrice = pattern.Patterns?[0]?.Price?.ToString();
                            // Dates are read through .Value, so this relies on the dateless filter
                            // having run first; a hospital with missing dates throws and stops
                            // formatting for every remaining doctor.
                            if (pattern.Patterns != null)
                                pattern.DisplayingAppointmentDates = $"{Resource.From} {DateHelper.ConvertDateToString(pattern.Patterns[0].StartDate.Value.Date)} {Resource.To} {DateHelper.ConvertDateToString(pattern.Patterns[0].EndDate.Value.Date)}";
                            // A non-empty logo name gets the online booking domain and
                            // "HospitalLogos/" prepended, and an empty one gets the default image.
                            // Because the field is overwritten in place, each list should pass
                            // through this method only once.
                            pattern.HospitalLogo = !string.IsNullOrEmpty(pattern.HospitalLogo) ?
                                $"{ApplicationProperties.OnlineBookingUIDomain}HospitalLogos/{pattern.HospitalLogo}"
                                : "DefaultHospital.png";

                        }
                    }
                }





            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Resets the consultation type, then takes the doctor list from the parameters. The list
        /// is either processed directly or reloaded through LoadingCommand. Finally, an incoming
        /// reservation model may override the consultation type.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            ConsultationType = ConsultationTypeEnum.Physical;
            if (parameters != null)
            {
                // The list is used only if the parameter is a DoctorListResponseDTO with a
                // non-null List; otherwise the current data stays.
                if (parameters["VisitingDoctorsList"] is DoctorListResponseDTO response && response.List != null)
                {
                    // With showMore set, the passed list is ignored and a fresh one is fetched
                    // through LoadingCommand.
                    if (response.showMore)
                    {
                        LoadingCommand.Execute(null);
                    }
                    else
                    {

                        // Same dateless-pattern filter as LoadingCommandExe, applied to the passed
                        // list.
                        List<DoctorDTO> removeList = new List<DoctorDTO>();
                        foreach (var doctor in response?.List)
                        {
                            foreach (var hospital in doctor?.Hospitals ?? Enumerable.Empty<HospitalsDTO>())
                            {
                                if (hospital.Patterns != null)
                                {
                                    if (hospital.Patterns[0].StartDate == null || hospital.Patterns[0].EndDate == null) //condition doesnt have dates
                                    {
                                        removeList.Add(doctor);
                                        continue;
                                    }
                                }
                            }
                        }
                        foreach (var pattern in removeList)
                        {
                            response?.List?.Remove(pattern);
                        }
                        VisitingDoctorsList = response;
                        AddDisplayedValues(VisitingDoctorsList);
                        AppointmentTypeChangeCommand.Execute(((int)ConsultationTypeEnum.Physical).ToString());
                    }
                }
            }
            // Runs after the list handling, so it overrides the Physical type set above. The
            // presence of the "ConsultaionType" key triggers it, but the value is read from the
            // "reservationParameterModel" entry. The local variable shadows the property, which is
            // left unchanged.
            if (parameters != null)
            {
                if (parameters["ConsultaionType"] is not null)
                {
                    var reservationParameterModel = parameters.GetValue<ReservationParameterModel>("reservationParameterModel");
                    ConsultationType = reservationParameterModel.consultationType;
                }
            }
        }

        #endregion
    }
}
