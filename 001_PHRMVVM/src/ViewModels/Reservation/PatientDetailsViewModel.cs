/*
 * Drives the patient-details step of a booking. It collects the patient's names, mobile number and
 * gender, plus a city for home care, and validates them. It then either hands the reservation
 * model to the payment page or submits a home-care request itself. OnNavigatedTo picks the mode
 * from the navigation parameters and builds the radio-button lists. CheckPatientInfo then attaches
 * validation rules and fills the fields from the signed-in user's profile. The callbacks attached
 * in AddValidationRules all end in ValidateReservationModel, which recomputes EnableNextButton. A
 * city popup and a promo-code check add their results to the home-care request before it is
 * submitted.
 */
using Prism.Navigation;
using System;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using AutoMapper;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Validations;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Models.Reservation;
using PHR_MVVM.Models.Booking;
using PHR_MVVM.Business.Models;
using CustomActions.Common;
using PHR_MVVM.Helpers;
using Prism.Commands;
using PHR_MVVM.DataTemplates;
using PHR_MVVM.Models.Profile;
using PHR_MVVM.Models;
using CustomActions.Common.Cache;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Rg.Plugins.Popup.Services;
using PHR_MVVM.Business.Models.DTOs.HomeCare;
using Infrastructure.Responses;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.Business.Models.PromoCode;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Business;
using PHR_MVVM.CustomComponents.Popups.XStatePopUp;
using CustomActions.Common.Enums;
using PHR_MVVM.Singletons;
using CustomActions.Common.Translation.Resx;

namespace PHR_MVVM.ViewModels.Reservation
{
    /// <summary>
    /// All state lives in this instance and is shared across its commands. ReservationModel is the
    /// object the page binds to and the one validated and sent onward. HomeCareRequestObject and
    /// the city fields matter only when IsHomeCareRequest is true. CityPopup links the three city
    /// commands to the popup opened by NavigatToHomeCareCommandExt.
    /// </summary>
    public class PatientDetailsViewModel : BaseViewModel
    {
        #region props

        /// <summary>
        /// Read from the "FromKsaDashboard" navigation parameter. It decides which tab index
        /// ShowSuccessPopup passes when it returns to the main page after a confirmed home-care
        /// request.
        /// </summary>
        bool FromKsaDashboard;
        private readonly ProfileContext _profileContext;
        /// <summary>
        /// Used only to submit the home-care request in NextCommandExecute.
        /// </summary>
        private HomeCareContext _homeCareContext;
        private readonly ReservationContext _reservationContext;

        /// <summary>
        /// Holds "Egypt" or "SaudiArabia", set by SetFlagOfCountry from the current country code.
        /// </summary>
        private string flagOfCountry;
        public string FlagOfCountry
        {
            get { return flagOfCountry; }
            set { SetProperty(ref flagOfCountry, value); }
        }

        /// <summary>
        /// Prism's SetProperty calls selectedCodeChanged only when the new value differs from the
        /// stored one. Assigning the same code again therefore does not refresh the mobile rule or
        /// the placeholder.
        /// </summary>
        private string selectedCode;
        public string SelectedCode
        {
            get { return selectedCode; }
            set
            {
                SetProperty(ref selectedCode, value, selectedCodeChanged);
            }
        }

        /// <summary>
        /// Mobile-entry hint. It is recomputed wherever the country code changes: "+020" selects
        /// MobilePlaceholder and any other code selects the Saudi placeholder.
        /// </summary>
        private string placeholder;
        public string Placeholder
        {
            get { return placeholder; }
            set
            {
                SetProperty(ref placeholder, value);
            }
        }

        /// <summary>
        /// Kept so that CountrySelectionChangedCommandExecute and
        /// CitySelectionChangedCommandExecute can toggle its submit button and replace its city
        /// list. Both handlers expect NavigatToHomeCareCommandExt to have created it first.
        /// </summary>
        private FilterByCityPopup CityPopup;
        public DelegateCommand ShowCodesPopupCommand { get; set; }
        public DelegateCommand<object> NavigatToHomeCareCommand { get; set; }
        public DelegateCommand<object> CountrySelectionChangedCommand { get; set; }
        public DelegateCommand<object> CitySelectionChangedCommand { get; set; }
        public DelegateCommand SubmitCitySelectionCommand { get; set; }

        /// <summary>
        /// Filled by NavigatToHomeCareCommandExt with one entry that depends on
        /// ApplicationProperties.Location. It is also the list that gets recoloured when a country
        /// is picked.
        /// </summary>
        private List<CountryUIModel> countrtiesList;
        public List<CountryUIModel> CountrtiesList
        {
            get { return countrtiesList; }
            set { SetProperty(ref countrtiesList, value); }
        }
        private List<CityUIModel> citiesList;

        public List<CityUIModel> CitiesList
        {
            get { return citiesList; }
            set { SetProperty(ref citiesList, value); }
        }
        /// <summary>
        /// The country whose cities are currently loaded. LoadCitiesPerCountry reads it, and
        /// CountrySelectionChangedCommandExecute compares against it to skip reloading when the
        /// same country is tapped.
        /// </summary>
        private int countryId;
        public int CountryId
        {
            get { return countryId; }
            set { SetProperty(ref countryId, value); }
        }
        /// <summary>
        /// Stays null until a city is tapped in the popup. In home-care mode,
        /// ValidateReservationModel keeps Next disabled unless this has a value greater than zero.
        /// </summary>
        private int? selectedCityId;
        public int? SelectedCityId
        {
            get { return selectedCityId; }
            set { SetProperty(ref selectedCityId, value); }
        }
        /// <summary>
        /// The private setter also runs ValidateReservationModel whenever AddValidationRules
        /// replaces the object. In home-care mode the object carries a required rule and is filled
        /// by SubmitCitySelectionCommandExecute.
        /// </summary>
        private ValidatableObject<string> selectedCityName;
        public ValidatableObject<string> SelectedCityName
        {
            get { return selectedCityName; }
            private set { SetProperty(ref selectedCityName, value, ValidateReservationModel); }
        }

        private CountryUIModel selectedCountry;
        public CountryUIModel SelectedCountry
        {
            get { return selectedCountry; }
            set { SetProperty(ref selectedCountry, value); }
        }


        /// <summary>
        /// Works as a re-entry guard for the city popup. NavigatToHomeCareCommandExt returns at
        /// once while it is true. It is cleared on a network failure, on a null city result, on an
        /// exception, on a background tap and on submit.
        /// </summary>
        bool _homeCarePopVisible;


        public bool HomeCarePopVisible
        {
            get { return _homeCarePopVisible; }
            set { SetProperty(ref _homeCarePopVisible, value); }
        }
      
        /// <summary>
        /// Replaced in OnNavigatedTo either by a fresh model for home care or by the model passed
        /// in. Several methods also reach it through the backing field reservationModel, which is
        /// the same value.
        /// </summary>
        private ReservationUIModel reservationModel;
        public ReservationUIModel ReservationModel
        {
            get { return reservationModel; }
            set { SetProperty(ref reservationModel, value); }
        }

        /// <summary>
        /// Assigned from ReservationModel just before ChangeForSomeoneCommandExecute blanks the
        /// fields for another patient.
        /// </summary>
        private ReservationUIModel forMeReservationModel;

        public ReservationUIModel ForMeReservationModel
        {
            get { return forMeReservationModel; }
            set { SetProperty(ref forMeReservationModel, value); }
        }

        /// <summary>
        /// The four Enable flags are true when the matching profile value is empty, so only missing
        /// data is editable for the signed-in patient. For someone else, all four are switched on.
        /// </summary>
        private bool _enableEditFirstName;
        public bool EnableEditFirstName
        {
            get { return _enableEditFirstName; }
            set { SetProperty(ref _enableEditFirstName, value); }

        }

        private bool _enableEditSecondName;
        public bool EnableEditSecondName
        {
            get { return _enableEditSecondName; }
            set { SetProperty(ref _enableEditSecondName, value); }
        }

