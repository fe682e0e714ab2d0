/*
 * Drives the page where a user enters patient details and picks a hospital for an offer, then
 * books it. OnNavigatedTo takes the offer from the navigation parameters and auto-selects a lone
 * hospital. On the first visit it also builds the validated name and mobile fields and fills them
 * from the user's profile. Field callbacks, the hospital sheet and the country-code popup all end
 * in ValidateReservationModel, which decides whether Next is enabled. Switching between booking
 * for oneself and for someone else either reloads the profile or clears the fields.
 * SubmitCommandExceute maps ReservationModel to a request, books it, updates the profile when
 * booking for oneself, and navigates to MyOfferPage.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Plugin.Media.Abstractions;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Offer;
using PHR_MVVM.Business.Models.DTOs.Profile;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.DataTemplates;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Offer;
using PHR_MVVM.Models.Profile;
using PHR_MVVM.Singletons;
using PHR_MVVM.Validations;
using Prism.Commands;
using Prism.Navigation;
using NavigationMode = Prism.Navigation.NavigationMode;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PHR_MVVM.ViewModels.Offer
{
    /// <summary>
    /// Keeps one ReservationModel for the page, but AddValidationRules swaps out its FirstName,
    /// SecondName, CountryCode and MobileNumberWithoutCode objects, so any reference held to an
    /// older field object stops reflecting what the page shows.
    /// </summary>
    public class CustomerInfoPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Set from the command parameter in ChooseHospitalCommandExceute and null until the sheet
        /// is first opened, which is why BackCommandExceute checks it before use.
        /// </summary>
        public SheetContainer HospitalsForOfferSheet;
        private readonly OfferContext _offerContext;
        private readonly ProfileContext _profileContext;


        string selectedBussinessUnitName;
        public string SelectedBussinessUnitName
        {
            get => selectedBussinessUnitName;
            set => SetProperty(ref selectedBussinessUnitName, value);
        }
        private OfferUIModel _Offer = new OfferUIModel();
        /// <summary>
        /// Set from the Offer navigation parameter; its Hospitals feed the hospital sheet and its
        /// Id becomes ReservationModel.OfferId.
        /// </summary>
        public OfferUIModel Offer
        {
            get => _Offer;
            set => SetProperty(ref _Offer, value);
        }

        /// <summary>
        /// This instance has no callback; the constructor replaces it with one wired to
        /// ValidateReservationModel.
        /// </summary>
        OfferReservationUIModel reservationModel = new OfferReservationUIModel(null);
        public OfferReservationUIModel ReservationModel
        {
            get => reservationModel;
            set => SetProperty(ref reservationModel, value);
        }

        OfferReservationUIModel forMeReservationModel;
        public OfferReservationUIModel ForMeReservationModel
        {
            get => forMeReservationModel;
            set => SetProperty(ref forMeReservationModel, value);
        }
        /// <summary>
        /// Profile data last loaded by GetPatientInfoData; null when the mapper returns null.
        /// </summary>
        PatientInfoUIModel patient { get; set; }

        public int _businessUnitID { get; set; } = 0;

        bool _enableNextButton;
        public bool EnableNextButton
        {
            get => _enableNextButton;
            set => SetProperty(ref _enableNextButton, value);
        }
        bool _enableMobileNumberWithoutCode;
        public bool EnableMobileNumberWithoutCode
        {
            get => _enableMobileNumberWithoutCode;
            set => SetProperty(ref _enableMobileNumberWithoutCode, value);
        }
        bool _enableEditFirstName;
        public bool EnableEditFirstName
        {
            get => _enableEditFirstName;
            set => SetProperty(ref _enableEditFirstName, value);
        }
        bool _enableEditSecondName;
        public bool EnableEditSecondName
        {
            get => _enableEditSecondName;
            set => SetProperty(ref _enableEditSecondName, value);
        }
        // ComboBox Country  Code

        ObservableCollection<RadioButtonModel> _radioBtnList;
        /// <summary>
        /// The starting flag follows the app's location setting; SetFlagOfCountry keeps it in step
        /// with the chosen code afterwards.
        /// </summary>
        string flagOfCountry = ApplicationProperties.Location == "egypt" ? "Egypt" : "SaudiArabia";

        public ObservableCollection<RadioButtonModel> RadioBtnList
        {
            get => _radioBtnList;
            set => SetProperty(ref _radioBtnList, value);
        }
        public List<string> CountryCodes { get; set; }
        /// <summary>
        /// Remembers the last radio value handled by ChangeForSomeoneCommandExecute so tapping the
        /// same option twice does nothing. It starts null and OnNavigatedTo never sets it, so the
        /// first tap on either option always runs, even on the one already checked.
        /// </summary>
        string ForSomeoneRadioButtonSelectedIndex;

        string selectedCode;
        public string SelectedCode
        {
            get => selectedCode;
            // SetProperty runs selectedCodeChanged only when the new code differs from the current
            // one, so assigning the same code again does not revalidate.
            set => SetProperty(ref selectedCode, value, selectedCodeChanged);
        }
        string placeholder;
        public string Placeholder
        {
            get => placeholder;
            set => SetProperty(ref placeholder, value);
        }
        public string FlagOfCountry { get => flagOfCountry; set => SetProperty(ref flagOfCountry, value); }

        public DelegateCommand<object> ChooseHospitalCommand { get; set; }
        bool isChooseHospitalsValid = true;
        public bool IsChooseHospitalsValid
        {
            get => isChooseHospitalsValid;
            set => SetProperty(ref isChooseHospitalsValid, value);
        }
        public DelegateCommand SubmitHospitalOfOffer { get; set; }
        public DelegateCommand<object> BackCommand { get; set; }
        public DelegateCommand ShowCodesPopupCommand { get; set; }
        public DelegateCommand<object> ChangeForSomeoneCommand { get; }
        public DelegateCommand SubmitCommand { get; set; }

        public CustomerInfoPageViewModel(IMapper mapper, INavigationService navigationService, ProfileContext profileContext
            , OfferContext offerContext) : base(mapper, navigationService)
        {
            // Can execute only while IsChooseHospitalsValid is true; HandleBusinessUnit turns it
            // off when the offer has exactly one hospital.
            ChooseHospitalCommand = new BaseCommandHandler<object>(ChooseHospitalCommandExceute, null, LogUnhandledException)
            .ObservesCanExecute(() => IsChooseHospitalsValid);

            SubmitCommand = new BaseCommandHandler(SubmitCommandExceute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            ShowCodesPopupCommand = new BaseCommandHandler(ShowCodesPopupCommandExceute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            BackCommand = new BaseCommandHandler<object>(BackCommandExceute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            SubmitHospitalOfOffer = new BaseCommandHandler(SubmitHospitalOfOfferExceute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            ChangeForSomeoneCommand = new BaseCommandHandler<object>(ChangeForSomeoneCommandExecute, null, LogUnhandledException)
                      .ObservesCanExecute(() => IsNotNavigating);
            // Only these two codes are told apart elsewhere: "+020" maps to country id 1, the
            // Egypt flag and the Egyptian placeholder, and any other code to id 2 and the Saudi
            // ones.
            CountryCodes = new List<string>() { "+020", "+966" };
            ReservationModel = new OfferReservationUIModel(ValidateReservationModel);
            _offerContext = offerContext;
            _profileContext = profileContext;
        }

        /// <summary>
        /// Runs after SelectedCode changes, whether from the popup, a profile load or switching to
        /// someone else. The mobile-with-code rule holds its own copies of the number and code, so
        /// they are refreshed here before the mobile is revalidated. The lookup expects
        /// AddValidationRules to have added that rule. The Next button state and the placeholder
        /// are then brought in line.
        /// </summary>
        private void selectedCodeChanged()
        {
            ReservationModel.CountryCode.Value = SelectedCode;
            SetFlagOfCountry();
            var c = ReservationModel.MobileNumberWithoutCode.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule)).FirstOrDefault() as IsMobileWithCodeRule;
            c._mobile = ReservationModel.MobileNumberWithoutCode.Value;
            c._countryCode = ReservationModel.CountryCode.Value;
            ReservationModel.MobileNumberWithoutCode.Validate();
            ValidateReservationModel();
            Placeholder = ReservationModel.CountryCode.Value == "+020" ? Resource.MobilePlaceholder : Resource.SuadiNumberPlaceholder;
        }
        /// <summary>
        /// Codes other than the two known ones leave the current flag unchanged.
        /// </summary>
        private void SetFlagOfCountry()
        {
            var code = ReservationModel.CountryCode.Value;
            if (code == "+020")
                FlagOfCountry = "Egypt";
            else if (code == "+966")
                FlagOfCountry = "SaudiArabia";
        }

        private async void ShowCodesPopupCommandExceute()
        {
            // The IsBusy guard stops a second popup from opening while the first is being pushed.
            if (IsBusy) return;
            IsBusy = true;
            RelatedAccountsPopup popup = new RelatedAccountsPopup
            {
                IsCountryPicker = true,
                HeightPopUP = 200,
                Title = Resource.CCode,
                CountryList = CountryCodes,
                ItemSelectedCommand = new DelegateCommand<object>(async x =>
                {
                    // Setting SelectedCode triggers selectedCodeChanged, which updates the
                    // reservation's code, the flag and the mobile validation.
                    SelectedCode = x.ToString();
                    await PopupNavigation.Instance.PopAsync(true);
                })
            };
            await PopupNavigation.Instance.PushAsync(popup);
            // IsBusy is cleared once the popup is shown, not when a code is picked.
            IsBusy = false;
        }

        private async void BackCommandExceute(object obj)
        {
            // Back first closes an open hospital sheet; only when no sheet is open does it leave
            // the page.
            if (HospitalsForOfferSheet != null && HospitalsForOfferSheet.IsOpen)
            {
                HospitalsForOfferSheet.CloseSheet();
            }
            else
            {
                await GoBackAsync();
            }
        }

        private void SubmitHospitalOfOfferExceute()
        {
            // Expects at least one hospital to be marked selected in the sheet; when several are,
            // the first in the list wins.
            var selectedBusinessUnit = Offer.Hospitals.Where(x => x.IsSelected).FirstOrDefault();
            ReservationModel.BusinessUnitID = selectedBusinessUnit.Id;
            SelectedBussinessUnitName = selectedBusinessUnit.Name;
            // Setting the hospital name can be the last condition that lets
            // ValidateReservationModel enable Next.
            ValidateReservationModel();
            HospitalsForOfferSheet.CloseSheet();
        }

        private async Task ChooseHospitalCommandExceute(object obj)
        {
            // The view passes the sheet as the command parameter; keeping it lets Back and
            // SubmitHospitalOfOffer close it later.
            HospitalsForOfferSheet = (SheetContainer)obj;
            await HospitalsForOfferSheet.OpenSheet();
        }

        private async Task SubmitCommandExceute()
        {
            try
            {
                // These early returns happen before IsBusy is set, so they leave it unchanged.
                if (!CheckNetworkConnection()) return;
                if (IsBusy) return;
                IsBusy = true;

                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                // Trims both names and joins them with one space, e.g. " Sam " and "Lee " give
                // "Sam Lee".
                ReservationModel.PatientName = (ReservationModel?.FirstName?.Value.Trim() + " " + ReservationModel?.SecondName?.Value.Trim());
                ReservationModel.PatientPhone = ReservationModel?.MobileNumberWithoutCode?.Value ?? "";
                // "+020" gives country id 1; any other code, including "+966", gives 2.
                ReservationModel.CountryId = ReservationModel?.CountryCode.Value == "+020" ? 1 : 2;
                var model = Mapper.Map<OfferReservationRequestModel>(ReservationModel);
                var isSuccess = await _offerContext.BookOffer(model);
                // BookOffer's result counts as success only when above zero; otherwise the page
                // stays open and IsBusy is cleared.
                if (isSuccess <= 0)
                {
                    IsBusy = false;
                    return;
                }

                // Only a booking for the user themself writes the entered name and mobile back to
                // the profile.
                if (!ReservationModel.ForSomeoneElse)
                {
                    await UpdateProfile();
                }
                await ShowAnimationOverLay("");
                await NavigateToAsync("MyOfferPage");
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // Any exception from the booking, the profile update or navigation is logged, and
                // IsBusy is cleared so the page can be used again.
                LogUnhandledException(ex);
                IsBusy = false;
            }
        }

        private async Task UpdateProfile()
        {
            var updateModel = new UpdateUserDataModel();
            // Writes to the active user when one is set, otherwise to the signed-in user;
            // GetPatientInfoData makes the same choice for UserId.
            updateModel.UserID = ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;
            updateModel.CountryCode = ReservationModel.CountryCode.Value;
            updateModel.patientMobile = ReservationModel?.MobileNumberWithoutCode?.Value;
            updateModel.FirstName = ReservationModel?.FirstName?.Value;
            updateModel.SecondName = ReservationModel?.SecondName?.Value;
            await _profileContext.UpdateUserData(updateModel);
            // Marks related users for refresh now that the profile has changed.
            SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
        }

        /// <summary>
        /// Called from each field callback, the hospital sheet, the code change and
        /// ReservationModel.callBack. Next is enabled only when both names and the mobile pass
        /// their rules and a hospital name is set; failing any one disables it.
        /// </summary>
        public void ValidateReservationModel()
        {
            if (ReservationModel.FirstName.IsValid && ReservationModel.SecondName.IsValid && ReservationModel.MobileNumberWithoutCode.IsValid && !string.IsNullOrEmpty(SelectedBussinessUnitName))
            {
                EnableNextButton = true;
            }
            else
            {
                EnableNextButton = false;
            }
            // An invalid mobile always becomes editable, even one that came locked from the
            // profile; this method never locks it again.
            if (ReservationModel.MobileNumberWithoutCode != null && ReservationModel.CountryCode != null)
            {
                if (!ReservationModel.MobileNumberWithoutCode.IsValid)
                {
                    EnableMobileNumberWithoutCode = true;
                }
            }
        }

        private async Task ChangeForSomeoneCommandExecute(object obj)
        {
            try
            {
                // The parameter is a radio's ParmValue, an integer string of AppointmetForEnum; a
                // non-numeric value throws and lands in the catch.
                AppointmetForEnum selectedAppointmentEnum = (AppointmetForEnum)Convert.ToInt32(obj);
                if (ForSomeoneRadioButtonSelectedIndex == obj.ToString())
                    return;
                ForSomeoneRadioButtonSelectedIndex = obj.ToString();
                switch (selectedAppointmentEnum)
                {
                    case AppointmetForEnum.ForMe:
                        // Rebuilds all fields with fresh rules before the profile is loaded into
                        // them.
                        AddValidationRules();
                        // Without a connection this returns before the profile loads and before
                        // the radios are updated; the option is already remembered above, so
                        // tapping it again is ignored.
                        if (!CheckNetworkConnection())
                            return;
                        await GetPatientInfoData();
                        ReservationModel.ForSomeoneElse = false;
                        break;
                    case AppointmetForEnum.ForOther:
                        // Clears the entered values but keeps the existing field objects and their
                        // rules.
                        ReservationModel.FirstName.Value = string.Empty;
                        ReservationModel.SecondName.Value = string.Empty;
                        ReservationModel.MobileNumberWithoutCode.Value = string.Empty;
                        ReservationModel.ForSomeoneElse = true;
                        ReservationModel.CountryCode.Value = LocationHelpers.GetCountryCode();
                        ReservationModel.CountryId = LocationHelpers.GetCountryId();
                        // Assigning SelectedCode runs selectedCodeChanged only when it differs
                        // from the current code; CountryCode has already been set directly above.
                        SelectedCode = LocationHelpers.GetCountryCode();
                        // Someone else's details are always fully editable.
                        EnableEditFirstName = true;
                        EnableEditSecondName = true;
                        EnableMobileNumberWithoutCode = true;
                        break;
                    default:
                        break;
                }
                RadioBtnList.ForEach(x => x.IsChecked = false);
                // Expects one radio whose ParmValue matches the parameter; FirstOrDefault gives
                // null when none does.
                RadioBtnList.Where(x => x.ParmValue == obj.ToString()).FirstOrDefault().IsChecked = true;
            }
            catch (Exception ex)
            {
                // Clears IsBusy in case GetPatientInfoData threw after setting it.
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Replaces all four field objects, dropping earlier values and rules. Each callback
        /// validates its own field and then re-evaluates Next. The null checks matter because a
        /// callback that fires while the object initializer sets Value runs before the new object
        /// is stored on ReservationModel.
        /// </summary>
        public void AddValidationRules()
        {
            ReservationModel.FirstName = new ValidatableObject<string>(() =>
            {
                if (ReservationModel.FirstName != null)
                {
                    ReservationModel.FirstName.Validate();
                    ValidateReservationModel();
                }
            })
            { Value = String.Empty };

            ReservationModel.SecondName = new ValidatableObject<string>(() =>
            {
                if (ReservationModel.SecondName != null)
                {
                    ReservationModel.SecondName.Validate();
                    ValidateReservationModel();
                }
            })
            { Value = String.Empty };

            ReservationModel.CountryCode = new ValidatableObject<string>();

            ReservationModel.MobileNumberWithoutCode = new ValidatableObject<string>(() =>
            {
                if (ReservationModel.MobileNumberWithoutCode != null)
                {
                    // When rules are present, the callback strips spaces and refreshes the
                    // mobile-with-code rule before validating, e.g. "050 123 4567" becomes
                    // "0501234567".
                    if (ReservationModel.MobileNumberWithoutCode.Validations.Count > 0)
                    {
                        if(ReservationModel.MobileNumberWithoutCode.Value.Contains(" "))
                        {
                            ReservationModel.MobileNumberWithoutCode.Value = ReservationModel.MobileNumberWithoutCode.Value.Replace(" ",string.Empty);   
                        }
                        var c = ReservationModel.MobileNumberWithoutCode.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule)).FirstOrDefault() as IsMobileWithCodeRule;

                        c._mobile = ReservationModel.MobileNumberWithoutCode.Value;
                        c._countryCode = ReservationModel.CountryCode.Value;
                    }
                    ReservationModel.MobileNumberWithoutCode.Validate();
                    ValidateReservationModel();
                }
            }) {Value = String.Empty };
            // One required-rule instance, carrying the Required message, is shared by both names
            // and the mobile.
            IsEmptyValidationRule matchRule = new IsEmptyValidationRule();
            matchRule.UpdateMessage(Resource.Required);

            // FirstName and SecondName get the same five rules.
            ReservationModel.FirstName.Validations.Add(matchRule);
            ReservationModel.FirstName.Validations.Add(new IsContainSpecialCharRule());
            ReservationModel.FirstName.Validations.Add(new IsMaxLengthNumberRule(12));
            ReservationModel.FirstName.Validations.Add(new ContainsNumbers());
            ReservationModel.FirstName.Validations.Add(new ContainsEmojis());

            ReservationModel.SecondName.Validations.Add(matchRule);
            ReservationModel.SecondName.Validations.Add(new IsMaxLengthNumberRule(12));
            ReservationModel.SecondName.Validations.Add(new IsContainSpecialCharRule());
            ReservationModel.SecondName.Validations.Add(new ContainsNumbers());
            ReservationModel.SecondName.Validations.Add(new ContainsEmojis());

            ReservationModel.MobileNumberWithoutCode.Validations.Add(matchRule);
            ReservationModel.MobileNumberWithoutCode.Validations.Add(new IsMobileRule());
            ReservationModel.MobileNumberWithoutCode.Validations.Add(new ContainsEmojis());
            // Starts with the values current at this point; the mobile callback and
            // selectedCodeChanged refresh them before each validation.
            ReservationModel.MobileNumberWithoutCode.Validations.Add(new IsMobileWithCodeRule() { _countryCode = ReservationModel.CountryCode.Value, _mobile = ReservationModel.MobileNumberWithoutCode.Value });
        }

        /// <summary>
        /// Loads the user's profile into the fields. IsBusy is set only around the fetch, so if the
        /// fetch throws it stays true until a caller's catch block clears it.
        /// </summary>
        private async Task GetPatientInfoData()
        {
            IsBusy = true;
            var patientInfo = await _profileContext.GetMainPersonalDataPerUser(5);
            IsBusy = false;
            patient = Mapper.Map<PatientInfoUIModel>(patientInfo);
            if (patient != null)
            {
                ReservationModel.UserId = ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;
                ReservationModel.PatientName = patient.PatientName;
                ReservationModel.FirstName.Value = patient.FirstName;
                ReservationModel.SecondName.Value = patient.SecondName;
                ReservationModel.isPhone = patient.isPhone;
                // A name field is editable only when the profile has no value for it.
                EnableEditFirstName = string.IsNullOrWhiteSpace(patient.FirstName);
                EnableEditSecondName = string.IsNullOrWhiteSpace(patient.SecondName);
                // Infers the code from the stored mobile: a number starting with "5" or "05" gives
                // "+966", any other non-empty number gives "+020", and an empty one gives the
                // location's code. E.g. "0551234567" gives "+966" and "01001234567" gives "+020".
                ReservationModel.CountryCode.Value = !string.IsNullOrEmpty(patient.patientMobile)
                    ? (patient.patientMobile.StartsWith("5") || patient.patientMobile.StartsWith("05"))
                        ? "+966"
                        : "+020"
                    : LocationHelpers.GetCountryCode();
                // The mobile stays locked when the profile already has one;
                // ValidateReservationModel unlocks it if it is invalid.
                EnableMobileNumberWithoutCode = string.IsNullOrWhiteSpace(patient.patientMobile);
                ReservationModel.MobileNumberWithoutCode.Value = !string.IsNullOrEmpty(patient.patientMobile)
                    ? patient.patientMobile
                    : string.Empty;
                ReservationModel.ForSomeoneElse = false;
                Placeholder = ReservationModel.CountryCode.Value == "+020" ? Resource.MobilePlaceholder : Resource.SuadiNumberPlaceholder;

                // deafult value for my orders offers
                ReservationModel.CountryId = !string.IsNullOrEmpty(ReservationModel?.CountryCode.Value)
                    ? ReservationModel.CountryCode.Value == "+020"
                        ? 1
                        : 2
                    : LocationHelpers.GetCountryId();
                
                ReservationModel.PatientPhone = ReservationModel.MobileNumberWithoutCode.Value ?? patient.patientMobile ?? "";
                // Assigning SelectedCode runs selectedCodeChanged when the code differs, which
                // sets the flag and refreshes the mobile-with-code rule for the loaded number.
                SelectedCode = ReservationModel.CountryCode.Value;
            }
            // Runs even when no profile was returned, so Next reflects the current fields.
            ValidateReservationModel();
        }

        /// <summary>
        /// Builds and fills the fields only on the first visit, while FirstName is still null;
        /// later visits keep what was entered. AddValidationRules replaces the three plain objects
        /// created just before it.
        /// </summary>
        private async Task CheckPatientInfo()
        {
            if (ReservationModel.FirstName == null)
            {
                ReservationModel.FirstName = new ValidatableObject<string>();
                ReservationModel.SecondName = new ValidatableObject<string>();
                ReservationModel.MobileNumberWithoutCode = new ValidatableObject<string>();
                AddValidationRules();
                try
                {
                    await GetPatientInfoData();
                }
                catch (Exception ex)
                {
                    IsBusy = false;
                    LogUnhandledException(ex);
                }
            }
        }
        /// <summary>
        /// When this page is reached by going back, it navigates back once more; the remaining
        /// steps below still run.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters != null && parameters.GetNavigationMode() == NavigationMode.Back)
            {
                await GoBackAsync();
            }
            if (parameters != null)
            {
                // The hospital choice is reset for each offer: HandleBusinessUnit picks a lone
                // hospital, and every IsSelected flag is cleared so the sheet starts with nothing
                // ticked.
                if (parameters.ContainsKey("Offer"))
                {
                    Offer = parameters.GetValue<OfferUIModel>("Offer");

                    HandleBusinessUnit(Offer.Hospitals);

                    foreach (var x in Offer.Hospitals)
                    {
                        x.IsSelected = false;
                    }

                    ReservationModel.OfferId = Offer.Id;
                }
                if (parameters.ContainsKey("BusinessUnitID"))
                {
                    _businessUnitID = parameters.GetValue<int>("BusinessUnitID");
                }
            }
            // Must run before the radio list is built, because the checked state reads
            // ForSomeoneElse, which the profile load sets.
            await CheckPatientInfo();
            
            // Reassigned on every visit so that changes to the reservation model re-evaluate Next.
            ReservationModel.callBack = ValidateReservationModel;

            // Rebuilt on every visit: "for me" is checked unless the reservation is for someone
            // else.
            RadioBtnList = new ObservableCollection<RadioButtonModel>()
            {
                new RadioButtonModel {LabelTitle=Resource.ForMe,ParmValue=((int) AppointmetForEnum.ForMe).ToString() ,IsChecked =!ReservationModel.ForSomeoneElse},
                new RadioButtonModel { LabelTitle=Resource.ForOther,ParmValue=((int) AppointmetForEnum.ForOther).ToString(),IsChecked = ReservationModel.ForSomeoneElse},
            };
        }
        /// <summary>
        /// With exactly one hospital, it is chosen without the sheet and the chooser is disabled.
        /// With none or several, the user must pick one, and Next stays disabled until they do.
        /// </summary>
        private void HandleBusinessUnit(ObservableCollection<HospitalUI> hospitals)
        {
            if(hospitals != null && hospitals.Count >0)
            {
                if(hospitals.Count == 1)
                {
                    var selectedBusinessUnit = hospitals.FirstOrDefault();
                    SelectedBussinessUnitName = selectedBusinessUnit.Name;
                    IsChooseHospitalsValid = false;
                    ReservationModel.BusinessUnitID = selectedBusinessUnit.Id;
                }
            }
        }
    }
}
