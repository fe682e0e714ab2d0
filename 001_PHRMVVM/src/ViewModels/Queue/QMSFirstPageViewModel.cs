/*
 * Drives a screen where the user picks a hospital from a bottom sheet, confirms a mobile number
 * with its country code, and then goes on to get a queue number. On navigation it takes the
 * hospital list from the parameters or loads it from the queue service, builds fresh validated
 * inputs for the country code and mobile number, and then prefills both from the user's profile.
 * Whenever the code, the mobile number or the hospital changes, Validate recomputes
 * EnableNextButton. Next either fetches the user's queue appointments and opens GetNumberPage, or
 * opens a web view for the hospital's URL.
 */
using AutoMapper;
using Bogus;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Queue;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.DataTemplates;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models.Profile;
using PHR_MVVM.Models.Queue;
using PHR_MVVM.Validations;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;

namespace PHR_MVVM.ViewModels.Queue
{
    public class QMSFirstPageViewModel : BaseViewModel
    {
        #region Variables/Fields
        /// <summary>
        /// Assigned only when OpenHospitalListCommand runs, so SubmitHospitalOfQms can close the
        /// sheet only after that command has opened it.
        /// </summary>
        public SheetContainer MonitorQueueSheet;
        private readonly QueueContext _queueContext;
        private readonly ProfileContext _profileContext;
        private string selectedBussinessUnitName;
        private string selectedCode;
        private bool _enableNextButton;
        private bool _enableMobileNumberWithoutCode;
        private ObservableCollection<NumbersQueueAppointmentUI> numbersQueueAppointments;
        private ValidatableObject<string> _countryCode = new ValidatableObject<string>();
        private ValidatableObject<string> _mobileNumberWithoutCode = new ValidatableObject<string>();
        private ObservableCollection<QMSHospitalUI> _QMSBusinessUnitsList = new ObservableCollection<QMSHospitalUI>();
        /// <summary>
        /// A Location of "egypt" gives the Egypt flag, and any other value gives SaudiArabia, until
        /// a country code is chosen.
        /// </summary>
        private string flagOfCountry = ApplicationProperties.Location == "egypt" ? "Egypt" : "SaudiArabia";
        private QMSHospitalUI _SelectedEntity;
        private string placeholder;
        #endregion