        private bool _enableMobileNumberWithoutCode;
        public bool EnableMobileNumberWithoutCode
        {
            get { return _enableMobileNumberWithoutCode; }
            set { SetProperty(ref _enableMobileNumberWithoutCode, value); }
        }

        private bool _enableGender;
        public bool EnableGender
        {
            get { return _enableGender; }
            set { SetProperty(ref _enableGender, value); }
        }
        /// <summary>
        /// Business-unit id passed to GetMainPersonalDataPerUser. It is 0 for home-care requests
        /// and otherwise copied from the incoming model's BusinessUnitID.
        /// </summary>
        public int _usinessUnitID { get; set; }

        /// <summary>
        /// Written only by ValidateReservationModel, including the false it sets when validation
        /// throws.
        /// </summary>
        private bool _enableNextButton;
        public bool EnableNextButton
        {
            get { return _enableNextButton; }
            set { SetProperty(ref _enableNextButton, value); }

        }

        private string _Testlabel;
        public string Testlabel
        {
            get { return _Testlabel; }
            set { SetProperty(ref _Testlabel, value); }

        }

        /// <summary>
        /// The only two codes the code popup offers. SetFlagOfCountry and the placeholder choice
        /// recognise just "+020" and "+966".
        /// </summary>
        public List<string> CountryCodes { get; set; }
        /// <summary>
        /// Order matters. UpdateGenderCommandExecute treats index 0 as gender id "1" and every
        /// other index as "2".
        /// </summary>
        public List<string> GenderList { get; set; }

        public DelegateCommand ApplyPromocodeCommand { get; set; }
        public DelegateCommand ClearPromocodeCommand { get; set; }
        public DelegateCommand PromocodeTextChangedCommand { get; set; }
        public DelegateCommand PromoCodeUnfocusedCommand { get; set; }


        /// <summary>
        /// Forwarded to the PaymentDetails page. Its search and speciality values are copied back
        /// into the parameters in OnNavigatedFrom.
        /// </summary>
        public ReservationParameterModel reservationParameterModel { get; set; }

        /// <summary>
        /// Two "for me / for other" options. Each ParmValue is the AppointmetForEnum value as a
        /// string, and ChangeForSomeoneCommandExecute matches its argument against it.
        /// </summary>
        private ObservableCollection<RadioButtonModel> _radioBtnList;

        public ObservableCollection<RadioButtonModel> RadioBtnList
        {
            get { return _radioBtnList; }
            set { SetProperty(ref _radioBtnList, value); }
        }


        /// <summary>
        /// Visit-type options built in OnNavigatedTo for non-home-care bookings only. ParmValue
        /// holds the VisitTypeEnum value as a string.
        /// </summary>
        private ObservableCollection<RadioButtonModel> _VisitingTypeList;

        public ObservableCollection<RadioButtonModel> VisitingTypeList
        {
            get { return _VisitingTypeList; }
            set { SetProperty(ref _VisitingTypeList, value); }
        }

        /// <summary>
        /// Profile data from the most recent GetPatientInfoData call, kept after mapping.
        /// </summary>
        private PatientInfoUIModel patient { get; set; }


        private bool _isHomeCareRequest;

        public bool IsHomeCareRequest
        {
            get { return _isHomeCareRequest; }
            set { SetProperty(ref _isHomeCareRequest, value); }
        }

        public HomeCareReservationModel HomeCareRequestObject { get; set; }

        /// <summary>
        /// The ParmValue last handled by ChangeForSomeoneCommandExecute. A repeated tap on the same
        /// option is ignored. The visit-type field below plays the same role for
        /// ChangeVisitTypeCommandExecute.
        /// </summary>
        private string ForSomeoneRadioButtonSelectedIndex;
        private string VisitTypeRadioButtonSelectedIndex;

        public DelegateCommand<object> NextCommand { get; }
        public DelegateCommand<object> ChangeForSomeoneCommand { get; }
        public DelegateCommand<object> ChangeVisitTypeCommand { get; }
        public DelegateCommand<object> BackFromPatientDetailsCommand { get; }
        public DelegateCommand<object> UpdateGenderCommand { get; }
        private string visitTypeRadioButtonsTitle;

        public string VisitTypeRadioButtonTitle
        {
            get { return visitTypeRadioButtonsTitle; }
            set { SetProperty(ref visitTypeRadioButtonsTitle, value); }
        }

        private string promocode;
        public string Promocode
        {
            get { return promocode; }
            set { SetProperty(ref promocode, value); }
        }

        private Color promocodeCheckColor;
        public Color PromocodeCheckColor
        {
            get { return promocodeCheckColor; }
            set { SetProperty(ref promocodeCheckColor, value); }
        }

        private string promocodeCheckIcon;
        public string PromocodeCheckIcon
        {
            get { return promocodeCheckIcon; }
            set { SetProperty(ref promocodeCheckIcon, value); }
        }

        private string promocodeCheckMessage;
        public string PromocodeCheckMessage
        {
            get { return promocodeCheckMessage; }
            set { SetProperty(ref promocodeCheckMessage, value); }
        }

        private bool applyBtnEnabled;
        public bool ApplyBtnEnabled
        {
            get { return applyBtnEnabled; }
            set { SetProperty(ref applyBtnEnabled, value); }
        }

        /// <summary>
        /// Set by a successful promo check, cleared by ClearPromocodeCommandExecute, and reset on
        /// every OnNavigatedTo that does not bounce back.
        /// </summary>
        private bool isPromocodeApplied;
        public bool IsPromocodeApplied
        {
            get { return isPromocodeApplied; }
            set { SetProperty(ref isPromocodeApplied, value); }
        }

        private bool isWrongPromocode;
        public bool IsWrongPromocode
        {
            get { return isWrongPromocode; }
            set { SetProperty(ref isWrongPromocode, value); }
        }

        /// <summary>
        /// True only for home-care requests, as set in OnNavigatedTo.
        /// </summary>
        private bool isPromocodeSectionVisible;
        public bool IsPromocodeSectionVisible
        {
            get { return isPromocodeSectionVisible; }
            set { SetProperty(ref isPromocodeSectionVisible, value); }
        }


        /// <summary>
        /// Taken from the "CountryId" navigation parameter. Only the home-care promo-code check
        /// uses it, in place of the location-derived country.
        /// </summary>
        private int _selectedCountryId;
        public int SelectedCountryId
        {
            get { return _selectedCountryId; }
            set { SetProperty(ref _selectedCountryId, value); }
        }

        #endregion props

