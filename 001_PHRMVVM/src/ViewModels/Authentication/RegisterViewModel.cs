/*
 * Drives the sign-up screen. A user registers there with a mobile number or an email plus a
 * password, or through Facebook, Google or Apple sign-in. The Mobile/Email toggle, the validation
 * callbacks and the country-code picker all feed one flag, EnableNextButton, which gates the Next
 * command. Next builds an EllaVexDTOModel, sends it through RegisterationContext and moves to
 * verification or shows an error. Social sign-ins first ask whether the provider id is already
 * known, then register through a shared path that either opens the related-account page or saves
 * user configuration, registers the push token and navigates onward. OnNavigatedTo must run before
 * validation works, because it attaches the validation rules and restores form values after a trip
 * to the terms or privacy web page.
 */
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Enums;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.DataTemplates;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Reservation;
using PHR_MVVM.Validations;
using Plugin.DeviceInfo;
using Plugin.FacebookClient;
using Plugin.FirebasePushNotification;
using Plugin.GoogleClient;
using Plugin.GoogleClient.Shared;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.Authentication
{
    /// <summary>
    /// Its state is the form fields, the parameters received on navigation and
    /// IsAddingRelatedAccount, which changes both the DTO flags and where a successful social
    /// sign-up lands.
    /// </summary>
    public class RegisterViewModel : BaseViewModel
    {
        /// <summary>
        /// Both clients come from the plugin singletons when the view model is built; each social
        /// flow subscribes a one-shot handler to their events.
        /// </summary>
        IFacebookClient _facebookService = CrossFacebookClient.Current;
        IGoogleClientManager _googleService = CrossGoogleClient.Current;
        /// <summary>
        /// Assigned only by the constructor, and only when the runtime platform is iOS; on other
        /// platforms it stays null.
        /// </summary>
        private IAppleSignInService appleSignInService;
        /// <summary>
        /// Set to the same incoming parameters as NavigationParameters; passed on only when
        /// NavigateToNeededPage goes to a ReturnPage other than ProfileView.
        /// </summary>
        private INavigationParameters PageParameters;
        private readonly LoginContext LoginContext;
        private readonly TermsPrivacyContext TermsPrivacyContext;
        private readonly RegisterationContext RegisterationContext;
        /// <summary>
        /// Holds the parameters this page received. Next reuses this instance for VerificationCode,
        /// so its existing entries travel along with the keys added there. It is also forwarded to
        /// Login.
        /// </summary>
        private INavigationParameters NavigationParameters;
        /// <summary>
        /// Mirrors FormType as a bool: true for Mobile and false for Email. The email and mobile
        /// checks only recompute EnableNextButton when their mode is active.
        /// </summary>
        bool isMobileNumberCheckedToogle = true;
        string selectedCode;
        /// <summary>
        /// Either "Mobile" or "Email". It chooses which field goes into the DTO, which field shows
        /// the already-used error, and which branch the password check takes.
        /// </summary>
        string formType = "Mobile";
        /// <summary>
        /// Starts as the device location's code and is replaced by the picker through
        /// selectedCodeChanged. It is fed into IsMobileWithCodeRule and sent as MobileCountryCode.
        /// </summary>
        string countryCode = LocationHelpers.GetCountryCode();
        /// <summary>
        /// An "egypt" location gives "Egypt"; any other location gives "SaudiArabia".
        /// SetFlagOfCountry updates it when the code changes.
        /// </summary>
        string flagOfCountry = ApplicationProperties.Location == "egypt" ? "Egypt" : "SaudiArabia";
        /// <summary>
        /// Picked by the same location test as the flag: 12 for "egypt", 14 otherwise.
        /// </summary>
        int mobileMaxLength = ApplicationProperties.Location == "egypt" ? 12 : 14;
        /// <summary>
        /// The only options offered in the picker popup, in this order.
        /// </summary>
        List<string> countryCodes = new List<string>() { "+966", "+020" };
        ValidatableObject<string> email;
        ValidatableObject<string> password;
        /// <summary>
        /// A placeholder instance; the constructor replaces it, and OnNavigatedTo replaces it again
        /// with the rule-bearing version.
        /// </summary>
        private ValidatableObject<string> mobileNumber = new ValidatableObject<string>(null);
        /// <summary>
        /// Received in OnNavigatedTo and only passed through to WebViewPage, so reservation context
        /// survives the detour.
        /// </summary>
        private ReservationParameterModel reservationParameterModel;
        public DelegateCommand ShowCodesPopupCommand { get; set; }
        public DelegateCommand NavigateLogin { get; }
        public DelegateCommand<object> ChangeRegisterTypeCommand { get; set; }
        public DelegateCommand<object> NextButtonCommand { get; }
        public DelegateCommand<object> TermsAndPrivacyCommand { get; set; }
        public ICommand CompleteWithFacebookCommand { get; set; }
        public ICommand CompleteWithGoogleCommand { get; set; }
        public ICommand CompleteWithAppleCommand { get; set; }
        /// <summary>
        /// Changed only by ChangeRegisterTypeCommandExecute, which keeps
        /// isMobileNumberCheckedToogle in step.
        /// </summary>
        public string FormType { get { return formType; } set { SetProperty(ref formType, value); } }
        public string SelectedCode
        {
            get
            {
                return selectedCode;
            }
            set
            {
                // Prism's SetProperty invokes selectedCodeChanged only when the new value differs,
                // so picking the current code again does nothing.
                SetProperty(ref selectedCode, value, selectedCodeChanged);
            }
        }
        public string CountryCode { get { return countryCode; } set { SetProperty(ref countryCode, value); } }
        public string FlagOfCountry { get { return flagOfCountry; } set { SetProperty(ref flagOfCountry, value); } }
        public int MobileMaxLength { get { return mobileMaxLength; } set { SetProperty(ref mobileMaxLength, value); } }

        public List<string> CountryCodes { get { return countryCodes; } set { SetProperty(ref countryCodes, value); } }
        private bool enableNextButton;
        public bool EnableNextButton { get { return enableNextButton; } set { SetProperty(ref enableNextButton, value); } }

        public ValidatableObject<string> Email { get { return email; } set { SetProperty(ref email, value); } }
        public ValidatableObject<string> Password { get { return password; } set { SetProperty(ref password, value); } }
        public ValidatableObject<string> MobileNumber { get { return mobileNumber; } set { SetProperty(ref mobileNumber, value); } }
        /// <summary>
        /// Read from the incoming parameters. It decides where NavigateToNeededPage goes after a
        /// social sign-up and is forwarded to WebViewPage.
        /// </summary>
        public string ReturnPage { get; private set; }
        public ReservationUIModel reservationUIModel { get; private set; }
        private bool _IsAddingRelatedAccount;
        /// <summary>
        /// When true, sign-ups are flagged as inserted by a related account and left inactive.
        /// Social success then leads to RelatedAccountInfo instead of the home or return page.
        /// </summary>
        public bool IsAddingRelatedAccount { get { return _IsAddingRelatedAccount; } set { SetProperty(ref _IsAddingRelatedAccount, value); } }
        private string placeholder;
        public string Placeholder { get { return placeholder; } set { SetProperty(ref placeholder, value); } }
        /// <summary>
        /// Wires the commands and creates the three validatable fields with their check callbacks.
        /// No validation rules are attached yet; OnNavigatedTo adds those.
        /// </summary>
        public RegisterViewModel(RegisterationContext registerationContext, LoginContext loginContext, TermsPrivacyContext termsPrivacyContext, IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            TermsPrivacyContext = termsPrivacyContext;
            RegisterationContext = registerationContext;
            LoginContext = loginContext;
            // Navigation-style commands observe IsNotNavigating, so they disable while
            // NextButtonCommandExecute holds it false.
            ShowCodesPopupCommand = new BaseCommandHandler(ShowCodesPopupCommandExceute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ChangeRegisterTypeCommand = new BaseCommandHandler<object>(ChangeRegisterTypeCommandExecute, null, null);
            NavigateLogin = new BaseCommandHandler(NavigateLoginExt, null, null).ObservesCanExecute(() => IsNotNavigating);
            // Observes EnableNextButton, so the validation methods that set that flag decide
            // whether Next can run.
            NextButtonCommand = new BaseCommandHandler<object>(NextButtonCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => EnableNextButton);
            TermsAndPrivacyCommand = new BaseCommandHandler<object>(TermsAndPrivacyCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            // The social commands are plain DelegateCommands with no can-execute gate; each target
            // method catches and logs its own exceptions.
            CompleteWithFacebookCommand = new DelegateCommand(async () => await CompleteWithFacebook());

            CompleteWithGoogleCommand = new DelegateCommand(async () => await CompleteWithGoogle());

            CompleteWithAppleCommand = new DelegateCommand(async () => await CompleteWithApple());

            // Each field gets the check method that recomputes EnableNextButton. MobileNumber and
            // Password are rebuilt in OnNavigatedTo, while Email keeps this instance.
            MobileNumber = new ValidatableObject<string>(CheckMobileNumberValidations);
            Email = new ValidatableObject<string>(CheckEmailNumberValidations);
            Password = new ValidatableObject<string>(CheckPasswordNumberValidations);

            // The Apple service is resolved as a global instance from DependencyService only on
            // iOS.
            if (Device.RuntimePlatform == "iOS")
            {
                appleSignInService = DependencyService.Get<IAppleSignInService>(DependencyFetchTarget.GlobalInstance);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Runs after a new country code is picked. It syncs CountryCode and the flag, pushes the
        /// code and the current number into the code-aware rule, and updates the placeholder. For
        /// example, picking "+966" gives flag SaudiArabia and the Saudi placeholder.
        /// </summary>
        private void selectedCodeChanged()
        {
            CountryCode = SelectedCode;
            SetFlagOfCountry();
            // The lookup uses an exact type match, and it relies on OnNavigatedTo having added an
            // IsMobileWithCodeRule to the list.
            var mobileNumberRule = MobileNumber.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule)).FirstOrDefault() as IsMobileWithCodeRule;
            mobileNumberRule._mobile = MobileNumber.Value;
            mobileNumberRule._countryCode = CountryCode;
            // Revalidation is skipped for an empty number, so switching codes before typing shows
            // no error.
            if (!string.IsNullOrEmpty(MobileNumber.Value))
                CheckMobileNumberValidations();
            // Only "+020" gets the generic mobile placeholder; every other code, including "+966",
            // gets the Saudi one.
            Placeholder = CountryCode == "+020" ? Resource.MobilePlaceholder : Resource.SuadiNumberPlaceholder;
        }

        /// <summary>
        /// Maps the two known codes to flag names; any other code leaves the current flag
        /// unchanged.
        /// </summary>
        private void SetFlagOfCountry()
        {
            switch (CountryCode)
            {
                case "+020":
                    FlagOfCountry = "Egypt";
                    break;
                case "+966":
                    FlagOfCountry = "SaudiArabia";
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// The IsBusy check stops a second tap from opening a second picker while the first push is
        /// in progress.
        /// </summary>
        private async void ShowCodesPopupCommandExceute()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            // Reuses the related-accounts popup in country-picker mode, listing CountryCodes.
            RelatedAccountsPopup popUp = new RelatedAccountsPopup()
            {
                IsCountryPicker = true,
                HeightPopUP = 200,
                Title = Resource.CCode,
                CountryList = CountryCodes,
                ItemSelectedCommand = new DelegateCommand<object>(async x =>
                {
                    // Setting SelectedCode goes through its setter, so selectedCodeChanged runs
                    // before the popup closes.
                    SelectedCode = x.ToString();
                    await PopupNavigation.Instance.PopAsync();
                })
            };

            await PopupNavigation.Instance.PushAsync(popUp);

            // Cleared once the popup has been pushed, not when a code is chosen.
            IsBusy = false;
        }

        /// <summary>
        /// Password callback. In Mobile mode, Next is enabled only when the number is non-empty and
        /// already valid and the password validates. In Email mode, the password must validate and
        /// the email must already be valid.
        /// </summary>
        private void CheckPasswordNumberValidations()
        {
            if (FormType == "Mobile")
            {
                // With && short-circuiting, Password.Validate() is skipped when the number is null
                // or empty.
                if (MobileNumber != null && !String.IsNullOrEmpty(MobileNumber.Value) && Password.Validate() && MobileNumber.IsValid)
                {
                    EnableNextButton = true;
                }
                else
                {
                    // Validates the password again on the failure path, so password errors still
                    // refresh even when the condition stopped before reaching Validate().
                    Password.Validate();
                    EnableNextButton = false;
                }
            }
            else
            {
                // Email.IsValid is read, not recomputed, so the email's last validation result is
                // used here.
                if (Password.Validate() && Email.IsValid)
                {
                    EnableNextButton = true;
                }
                else
                {
                    EnableNextButton = false;
                }
            }
        }

        /// <summary>
        /// Email callback. It does nothing in Mobile mode; in Email mode it enables Next when the
        /// email validates and the password's last result was valid.
        /// </summary>
        private void CheckEmailNumberValidations()
        {
            if (!isMobileNumberCheckedToogle)
            {
                if (Email.Validate() && Password.IsValid)
                {
                    EnableNextButton = true;
                }
                else
                {
                    EnableNextButton = false;
                }
            }
        }

        /// <summary>
        /// Mobile callback, public so other code can trigger it. It does nothing in Email mode.
        /// </summary>
        public void CheckMobileNumberValidations()
        {
            if (isMobileNumberCheckedToogle)
            {
                // Each part runs only if the previous one passed. For example, with the number
                // "0501234567" and an empty password, the number validates, the password check
                // stops at IsNullOrEmpty, and EnableNextButton becomes false.
                if (MobileNumber != null && !String.IsNullOrEmpty(MobileNumber.Value) && MobileNumber.Validate() && !String.IsNullOrEmpty(Password.Value) && Password.Validate())
                {
                    EnableNextButton = true;
                }
                else
                {
                    EnableNextButton = false;
                }

            }
        }

        /// <summary>
        /// Sets the two account flags on the outgoing DTO from IsAddingRelatedAccount. Related
        /// sign-ups are inactive and marked as inserted by a related account; ordinary ones are
        /// active. The two cases cover every bool value.
        /// </summary>
        private void HandleRelatedSignUpParameters(EllaVexDTOModel cutomUserModel)
        {
            switch (IsAddingRelatedAccount)
            {
                case true:
                    cutomUserModel.IsActive = false;
                    cutomUserModel.IsInsertedByRelated = true;
                    break;
                case false:
                    cutomUserModel.IsActive = true;
                    cutomUserModel.IsInsertedByRelated = false;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Handles the Next tap. It exits early without a network connection or while busy, builds
        /// the DTO from the active form type, registers, and then branches on the keys of the
        /// returned dictionary.
        /// </summary>
        private async Task NextButtonCommandExecute(object arg)
        {
            if (!CheckNetworkConnection())
                return;
            if (IsBusy)
                return;
            // The keyboard is hidden before the busy state and the server call.
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            IsBusy = true;
            // Held false for the whole call, which disables the commands that observe
            // IsNotNavigating; it is set back to true at the end.
            IsNotNavigating = false;
            var cutomUserModel = new EllaVexDTOModel();
            // The related-account flags are applied first, so they are on the DTO whichever form
            // type is used.
            HandleRelatedSignUpParameters(cutomUserModel);
            if (FormType == "Mobile")
            {
                cutomUserModel.MobileNumber = MobileNumber.Value;
                // Only one leading zero is removed. For example, "01012345678" becomes
                // "1012345678", and "00123" becomes "0123".
                if (cutomUserModel.MobileNumber.StartsWith("0"))
                {
                    cutomUserModel.MobileNumber = cutomUserModel.MobileNumber.Remove(0, 1);
                }
                // The country id comes from the device location, while MobileCountryCode is the
                // code chosen in the picker; the two can differ.
                cutomUserModel.CountryCodeID = LocationHelpers.GetCountryId();
                cutomUserModel.MobileCountryCode = CountryCode;
            }
            else
            {
                cutomUserModel.Email = Email.Value;
                // Email sign-ups send no country id.
                cutomUserModel.CountryCodeID = null;
            }
            cutomUserModel.Password = Password.Value;
            // The DTO id is generated on the client as a new GUID string.
            cutomUserModel.ID = Guid.NewGuid().ToString();
            // On Android the SMS retriever is started before the request, and again on success.
            if (Device.RuntimePlatform == "Android")
                DependencyService.Get<IHashService>().StartSmsRetriverReciever();
            // Expects a dictionary whose keys signal the outcome: "UserExistError", "success" with
            // optional "IsVerified", or "error". If none of these keys is present, the method just
            // restores IsNotNavigating.
            var result = await RegisterationContext.RegisterNewUser(cutomUserModel, IsAddingRelatedAccount);
            IsBusy = false;
            if (result.ContainsKey("UserExistError"))
            {
                // Both errors are cleared first, so only the active field shows "already used".
                Email.ErrorMsg = MobileNumber.ErrorMsg = string.Empty;
                if (FormType == "Mobile")
                {
                    MobileNumber.ErrorMsg = Resource.AlreadyUsed;
                }
                else
                {
                    Email.ErrorMsg = Resource.AlreadyUsed;
                }
            }
            else if (result.ContainsKey("success"))
            {
                if (Device.RuntimePlatform == "Android")
                    DependencyService.Get<IHashService>().StartSmsRetriverReciever();
                // Reuses the received parameters when there are any, so entries such as ReturnPage
                // carry on to verification.
                var parameter = NavigationParameters ?? new NavigationParameters();
                if (IsAddingRelatedAccount)
                    parameter.Add("AddingRelatedAccount", true);

                if (result.ContainsKey("IsVerified"))
                {
                    // bool.Parse accepts "true" or "false" in any letter case and throws
                    // FormatException for anything else.
                    parameter.Add("IsVerified", bool.Parse(result["IsVerified"]));
                }

                // Tells the verification page which channel the code went to.
                var registerWithEmail = FormType == "Email" ? true : false;
                parameter.Add("registerWithEmail", registerWithEmail);
                await NavigateToAsync("VerificationCode", parameter, isAnimated: true);
                EventsHelper.TrackEvent("Register_Next_Clicked");
            }
            else if (result.ContainsKey("error"))
            {
                // Any "error" result shows a generic retry alert and stays on this page.
                await Application.Current.MainPage.DisplayAlert(string.Empty, Resource.ErrorTryAgain, Resource.Cancel);
            }
            IsNotNavigating = true;
        }
        /// <summary>
        /// Switches between Mobile and Email entry. It clears the field of the mode being left and
        /// resets the password; any other value, or a non-string, is ignored.
        /// </summary>
        private void ChangeRegisterTypeCommandExecute(object obj)
        {
            string parameter = obj as string;
            if (parameter == null)
                return;
            switch (parameter)
            {
                case "Mobile":
                    FormType = "Mobile";
                    isMobileNumberCheckedToogle = true;
                    // The chained assignment writes an empty string to Value and then to ErrorMsg.
                    Email.ErrorMsg = Email.Value = string.Empty;
                    // The password is reset in both directions, so the user has to re-enter it
                    // after switching.
                    Password.Value = null;
                    break;
                case "Email":
                    FormType = "Email";
                    isMobileNumberCheckedToogle = false;
                    MobileNumber.ErrorMsg = MobileNumber.Value = string.Empty;
                    Password.Value = null;
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Opens the terms or privacy page in WebViewPage and hands over the current form values,
        /// so OnNavigatedTo can restore them when it comes back with FromPage "WebViewPage".
        /// </summary>
        private async Task TermsAndPrivacyCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
                return;
            IsBusy = true;
            string parameter = obj as string;
            // Every early return clears IsBusy, because it was set just above.
            if (string.IsNullOrEmpty(parameter))
            {
                IsBusy = false;
                return;
            }
            NavigationParameters parms = new NavigationParameters();
            switch (parameter)
            {
                case "Terms":
                    var termsURL = await TermsPrivacyContext.GetTermsURL();
                    // An empty URL from the context aborts without navigating.
                    if (string.IsNullOrEmpty(termsURL))
                    {
                        IsBusy = false;
                        return;
                    }
                    parms.Add("Title", Resource.TermsLabel);
                    parms.Add("PageURL", termsURL);
                    parms.Add("ReturnPage", ReturnPage);
                    parms.Add("reservationParameterModel", reservationParameterModel);
                    parms.Add("reservationUIModel", reservationUIModel);
                    // The typed mobile number, email and password are passed as navigation
                    // parameters for the round trip.
                    parms.Add("MobileNumber", MobileNumber.Value);
                    parms.Add("Email", Email.Value);
                    parms.Add("Password", Password.Value);
                    break;
                case "Privacy":
                    var privacyURL = await TermsPrivacyContext.GetPrivacyURL();
                    if (string.IsNullOrEmpty(privacyURL))
                    {
                        IsBusy = false;
                        return;
                    }
                    parms.Add("Title", Resource.PrivacyLabel);
                    parms.Add("PageURL", privacyURL);
                    parms.Add("ReturnPage", ReturnPage);
                    parms.Add("reservationParameterModel", reservationParameterModel);
                    parms.Add("reservationUIModel", reservationUIModel);
                    parms.Add("MobileNumber", MobileNumber.Value);
                    parms.Add("Email", Email.Value);
                    parms.Add("Password", Password.Value);
                    break;
                // Any other non-empty value falls through and still navigates with an empty
                // parameter set.
                default:
                    break;
            }
            await NavigateToAsync("WebViewPage", parms, isAnimated: true);
            IsBusy = false;
        }
        /// <summary>
        /// Goes back when the current navigation path already contains "Login", so a second Login
        /// page is not stacked; otherwise it pushes Login. The received parameters go along either
        /// way. The match is a substring test on the path.
        /// </summary>
        private async void NavigateLoginExt()
        {
            if (NavigationService.GetNavigationUriPath().Contains("Login"))
            {
                await NavigationService.GoBackAsync(NavigationParameters);
            }
            else
            {
                await NavigateToAsync("Login", NavigationParameters, isAnimated: true);
            }
        }

        /// <summary>
        /// Starts Facebook sign-in. An existing session is logged out, a self-removing handler is
        /// attached to OnUserData, and the profile fields and email permission are requested; the
        /// rest of the flow runs in the handler.
        /// </summary>
        private async Task CompleteWithFacebook()
        {
            if (!CheckNetworkConnection())
                return;
            try
            {
                // Logging out first makes the request start a fresh login.
                if (_facebookService.IsLoggedIn)
                {
                    _facebookService.Logout();
                }

                // Declaring the variable as null first lets the lambda refer to itself, since C#
                // requires definite assignment, so the handler can unsubscribe.
                EventHandler<FBEventArgs<string>> userDataDelegate = null;

                userDataDelegate = async (object sender, FBEventArgs<string> e) =>
                {
                    if (e == null) return;

                    try
                    {
                        switch (e.Status)
                        {
                            case FacebookActionStatus.Completed:
                                // The profile JSON is deserialized on a background thread.
                                var facebookProfile = await Task.Run(() => Newtonsoft.Json.JsonConvert.DeserializeObject<FacebookProfile>(e.Data));
                                if (facebookProfile != null && !string.IsNullOrEmpty(facebookProfile.Id))
                                {
                                    IsBusy = true;

                                    // Asks whether this Facebook id is already registered before
                                    // deciding between a popup and registration.
                                    var isSocialUserModel = await RegisterationContext.IsSocialUser(facebookProfile.Id, UserTypesEnum.Facebook.ToString());
                                    IsBusy = false;
                                    if (isSocialUserModel != null && isSocialUserModel.isSocialUser)
                                    {
                                        // An already-registered id in related-account mode is
                                        // blocked only if that user is active; an inactive match
                                        // is registered again as a related account.
                                        if (IsAddingRelatedAccount)
                                        {
                                            if (isSocialUserModel.user != null && isSocialUserModel.user.IsActive)
                                            {
                                                await PopupNavigation.Instance.PushAsync(
                                         new PopupDialog()
                                         {
                                             PopupDialogTitle = Resource.AccountAlreadtRegistered,
                                             MsgBody = Resource.AccountAlreadyExist,
                                             CancelButtonText = Resource.Cancel,
                                             HasActionButton = false,
                                             CancelButtonCommand = new DelegateCommand(async () =>
                                             {
                                                 IsBusy = false;
                                                 await PopupNavigation.Instance.PopAsync();

                                             })
                                         }, true);
                                            }
                                            else
                                            {
                                                await registerFacebookUser(facebookProfile);
                                                IsBusy = false;
                                            }
                                        }
                                        else
                                        {
                                            // An already-registered id in the normal flow gets a
                                            // popup whose Login action runs registerFacebookUser,
                                            // and that path ends in RegisteredSucceeded.
                                            await PopupNavigation.Instance.PushAsync(
                                        new PopupDialog()
                                        {
                                            PopupDialogTitle = Resource.AccountAlreadtRegistered,
                                            MsgBody = Resource.AccountAlreadyExist,
                                            ActionButtonText = Resource.Login,
                                            CancelButtonText = Resource.Cancel,
                                            CancelButtonCommand = new DelegateCommand(async () =>
                                            {
                                                IsBusy = false;
                                                await PopupNavigation.Instance.PopAsync();

                                            }),
                                            ActionButtonCommand = new DelegateCommand(async () =>
                                            {
                                                await registerFacebookUser(facebookProfile);
                                                IsBusy = false;
                                                await PopupNavigation.Instance.PopAsync();
                                            }).ObservesCanExecute(() => IsNotNavigating)
                                        }, true);
                                        }

                                    }
                                    else
                                    {
                                        // An unknown id is registered straight away.
                                        await registerFacebookUser(facebookProfile);
                                        IsBusy = false;
                                    }
                                }
                                // Clears busy once the Completed case is handled, whichever branch
                                // ran.
                                IsBusy = false;
                                break;
                            case FacebookActionStatus.Canceled:
                                break;
                            default:
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Unsubscribing twice is harmless, since removing an absent handler from
                        // an event does nothing.
                        _facebookService.OnUserData -= userDataDelegate;
                        LogUnhandledException(ex);
                    }

                    _facebookService.OnUserData -= userDataDelegate;
                };

                // Subscribed before the request, so the user data event is not missed.
                _facebookService.OnUserData += userDataDelegate;

                string[] fbRequestFields = { "email", "first_name", "picture", "last_name" };
                string[] fbPermisssions = { "email" };
                await _facebookService.RequestUserDataAsync(fbRequestFields, fbPermisssions);
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Registers a Facebook profile as a social user; null profile fields become empty strings.
        /// The result then branches three ways: an empty dictionary stops quietly, "error" shows an
        /// alert, and otherwise the user goes to the related-account page or through the success
        /// path.
        /// </summary>
        private async Task registerFacebookUser(FacebookProfile facebookProfile)
        {
            if (facebookProfile != null)
            {
                var cutomUserModel = new EllaVexDTOModel()
                {
                    ProviderKey = facebookProfile.Id ?? string.Empty,
                    ProviderType = UserTypesEnum.Facebook.ToString(),
                    Email = facebookProfile.Email ?? string.Empty,
                    Photo = facebookProfile.Picture?.Data?.Url ?? string.Empty,
                };
                // The related flags are applied after the provider fields, matching the email and
                // mobile path.
                HandleRelatedSignUpParameters(cutomUserModel);
                var result = await RegisterationContext.RegisterNewSocialUser(cutomUserModel, IsAddingRelatedAccount);
                // An empty result only clears busy; nothing is shown to the user.
                if (result.Count == 0)
                {
                    IsBusy = false;
                    return;
                }
                if (result.ContainsKey("error"))
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Something Went Wronge", "Cancel");
                    return;
                }
                // Related sign-ups pass the social photo on to RelatedAccountInfo and skip the
                // configuration and push registration steps.
                if (IsAddingRelatedAccount)
                {
                    NavigationParameters param = new NavigationParameters();
                    param.Add("socialPhoto", cutomUserModel?.Photo);
                    await NavigateToAsync("RelatedAccountInfo", param, isAnimated: true);
                }
                else
                {
                    // The overlay is shown for 500 ms before configuration and navigation.
                    ShowAnimationOverlay = true;
                    await Task.Delay(500);
                    ShowAnimationOverlay = false;
                    await RegisteredSucceeded();
                }
            }
        }
        /// <summary>
        /// Starts Google sign-in. Without Google services it shows a notice with only an OK button
        /// and stops. Otherwise it logs out any token-holding session, attaches a one-shot OnLogin
        /// handler and calls LoginAsync.
        /// </summary>
        private async Task CompleteWithGoogle()
        {
            if (!CheckNetworkConnection())
                return;
            try
            {
                // IsGoogleServicesAvailable comes from the base view model.
                if (!IsGoogleServicesAvailable)
                {
                    await PopupNavigation.Instance.PushAsync(
                                  new PopupDialog()
                                  {
                                      PopupDialogTitle = Resource.ServiceNotFound,
                                      MsgBody = Resource.ServiceNotFoundOndevice,
                                      ActionButtonText = "",
                                      CancelButtonText = Resource.Ok,
                                      HasActionButton = false,
                                      CancelButtonCommand = new DelegateCommand(async () =>
                                      {
                                          await PopupNavigation.Instance.PopAsync();
                                          return;
                                      }).ObservesCanExecute(() => IsNotNavigating),
                                      ActionButtonCommand = new DelegateCommand(() =>
                                      {
                                          return;
                                      })
                                  }, false);
                    return;
                }
                else
                {
                    // The null-conditional check treats a missing client the same as having no
                    // token.
                    if (!string.IsNullOrEmpty(_googleService?.AccessToken))
                    {
                        _googleService.Logout();
                    }

                    // The null-then-assign pattern is the same as in the Facebook flow, so the
                    // handler can remove itself.
                    EventHandler<GoogleClientResultEventArgs<GoogleUser>> userLoginDelegate = null;

                    userLoginDelegate = async (object sender, GoogleClientResultEventArgs<GoogleUser> e) =>
                    {
                        try
                        {
                            switch (e.Status)
                            {
                                case GoogleActionStatus.Completed:
                                    var googleUser = e.Data;
                                    if (googleUser != null)
                                    {
                                        IsBusy = true;
                                        // Uses the same existing-user decision tree as Facebook,
                                        // keyed on the Google id.
                                        var isSocialUserModel = await RegisterationContext.IsSocialUser(e.Data.Id, UserTypesEnum.Google.ToString());
                                        IsBusy = false;
                                        if (isSocialUserModel != null && isSocialUserModel.isSocialUser)
                                        {
                                            if (IsAddingRelatedAccount)
                                            {
                                                if (isSocialUserModel.user != null && isSocialUserModel.user.IsActive)
                                                {
                                                    await PopupNavigation.Instance.PushAsync(
                                            new PopupDialog()
                                            {
                                                PopupDialogTitle = Resource.AccountAlreadtRegistered,
                                                MsgBody = Resource.AccountAlreadyExist,
                                                CancelButtonText = Resource.Cancel,
                                                HasActionButton = false,
                                                CancelButtonCommand = new DelegateCommand(async () =>
                                                {
                                                    IsBusy = false;
                                                    await PopupNavigation.Instance.PopAsync();
                                                })
                                            }, true);
                                                }
                                                else
                                                {
                                                    await RegisterGoogleUser(googleUser);
                                                    IsBusy = false;
                                                }
                                            }
                                            else
                                            {
                                                await PopupNavigation.Instance.PushAsync(
                                            new PopupDialog()
                                            {
                                                PopupDialogTitle = Resource.AccountAlreadtRegistered,
                                                MsgBody = Resource.AccountAlreadyExist,
                                                ActionButtonText = Resource.Login,
                                                CancelButtonText = Resource.Cancel,
                                                CancelButtonCommand = new DelegateCommand(async () =>
                                                {
                                                    IsBusy = false;
                                                    await PopupNavigation.Instance.PopAsync();
                                                }),
                                                ActionButtonCommand = new DelegateCommand(async () =>
                                                {
                                                    await RegisterGoogleUser(googleUser);
                                                    IsBusy = false;
                                                    await PopupNavigation.Instance.PopAsync();
                                                }).ObservesCanExecute(() => IsNotNavigating)
                                            }, true);
                                            }
                                        }
                                        else
                                        {
                                            await RegisterGoogleUser(googleUser);
                                            IsBusy = false;
                                        }
                                        IsBusy = false;
                                    }
                                    break;
                                case GoogleActionStatus.Canceled:
                                    // The Canceled, Error and Unauthorized outcomes each show a
                                    // plain alert and register nothing.
                                    await Application.Current.MainPage.DisplayAlert("Google Auth", "Canceled", "Ok");
                                    break;
                                case GoogleActionStatus.Error:
                                    await Application.Current.MainPage.DisplayAlert("Google Auth", "Error", "Ok");
                                    break;
                                case GoogleActionStatus.Unauthorized:
                                    await Application.Current.MainPage.DisplayAlert("Google Auth", "Unauthorized", "Ok");
                                    break;
                                default:
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            LogUnhandledException(ex);
                        }

                        // Unsubscribes after every status, including when an exception was
                        // caught above.
                        _googleService.OnLogin -= userLoginDelegate;
                    };

                    _googleService.OnLogin += userLoginDelegate;
                }

                // Reached only when services are available, because the unavailable branch returns
                // first.
                await _googleService.LoginAsync();
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Starts Apple sign-in. It awaits the iOS service directly and then runs the same
        /// existing-user decision tree inline; a null account does nothing.
        /// </summary>
        private async Task CompleteWithApple()
        {
            if (!CheckNetworkConnection())
                return;
            try
            {
                // The call is inside the try, so any exception here is logged.
                var account = await appleSignInService.SignInAsync();
                if (account != null)
                {
                    IsBusy = true;
                    // The Apple user id is the provider key checked against existing accounts.
                    var isSocialUserModel = await RegisterationContext.IsSocialUser(account.UserId, UserTypesEnum.AppleID.ToString());
                    IsBusy = false;
                    if (isSocialUserModel != null && isSocialUserModel.isSocialUser)
                    {
                        if (IsAddingRelatedAccount)
                        {
                            if (isSocialUserModel.user != null && isSocialUserModel.user.IsActive)
                            {
                                await PopupNavigation.Instance.PushAsync(
                                     new PopupDialog()
                                     {
                                         PopupDialogTitle = Resource.AccountAlreadtRegistered,
                                         MsgBody = Resource.AccountAlreadyExist,
                                         CancelButtonText = Resource.Cancel,
                                         HasActionButton = false,
                                         CancelButtonCommand = new DelegateCommand(async () =>
                                         {
                                             IsBusy = false;
                                             await PopupNavigation.Instance.PopAsync();
                                         })
                                     }, true);
                            }
                            else
                            {
                                await RegisterAppleIdUser(account);
                                IsBusy = false;
                            }
                        }
                        else
                        {
                            await PopupNavigation.Instance.PushAsync(
                                    new PopupDialog()
                                    {
                                        PopupDialogTitle = Resource.AccountAlreadtRegistered,
                                        MsgBody = Resource.AccountAlreadyExist,
                                        ActionButtonText = Resource.Login,
                                        CancelButtonText = Resource.Cancel,
                                        CancelButtonCommand = new DelegateCommand(async () =>
                                        {
                                            IsBusy = false;
                                            await PopupNavigation.Instance.PopAsync();

                                        }),
                                        ActionButtonCommand = new DelegateCommand(async () =>
                                        {
                                            await RegisterAppleIdUser(account);
                                            IsBusy = false;
                                            await PopupNavigation.Instance.PopAsync();
                                        }).ObservesCanExecute(() => IsNotNavigating)
                                    }, true);
                        }
                    }
                    else
                    {
                        await RegisterAppleIdUser(account);
                        IsBusy = false;
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Registers an Apple account as a social user. It mirrors the Google and Facebook versions
        /// but sends no photo.
        /// </summary>
        private async Task RegisterAppleIdUser(AppleAccount account)
        {
            if (account != null)
            {
                var cutomUserModel = new EllaVexDTOModel()
                {
                    ProviderKey = account.UserId ?? string.Empty,
                    ProviderType = UserTypesEnum.AppleID.ToString(),
                    Email = account.Email ?? string.Empty,
                };
                HandleRelatedSignUpParameters(cutomUserModel);
               
                var result = await RegisterationContext.RegisterNewSocialUser(cutomUserModel, IsAddingRelatedAccount);
                if (result.Count == 0)
                {
                    IsBusy = false;
                    return;
                }
                if (result.ContainsKey("error"))
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Something Went Wronge", "Cancel");
                    return;
                }
                if (IsAddingRelatedAccount)
                {
                    // Unlike the other providers, it navigates to RelatedAccountInfo without
                    // parameters.
                    await NavigateToAsync("RelatedAccountInfo", isAnimated: true);
                }
                else
                {
                    ShowAnimationOverlay = true;
                    await Task.Delay(500);
                    ShowAnimationOverlay = false;
                    await RegisteredSucceeded();
                }
            }
        }
        /// <summary>
        /// Registers a Google user. The photo is the picture's absolute URI, or empty when there is
        /// no picture.
        /// </summary>
        private async Task RegisterGoogleUser(GoogleUser googleUser)
        {
            if (googleUser != null)
            {
                var cutomUserModel = new EllaVexDTOModel()
                {
                    ProviderKey = googleUser.Id ?? string.Empty,
                    ProviderType = UserTypesEnum.Google.ToString(),
                    Email = googleUser.Email ?? string.Empty,
                    Photo = googleUser.Picture?.AbsoluteUri ?? string.Empty,
                };
                HandleRelatedSignUpParameters(cutomUserModel);
                var result = await RegisterationContext.RegisterNewSocialUser(cutomUserModel, IsAddingRelatedAccount);
                if (result.Count == 0)
                {
                    IsBusy = false;
                    return;
                }
                if (result.ContainsKey("error"))
                {
                    await Application.Current.MainPage.DisplayAlert("Error", "Something Went Wronge", "Cancel");
                    return;
                }
                if (IsAddingRelatedAccount)
                {
                    NavigationParameters param = new NavigationParameters();
                    param.Add("socialPhoto", cutomUserModel?.Photo);
                    await NavigateToAsync("RelatedAccountInfo", param, isAnimated: true);
                }
                else
                {
                    ShowAnimationOverlay = true;
                    await Task.Delay(500);
                    ShowAnimationOverlay = false;
                    await RegisteredSucceeded();
                }
            }
        }
        /// <summary>
        /// Order matters: user configuration is saved first, then the device is registered for push
        /// and the app navigates.
        /// </summary>
        private async Task RegisteredSucceeded()
        {
            await SetUserConfiuration();
            await HandleNavigationToReturnPage();
        }
        /// <summary>
        /// Reads UserID, Language and the location country id at call time and passes them to
        /// LoginContext.
        /// </summary>
        private async Task SetUserConfiuration()
        {
           await LoginContext.SetUserConfiguration(ApplicationProperties.UserID, ApplicationProperties.Language, LocationHelpers.GetCountryId());
        }

        /// <summary>
        /// Builds the push registration from the device id, platform name, Firebase token and
        /// current user id, sends it, and navigates. Any exception clears busy and is logged, so a
        /// failed push registration also skips navigation.
        /// </summary>
        private async Task HandleNavigationToReturnPage()
        {
            try
            {
                NotifyRegisterModel model = null;
               
                    model = new NotifyRegisterModel()
                    {
                        DeviceId = CrossDeviceInfo.Current.Id,
                        PlatForm = CrossDeviceInfo.Current.Platform.ToString(),
                        Token = CrossFirebasePushNotification.Current.Token,
                        UserId = ApplicationProperties.UserID,
                        IsLoggedOut = false
                    };
                if (model != null)
                {
                    // Always reached, since the model is assigned just above.
                    await LoginContext.FirebaseRegisterationToServer(model);
                }
                await NavigateToNeededPage();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Tracks a successful login and routes the user. A ReturnPage of "ProfileView" goes back;
        /// any other ReturnPage is navigated to with the original parameters; with no ReturnPage
        /// the user goes home.
        /// </summary>
        private async Task NavigateToNeededPage()
        {
            OpenSingletonUpdate();
            if (!string.IsNullOrEmpty(ReturnPage))
            {
                EventsHelper.TrackEvent("Login_Successful", new Dictionary<string, string> { { "ReturnPage", ReturnPage } });

                if (ReturnPage == "ProfileView")
                    await GoBackAsync();
                else
                    await NavigateToAsync(ReturnPage, PageParameters, isAnimated: true);
            }
            else
            {
                await NavigateToHomePage();
                // With no return page, the event is still tagged with ReturnPage "ProfileView".
                EventsHelper.TrackEvent("Login_Successful", new Dictionary<string, string> { { "ReturnPage", "ProfileView" } });

            }
        }

        /// <summary>
        /// Sets up the page on arrival. It may bounce back on back navigation, stores the incoming
        /// parameters, rebuilds MobileNumber and Password with their rules, adds the email rules,
        /// and restores values returning from WebViewPage.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            // On back navigation, a registered user who is not adding a related account is sent
            // back again at once, so this page is skipped.
            if (parameters.GetNavigationMode() == NavigationMode.Back && !IsAddingRelatedAccount && !ApplicationProperties.IsGuest)
            {
                await GoBackAsync(false, true, parameters as NavigationParameters);
                return;
            }
            base.OnNavigatedTo(parameters);
            if (parameters != null)
            {
                // The same parameter object is kept as both NavigationParameters and
                // PageParameters.
                NavigationParameters = parameters;
                if (parameters.ContainsKey("ReturnPage"))
                {
                    ReturnPage = parameters["ReturnPage"] as string;
                };
                if (parameters.ContainsKey("reservationUIModel"))
                {
                    reservationUIModel = parameters.GetValue<ReservationUIModel>("reservationUIModel");
                };
                if (parameters.ContainsKey("reservationParameterModel"))
                {
                    reservationParameterModel = parameters.GetValue<ReservationParameterModel>("reservationParameterModel");
                };
                if (parameters.ContainsKey("AddingRelatedAccount"))
                {
                    IsAddingRelatedAccount = parameters.GetValue<bool>("AddingRelatedAccount");
                }
                PageParameters = parameters;
            }
            // The callback reads the MobileNumber property each time it runs, so it updates the
            // code rule on whatever instance the property holds then before running the mobile
            // check.
            MobileNumber = new ValidatableObject<string>(() =>
            {
                if (CountryCode != null && MobileNumber != null)
                {
                    if (MobileNumber.Validations.Count > 0)
                    {
                        var mobileNumberRule = MobileNumber.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule)).FirstOrDefault() as IsMobileWithCodeRule;
                        mobileNumberRule._mobile = MobileNumber.Value;
                        mobileNumberRule._countryCode = CountryCode;
                    }
                    CheckMobileNumberValidations();
                }
            })
            { Value = string.Empty };
            // Rules are attached after construction; the code rule starts from the current
            // CountryCode and the empty value.
            MobileNumber.Validations.Add(new IsMaxLength15NumberRule());
            MobileNumber.Validations.Add(new IsMobileRule());
            MobileNumber.Validations.Add(new IsContainSpecialCharRule());
            MobileNumber.Validations.Add(new IsEmptyValidationRule());
            // A null CountryCode falls back to "+020" for the rule only.
            MobileNumber.Validations.Add(new IsMobileWithCodeRule { _countryCode = CountryCode ?? "+020", _mobile = MobileNumber.Value ?? string.Empty });
            // The placeholder is set again here, because the picker's handler does not run on
            // first load.
            Placeholder = CountryCode == "+020" ? Resource.MobilePlaceholder : Resource.SuadiNumberPlaceholder;
            // Email keeps its constructor instance, so these rules are added to that same object
            // on each call.
            Email.Validations.Add(new IsEmailRule());
            Email.Validations.Add(new IsEmptyValidationRule());
            // Password is rebuilt, which drops any value typed before this call.
            Password = new ValidatableObject<string>(CheckPasswordNumberValidations);
            Password.Validations.Add(new IsContainOneLetter());
            Password.Validations.Add(new IsMaxLength30CharRule());
            Password.Validations.Add(new IsMinLengthNumberRule(8));

            try
            {
                // Only a return from WebViewPage restores the values that
                // TermsAndPrivacyCommandExecute passed out.
                if (parameters.ContainsKey("FromPage") && parameters.GetValue<string>("FromPage") == "WebViewPage")
                {
                    if (parameters.ContainsKey("MobileNumber"))
                    { 
                        MobileNumber.Value = parameters.GetValue <string>("MobileNumber");
                    }
                    if (parameters.ContainsKey("Email"))
                    {
                        Email.Value = parameters.GetValue<string>("Email");
                    }
                    if (parameters.ContainsKey("Password"))
                    {
                        Password.Value = parameters.GetValue <string>("Password");  
                    }
                    // All three checks run after restoring, so EnableNextButton matches the
                    // restored values.
                    CheckEmailNumberValidations();
                    CheckMobileNumberValidations();
                    CheckPasswordNumberValidations();
                }
              
            }
            catch (Exception ex)
            {
                // Exceptions here go to App Center Crashes rather than LogUnhandledException.
                Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
            }
        }
    }
}