        #region Constructors
        public QMSFirstPageViewModel(IMapper mapper, INavigationService navigationService,
            QueueContext queueContext,ProfileContext profileContext) : base(mapper, navigationService)
        {
            PageTitle = Resource.GetNumber;
            _queueContext = queueContext;
            _profileContext = profileContext;
            // These exact strings are the only values SetFlagOfCountry and the placeholder logic
            // recognise.
            CountryCodes = new List<string>() { "+020", "+966" };
            // Each command stays disabled while IsNotNavigating is false, and exceptions it throws
            // are passed to LogUnhandledException.
            SubmitHospitalOfQms = new BaseCommandHandler(SubmitHospitalOfQmsCommandExecute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            NextCommand = new BaseCommandHandler(NextCommandExcuteAsync, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            ShowCodesPopupCommand = new BaseCommandHandler(ShowCodesPopupCommandExceute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            OpenHospitalListCommand = new BaseCommandHandler<object>(OpenHospitalListExceute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

        }
        #endregion

        #region Properties
        public string SelectedBussinessUnitName
        {
            get => selectedBussinessUnitName;
            set => SetProperty(ref selectedBussinessUnitName, value);
        }

        public string SelectedCode
        {
            get => selectedCode;
            // Runs selectedCodeChanged after the value changes, so that picking a code also
            // updates CountryCode, the flag, the mobile rule and the placeholder.
            set => SetProperty(ref selectedCode, value, selectedCodeChanged);
        }

        public ValidatableObject<string> CountryCode
        {
            get => _countryCode;
            // Validate runs only when the whole object is replaced, as AddVaildation does;
            // assigning CountryCode.Value directly does not pass through this setter.
            set => SetProperty(ref _countryCode, value, Validate);
        }

        public ValidatableObject<string> MobileNumberWithoutCode
        {
            get => _mobileNumberWithoutCode;
            set => SetProperty(ref _mobileNumberWithoutCode, value, Validate);
        }

        public List<string> CountryCodes { get; set; }

        public bool EnableNextButton { get => _enableNextButton; set => SetProperty(ref _enableNextButton, value); }

        public bool EnableMobileNumberWithoutCode { get => _enableMobileNumberWithoutCode; set => SetProperty(ref _enableMobileNumberWithoutCode, value); }

        public ObservableCollection<QMSHospitalUI> QMSBusinessUnitsList { get => _QMSBusinessUnitsList; set => SetProperty(ref _QMSBusinessUnitsList, value); }

        public ObservableCollection<NumbersQueueAppointmentUI> NumbersQueueAppointments { get => numbersQueueAppointments; set => SetProperty(ref numbersQueueAppointments, value); }
        public QMSHospitalUI SelectedEntity
        {
            get => _SelectedEntity;
            // Choosing a hospital re-runs Validate, because a selected hospital is one of the two
            // conditions for enabling Next.
            set => SetProperty(ref _SelectedEntity, value, Validate);
        }
        public PHR_MVVM.Models.Profile.ProfileDataUIModels Patient { get; set; }
        public string Placeholder { get => placeholder; set => SetProperty(ref placeholder, value); }
        public string FlagOfCountry { get => flagOfCountry; set => SetProperty(ref flagOfCountry, value); }
        #endregion

        #region Delegate Commands
        public DelegateCommand<object> OpenHospitalListCommand { get; set; }
        public DelegateCommand SubmitHospitalOfQms { get; set; }
        public DelegateCommand ShowCodesPopupCommand { get; set; }
        public DelegateCommand NextCommand { get; set; }
        #endregion

        #region Private Helpers 
        /// <summary>
        /// A code other than "+020" or "+966" leaves the current flag unchanged.
        /// </summary>
        private void SetFlagOfCountry()
        {
            switch (CountryCode.Value)
            {
                case "+020":
                    FlagOfCountry = "Egypt";
                    break;
                case "+966":
                    FlagOfCountry = "SaudiArabia";
                    break;
            }
        }
        private void SubmitHospitalOfQmsCommandExecute()
        {
            // Only the first hospital marked IsSelected is used; if none is marked, the sheet
            // stays open and nothing changes.
            var selectedHospital = QMSBusinessUnitsList.Where(x => x.IsSelected).FirstOrDefault();
            if (selectedHospital == null)
                return;
            SelectedBussinessUnitName = selectedHospital.Name;
            SelectedEntity = selectedHospital;
            MonitorQueueSheet.CloseSheet();
        }
        private async void OpenHospitalListExceute(object obj)
        {
            try
            {
                // The command parameter must be the sheet itself; any other object fails the cast,
                // and the exception is caught and logged.
                MonitorQueueSheet = (SheetContainer)obj;
                await MonitorQueueSheet.OpenSheet();
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }

        }
        /// <summary>
        /// The IsMobileWithCodeRule added in AddVaildation keeps its own copies of the mobile
        /// number and the country code, so both are pushed into it before revalidating; for
        /// example, picking "+966" sets the SaudiArabia flag and the Saudi placeholder.
        /// </summary>
        private void selectedCodeChanged()
        {
            CountryCode.Value = SelectedCode;
            SetFlagOfCountry();
            ((IsMobileWithCodeRule)MobileNumberWithoutCode.Validations
                        .Where(c => c.GetType() == typeof(IsMobileWithCodeRule))
                        .FirstOrDefault())
                        ._mobile = MobileNumberWithoutCode.Value;
            ((IsMobileWithCodeRule)MobileNumberWithoutCode.Validations
                        .Where(c => c.GetType() == typeof(IsMobileWithCodeRule))
                        .FirstOrDefault())
                        ._countryCode = CountryCode.Value;
            MobileNumberWithoutCode.Validate();
            Validate();
            // Any code other than "+020", including an empty one, gets the Saudi placeholder.
            Placeholder = CountryCode.Value == "+020" ? Resource.MobilePlaceholder : Resource.SuadiNumberPlaceholder;
        }
        private async void ShowCodesPopupCommandExceute()
        {

            // The IsBusy guard stops repeated taps from opening the picker twice; IsBusy is
            // cleared once PushAsync returns, not when the popup closes.
            if (IsBusy)
                return;

            IsBusy = true;

            var Popup = new RelatedAccountsPopup
            {
                IsCountryPicker = true,
                HeightPopUP = 200,
                Title = Resource.CCode,
                CountryList = CountryCodes,
                ItemSelectedCommand = new DelegateCommand<object>(async (x) =>
                {
                    // Setting SelectedCode starts the selectedCodeChanged chain before the popup
                    // is dismissed.
                    SelectedCode = x.ToString();
                    await PopupNavigation.Instance.PopAsync();
                })
            };

            await PopupNavigation.Instance.PushAsync(Popup);
            IsBusy = false;
        }
        /// <summary>
        /// Next is enabled only when every rule on the mobile number passes and a hospital is
        /// selected; any other combination disables it.
        /// </summary>
        public void Validate()
        {
            if (MobileNumberWithoutCode.IsValid && SelectedEntity != null)
            {
                EnableNextButton = true;
                return;
            }
            EnableNextButton = false;
            return;
        }
        /// <summary>
        /// Builds a Bogus generator for sample appointments. random.Next(1, 12) yields 1 to 11, so
        /// a duration of 3 h 7 min is formatted as "3:7". The same two-element array is reused for
        /// all four *Str properties, so in every generated item those four hold identical values.
        /// CurrentNumber may come out null because of OrNull.
        /// </summary>
        private Faker<NumbersQueueAppointment> getAppointements()
        {
            System.Random random = new System.Random();
            TimeSpan duration = new TimeSpan(random.Next(1, 12), random.Next(1, 12), 0);
            Faker _faker = new Faker("en");
            string[] randomStrings = Enumerable.Range(1, 2).Select(_ => duration.ToString(@"h\:m")).ToArray();
            var alertFaker = new Faker<NumbersQueueAppointment>()
            .RuleFor(c => c.AppointmentId_ADS, f => f.Random.Number(1, 100))
            .RuleFor(c => c.DoctorNameAr, f => f.Person.FirstName)
            .RuleFor(c => c.DoctorNameEn, f => f.Person.FirstName)
            .RuleFor(c => c.DoctorSpecialityAr, f => f.Person.Company.Bs)
            .RuleFor(c => c.DoctorSpecialityEn, f => f.Person.Company.Bs)
            .RuleFor(c => c.HospitalLogo, f => f.Person.Avatar)
            .RuleFor(c => c.HospitalNameAr, f => f.Company.CompanyName(1))
            .RuleFor(c => c.HospitalNameEn, f => f.Company.CompanyName(1))
            .RuleFor(c => c.IsRunning, f => f.Random.Bool())
            .RuleFor(c => c.PatientName, f => f.Person.FirstName)
            .RuleFor(c => c.PatternEndTime, f => f.Date.Timespan().ToString())
            .RuleFor(c => c.PatternStartTime, f => f.Date.Timespan().ToString())
            .RuleFor(c => c.QueueModel, f => f.Random.Int(1, 2))
            .RuleFor(c => c.SlotEndTime, f => f.Date.Timespan().ToString())
            .RuleFor(c => c.SlotStartTime, f => f.Date.Timespan().ToString())
            .RuleFor(c => c.VisitTypeNameAr, f => f.Random.Word())
            .RuleFor(c => c.VisitTypeNameEn, f => f.Random.Word())
            .RuleFor(c => c.PatternEndTimeStr, f => randomStrings)
            .RuleFor(c => c.PatternStartTimeStr, f => randomStrings)
            .RuleFor(c => c.SlotStartTimeStr, f => randomStrings)
            .RuleFor(c => c.SlotEndTimeStr, f => randomStrings)
            .RuleFor(c => c.WaitingPatient, f => f.Random.Int(0, 50))
            .RuleFor(c => c.ArrivedPatient, f => f.Random.Int(0, 50))
            .RuleFor(c => c.OnlineQueuedPatient, f => f.Random.Int(0, 50))
            .RuleFor(c => c.CurrentNumber, f => f.Random.Int(0, 50).OrNull(f));
            return alertFaker;
        }
        /// <summary>
        /// Replaces both input objects, so any rules or values they held before are discarded. Run
        /// it before prefilling the fields, so that the prefilled values land on the objects that
        /// carry the rules.
        /// </summary>
        private void AddVaildation()
        {
            CountryCode = new ValidatableObject<string>();

            // The callback strips spaces, so "050 123 4567" becomes "0501234567". It then syncs
            // IsMobileWithCodeRule with the current mobile number and country code, validates, and
            // refreshes EnableNextButton.
            MobileNumberWithoutCode = new ValidatableObject<string>(() =>
            {
                if (MobileNumberWithoutCode != null)
                {
                    // The rules are added only after this object is constructed, so this guard
                    // skips the rule sync while the list is still empty.
                    if (MobileNumberWithoutCode.Validations.Count > 0)
                    {
                        var str = MobileNumberWithoutCode.Value;
                        if (str.Contains(" "))
                        {
                            MobileNumberWithoutCode.Value = str.Replace(" ", string.Empty);
                        }
                        ((IsMobileWithCodeRule)MobileNumberWithoutCode.Validations
                                        .Where(c => c.GetType() == typeof(IsMobileWithCodeRule))
                                        .FirstOrDefault())
                                        ._mobile = MobileNumberWithoutCode.Value;
                        ((IsMobileWithCodeRule)MobileNumberWithoutCode.Validations
                                        .Where(c => c.GetType() == typeof(IsMobileWithCodeRule))
                                        .FirstOrDefault())
                                        ._countryCode = CountryCode.Value;
                    }

                    MobileNumberWithoutCode.Validate();
                    Validate();
                }
            })
            { Value = string.Empty };
            // The rules are added in this order: a required rule with the Required message, a
            // mobile-format rule, an emoji check, and a rule that checks the mobile number against
            // the country code.
            var a = new IsEmptyValidationRule();
            a.UpdateMessage(Resource.Required);
            MobileNumberWithoutCode.Validations.Add(a);
            MobileNumberWithoutCode.Validations.Add(new IsMobileRule());
            MobileNumberWithoutCode.Validations.Add(new ContainsEmojis());
            // Gets the values current at creation; the callback and selectedCodeChanged overwrite
            // them later.
            MobileNumberWithoutCode.Validations.Add(new IsMobileWithCodeRule()
            {
                _countryCode = CountryCode.Value,
                _mobile = MobileNumberWithoutCode.Value
            });
        }
        /// <summary>
        /// Skipped when offline or for a guest, which leaves the list as it was, initially an empty
        /// collection.
        /// </summary>
        private async Task GetQMSBusinessUnit()
        {
            if (!CheckNetworkConnection())
                return;

            if (ApplicationProperties.IsGuest)
                return;

            try
            {
                IsBusy = true;
                // The list is requested for the country that LocationHelpers resolves, not for the
                // country code the user picked.
                var result = await _queueContext.GetQMSBusinessUnits(LocationHelpers.GetCountryId());
                IsBusy = false;
                if (result != null)
                {
                    // A null mapping keeps the previous list instead of clearing it.
                    var mappedResult = Mapper.Map<ObservableCollection<QMSHospitalUI>>(result);
                    if (mappedResult == null)
                        return;
                    QMSBusinessUnitsList = mappedResult;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Requires SelectedEntity to be set. When offline, for a guest, or when the service
        /// returns null, NumbersQueueAppointments keeps its previous value, which may still be
        /// null.
        /// </summary>
        private async Task GetNumbersQueuingAppointements()
        {
            if (!CheckNetworkConnection())
                return;

            if (ApplicationProperties.IsGuest)
                return;

            try
            {
                IsBusy = true;
                var result = await _queueContext.GetNumbersQueuingAppointements(ApplicationProperties.ActiveUserID, SelectedEntity.Id,
               MobileNumberWithoutCode.Value);


                if (result != null)
                {
                    NumbersQueueAppointments = Mapper.Map<List<NumbersQueueAppointmentUI>>(result)
                          .ToObservableCollection();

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
        /// Navigation still happens when the fetch returned nothing, so GetNumberPage may get a
        /// null or earlier list.
        /// </summary>
        private async Task NavigatToGetNumberCommandExt()
        {
            try
            {
                if (!CheckNetworkConnection())
                    return;

                await GetNumbersQueuingAppointements();
                var navigationPrams = new NavigationParameters();
                navigationPrams.Add("QueuingList", NumbersQueueAppointments);
                navigationPrams.Add("HospitalId", SelectedEntity.Id);
                // The whole ValidatableObject is passed under MobileNumber, not just its string
                // value.
                navigationPrams.Add("MobileNumber", MobileNumberWithoutCode);
                navigationPrams.Add("Patient", Patient);
                await NavigateToAsync("GetNumberPage", navigationPrams, true, true);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Prefills the code and the mobile number from the profile and keeps the mapped profile in
        /// Patient for GetNumberPage.
        /// </summary>
        private async Task GetPatientInfoData()
        {
            if (!CheckNetworkConnection())
                return;

            try
            {
                IsBusy = true;
                var Result = await _profileContext.GetProfileData(ApplicationProperties.ActiveUserID);
               
               ProfileDataUIModels profileDataUIModels = Mapper.Map<ProfileDataUIModels>(Result);
                if (profileDataUIModels != null)
                {
                    // A null countryCodeID falls back to LocationHelpers.GetCountryCode(); 1 maps
                    // to "+020" and any other id to "+966", so an id of 2 gives "+966". Because
                    // this bypasses SelectedCode, the flag is not updated here.
                    CountryCode.Value =profileDataUIModels.PersonalDataModel?.countryCodeID == null ? LocationHelpers.GetCountryCode()
                        : profileDataUIModels.PersonalDataModel?.countryCodeID == 1 ? "+020" : "+966";
                    // A null or empty profile number leaves the field as an empty string, so the
                    // required rule keeps Next disabled.
                    MobileNumberWithoutCode.Value = !string.IsNullOrEmpty( profileDataUIModels.PersonalDataModel.MobileNumber)?
                        profileDataUIModels.PersonalDataModel.MobileNumber : string.Empty;
                    Patient = profileDataUIModels;
                    // The placeholder is set here directly because selectedCodeChanged, which
                    // normally sets it, does not run for a prefilled code.
                    Placeholder = CountryCode.Value == "+020" ? Resource.MobilePlaceholder : Resource.SuadiNumberPlaceholder;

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
        /// Requires SelectedEntity to be set. Hospitals flagged IsNewQMS use the in-app flow; the
        /// others open the hospital's own page in a web view titled GetNumber.
        /// </summary>
        private async Task NextCommandExcuteAsync()
        {
            if (SelectedEntity.IsNewQMS)
            {
                await NavigatToGetNumberCommandExt();
            }
            else
            {
                var url = GetQMSUrl();
                OpenWebView(Resource.GetNumber, url);
            }
        }

        private string GetQMSUrl()
        {
            // "ar" picks the Arabic URL; any other language gets the English one.
            return ApplicationProperties.Language == "ar" ? SelectedEntity.NumberUrlAr : SelectedEntity.NumberUrlEn;
        }
        #endregion

        /// <summary>
        /// Loads in a fixed order: the hospital list first (taken from BusinessUnitsList when
        /// provided, which skips the network call), then AddVaildation, then the profile prefill.
        /// Because the method is async void, any failure is caught here and logged, and IsBusy is
        /// reset.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);

                if (parameters != null && parameters.ContainsKey("BusinessUnitsList"))
                {
                    QMSBusinessUnitsList = parameters.GetValue<ObservableCollection<QMSHospitalUI>>("BusinessUnitsList");
                }
                else
                {
                    await GetQMSBusinessUnit();
                }
                AddVaildation();
                await GetPatientInfoData();

            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
    }
}