        /// <summary>
        /// Every command is wrapped in BaseCommandHandler. NextCommand passes null as the exception
        /// callback because NextCommandExecute catches and logs its own errors. The three
        /// city-popup commands are the only ones not gated on IsNotNavigating.
        /// </summary>
        public PatientDetailsViewModel(ReservationContext reservationContext,
             HomeCareContext homeCareContext,
             ProfileContext profileContext,
            IMapper mapper,
            INavigationService navigationService) : base(mapper, navigationService)
        {
            // Default title. OnNavigatedTo swaps it for the home-care title when a
            // HomeCareReservationModel parameter arrives.
            PageTitle = CustomActions.Common.Translation.Resx.Resource.ReservationDetails;
            _homeCareContext = homeCareContext;
            _profileContext = profileContext;
            _reservationContext = reservationContext;

            // The callback passed here lets the model trigger ValidateReservationModel.
            // OnNavigatedTo replaces this instance before the page is used.
            ReservationModel = new ReservationUIModel(ValidateReservationModel);

            NextCommand = new BaseCommandHandler<object>(NextCommandExecute, null, null)
                           .ObservesCanExecute(() => IsNotNavigating);

            ChangeForSomeoneCommand = new BaseCommandHandler<object>(ChangeForSomeoneCommandExecute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            ChangeVisitTypeCommand = new BaseCommandHandler<object>(ChangeVisitTypeCommandExecute, null, LogUnhandledException)
               .ObservesCanExecute(() => IsNotNavigating);

            BackFromPatientDetailsCommand = new BaseCommandHandler<object>(BackFromPatientDetailsCommandExec, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            ShowCodesPopupCommand = new BaseCommandHandler(ShowCodesPopupCommandExceute, null, LogUnhandledException)
               .ObservesCanExecute(() => IsNotNavigating);

            UpdateGenderCommand = new BaseCommandHandler<object>(UpdateGenderCommandExecute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            // The "+020" and "+966" strings are compared literally elsewhere, so any change here
            // must be matched in SetFlagOfCountry, the placeholder checks and NextCommandExecute.
            CountryCodes = new List<string>()
            {
                "+020",
                "+966"
            };

            GenderList = new List<string>()
            {
                CustomActions.Common.Translation.Resx.Resource.Male,
                CustomActions.Common.Translation.Resx.Resource.Female
            };

            ApplyPromocodeCommand = new BaseCommandHandler(ApplyPromocodeCommandExecute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating); ;

            ClearPromocodeCommand = new BaseCommandHandler(ClearPromocodeCommandExecute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            PromocodeTextChangedCommand = new BaseCommandHandler(PromocodeTextChangedCommandExecute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            PromoCodeUnfocusedCommand = new BaseCommandHandler(PromoCodeUnfocusedCommandExecute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            // Not gated on IsNotNavigating, so these stay usable while the city popup is open.
            CountrySelectionChangedCommand = new BaseCommandHandler<object>(CountrySelectionChangedCommandExecute, null, LogUnhandledException);

            CitySelectionChangedCommand = new BaseCommandHandler<object>(CitySelectionChangedCommandExecute, null, LogUnhandledException);

            SubmitCitySelectionCommand = new BaseCommandHandler(SubmitCitySelectionCommandExecute, null, LogUnhandledException);

            NavigatToHomeCareCommand = new BaseCommandHandler<object>(NavigatToHomeCareCommandExt, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating); ;
        }

        /// <summary>
        /// Runs when SelectedCode changes. It copies the code into the model and updates the flag.
        /// It then refreshes the copies of mobile and code held by the IsMobileWithCodeRule,
        /// because that rule validates against its own fields and not against the model. Finally it
        /// revalidates. It relies on AddValidationRules having already attached an
        /// IsMobileWithCodeRule to the mobile field.
        /// </summary>
        private void selectedCodeChanged()
        {
            ReservationModel.CountryCode.Value = SelectedCode;
            SetFlagOfCountry();
           
            (ReservationModel.MobileNumberWithoutCode.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule))
                .FirstOrDefault() as IsMobileWithCodeRule)._mobile = ReservationModel.MobileNumberWithoutCode.Value;
            (ReservationModel.MobileNumberWithoutCode.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule))
                .FirstOrDefault() as IsMobileWithCodeRule)._countryCode = ReservationModel.CountryCode.Value;
            
            // The mobile field is validated first so that its IsValid is current when
            // ValidateReservationModel reads it.
            ReservationModel.MobileNumberWithoutCode.Validate();
            ValidateReservationModel();
            Placeholder = ReservationModel.CountryCode.Value == "+020" ? CustomActions.Common.Translation.Resx.Resource.MobilePlaceholder : CustomActions.Common.Translation.Resx.Resource.SuadiNumberPlaceholder;

        }

        /// <summary>
        /// Any code other than the two listed leaves FlagOfCountry unchanged.
        /// </summary>
        private void SetFlagOfCountry()
        {
            switch (ReservationModel.CountryCode.Value)
            {
                case "+020":
                    FlagOfCountry = "Egypt";
                    break;
                case "+966":
                    FlagOfCountry = "SaudiArabia";
                    break;

            }
        }

        /// <summary>
        /// IsBusy blocks a second popup while the first is being pushed. It is cleared as soon as
        /// the push completes, not when the user picks a code. Picking a code sets SelectedCode,
        /// which runs selectedCodeChanged, and then closes the popup.
        /// </summary>
        async void ShowCodesPopupCommandExceute()
        {
            if (IsBusy)
            {
                return;
            }
            IsBusy = true;
            RelatedAccountsPopup codesPopup = new RelatedAccountsPopup
            {
                IsCountryPicker = true,
                HeightPopUP = 200,
                Title = CustomActions.Common.Translation.Resx.Resource.CCode,
                CountryList = CountryCodes,
                ItemSelectedCommand = new DelegateCommand<object>(async x =>
                {
                    SelectedCode = x.ToString();
                    await PopupNavigation.Instance.PopAsync();
                })
            };

            await PopupNavigation.Instance.PushAsync(codesPopup);
            IsBusy = false;
        }


        /// <summary>
        /// The argument is a picker index, with -1 meaning nothing is selected. For example, index
        /// 1 becomes genderId "2" and is saved to the profile at once. Related users are then
        /// flagged for refresh. With no network, nothing is saved.
        /// </summary>
        private async Task UpdateGenderCommandExecute(object arg)
        {
            var index = (int)arg;

            if (index != -1)
            {
                var genderId = index == 0 ? "1" : "2";

                if (!CheckNetworkConnection())
                {
                    return;
                }
                await _profileContext.UpdatePersonalUserDataPerSingleEntry("GenderID", genderId);
                SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
            }
        }

        /// <summary>
        /// Recomputes EnableNextButton from the field validity flags. Home care additionally needs
        /// a positive SelectedCityId and a valid SelectedCityName. Any exception, for example when
        /// this runs before the fields or SelectedCityName exist, disables Next and is logged.
        /// </summary>
        public void ValidateReservationModel()
        {
            try
            {
                if (!IsHomeCareRequest)
                {
                    EnableNextButton = ReservationModel.FirstName.IsValid &&
                                       ReservationModel.SecondName.IsValid &&
                                       ReservationModel.MobileNumberWithoutCode.IsValid &&
                                       ReservationModel.SelectGender.IsValid;
                }
                else
                {
                    EnableNextButton = ReservationModel.FirstName.IsValid &&
                                       ReservationModel.SecondName.IsValid &&
                                       ReservationModel.MobileNumberWithoutCode.IsValid &&
                                       ReservationModel.SelectGender.IsValid
                                       && IsHomeCareRequest && SelectedCityId.HasValue && SelectedCityId.Value > 0 &&
                                       SelectedCityName.IsValid;
                }

                // When the mobile number is invalid, its field is made editable so that a bad
                // prefilled number can be corrected. This never disables the field.
                if (reservationModel.MobileNumberWithoutCode != null && reservationModel.CountryCode != null)
                {
                    if (!reservationModel.MobileNumberWithoutCode.IsValid)
                    {
                        EnableMobileNumberWithoutCode = true;
                    }
                }
            }

            catch (Exception ex)
            {
                EnableNextButton = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Loads the signed-in user's profile for _usinessUnitID, maps it, and copies it into
        /// ReservationModel. The edit flags open only the empty values. ValidateReservationModel
        /// runs even when the mapping yields null.
        /// </summary>
        async Task GetPatientInfoData()
        {
            
            IsBusy = true;

            var response = await _profileContext.GetMainPersonalDataPerUser(_usinessUnitID);

            IsBusy = false;

            patient = Mapper.Map<PatientInfoUIModel>(response);

            if (patient != null)
            {
                // ActiveUserID is used when set; otherwise the code falls back to UserID.
                ReservationModel.UserID = ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;
                ReservationModel.PatientName = patient.PatientName;
                ReservationModel.FirstName.Value = patient.FirstName;
                ReservationModel.SecondName.Value = patient.SecondName;
                ReservationModel.isPhone = patient.isPhone;

                // The three Enable flags follow the same rule: editable only when the profile
                // value is missing.
                EnableEditFirstName = string.IsNullOrWhiteSpace(patient.FirstName) ? true : false;
                EnableEditSecondName = string.IsNullOrWhiteSpace(patient.SecondName) ? true : false;
                EnableMobileNumberWithoutCode = string.IsNullOrWhiteSpace(patient.patientMobile) ? true : false;

                // A null or empty profile mobile becomes an empty string, so the mobile rules
                // never see null from this path.
                ReservationModel.MobileNumberWithoutCode.Value = !string.IsNullOrEmpty(patient.patientMobile) ?
                    patient.patientMobile : string.Empty;

                ReservationModel.DateOfBirth = patient.DateOfBirth;
                ReservationModel.IsInsured = patient.IsInsured;
                ReservationModel.ForSomeoneElse = false;

                ReservationModel.PaymentType = patient.PaymentType;
                ReservationModel.InsuredCardImages = patient.MediaFiles != null ? Mapper.Map<ObservableCollection<MediaFileUIModel>>(patient.MediaFiles) : new ObservableCollection<MediaFileUIModel>();

                ReservationModel.Email = patient.Email;

                reservationModel.ProviderPatientID = patient.ProviderPatientID;
                // The country code is guessed from the stored mobile. For example, "05..." or
                // "5..." gives "+966" and "01..." gives "+020". With no stored mobile, the
                // location's code is used.
                ReservationModel.CountryCode.Value = !string.IsNullOrEmpty(patient.patientMobile) ?
                   ((patient.patientMobile.StartsWith("5") || patient.patientMobile.StartsWith("05")) ? "+966" : "+020") : LocationHelpers.GetCountryCode();

                // Triggers selectedCodeChanged only if the code differs from the current
                // SelectedCode, which also sets the flag.
                SelectedCode = ReservationModel.CountryCode.Value;
                ReservationModel.CountryId = LocationHelpers.GetCountryId();

                ReservationModel.PatientMobile = ReservationModel.CountryCode + ReservationModel.MobileNumberWithoutCode.Value;
                // Gender id 1 shows Male and any other id shows Female. A null id leaves the field
                // empty, and only then is it editable.
                ReservationModel.SelectGender.Value = patient.GenderID.HasValue
                    ? (patient.GenderID == 1 ? CustomActions.Common.Translation.Resx.Resource.Male : CustomActions.Common.Translation.Resx.Resource.Female)
                    : string.Empty;
                EnableGender = string.IsNullOrEmpty(ReservationModel.SelectGender.Value);

                Placeholder = ReservationModel.CountryCode.Value == "+020" ? CustomActions.Common.Translation.Resx.Resource.MobilePlaceholder : CustomActions.Common.Translation.Resx.Resource.SuadiNumberPlaceholder;
            }
            ValidateReservationModel();
        }

        /// <summary>
        /// Has two outcomes. A normal booking is tidied and passed to PaymentDetails. A home-care
        /// booking is copied into HomeCareRequestObject, mapped to a submit request and sent.
        /// Without a network connection it returns before either.
        /// </summary>
        private async Task NextCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
            {
                return;
            }

            try
            {
                Xamarin.Forms.DependencyService.Get<IKeyboardHelper>().HideKeyboard();

                if (!IsHomeCareRequest)
                {

                    // Names are trimmed and PatientMobile is rebuilt here because the user may
                    // have edited them since the page loaded.
                    ReservationModel.FirstName.Value = ReservationModel.FirstName.Value.Trim();
                    ReservationModel.SecondName.Value = ReservationModel.SecondName.Value.Trim();
                    ReservationModel.PatientMobile = ReservationModel.CountryCode + ReservationModel.MobileNumberWithoutCode.Value;
                    // Email is dropped when booking for someone else, since it came from the
                    // signed-in user's profile.
                    if(ReservationModel.ForSomeoneElse)
                    {
                        ReservationModel.Email = null;
                    }
                    await NavigateToAsync("PaymentDetails"
                        , new NavigationParameters
                        {
                           { "reservationModel", ReservationModel },
                           { "reservationParameterModel", reservationParameterModel }
                        }, isAnimated: true);

                    // The event is tracked only after navigation has been awaited.
                    EventsHelper.TrackEvent("PatientInfo_Next_Clicked", null);

                }
                else
                {
                    HomeCareRequestObject.PatientName = ReservationModel?.FirstName?.Value.Trim() + " " + ReservationModel?.SecondName?.Value.Trim();
                    HomeCareRequestObject.PatientMobile = ReservationModel?.CountryCode + ReservationModel?.MobileNumberWithoutCode?.Value;
                    HomeCareRequestObject.Email = ReservationModel?.Email;
                    // Gender 2 is sent only when the selection equals the Female text. Anything
                    // else, including empty, sends 1.
                    HomeCareRequestObject.Gender = (ReservationModel.SelectGender.Value != null && ReservationModel.SelectGender.Value == CustomActions.Common.Translation.Resx.Resource.Female) ? 2 : 1;
                    HomeCareRequestObject.ForSomeoneElse = ReservationModel.ForSomeoneElse;
                    HomeCareRequestObject.PatientAddress = ReservationModel.PatientAddress;

                    var HomeCareSubmitRequestObject = Mapper.Map<HomeCareSubmitRequest>(HomeCareRequestObject);

                    // Zero ids are sent as null, and DateOfBirth is always cleared. For example, a
                    // NurseShiftId of 0 becomes null, while 3 stays 3.
                    HomeCareSubmitRequestObject.DateOfBirth = null;
                    HomeCareSubmitRequestObject.SpecialtyId = (HomeCareRequestObject.SpecialtyId.HasValue && HomeCareRequestObject.SpecialtyId == 0) ? null : HomeCareRequestObject.SpecialtyId;
                    HomeCareSubmitRequestObject.NurseShiftId = (HomeCareRequestObject.NurseShiftId.HasValue && HomeCareRequestObject.NurseShiftId == 0) ? null : HomeCareRequestObject.NurseShiftId;
                    HomeCareSubmitRequestObject.ShiftPeriodId = (HomeCareRequestObject.ShiftPeriodId.HasValue && HomeCareRequestObject.ShiftPeriodId == 0) ? null : HomeCareRequestObject.ShiftPeriodId;
                    // SMSIsEgypt is false only when the code is "+966". A null CountryCode object
                    // counts as true.
                    HomeCareSubmitRequestObject.SMSIsEgypt = ReservationModel.CountryCode == null || (ReservationModel.CountryCode.Value == "+966" ? false : true);
                    // Reads SelectedCityId.Value directly. The home-care rule in
                    // ValidateReservationModel keeps Next disabled until it holds a value.
                    HomeCareSubmitRequestObject.CityId = SelectedCityId.Value;

                    // On a confirmed request IsBusy stays true until the success popup's button
                    // clears it. The other outcomes clear it before their alerts.
                    IsBusy = true;

                    HomeCareSubmitResponse result = await _homeCareContext.SendHomeCareRequest(HomeCareSubmitRequestObject);

                    // Profile data is written back only when the request was for the signed-in
                    // patient. A null result falls through to the generic failure alert.
                    if (result?.ReservationStatus == (int)ReservationStatusEnum.Confirmed)
                    {
                        if (!HomeCareSubmitRequestObject.ForSomeoneElse)
                        {
                            await UpdateProfileData();
                        }

                        StepPopupDTOModel stepPopupModel = new StepPopupDTOModel()
                        {
                            PopUpMsg = result.Message,
                            Steps = null
                        };

                        StepPopupUIModel stepPopupUIModel = Mapper.Map<StepPopupUIModel>(stepPopupModel);

                        await ShowSuccessPopup(stepPopupUIModel);
                    }
                    else if (result?.ReservationStatus == (int)ReservationStatusEnum.InvalidPromocode)
                    {
                        IsBusy = false;
                        await DisplayAlert(CustomActions.Common.Translation.Resx.Resource.InvalidPromocode, CustomActions.Common.Translation.Resx.Resource.InvalidPromocode, CustomActions.Common.Translation.Resx.Resource.CloseAction);
                    }
                    else
                    {
                        IsBusy = false;
                        await DisplayAlert(CustomActions.Common.Translation.Resx.Resource.ReservationFailed, result?.Message ?? CustomActions.Common.Translation.Resx.Resource.ErrorTryAgain, CustomActions.Common.Translation.Resx.Resource.Ok);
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
        /// Opens the city picker for home care. It builds a one-country list from
        /// ApplicationProperties.Location and fetches that country's cities. It highlights any city
        /// chosen earlier and pushes a FilterByCityPopup wired to this view model's city commands.
        /// </summary>
        async Task NavigatToHomeCareCommandExt(object obj)
        {
            try
            {
                if(HomeCarePopVisible)
                {
                    return;
                }
                HomeCarePopVisible = true;
                if (!CheckNetworkConnection())
                {
                    HomeCarePopVisible = false;
                    return;
                }
                // The id used for the selection and the city fetch below is 1 only when Location
                // is "egypt", and 2 otherwise.
                int countryId = ApplicationProperties.Location == "egypt" ? 1 : 2;

                CountrtiesList = new List<CountryUIModel>();
                // The single list entry is keyed on "ksa" instead. "ksa" gives entry 2 and any
                // other location gives entry 1.
                if (ApplicationProperties.Location == "ksa")
                {
                    CountryId = 2;
                    CountrtiesList.Add(new CountryUIModel()
                    {
                        CountryId = 2,
                        CountryName = CustomActions.Common.Translation.Resx.Resource.KSA,
                        FrameBorderColor = "#045dad",
                        TextColor = "#045dad",
                    });

          

                }
                else
                {
                    CountryId = 1;
                    CountrtiesList.Add(new CountryUIModel()
                    {
                        CountryId = 1,
                        CountryName = CustomActions.Common.Translation.Resx.Resource.Egypt,
                        FrameBorderColor = "#045dad",
                        TextColor = "#045dad",
                    });
                }
                // Null when no entry in the list has the fetched id.
                SelectedCountry = CountrtiesList?.FirstOrDefault(c => c.CountryId == countryId);

                List<CityDTO> result = null;
                IsBusy = true;
                result = await BookingContext.GetCitiesByCountryId(countryId);
                IsBusy = false;
                // When no city data comes back, the guard is cleared and no popup is shown.
                if (result == null)
                {
                    HomeCarePopVisible = false;
                }
                if (result != null)
                {
                    // convert dto into ui
                    List<CityUIModel> list = new List<CityUIModel>();
                    if (result != null)
                    {
                        foreach (var item in result)
                        {
                            list.Add(new CityUIModel()
                            {
                                Name = item.Name,
                                EnName = item.EnName,
                                CountryId = item.CountryId,
                                FrameBorderColor = "#cde7fe",
                                TextColor = "#6bb7fa",
                                Id = item.Id
                            });
                        }
                    }
                    CitiesList = list;
                    // The Select is forced by ToList only for its side effect of recolouring the
                    // previously chosen city. The collection it builds is not kept.
                    if (SelectedCityId.HasValue)
                    {
                        CitiesList.Where(c => c.Id == SelectedCityId.Value).Select(c =>
                        {
                            c.FrameBorderColor = "#045dad";
                            c.TextColor = "#045dad";
                            return c;
                        }).ToList().ToObservableCollection();
                    }
                    // display popup with cities
                    CityPopup = new FilterByCityPopup
                    {
                        CountriesList = CountrtiesList,
                        CitiesList = CitiesList,
                        CountrySelectionChangedCommand = CountrySelectionChangedCommand,
                        CitySelectionChangedCommand = CitySelectionChangedCommand,
                        SubmitCitySelectedCommand = SubmitCitySelectionCommand,
                        BackgroundClickedCommand = new DelegateCommand(() =>
                        {
                            HomeCarePopVisible = false;
                        })
                    };
                    // Submit starts disabled. CitySelectionChangedCommandExecute enables it once a
                    // matching city is tapped.
                    CityPopup.IsSubmitBtnEnabled = false;
                    await PopupNavigation.Instance.PushAsync(CityPopup);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                HomeCarePopVisible = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Shows a one-button dialog whose cancel button only closes it.
        /// </summary>
        async Task DisplayAlert(string title, string msgBody, string buttonText, bool navigate = false, string pageRouteKey = null)
        {
            var popupDialog = new PopupDialog
            {
                PopupDialogTitle = title,
                MsgBody = msgBody,
                ActionButtonText = string.Empty,
                CancelButtonText = buttonText,
                HasActionButton = false,
                CancelButtonCommand = new DelegateCommand(async () =>
                {
                    await PopupNavigation.Instance.PopAsync();
                })
                .ObservesCanExecute(() => IsNotNavigating),
            };

            await PopupNavigation.Instance.PushAsync(popupDialog);
        }

        /// <summary>
        /// Shown after a confirmed home-care request. Its button closes the popup, clears IsBusy
        /// and calls OpenSingletonUpdate. It then navigates with a leading "/", which in Prism
        /// resets the stack. The tab index comes from the dashboard when FromKsaDashboard is set
        /// and from booking otherwise.
        /// </summary>
        async Task ShowSuccessPopup(StepPopupUIModel stepPopupModel)
        {
            XStatePopUp displayPopup = new XStatePopUp
            {
                StepsItemSource = stepPopupModel.Steps,
                PopUpStateTitle = CustomActions.Common.Translation.Resx.Resource.ThankYou,
                PopUpHasCloseBtn = false,
                PopUpStateColor = Color.FromHex("#8db93e"),
                PopUpStateIconColor = Color.White,
                PopUpStateIcon = PHR_MVVM.Theme.FACodes.Save,
                PopUpStateBtnLabel = CustomActions.Common.Translation.Resx.Resource.Ok,
                CloseWhenBackgroundIsClicked = false,
                StepsTitle = CustomActions.Common.Translation.Resx.Resource.NextSteps,
                PopUpStateMsg = stepPopupModel.PopUpMsg,
                PopUpStateBtnCommand = new Command(async () =>
                {
                    await PopupNavigation.Instance.PopAsync();
                    IsBusy = false;
                    OpenSingletonUpdate();
                    NavigationParameters parameters = new NavigationParameters();
                    if (FromKsaDashboard)
                    {
                       parameters.Add("SelectedTabIndex", ApplicationProperties.DashBoardTabIndex);
                    }
                    else
                    {
                        parameters.Add("SelectedTabIndex", ApplicationProperties.BookingTabIndex);
                    }
                    await NavigateToAsync("/GalteRiaMainPage", parameters, true, true);
                })
            };

            await PopupNavigation.Instance.PushAsync(displayPopup);
        }

        /// <summary>
        /// The argument is a VisitTypeEnum value; its string form is matched against ParmValue.
        /// Repeating the current choice returns early. NewVisit and FollowUp set VisitType and
        /// IsFollowUp. Every argument, including any other value, becomes the checked radio, so it
        /// must match an entry in VisitingTypeList.
        /// </summary>
        private void ChangeVisitTypeCommandExecute(object obj)
        {
            VisitTypeEnum index = (VisitTypeEnum)Convert.ToInt32(obj);

            if (VisitTypeRadioButtonSelectedIndex == obj.ToString())
            {
                return;
            }

            VisitTypeRadioButtonSelectedIndex = obj.ToString();

            switch (index)
            {
                case VisitTypeEnum.NewVisit:
                    ReservationModel.VisitType = VisitTypeEnum.NewVisit;
                    reservationModel.IsFollowUp = false;
                    break;
                case VisitTypeEnum.FollowUp:
                    ReservationModel.VisitType = VisitTypeEnum.FollowUp;
                    reservationModel.IsFollowUp = true;
                    break;
            }


            // All options are unchecked before the matching one is checked, keeping exactly one
            // selection.
            VisitingTypeList.ForEach(x => x.IsChecked = false);
            VisitingTypeList
                .Where(x => x.ParmValue == obj.ToString())
                .FirstOrDefault().IsChecked = true;

        }

        /// <summary>
        /// "Me" rebuilds empty validated fields and reloads the profile. "ForSomeoneElse" blanks
        /// the patient fields, resets payment to cash and uninsured, takes the location's country
        /// code and opens every field for editing. The stored index is updated before the network
        /// check, so after a failed "Me" load a second tap on "Me" is ignored.
        /// </summary>
        private async Task ChangeForSomeoneCommandExecute(object obj)
        {
            AppointmetForEnum index = (AppointmetForEnum)Convert.ToInt32(obj);

            if (ForSomeoneRadioButtonSelectedIndex == obj.ToString())
            {
                return;
            }

            ForSomeoneRadioButtonSelectedIndex = obj.ToString();

            switch (index)
            {
                case AppointmetForEnum.Me:                  
                    // The rules are rebuilt before loading so that GetPatientInfoData writes into
                    // fresh, validated fields.
                    AddValidationRules();

                    if (!CheckNetworkConnection())
                    {
                        return;
                    }
                    await GetPatientInfoData();
                    ReservationModel.ForSomeoneElse = false;
                    

                    break;
                case AppointmetForEnum.ForSomeoneElse:
                    ForMeReservationModel = ReservationModel;
                    ReservationModel.FirstName.Value = string.Empty;
                    ReservationModel.SecondName.Value = string.Empty;
                    ReservationModel.SelectGender.Value = string.Empty;
                    ReservationModel.MobileNumberWithoutCode.Value = string.Empty;
                    ReservationModel.PaymentType = PaymentTypeEnum.Cash;
                    ReservationModel.IsInsured = false;
                    ReservationModel.DateOfBirth = null;
                    ReservationModel.ForSomeoneElse = true;
                    ReservationModel.CountryCode.Value = LocationHelpers.GetCountryCode();
                    // Assigned after the model's code is set, so selectedCodeChanged still runs
                    // only if the code differs from the previous SelectedCode.
                    SelectedCode = LocationHelpers.GetCountryCode();
                    ReservationModel.CountryId = LocationHelpers.GetCountryId();
                    // Needs SelectedCityName to exist already, since only the Value is cleared
                    // here.
                    SelectedCityName.Value = string.Empty;
                    Placeholder = ReservationModel.CountryCode.Value == "+020" ? CustomActions.Common.Translation.Resx.Resource.MobilePlaceholder : CustomActions.Common.Translation.Resx.Resource.SuadiNumberPlaceholder;
                    EnableEditFirstName = true;
                    EnableEditSecondName = true;
                    EnableMobileNumberWithoutCode = true;
                    EnableGender = true;
                    break;
            }

            // Same single-selection pattern as for visit type. The argument has to match one of
            // the two ParmValues.
            RadioBtnList.ForEach(x => x.IsChecked = false);
            (RadioBtnList.Where(x => x.ParmValue == obj.ToString()).FirstOrDefault()).IsChecked = true;
        }

        /// <summary>
        /// Replaces the four patient fields, the country code and SelectedCityName with fresh
        /// objects. Their callbacks validate the field and then the whole model. All values are
        /// reset to empty and the rules are attached. Any earlier field objects and their values
        /// are discarded, so this must run before profile data is loaded.
        /// </summary>
        public void AddValidationRules()
        {
            reservationModel.FirstName = new ValidatableObject<string>(() =>
            {
                if (reservationModel.FirstName != null)
                {
                    reservationModel.FirstName.Validate();
                    ValidateReservationModel();
                }
            });
            reservationModel.FirstName.Value = string.Empty;

            reservationModel.SecondName = new ValidatableObject<string>(() =>
            {
                if (reservationModel.SecondName != null)
                {
                    reservationModel.SecondName.Validate();
                    ValidateReservationModel();
                }
            });
            reservationModel.SecondName.Value = string.Empty;

            // The code field has no callback and no rules. A change to it alone does not
            // revalidate anything; selectedCodeChanged does that.
            reservationModel.CountryCode = new ValidatableObject<string>(null);

            // Before validating, the mobile callback strips spaces, so "5 55" becomes "555". It
            // also refreshes the IsMobileWithCodeRule's copies of mobile and code. The refresh is
            // skipped while no rules are attached yet.
            reservationModel.MobileNumberWithoutCode = new ValidatableObject<string>(() =>
             {
                 if (reservationModel.MobileNumberWithoutCode != null)
                 {
                     if (reservationModel.MobileNumberWithoutCode.Validations.Count > 0)
                     {
                         if (reservationModel.MobileNumberWithoutCode.Value.Contains(" "))
                         {
                             reservationModel.MobileNumberWithoutCode.Value = reservationModel.MobileNumberWithoutCode.Value.Replace(" ", string.Empty);
                         }
                         (reservationModel.MobileNumberWithoutCode.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule))
                         .FirstOrDefault() as IsMobileWithCodeRule)._mobile = reservationModel.MobileNumberWithoutCode.Value;
                         (reservationModel.MobileNumberWithoutCode.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule))
                                 .FirstOrDefault() as IsMobileWithCodeRule)._countryCode = reservationModel.CountryCode.Value;
                     }

                     reservationModel.MobileNumberWithoutCode.Validate();
                     ValidateReservationModel();
                 }
             });

            reservationModel.MobileNumberWithoutCode.Value = string.Empty;

            reservationModel.SelectGender = new ValidatableObject<string>(() =>
            {
                if (reservationModel.SelectGender != null)
                {
                    reservationModel.SelectGender.Validate();
                    ValidateReservationModel();
                }
            });
            reservationModel.SelectGender.Value = string.Empty;

            SelectedCityName = new ValidatableObject<string>(() =>
           {
               if (SelectedCityName != null)
               {
                   SelectedCityName.Validate();
                   ValidateReservationModel();
               }
           });
            SelectedCityName.Value = string.Empty;

            // One rule instance, carrying the Required message, is shared by every required field
            // below.
            var IsEmptyValidationRule = new IsEmptyValidationRule();
            IsEmptyValidationRule.UpdateMessage(CustomActions.Common.Translation.Resx.Resource.Required);

            reservationModel.FirstName.Validations.Add(IsEmptyValidationRule);
            reservationModel.FirstName.Validations.Add(new IsContainSpecialCharRule());
            // Constructed with 12; the same value is used for the second name.
            reservationModel.FirstName.Validations.Add(new IsMaxLengthNumberRule(12));
            reservationModel.FirstName.Validations.Add(new ContainsNumbers());
            reservationModel.FirstName.Validations.Add(new ContainsEmojis());

            reservationModel.SecondName.Validations.Add(IsEmptyValidationRule);
            reservationModel.SecondName.Validations.Add(new IsMaxLengthNumberRule(12));
            reservationModel.SecondName.Validations.Add(new IsContainSpecialCharRule());
            reservationModel.SecondName.Validations.Add(new ContainsNumbers());
            reservationModel.SecondName.Validations.Add(new ContainsEmojis());

            reservationModel.MobileNumberWithoutCode.Validations.Add(IsEmptyValidationRule);
            reservationModel.MobileNumberWithoutCode.Validations.Add(new IsMobileRule());
            reservationModel.MobileNumberWithoutCode.Validations.Add(new ContainsEmojis());
            // The rule gets its code and mobile when created, both empty at this point. The mobile
            // callback and selectedCodeChanged keep them current afterwards.
            reservationModel.MobileNumberWithoutCode.Validations.Add(new IsMobileWithCodeRule
            {
                _countryCode = reservationModel.CountryCode.Value,
                _mobile = reservationModel.MobileNumberWithoutCode.Value
            });

            reservationModel.SelectGender.Validations.Add(IsEmptyValidationRule);
            // In home care this required rule is what makes SelectedCityName.IsValid depend on a
            // submitted city.
            SelectedCityName.Validations.Add(IsEmptyValidationRule);
        }

        /// <summary>
        /// Runs only after a confirmed home-care request for the signed-in patient. A positive
        /// gender in the mapped DTO is saved as GenderID. The full reservation data is then written
        /// back through the reservation context, and related users are flagged for refresh.
        /// </summary>
        async Task UpdateProfileData()
        {
            if (ReservationModel != null)
            {
                var reservationDTOModel = Mapper.Map<ReservationDTOModel>(ReservationModel);
                if (reservationDTOModel != null && reservationDTOModel.Gender > 0)
                {
                    await _profileContext.UpdatePersonalUserDataPerSingleEntry("GenderID", $"{reservationDTOModel.Gender}");
                }

                await _reservationContext.UpdateUserDataAfterReservation(reservationDTOModel);
                SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
            }
        }

        /// <summary>
        /// Validates Promocode on the server. Home care sends consultation type 4,
        /// SelectedCountryId, the request's HomeCareTypeId and speciality 0. Other bookings send
        /// the model's type, the location country, HomeCareTypeId 0 and the model's speciality. An
        /// empty code sends nothing and only toggles IsBusy.
        /// </summary>
        async Task ApplyPromocodeCommandExecute()
        {
            if (!CheckNetworkConnection())
            {
                return;
            }

            PromoCodeRequestDTO promoCodeRequestObject = new PromoCodeRequestDTO();
            try
            {
                IsBusy = true;
                if (!string.IsNullOrEmpty(Promocode))
                {
                    promoCodeRequestObject.ConsultaionTypeId = IsHomeCareRequest ? 4 : (int)ReservationModel.ConsultaionType;
                    promoCodeRequestObject.CountryId = IsHomeCareRequest ? SelectedCountryId : LocationHelpers.GetCountryId();
                    promoCodeRequestObject.HomeCareTypeId = IsHomeCareRequest ? HomeCareRequestObject?.HomeCareTypeId : 0;
                    promoCodeRequestObject.PromoCode = Promocode.Trim();
                    promoCodeRequestObject.SpecialityId = IsHomeCareRequest ? 0 : ReservationModel.specialityID;

                    NewBaseResponse<int> response = await _reservationContext.CheckPromocode(promoCodeRequestObject);

                    // Only a successful response with a positive Data counts as applied. Data is
                    // kept as the discount percentage, for example 15 becomes DiscountPercentage
                    // 15. Zero or less marks the code wrong.
                    if (response != null && response.IsSuccess && response.Data > 0)
                    {
                        IsPromocodeApplied = true;
                        PromocodeCheckColor = Color.Green;
                        PromocodeCheckMessage = CustomActions.Common.Translation.Resx.Resource.Applied;
                        PromocodeCheckIcon = PHR_MVVM.Theme.FACodes.Check;
                        // Writes into HomeCareRequestObject. The promo section is visible only for
                        // home care, where OnNavigatedTo sets that object.
                        HomeCareRequestObject.PromoCode = Promocode;
                        HomeCareRequestObject.DiscountPercentage = response.Data;
                    }
                    else
                    {
                        IsWrongPromocode = true;
                        PromocodeCheckColor = Color.Red;
                        PromocodeCheckMessage = CustomActions.Common.Translation.Resx.Resource.Wrong;
                        PromocodeCheckIcon = PHR_MVVM.Theme.FACodes.Times;
                    }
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
        /// Hides the keyboard only on Android. BackFromPatientDetailsCommandExec also calls it
        /// before leaving the page.
        /// </summary>
        public void PromoCodeUnfocusedCommandExecute()
        {
            try
            {
                if (Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                {
                    Xamarin.Forms.DependencyService.Get<PHR_MVVM.Interfaces.IKeyboardHelper>().HideKeyboard();
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Any edit enables Apply only for non-empty text and clears the wrong-code state.
        /// IsPromocodeApplied is left as it was.
        /// </summary>
        private void PromocodeTextChangedCommandExecute()
        {
            if (string.IsNullOrEmpty(Promocode))
            {
                ApplyBtnEnabled = false;
            }
            else
            {
                ApplyBtnEnabled = true;
            }

            IsWrongPromocode = false;
            PromocodeCheckColor = Color.Black;
        }

        /// <summary>
        /// Resets the UI state and removes the code and discount from the home-care request, so a
        /// cleared code is not submitted.
        /// </summary>
        private void ClearPromocodeCommandExecute()
        {
            IsPromocodeApplied = false;
            IsWrongPromocode = false;
            PromocodeCheckColor = Color.Black;
            Promocode = null;
            HomeCareRequestObject.PromoCode = null;
            HomeCareRequestObject.DiscountPercentage = null;
        }

        /// <summary>
        /// Prepares the fields only when FirstName is still null, meaning the model has not been
        /// set up yet. A model that arrives with fields already in place keeps its values and is
        /// not reloaded. Profile-load errors are logged, not rethrown.
        /// </summary>
        async Task CheckPatientInfo()
        {
            if (ReservationModel.FirstName == null)
            {
                ReservationModel.FirstName = new ValidatableObject<string>(null);
                ReservationModel.SecondName = new ValidatableObject<string>(null);
                ReservationModel.MobileNumberWithoutCode = new ValidatableObject<string>(null);
                ReservationModel.SelectGender = new ValidatableObject<string>(null);

                AddValidationRules();
                try
                {
                    await GetPatientInfoData();
                }

                catch (Exception ex)
                {
                    LogUnhandledException(ex);
                }
            }
        }

        /// <summary>
        /// Fetches cities for the current CountryId and maps each one to an unselected-looking
        /// CityUIModel. A null result yields an empty list.
        /// </summary>
        private async Task<List<CityUIModel>> LoadCitiesPerCountry()
        {
            List<CityDTO> result = null;
            result = await BookingContext.GetCitiesByCountryId(CountryId);
            // convert dto into ui
            List<CityUIModel> list = new List<CityUIModel>();
            if (result != null)
            {
                foreach (var item in result)
                {
                    list.Add(new CityUIModel()
                    {
                        Id = item.Id,
                        Name = item.Name,
                        EnName = item.EnName,
                        CountryId = item.CountryId,
                        FrameBorderColor = "#cde7fe",
                        TextColor = "#b4dbfd"
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// Reacts to a tapped country. Nothing happens when it is already the loaded CountryId.
        /// Otherwise submit is disabled, every country is recoloured as unselected and the tapped
        /// one as selected, and the cities are reloaded into both CitiesList and the open popup. An
        /// argument that is not a CountryUIModel leaves SelectedCountry null and is caught and
        /// logged.
        /// </summary>
        private async Task CountrySelectionChangedCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
            {
                return;
            }
            try
            {
                SelectedCountry = obj as CountryUIModel;

                if (CountryId != SelectedCountry.CountryId)
                {
                    CityPopup.IsSubmitBtnEnabled = false;
                    CountrtiesList.Select(c =>
                    {
                        c.FrameBorderColor = "#cde7fe";
                        c.TextColor = "#6bb7fa";
                        return c;
                    }).ToList().ToObservableCollection();
                    CountryId = SelectedCountry.CountryId;
                    CountrtiesList.Where(c => c.CountryId == SelectedCountry.CountryId).Select(c =>
                    {
                        c.FrameBorderColor = "#045dad";
                        c.TextColor = "#045dad";
                        return c;
                    }).ToList().ToObservableCollection();
                    CitiesList = await LoadCitiesPerCountry();

                    CityPopup.CitiesList = CitiesList;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Ignores anything that is not a city, or a call made before cities are loaded. Submit is
        /// enabled when no country is selected or the city belongs to the selected one. For
        /// example, with country 2 selected, a city with CountryId 2 enables it.
        /// </summary>
        private void CitySelectionChangedCommandExecute(object obj)
        {
            if (obj == null || (!(obj is CityUIModel)) || CitiesList == null)
            {
                return;
            }
            // Every city is first reset to the unselected colours, so only the new choice stays
            // highlighted.
            CitiesList.Select(c =>
            {
                c.FrameBorderColor = "#cde7fe";
                c.TextColor = "#6bb7fa";
                return c;
            }).ToList().ToObservableCollection();
            CityUIModel SelectedCity = (CityUIModel)obj;
            if (SelectedCountry == null || SelectedCountry?.CountryId == SelectedCity.CountryId)
            {
                CityPopup.IsSubmitBtnEnabled = true;
            }
            else
            {
                CityPopup.IsSubmitBtnEnabled = false;
            }
            SelectedCityId = SelectedCity.Id;
            // Highlighting matches on Name, not Id, so every city sharing that name is coloured.
            CitiesList.Where(c => c.Name == SelectedCity.Name).Select(c =>
            {
                c.FrameBorderColor = "#045dad";
                c.TextColor = "#045dad";
                return c;
            }).ToList().ToObservableCollection();
        }

        /// <summary>
        /// Copies the chosen city's name into SelectedCityName, which runs its validation callback,
        /// then revalidates and closes the popup. It looks the city up by selectedCityId, so a city
        /// with that id must be in CitiesList; submit is only enabled after one is tapped.
        /// </summary>
        private async Task SubmitCitySelectionCommandExecute()
        {
            HomeCarePopVisible = false;
            SelectedCityName.Value = CitiesList.FirstOrDefault(a => a.Id == selectedCityId.Value).Name;
            ValidateReservationModel();
            await PopupNavigation.Instance.PopAsync();
        }

        /// <summary>
        /// Runs the keyboard-hiding handler before navigating back without modal navigation.
        /// </summary>
        public async Task BackFromPatientDetailsCommandExec(object obj)
        {
            PromoCodeUnfocusedCommand.Execute();
            await GoBackAsync(useModalNavigation: false);
        }


        /// <summary>
        /// Returning here with the success-reservation flag set immediately goes back again and
        /// passes the flag on, so the pages in between unwind. Otherwise, on forward navigation
        /// only, the mode is set from the parameters and the radio lists are built.
        /// CheckPatientInfo runs last. With neither a home-care nor a reservation model parameter,
        /// the method returns before any of that.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                if (parameters != null && parameters.GetNavigationMode() == Prism.Navigation.NavigationMode.Back && parameters.ContainsKey(ApplicationProperties.BackFromSuccessReservationKey)
                    && parameters.GetValue<bool>(ApplicationProperties.BackFromSuccessReservationKey))
                {
                    NavigationParameters parametersnav = new NavigationParameters();
                    parametersnav.Add(ApplicationProperties.BackFromSuccessReservationKey, true);
                    await GoBackAsync(false, true, parametersnav);
                }
                else
                {
                    // RESET SOME PROPERTIES
                    IsPromocodeApplied = false;

                    base.OnNavigatedTo(parameters);

                    if (parameters.GetNavigationMode() != Prism.Navigation.NavigationMode.Back)
                    {
                        if (parameters != null && parameters.ContainsKey("FromKsaDashboard"))
                        {
                            FromKsaDashboard = parameters.GetValue<bool>("FromKsaDashboard");
                        }
                        if (parameters != null && parameters.ContainsKey("HomeCareReservationModel"))
                        {
                            PageTitle = CustomActions.Common.Translation.Resx.Resource.HomeCareTittle;
                            IsHomeCareRequest = true;
                            HomeCareRequestObject = parameters.GetValue<HomeCareReservationModel>("HomeCareReservationModel");
                            // Home care starts from a blank model with no callback. callBack is
                            // set just below, and CheckPatientInfo later builds its validated
                            // fields.
                            ReservationModel = new ReservationUIModel(null);
                            reservationParameterModel = new ReservationParameterModel();
                            // Business unit 0 is what GetMainPersonalDataPerUser receives for
                            // home-care requests.
                            _usinessUnitID = 0;
                            ReservationModel.callBack = ValidateReservationModel;
                        }
                        else if (parameters.ContainsKey("reservationUIModel"))
                        {
                            ReservationModel = parameters.GetValue<ReservationUIModel>("reservationUIModel");
                            if (parameters.ContainsKey("reservationParameterModel"))
                            {
                                reservationParameterModel = parameters.GetValue<ReservationParameterModel>("reservationParameterModel");
                            }
                            // Attaching the callback makes the passed-in model report changes to
                            // this page's validation.
                            ReservationModel.callBack = ValidateReservationModel;
                            _usinessUnitID = ReservationModel.BusinessUnitID;
                        }
                        else
                        {
                            return;
                        }

                        // For me or other
                        RadioBtnList = new ObservableCollection<RadioButtonModel>()
                        {
                            new RadioButtonModel()
                            {
                                LabelTitle = CustomActions.Common.Translation.Resx.Resource.ForMe,
                                ParmValue = ((int)AppointmetForEnum.Me).ToString(),
                                IsChecked = !ReservationModel.ForSomeoneElse
                            },
                            new RadioButtonModel()
                            {
                                LabelTitle = CustomActions.Common.Translation.Resx.Resource.ForOther,
                                ParmValue = ((int)AppointmetForEnum.ForSomeoneElse).ToString(),
                                IsChecked = ReservationModel.ForSomeoneElse
                            }
                        };

                        // Seeded to match the checked option, so tapping the already-selected
                        // option does nothing.
                        ForSomeoneRadioButtonSelectedIndex = (ReservationModel.ForSomeoneElse ? ((int)AppointmetForEnum.ForSomeoneElse).ToString()
                            : ((int)AppointmetForEnum.Me).ToString());

                        // VisitingType

                        if (!IsHomeCareRequest)
                        {
                            // Visiting doctors and telemedicine get a single preselected
                            // Examination option, so there is no choice to make. Home-care
                            // requests skip this block, leaving VisitingTypeList unchanged.
                            if (ReservationModel.IsVisitingDoctor || ReservationModel?.ConsultaionType == ConsultationTypeEnum.TeleMedicine) // no need to select a radio button
                            {
                                VisitingTypeList = new ObservableCollection<RadioButtonModel>()
                                {
                                    new RadioButtonModel()
                                    {
                                        LabelTitle = CustomActions.Common.Translation.Resx.Resource.Examination,
                                        ParmValue = ((int)VisitTypeEnum.NewVisit).ToString(),
                                        IsChecked = true
                                    }
                                };
                                VisitTypeRadioButtonSelectedIndex = ((int)VisitTypeEnum.NewVisit).ToString();
                                VisitTypeRadioButtonTitle = CustomActions.Common.Translation.Resx.Resource.NeedAppointmentto;
                            }
                            else
                            {
                                // A VisitType of Unknown or NewVisit checks Examination, and
                                // FollowUp checks Followup.
                                VisitingTypeList = new ObservableCollection<RadioButtonModel>()
                                {
                                    new RadioButtonModel()
                                    {
                                        LabelTitle = CustomActions.Common.Translation.Resx.Resource.Examination,
                                        ParmValue = ((int)VisitTypeEnum.NewVisit).ToString(),
                                        IsChecked = ((ReservationModel != null ? ReservationModel.VisitType == VisitTypeEnum.Unknown : false) 
                                      || (ReservationModel != null ? ReservationModel.VisitType == VisitTypeEnum.NewVisit : false)) ? true : false
                                        
                                    },

                                    new RadioButtonModel()
                                    {
                                        LabelTitle = CustomActions.Common.Translation.Resx.Resource.Followup,
                                        ParmValue = ((int)VisitTypeEnum.FollowUp).ToString(),
                                         IsChecked = ReservationModel != null ? ReservationModel.VisitType == VisitTypeEnum.FollowUp : false
                                    }
                                };

                                // NewVisit or Unknown gives the NewVisit index. Any other
                                // VisitType, or a null model, gives the FollowUp index.
                                VisitTypeRadioButtonSelectedIndex = ReservationModel != null ? ReservationModel.VisitType == VisitTypeEnum.NewVisit ||
                                                                                               ReservationModel.VisitType == VisitTypeEnum.Unknown
                                                                                               ?
                                                                                               ((int)VisitTypeEnum.NewVisit).ToString() : ((int)VisitTypeEnum.FollowUp).ToString() :
                                                                                               ((int)VisitTypeEnum.FollowUp).ToString();




                                VisitTypeRadioButtonTitle = CustomActions.Common.Translation.Resx.Resource.Isthisafollow_upvisit;
                            }

                        }

                        IsPromocodeSectionVisible = (IsHomeCareRequest);

                        if (parameters != null && parameters.ContainsKey("CountryId"))
                        {
                            SelectedCountryId = parameters.GetValue<int>("CountryId");
                        }
                        // Runs after the lists and the mode are settled, because loading the
                        // profile triggers validation that reads IsHomeCareRequest.
                        await CheckPatientInfo();
                    }

                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Passes the reservation parameters, including search text, consultation type and
        /// speciality, to the page navigated to next. It dereferences reservationParameterModel, so
        /// it relies on OnNavigatedTo having assigned it.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            parameters.Add("SearchText", reservationParameterModel.SearchText);
            parameters.Add("reservationParameterModel", reservationParameterModel);
            parameters.Add("consultationType", reservationParameterModel.consultationType);
            parameters.Add("specialityID", reservationParameterModel.specialityID);
            parameters.Add("specialityName", reservationParameterModel.specialityName);
        }
    }
}
