/*
 * Drives a login screen. It holds the typed email-or-mobile and password, enables the login button
 * only when both contain non-blank text, and sends either those credentials or a Facebook, Google
 * or Apple profile through the login and registration contexts. The password login and the three
 * social flows all end in LoginSucceeded when they succeed. LoginSucceeded marks the user as
 * non-guest, registers the push token, flags medical records for reload and then navigates to the
 * page named by ReturnPage or to home. IsBusy is the shared guard that makes each flow ignore a
 * second tap while one is running. OnNavigatedTo reads the incoming navigation parameters, and the
 * back, register, forgot-password and post-login navigation later read the state it sets.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Newtonsoft.Json;
using Plugin.FacebookClient;
using Plugin.GoogleClient;
using Plugin.GoogleClient.Shared;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business;
using PHR_MVVM.Business.Enums;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Singletons;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Microsoft.AppCenter.Crashes;
using Plugin.DeviceInfo;
using Plugin.FirebasePushNotification;
using Prism.Navigation;
using NavigationMode = Prism.Navigation.NavigationMode;
using Xamarin.Essentials;
using Prism.Commands;
using PHR_MVVM.Views.Authentication;
using PHR_MVVM.Views.GalteRiaTabbedPage;
using PHR_MVVM.Views.General;

namespace PHR_MVVM.ViewModels.Authentication
{
    public class LoginViewModel : BaseViewModel
    {
        #region [Variables]          

        #region [DelegateCommand]

        public DelegateCommand NavigateForgetPassCommand { get; }
        public DelegateCommand NavigateRegisterCommand { get; }
        /// <summary>
        /// Can-execute follows EnableLoginButton, so the command stays disabled until
        /// CheckEnableLoginButton finds both fields non-blank. LogUnhandledException is passed as
        /// the error callback.
        /// </summary>
        public DelegateCommand<object> LoginButtonCommand { get; }
        public DelegateCommand<object> BackCommand { get; }
        public DelegateCommand<object> TermsAndPrivacyCommand { get; set; }
        /// <summary>
        /// The social and text-changed commands are plain DelegateCommands with no observed
        /// can-execute. Repeated taps are ignored only by the IsBusy check inside each method.
        /// </summary>
        public ICommand CompleteWithFacebookCommand { get; set; }
        public ICommand CompleteWithGoogleCommand { get; set; }
        public ICommand EntryTextChangedCommand { get; set; }
        public ICommand CompleteWithAppleCommand { get; set; }

        #endregion

        /// <summary>
        /// The provider clients are captured once, when the view model is constructed.
        /// </summary>
        private IFacebookClient _facebookService = CrossFacebookClient.Current;
        private IGoogleClientManager _googleService = CrossGoogleClient.Current;
        /// <summary>
        /// Resolved only on iOS, in the constructor. On every other platform it stays null.
        /// </summary>
        private IAppleSignInService appleSignInService;
        private readonly TermsPrivacyContext TermsPrivacyContext;
        private readonly  ProfileContext ProfileContextObj;
        /// <summary>
        /// Filled from the "ArticleId" navigation parameter. It keeps its previous value when that
        /// key is absent.
        /// </summary>
        public int ArticleId;
        private readonly  ArticlesContext _articlesContext;
        /// <summary>
        /// When true, Back jumps to the main tabbed page on the More tab instead of doing an
        /// ordinary back. It is set only from the "IsForgetPasswordMode" navigation parameter.
        /// </summary>
        private bool IsForgetPasswordMode=false;
        private readonly LoginContext LoginContext;
        private readonly RegisterationContext RContext;

        /// <summary>
        /// Starts as a no-op handler, so invoking the event never meets a null delegate.
        /// </summary>
        public event EventHandler OnSignIn = (a, c) => { };

        #endregion

        #region [Binding-Properties]

        string emailOrMobile;

        public string EmailOrMobile
        {
            get { return emailOrMobile; }
            set
            {             
                // The third argument is a callback that re-evaluates the button state and clears a
                // stale error after the value is stored.
                SetProperty(ref emailOrMobile, value,CheckEnableLoginButton);
            }
        }

        string password;

        public string Password
        {
            get { return password; }
            set
            {
                SetProperty(ref password, value,CheckEnableLoginButton);
            }
        }

        bool enableLoginButton;

        public bool EnableLoginButton
        {
            get { return enableLoginButton; }
            set
            {
                SetProperty(ref enableLoginButton, value);
            }
        }

        /// <summary>
        /// An empty string means no error message is shown under the password field.
        /// </summary>
        string passwordError = "";

        public string PasswordError
        {
            get { return passwordError; }
            set
            {
                SetProperty(ref passwordError, value);
            }
        }

        /// <summary>
        /// An empty string means no error message is shown under the email/mobile field.
        /// </summary>
        string emailOrMobileError = "";

        public string EmailOrMobileError
        {
            get { return emailOrMobileError; }
            set
            {
                SetProperty(ref emailOrMobileError, value);
            }
        }

        /// <summary>
        /// Name of the page to open after a successful login. It is taken from the "ReturnPage"
        /// navigation parameter; when null or empty, NavigateToNeededPage goes to the home page
        /// instead.
        /// </summary>
        private string ReturnPage { get; set; }
        /// <summary>
        /// When true, social sign-ups create an inactive account flagged as inserted by a related
        /// account (see HandleRelatedSignUpParameters). This class never sets it.
        /// </summary>
        public bool IsAddingRelatedAccount { get; set; }
        /// <summary>
        /// The whole incoming parameter set, stored only when it contains "ReturnPage". It is
        /// forwarded to the return page, Register and ForgetPass. It stays null otherwise until
        /// NavigateToNeededPage replaces it.
        /// </summary>
        private INavigationParameters PageParameters;
        #endregion

        #region [Constructors]

        public LoginViewModel(
            ArticlesContext articlesContext ,
            ProfileContext profileContext,
            RegisterationContext registerationContext,
            LoginContext loginContext,
            TermsPrivacyContext termsPrivacyContext,
            IMapper mapper,
            INavigationService navigationService
        ) : base(mapper, navigationService)
        {
            RContext = registerationContext;
            LoginContext = loginContext;
            TermsPrivacyContext = termsPrivacyContext;
            ProfileContextObj = profileContext;
            _articlesContext = articlesContext;
            // Both navigation commands are disabled while a navigation is in progress, through
            // IsNotNavigating.
            NavigateForgetPassCommand = new BaseCommandHandler(NavigateForgetPassExt).ObservesCanExecute(() => IsNotNavigating);
            NavigateRegisterCommand = new BaseCommandHandler(NavigateRegisterExt).ObservesCanExecute(() => IsNotNavigating);
            LoginButtonCommand = new BaseCommandHandler<object>(LoginButtonCommandExecute, null, ex => LogUnhandledException(ex)).ObservesCanExecute(() => EnableLoginButton);
            TermsAndPrivacyCommand = new BaseCommandHandler<object>(TermsAndPrivacyCommandExecute, null, ex => LogUnhandledException(ex)).ObservesCanExecute(() => IsNotNavigating);
            BackCommand = new BaseCommandHandler<object>(BackCommandExecute, null, ex => LogUnhandledException(ex)).ObservesCanExecute(() => IsNotNavigating);
            CompleteWithFacebookCommand = new DelegateCommand(async () => { await CompleteWithFacebook(); });
            CompleteWithGoogleCommand = new DelegateCommand(async () => { await CompleteWithGoogle(); });
            CompleteWithAppleCommand = new DelegateCommand(async () => { await CompleteWithApple(); });
            EntryTextChangedCommand = new DelegateCommand<object>((x) => { PhonePasswordNtryChangedCommand(x); });
            // Starting both fields as empty strings gives PhonePasswordNtryChangedCommand a string
            // whose Length it can read. These setters also run CheckEnableLoginButton, so the
            // button begins disabled.
            EmailOrMobile = string.Empty;
            Password = string.Empty;
            if (Device.RuntimePlatform == Device.iOS)
                appleSignInService = DependencyService.Get<IAppleSignInService>();
        }

        #region [Command-Methods]

        /// <summary>
        /// The leading slash makes the target an absolute URI, so the navigation stack is rebuilt
        /// around the main tabbed page instead of popping back. Outside forget-password mode it
        /// delegates to the base BackBtnCommand.
        /// </summary>
        private async void BackCommandExecute(object obj)
        {
            if (IsForgetPasswordMode)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("SelectedTabIndex", ApplicationProperties.MoreTabIndex);
                await NavigateToAsync($"/{nameof(GalteRiaMainPage)}", parameters, true, true);
            }
            else
            {
                BackBtnCommand.Execute(null);
            }
        }

        /// <summary>
        /// Clears the email/mobile error once the field is emptied. Any non-empty text leaves the
        /// current error in place.
        /// </summary>
        private void PhonePasswordNtryChangedCommand(object val)
        {
            if (EmailOrMobile.Length == 0)
            {
                EmailOrMobileError = string.Empty;
            }
        }

        /// <summary>
        /// Sets the activation flags on the sign-up DTO. For example, with IsAddingRelatedAccount
        /// true the DTO gets IsActive = false and IsInsertedByRelated = true; otherwise it gets
        /// true and false.
        /// </summary>
        private void HandleRelatedSignUpParameters(EllaVexDTOModel cutomUserModel)
        {
            if (IsAddingRelatedAccount == true)
            {
                cutomUserModel.IsActive = false;
                cutomUserModel.IsInsertedByRelated = true;
            }
            else
            {
                cutomUserModel.IsActive = true;
                cutomUserModel.IsInsertedByRelated = false;
            }
        }

        private async Task CompleteWithFacebook()

        {

            // Going offline or already being busy returns before IsBusy is touched. Once IsBusy is
            // set, every exit path below resets it.
            if (!CheckNetworkConnection()) return;

            if (IsBusy) return;
            IsBusy = true;

            try
            {
                // logout from old Facebook session
                if (_facebookService.IsLoggedIn)
                {
                    _facebookService.Logout();
                }

                // The delegate is declared as null first so the lambda can refer to itself and
                // unsubscribe. It detaches on its first non-null event, so a later Facebook
                // request does not run this flow twice.
                EventHandler<FBEventArgs<string>> userDataDelegate = null;
                userDataDelegate += async (object sender, FBEventArgs<string> e) =>
                 {
                     // A null argument returns before the unsubscribe line, so the handler stays
                     // attached for the next event.
                     if (e == null) return;
                     _facebookService.OnUserData -= userDataDelegate;

                     try
                     {
                         switch (e.Status)
                         {
                             case FacebookActionStatus.Completed:
                                 // The profile JSON from the provider is parsed on a background
                                 // thread.
                                 var facebookProfile = await Task.Run(() => JsonConvert.DeserializeObject<FacebookProfile>(e.Data));
                                 if (facebookProfile != null)
                                 {
                                     // The Facebook Id becomes the provider key. A profile without
                                     // an Id ends the flow without a message.
                                     if (!string.IsNullOrEmpty(facebookProfile.Id))
                                     {
                                         // Set again because the outer method resets IsBusy as
                                         // soon as RequestUserDataAsync returns, which can be
                                         // before this handler runs.
                                         IsBusy = true;
                                         var ellaVexDTO = new EllaVexDTOModel
                                         {
                                             ProviderKey = facebookProfile.Id ?? string.Empty,
                                             ProviderType = UserTypesEnum.Facebook.ToString(),
                                             Email = facebookProfile.Email ?? string.Empty,
                                             Photo = facebookProfile.Picture?.Data.Url ?? string.Empty,

                                         };
                                         HandleRelatedSignUpParameters(ellaVexDTO);
                                         // Reading the result: an empty dictionary stops quietly,
                                         // a dictionary holding "error" shows a generic alert, and
                                         // any other content counts as a successful registration
                                         // or login.
                                         var dic = await RContext.RegisterNewSocialUser(ellaVexDTO);

                                         if (dic.Count == 0)
                                         {
                                             IsBusy = false;
                                             return;
                                         }

                                         if (dic.ContainsKey("error"))
                                         {
                                             await App.Current.MainPage.DisplayAlert("Error", "Something Went Wronge", "Cancel");
                                             IsBusy = false;
                                             return;
                                         }
                                         await LoginSucceeded();
                                         IsBusy = false;
                                     }
                                 }
                                 break;

                             // Unauthorized, Error and Canceled are all ignored without any
                             // message, unlike the Google flow, which shows an alert for each.
                             case FacebookActionStatus.Unauthorized:
                                 break;

                             case FacebookActionStatus.Error:
                                 break;

                             case FacebookActionStatus.Canceled:
                                 break;
                         }
                     }
                     catch (Exception ex)
                     {
                         IsBusy = false;
                         LogUnhandledException(ex);
                     }
                 };

                _facebookService.OnUserData += userDataDelegate;

                // The profile fields requested, plus the email permission the sign-in asks for.
                // The results arrive through the OnUserData handler above.
                string[] fbRequestFields = new string[] { "email", "first_name", "picture", "last_name" };
                string[] fbPermisions = new string[] { "email" };

                await _facebookService.RequestUserDataAsync(fbRequestFields, fbPermisions);
                // Releases the busy flag once the request call returns. The handler sets it again
                // when it processes the user data.
                IsBusy = false;

            }
            catch (System.Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Every successful sign-in path runs this. IsGuest is cleared first, and OnNavigatedTo
        /// relies on that flag to skip back past this page. The related-account and push-token
        /// steps are awaited. SetUserConfiuration is not awaited, so the steps after it continue
        /// without waiting for it. The 500 ms delay keeps the animation overlay visible before
        /// navigation.
        /// </summary>
        private async Task LoginSucceeded()
        {
            ApplicationProperties.IsGuest = false;
            await SetRelatedAccounts();
            await SendRegisterationFirebaseTokenToServerAsync();
            OpenSingletonUpdate();
            SetUserConfiuration();
            SingletonMedicalRecords.CurrentInstance.SetPatientsNeedUpdateValue(true);
            SingletonMedicalRecords.CurrentInstance.SetTypesNeedUpdateValue(true);
            App.IsSessionStarted = true;
            ShowAnimationOverlay = true;
            await Task.Delay(500);
            ShowAnimationOverlay = false;
            await NavigateToNeededPage();
        }

        /// <summary>
        /// Being async void, its caller resumes at its first await and cannot wait for the server
        /// call to finish.
        /// </summary>
        private async void SetUserConfiuration()
        {
            await LoginContext.SetUserConfiguration(ApplicationProperties.UserID, ApplicationProperties.Language, Helpers.LocationHelpers.GetCountryId());
        }

        /// <summary>
        /// Follows the same result handling as the other social flows. Apple reports the account as
        /// the return value of SignInAsync rather than through an event. A null account only resets
        /// the busy flag.
        /// </summary>
        private async Task CompleteWithApple()

        {
            if (!CheckNetworkConnection()) return;
            if (IsBusy) return;
            IsBusy = true;
            try
            {

                var appleAccount = await appleSignInService.SignInAsync();
                if (appleAccount != null)
                {
                    IsBusy = true;
                    // The Apple DTO carries no photo, unlike the Facebook and Google ones.
                    var ellaVexDTO = new EllaVexDTOModel
                    {
                        ProviderKey = appleAccount.UserId ?? string.Empty,
                        ProviderType = UserTypesEnum.Apple.ToString(),
                        Email = appleAccount.Email ?? string.Empty,
                    };
                    HandleRelatedSignUpParameters(ellaVexDTO);
                    var dic = await RContext.RegisterNewSocialUser(ellaVexDTO);
                    if (dic.Count == 0)
                    {
                        IsBusy = false;
                        return;
                    }
                    if (dic.ContainsKey("error"))
                    {
                        await Application.Current.MainPage.DisplayAlert("Error", "Something Went Wronge", "Cancel");
                        IsBusy = false;
                        return;
                    }
                    await LoginSucceeded();
                    IsBusy = false;
                }
                IsBusy = false;

            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        private async Task CompleteWithGoogle()
        {
            if (!CheckNetworkConnection()) return;
            if (IsBusy) return;
            IsBusy = true;
            try
            {
                // When Google services are unavailable, a popup with a single OK button is shown.
                // That button only closes the popup, and no sign-in is attempted.
                if (!IsGoogleServicesAvailable)
                {
                    #region [Service not Available on device]                
                    await PopupNavigation.Instance.PushAsync(new PopupDialog
                    {
                        PopupDialogTitle = Resource.ServiceNotFound,
                        MsgBody = Resource.ServiceNotFoundOndevice,
                        ActionButtonText = "",
                        CancelButtonText = Resource.Ok,
                        HasActionButton = false,
                        CancelButtonCommand = new DelegateCommand(async () => await PopupNavigation.Instance.PopAsync(true)).ObservesCanExecute(() => IsNotNavigating),
                        ActionButtonCommand = new DelegateCommand(() => { }),
                    }, false);
                    #endregion
                }
                else
                {
                    // logout from old google session
                    if (!string.IsNullOrEmpty(_googleService?.AccessToken))
                    {
                        _googleService.Logout();
                    }

                    //create user login event
                    EventHandler<GoogleClientResultEventArgs<GoogleUser>> userLoginDelegate = null;

                    // This handler detaches itself before reading the arguments. A single OnLogin
                    // event of any kind therefore ends the subscription.
                    userLoginDelegate = async (object sender, GoogleClientResultEventArgs<GoogleUser> e) =>
                    {
                        _googleService.OnLogin -= userLoginDelegate;
                        try
                        {
                            switch (e.Status)
                            {
                                case GoogleActionStatus.Completed:
                                    var googleUser = e.Data;
                                    if (googleUser != null)
                                    {
                                        // Set again because the outer method clears IsBusy once
                                        // LoginAsync returns, which can be before this handler
                                        // runs.
                                        IsBusy = true;

                                        var ellaVexDTO = new EllaVexDTOModel
                                        {
                                            ProviderKey = googleUser.Id ?? string.Empty,
                                            ProviderType = UserTypesEnum.Google.ToString(),
                                            Email = googleUser.Email ?? string.Empty,
                                            Photo = googleUser.Picture?.AbsoluteUri ?? string.Empty,

                                        };

                                        HandleRelatedSignUpParameters(ellaVexDTO);
                                        // The same result handling as the Facebook flow: an empty
                                        // dictionary stops quietly, "error" shows a generic alert,
                                        // and anything else counts as success.
                                        var dic = await RContext.RegisterNewSocialUser(ellaVexDTO);

                                        if (dic.Count == 0)
                                        {
                                            IsBusy = false;
                                            return;
                                        }

                                        if (dic.ContainsKey("error"))
                                        {
                                            await Application.Current.MainPage.DisplayAlert("Error", "Something Went Wronge", "Cancel");
                                            IsBusy = false;
                                            return;
                                        }

                                        await LoginSucceeded();

                                        IsBusy = false;
                                    }
                                    break;

                                // Each non-completed status shows an alert naming that status.
                                case GoogleActionStatus.Canceled:
                                    await Application.Current.MainPage.DisplayAlert("Google Auth", "Canceled", "Ok");
                                    break;

                                case GoogleActionStatus.Error:
                                    await Application.Current.MainPage.DisplayAlert("Google Auth", "Error", "Ok");
                                    break;

                                case GoogleActionStatus.Unauthorized:
                                    await Application.Current.MainPage.DisplayAlert("Google Auth", "Unauthorized", "Ok");
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            IsBusy = false;
                            LogUnhandledException(ex);
                        }
                    };
                    _googleService.OnLogin += userLoginDelegate;
                    // The outcome is delivered to the OnLogin handler above, not as the return
                    // value of this call.
                    await _googleService.LoginAsync();
                }
                IsBusy = false;

            }
            catch (System.Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        void CheckEnableLoginButton()
        {

            if (string.IsNullOrEmpty(EmailOrMobile))
                this.EmailOrMobileError = string.Empty;
            if (string.IsNullOrEmpty(Password))
                this.PasswordError = string.Empty;
            if (string.IsNullOrWhiteSpace(EmailOrMobile) || string.IsNullOrWhiteSpace(Password) || EmailOrMobile.Length <= 0 || Password.Length <= 0)
                this.EnableLoginButton = false;
            else

                this.EnableLoginButton = true;
        }
        /// <summary>
        /// Registers this device's push token for the logged-in user. It does nothing when offline.
        /// Failures are logged and not rethrown, so the rest of LoginSucceeded still runs.
        /// </summary>
        private async Task SendRegisterationFirebaseTokenToServerAsync()
        {
            if (!CheckNetworkConnection())
                return;

            try
            {
                NotifyRegisterModel notifyRegisterModel = null;
                notifyRegisterModel = new NotifyRegisterModel
                {
                    DeviceId =CrossDeviceInfo.Current.Id,
                    PlatForm = CrossDeviceInfo.Current.Platform.ToString(),
                    Token = CrossFirebasePushNotification.Current.Token,
                    UserId = ApplicationProperties.UserID,
                    IsLoggedOut = false,
                };
                if (notifyRegisterModel != null)
                    await this.LoginContext.FirebaseRegisterationToServer(notifyRegisterModel);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        #region [Commands-Methods]

        /// <summary>
        /// The login result comes back as a dictionary of flags. "IsLoggedIn" is tested first, so
        /// it wins over any error key. A password error clears the email/mobile error and the
        /// reverse is also true, so only one message shows at a time. An empty dictionary changes
        /// nothing.
        /// </summary>
        private async Task LoginButtonCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
                return;
            if (IsBusy)
                return;
            IsBusy = true;
            try
            {
                // The keyboard is dismissed before the network call, so it does not stay over the
                // screen while waiting.
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                var dic = await LoginContext.LoginAsync(new LoginDTOModel() { MobilePhoneOrEmail = EmailOrMobile, Password = Password });
                if (dic.Count == 0)
                {
                    IsBusy = false;
                    return;
                }
                if (dic.ContainsKey("IsLoggedIn"))
                {
                    await LoginSucceeded();
                }

                else if (dic.ContainsKey("passwordError"))
                {
                    PasswordError = Resource.passwordErrorTxt;
                    EmailOrMobileError = string.Empty;
                }

                else if (dic.ContainsKey("mobilePhoneOrEmailError"))
                {
                    EmailOrMobileError = Resource.mobilePhoneOrEmailErrorTxt;
                    PasswordError = string.Empty;
                }
            }
            finally
            {
                // The finally block releases IsBusy on every exit, including the early return and
                // exceptions. Exceptions then go on to the command's LogUnhandledException
                // callback.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Mobile local settings are loaded before any navigation. PageParameters is non-null
        /// whenever ReturnPage is set, because OnNavigatedTo stores both together. "ProfileView" is
        /// handled by popping the modal page rather than by navigating to it by name.
        /// </summary>
        private async Task NavigateToNeededPage()
        {

            await _articlesContext.GetMobileLocalSettings();
            if (!string.IsNullOrEmpty(ReturnPage))
            {
                EventsHelper.TrackEvent("Login_Successful", new Dictionary<string, string> { { "ReturnPage", ReturnPage } });

                if (ReturnPage == "ProfileView")
                    await Application.Current.MainPage.Navigation.PopModalAsync();
                else
                {
                    if (ReturnPage == "ArticleDetails")
                    {
                        // The flag is added to the parameter set received in OnNavigatedTo, and
                        // that set is then passed on to the article page.
                        PageParameters.Add("FromLoginToArticleDetails", true);

                    }

                    await this.NavigateToAsync(ReturnPage, PageParameters);
                }
            }
            else
            {
                // With no ReturnPage, the analytics event still records "ProfileView". The new
                // parameter set selects the More tab under ApplicationProperties.SelectedTabKey.
                EventsHelper.TrackEvent("Login_Successful", new Dictionary<string, string> { { "ReturnPage", "ProfileView" } });

                PageParameters = new NavigationParameters();
                PageParameters.Add(ApplicationProperties.SelectedTabKey, ApplicationProperties.MoreTabIndex);

                await NavigateToHomePage();
            }
        }

        /// <summary>
        /// A substring match on the current navigation path. When a Register page is already on the
        /// path, it goes back to that page instead of pushing a second one.
        /// </summary>
        private async Task NavigateRegisterExt()
        {
            if (this.NavigationService.GetNavigationUriPath().Contains("Register"))
                await this.NavigationService.GoBackAsync(this.PageParameters);
            else
                await this.NavigateToAsync(nameof(Register), this.PageParameters);
        }
        /// <summary>
        /// The stored parameters are forwarded so that a ReturnPage survives the forgot-password
        /// detour.
        /// </summary>
        private async Task NavigateForgetPassExt()
        {
            EventsHelper.TrackEvent("ForgotPassword_Clicked", null);
            await this.NavigateToAsync(nameof(ForgetPass), this.PageParameters);

        }

        /// <summary>
        /// The command parameter chooses "Terms" or "Privacy", and a missing or non-string value
        /// ends quietly. The current email and password are sent along so that OnNavigatedTo can
        /// restore them when the web view returns with FromPage set to WebViewPage. Any other
        /// string still opens the web page, but with an empty parameter set.
        /// </summary>
        private async Task TermsAndPrivacyCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
                return;
            if (IsBusy)
                return;
            IsBusy = true;

            var termsOrPrivacy = obj as string;
            if (string.IsNullOrEmpty(termsOrPrivacy))
            {
                IsBusy = false;
                return;
            }

            var parms = new NavigationParameters();
            switch (termsOrPrivacy)
            {
                case "Terms":
                    var termsURL = await TermsPrivacyContext.GetTermsURL();

                    // Without a URL there is nothing to show, so the flow stops and releases the
                    // busy flag.
                    if (string.IsNullOrEmpty(termsURL))
                    {
                        IsBusy = false;
                        return;
                    }

                    parms.Add("Title", Resource.TermsLabel);
                    parms.Add("PageURL", termsURL);
                    parms.Add("EmailOrMobile", EmailOrMobile);
                    parms.Add("Password", Password);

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
                    parms.Add("EmailOrMobile", EmailOrMobile);
                    parms.Add("Password", Password);

                    break;
                default:
                    break;
            }

            await this.NavigateToAsync(nameof(WebViewPage), parms);
            IsBusy = false;
        }
        #endregion

        #endregion
        #region [On-Navigation-Methods]

        /// <summary>
        /// Returning here by back navigation while signed in (IsGuest false) immediately goes back
        /// again, so a logged-in user does not land on the login screen. The casts throw if
        /// "ArticleId" or "IsForgetPasswordMode" holds a value of another type. Without
        /// "ReturnPage", both fields are cleared.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.Back && !ApplicationProperties.IsGuest)
            {
                await this.GoBackAsync(false, true, parameters as NavigationParameters);
                return;
            }

            if (parameters.ContainsKey("ArticleId"))
                ArticleId = (int)parameters["ArticleId"];

            if (parameters.ContainsKey("IsForgetPasswordMode"))
                IsForgetPasswordMode = (bool)parameters["IsForgetPasswordMode"];

            base.OnNavigatedTo(parameters);
            if (parameters.ContainsKey("ReturnPage"))
            {
                ReturnPage = parameters["ReturnPage"] as string;
                PageParameters = parameters;
            }
            else
            {
                EmailOrMobile = string.Empty;
                Password = string.Empty;
            }

            try
            {
                // This runs after the clearing above, so values handed back from the web view
                // override the emptied fields. Errors here are reported to crash tracking rather
                // than rethrown.
                if (parameters.ContainsKey("FromPage") && parameters.GetValue<string>("FromPage") == nameof(WebViewPage))
                {
                    if (parameters.ContainsKey("EmailOrMobile"))
                        EmailOrMobile = parameters.GetValue<string>("EmailOrMobile");
                    if (parameters.ContainsKey("Password"))
                        Password = parameters.GetValue<string>("Password");
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }

        }

        #endregion
    }

    #endregion
}
