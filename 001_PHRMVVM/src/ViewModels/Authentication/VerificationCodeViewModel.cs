/*
 * Runs the four-digit verification code screen. The digits are joined and checked through
 * LoginContext, and the returned dictionary decides the next step: finish registration, continue
 * to related-account setup, move to reset-password in forgot-password mode, or show an error. A
 * one-second timer started in the constructor counts down 120 seconds. ResendOpacity doubles as
 * the resend gate, where 1 allows a resend and 0.3 blocks it. OnNavigatedTo must run before
 * verifying, because it stores the navigation parameters and sets the mode flags that
 * VerifyCommandExt branches on.
 */
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Singletons;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.Authentication
{
    /// <summary>
    /// Verification ViewModel.
    /// </summary>
    class VerificationCodeViewModel : BaseViewModel
    {
        private LoginContext LoginContext { get; set; }
        public INavigationService navigationService { get; set; }

        string firstVerificationDigit;
        /// <summary>
        /// Gets or sets the FirstVerificationDigit;
        /// </summary>
        public string FirstVerificationDigit
        {
            get
            {
                return firstVerificationDigit;
            }
            set
            {
                SetProperty(ref firstVerificationDigit, value);
            }
        }

        string secondVerificationDigit;
        /// <summary>
        /// Gets or sets the SecondVerificationDigit.
        /// </summary>
        public string SecondVerificationDigit
        {
            get
            {
                return secondVerificationDigit;
            }
            set
            {
                SetProperty(ref secondVerificationDigit, value);
            }
        }

        string thirdVerificationDigit;
        /// <summary>
        /// Gets or sets the ThirdVerificationDigit.
        /// </summary>
        public string ThirdVerificationDigit

        {
            get
            {
                return thirdVerificationDigit;
            }
            set
            {
                SetProperty(ref thirdVerificationDigit, value);
            }
        }

        string fourthVerificationDigit;
        /// <summary>
        /// Gets or sets the FourthVerificationDigit.
        /// </summary>
        public string FourthVerificationDigit

        {
            get
            {
                return fourthVerificationDigit;
            }
            set
            {
                SetProperty(ref fourthVerificationDigit, value);
            }
        }
        /// <summary>
        /// Gets the verfication button command.
        /// </summary>
        public DelegateCommand NavigateResetPasswordCommand { get; }

        /// <summary>
        /// Holds either the server's NotVerified message or the prompt shown when digits are
        /// missing; a full submit clears it first.
        /// </summary>
        string errorMsg;
        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        public string ErrorMsg
        {
            get => errorMsg;
            set
            {
                SetProperty(ref errorMsg, value);
            }
        }

        /// <summary>
        /// Set from the IsVerified parameter; when true it is passed to the verify call in place of
        /// IsForgetPasswordMode.
        /// </summary>
        bool IsVerified;
        /// <summary>
        /// Set from the isForgetPasswordMode parameter; it selects the reset-password branch in
        /// VerifyCommandExt and the analytics event names on resend.
        /// </summary>
        bool IsForgetPasswordMode;

        /// <summary>
        /// Generate  verification code.
        /// </summary>
        public DelegateCommand ResendCommand { get; }

        /// <summary>
        ///  Verification code.
        /// </summary>
        public DelegateCommand vCommand { get; }

        bool resend;
        public bool Resend
        {
            get => resend;
            set
            {
                SetProperty(ref resend, value);
            }
        }
        int interval;
        public int Interval
        {
            get => interval;
            set
            {
                SetProperty(ref interval, value);
            }
        }


        string ReturnPage { get; set; }

        bool fromLogin { get; set; }

        bool fromRegister { get; set; }

        bool registerWithEmail;
        public bool RegisterWithEmail
        {
            get => registerWithEmail;
            set => registerWithEmail = value;
        }

        /// <summary>
        /// Text of the remaining seconds; Countdown rewrites it on each tick.
        /// </summary>
        string countdownCounter;
        /// <summary>
        /// Gets or sets the countdown counter for download time timer.
        /// </summary>
        public string CountdownCounter
        {
            get => countdownCounter;
            set
            {
                SetProperty(ref countdownCounter, value);
            }
        }

        /// <summary>
        /// Also acts as the resend gate: ResendVerificationCode proceeds only when this is exactly
        /// 1, which Countdown sets only at the end of a countdown.
        /// </summary>
        double resendOpacity;
        /// <summary>
        /// Gets and sets Resend OTP Opacity .
        /// </summary>
        public double ResendOpacity
        {
            get => resendOpacity;
            set
            {
                SetProperty(ref resendOpacity, value);
            }
        }

        /// <summary>
        /// Remaining seconds of the current countdown; Countdown starts it at 120 and lowers it by
        /// one per tick down to 0.
        /// </summary>
        int elapsedTime;
        /// <summary>
        ///  Down Count Timer Time Remain.
        /// </summary>
        public int ElapsedTime
        {
            get
            {
                return elapsedTime;
            }
            set
            {
                SetProperty(ref elapsedTime, value);
            }
        }

        /// <summary>
        /// Resends since the last reset; the first three restart the countdown and the fourth
        /// leaves resend blocked.
        /// </summary>
        int resendBTNClicked;
        /// <summary>
        ///  Resend BTN RemainTimer.
        /// </summary>
        public int ResendBTNClicked
        {
            get
            {
                return resendBTNClicked;
            }
            set
            {
                SetProperty(ref resendBTNClicked, value);
            }
        }

        /// <summary>
        /// Gets the CloseView button command.
        /// </summary>
        public DelegateCommand CloseViewCommand { get; }

        /// <summary>
        /// Gets the Cancele button command.
        /// </summary>
        public DelegateCommand<object> EndTimerCommand { get; }

        /// <summary>
        /// Parameters received on forward arrival, reused and extended for the onward navigation
        /// from VerifyCommandExt.
        /// </summary>
        INavigationParameters NavigationParams;

        /// <summary>
        /// This property used to know if the message content Single User OR Multi User
        /// </summary>
        bool _IsAddingRelatedAccount;
        public bool IsAddingRelatedAccount
        {
            get => _IsAddingRelatedAccount;
            set => SetProperty(ref _IsAddingRelatedAccount, value);

        }
        public VerificationCodeViewModel(LoginContext loginContext, IMapper mapper, INavigationService navigationService)
            : base(mapper, navigationService)
        {
            this.navigationService = navigationService;
            LoginContext = loginContext;

            // All three commands are blocked while IsNotNavigating is false; the close command is
            // given no exception handler.
            ResendCommand = new BaseCommandHandler(ResendVerificationCode, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            vCommand = new BaseCommandHandler(VerifyCommandExt, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            CloseViewCommand = new BaseCommandHandler(async () => await GoBackAsync(), exceptionHandler: null)
                .ObservesCanExecute(() => IsNotNavigating);
            // The countdown starts as soon as the view model is built, so resend stays blocked for
            // the first 120 seconds.
            Countdown();
        }

        private async void ResendVerificationCode()
        {
            // Because ResendOpacity is 1 only after a countdown has reached 0, a second timer is
            // never started while one is running. Example: clicks one to three raise the counter
            // to 1, 2 and 3, and each restarts the countdown. Countdown overwrites the ElapsedTime
            // of 10 with 120, so each wait is 120 seconds.
            if (ResendOpacity == 1)
            {
                ResendOpacity = 0.3;
                ResendBTNClicked++;
                if (ResendBTNClicked < 4)
                {
                    ElapsedTime = 10;
                    Countdown();
                }
                // The digit fields are cleared before the new code is requested, so the user
                // enters the new code into empty fields.
                FirstVerificationDigit = "";
                SecondVerificationDigit = "";
                ThirdVerificationDigit = "";
                FourthVerificationDigit = "";
                await ResendCode();
                // Event names differ between the registration flow and the forgot-password flow.
                if (!IsForgetPasswordMode)
                {
                    EventsHelper.TrackEvent("Register_VerifyCode_ResendClick");
                }
                else
                {
                    EventsHelper.TrackEvent("ForgotPass_Code_ResendClick");
                }
                // On the fourth resend no countdown is restarted and ResendOpacity stays 0.3; the
                // counter and the gate are reset only after a one-day delay inside this method.
                if (ResendBTNClicked == 4)
                {
                    ElapsedTime = 0;
                    await Task.Delay(TimeSpan.FromDays(1));
                    ResendBTNClicked = 0;
                    ResendOpacity = 1;
                }

            }
        }
        void Countdown()
        {
            // Starts a Device timer that ticks every second. Each tick with time left lowers
            // ElapsedTime, publishes it as CountdownCounter, holds ResendOpacity at 0.3 and
            // returns true to keep the timer alive. The while loop returns on its first pass, so
            // it acts as one check per tick. Example: from 120 the first tick shows "119" and the
            // 120th shows "0". The next tick finds 0, sets ResendOpacity to 1 if fewer than four
            // resends were made or 0.3 otherwise, and returns false to stop the timer.
            ElapsedTime = 120;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                while (ElapsedTime != 0)
                {
                    CountdownCounter = (--ElapsedTime).ToString();
                    ResendOpacity = 0.3;
                    return true;
                }
                if (resendBTNClicked < 4)
                {
                    ResendOpacity = 1;
                }
                else
                {
                    ResendOpacity = 0.3;
                }
                return false;
            });
        }
        private async Task VerifyCommandExt()
        {
            // Returns without a connection; everything after this is inside a try, so any failure
            // clears IsBusy and is logged rather than thrown.
            var _isInternetConnected = CheckNetworkConnection();
            if (!_isInternetConnected) return;
            try
            {
                DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                Dictionary<string, string> messageHolder = new Dictionary<string, string>();

                // All four digits must be non-empty; otherwise ErrorMsg gets the
                // VerificationCodeSent resource and no request is made.
                if (!string.IsNullOrEmpty(FirstVerificationDigit)
                  && !string.IsNullOrEmpty(SecondVerificationDigit)
                  && !string.IsNullOrEmpty(ThirdVerificationDigit)
                  && !string.IsNullOrEmpty(FourthVerificationDigit))
                {
                    ErrorMsg = string.Empty;
                    // When a related account is being added, the related user's ID is used,
                    // falling back to the main user ID if none is set; otherwise the main user ID
                    // is used.
                    string UserIdUsedInVerifyCall = IsAddingRelatedAccount ? ApplicationProperties.RelatedUserID ?? ApplicationProperties.UserID : ApplicationProperties.UserID;
                    // Digits are joined in order, e.g. "1", "2", "3", "4" gives "1234".
                    string VerificationCode = FirstVerificationDigit + SecondVerificationDigit + ThirdVerificationDigit + FourthVerificationDigit;
                    IsBusy = true;

                    // The third argument is true whenever either flag is set: IsVerified true
                    // passes true, and IsVerified false passes IsForgetPasswordMode.
                    messageHolder = IsVerified
                        ? await LoginContext.IsVerifiedUser(UserIdUsedInVerifyCall, VerificationCode, IsVerified)
                        : await LoginContext.IsVerifiedUser(UserIdUsedInVerifyCall, VerificationCode, IsForgetPasswordMode);

                    IsBusy = false;
                    // An empty result makes the user a guest, unless a related account is being
                    // added, and stops without a message.
                    if (messageHolder.Count == 0)
                    {
                        if (!IsAddingRelatedAccount)
                            ApplicationProperties.IsGuest = true;
                        return;
                    }

                    // A verified code outside forgot-password mode ends guest status (except for
                    // related-account adds), and the overlay is shown before any navigation.
                    if (messageHolder.ContainsKey("Verified") && !IsForgetPasswordMode)
                    {
                        IsBusy = false;
                        if (!IsAddingRelatedAccount)
                            ApplicationProperties.IsGuest = false;
                        await ShowAnimationOverLay("");
                        // A related-account add goes on to RelatedAccountInfo with the received
                        // parameters and skips the session setup below.
                        if (IsAddingRelatedAccount)
                        {
                            if (!_isInternetConnected) return;
                            await NavigateToAsync("RelatedAccountInfo", NavigationParams);
                            return;
                        }

                        // Marks the cached dashboard, medical records, visits and related users
                        // for reloading and flags the session as started.
                        SingletonDashboardInfo.CurrentInstance.SetNearestAppointmentsNeedUpdateValue(true);
                        SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(true);
                        SingletonVisits.CurrentInstance.SetRecordsNeedUpdateValue(true);
                        SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
                        App.IsSessionStarted = true;
                        // Registers this device's push token with the server and saves the user's
                        // language and country configuration; a failure in either is swallowed
                        // after clearing IsBusy, so navigation still happens.
                        try
                        {
                            NotifyRegisterModel notifyRegisterModel = null;
                            notifyRegisterModel = new NotifyRegisterModel
                            {
                                DeviceId = Plugin.DeviceInfo.CrossDeviceInfo.Current.Id,
                                PlatForm = Plugin.DeviceInfo.CrossDeviceInfo.Current.Platform.ToString(),
                                Token = Plugin.FirebasePushNotification.CrossFirebasePushNotification.Current.Token,
                                UserId = CustomActions.Common.Cache.ApplicationProperties.UserID,
                                IsLoggedOut = false
                            };
                            if (notifyRegisterModel != null)
                            {
                                await LoginContext.FirebaseRegisterationToServer(notifyRegisterModel);
                            }
                            await SetUserConfiuration();
                        }
                        catch (Exception)
                        {
                            IsBusy = false;
                        }
                        // With a ReturnPage set, a null NavigationParams is replaced first and the
                        // More tab index is added under the selected-tab key. The flow then
                        // navigates to ReturnPage, except that ProfileView is reached by going
                        // back instead.
                        if (ReturnPage != null)
                        {
                            #region EventTrackring
                            EventsHelper.TrackEvent("Register_Successful", new Dictionary<string, string> {
                                { "ReturnPage", ReturnPage }
                            });
                            #endregion
                            if (NavigationParams == null)
                            {
                                NavigationParams = new NavigationParameters();
                            }
                            NavigationParams.Add(ApplicationProperties.SelectedTabKey, ApplicationProperties.MoreTabIndex);
                            if (!_isInternetConnected) return;
                            if (ReturnPage != "ProfileView")
                            {
                                await NavigateToAsync(ReturnPage, NavigationParams);
                                return;
                            }
                            if (!_isInternetConnected) return;
                            await GoBackAsync();
                            return;
                        }
                        #region EventTrackring
                        // Without a ReturnPage the event is still tracked with ProfileView, mobile
                        // local settings are reloaded and the flow goes back.
                        EventsHelper.TrackEvent("Register_Successful", new Dictionary<string, string> {
                                            { "ReturnPage", "ProfileView" }
                        });
                        #endregion
                        await _articlesContext.GetMobileLocalSettings();
                        await GoBackAsync();
                        return;
                    }

                    else if (IsForgetPasswordMode && messageHolder.ContainsKey("Verified"))
                    {
                        #region EventTrackring
                        // In forgot-password mode a verified code continues to ResetPassword;
                        // IsForgetPasswordMode is added under the key that ResetPasswordViewModel
                        // reads on arrival.
                        EventsHelper.TrackEvent("ForgotPassword_Change_Success");
                        #endregion
                        NavigationParams.Add("fromRegister", fromRegister);
                        NavigationParams.Add("IsForgetPasswordMode", IsForgetPasswordMode);
                        await NavigateToAsync("ResetPassword", NavigationParams);
                        return;
                    }

                    else if (messageHolder.ContainsKey("NotVerified"))
                    {
                        // A NotVerified entry carries the message shown to the user; the user
                        // stays a guest unless a related account is being added.
                        IsBusy = false;
                        ErrorMsg = messageHolder["NotVerified"];
                        if (!IsAddingRelatedAccount)
                            ApplicationProperties.IsGuest = true;
                    }
                }
                else
                {
                    ErrorMsg = Resource.VerificationCodeSent;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }


        async Task SetUserConfiuration()
        {
            // Sends the stored user ID, language and the country ID from LocationHelpers to the
            // server through LoginContext.
            await LoginContext.SetUserConfiguration(CustomActions.Common.Cache.ApplicationProperties.UserID, CustomActions.Common.Cache.ApplicationProperties.Language, LocationHelpers.GetCountryId());
        }

        /// <summary>
        /// Send a request to the server for resend the verification code.
        /// </summary>
        /// <returns>string</returns>
        async Task<object> ResendCode()
        {
            // Returns null with no connection, an empty string after a logged failure, and
            // otherwise whatever LoginContext returns; ResendVerificationCode ignores the result.
            if (!CheckNetworkConnection()) return null;
            try
            {
                IsBusy = true;
                string UserIdUsedInVerifyCall = IsAddingRelatedAccount ? ApplicationProperties.RelatedUserID ?? ApplicationProperties.UserID : ApplicationProperties.UserID;
                // On Android the SMS retriever receiver is started before the new code is
                // requested.
                if(Device.RuntimePlatform == "Android")
                {
                    DependencyService.Get<IHashService>().StartSmsRetriverReciever();
                }
                var res = await LoginContext.ResendVerificationCode(UserIdUsedInVerifyCall);
                IsBusy = false;
                return res;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
                return string.Empty;
            }
        }

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Back navigation to this page passes straight through and forwards the parameters,
            // unless a related account is being added or the user is still a guest; in those cases
            // the page stays and reads its parameters again.
            if (parameters.GetNavigationMode() == NavigationMode.Back && !IsAddingRelatedAccount && !ApplicationProperties.IsGuest)
            {
                await GoBackAsync(keyValuePairs: parameters as NavigationParameters);
                return;
            }
            base.OnNavigatedTo(parameters);
            if (parameters != null)
            {
                NavigationParams = parameters;
            }
            // Each flag is read only when its key is present, so a missing key keeps the previous
            // value; keys must match exactly as written, such as the lower-case
            // isForgetPasswordMode.
            if (parameters.ContainsKey("ReturnPage"))
            {
                ReturnPage = parameters["ReturnPage"] as string;
            }
            if (parameters.ContainsKey("isForgetPasswordMode"))
            {
                IsForgetPasswordMode = parameters.GetValue<bool>("isForgetPasswordMode");
            }
            if (parameters.ContainsKey("AddingRelatedAccount"))
            {
                IsAddingRelatedAccount = parameters.GetValue<bool>("AddingRelatedAccount");
            }
            if (parameters.ContainsKey("IsVerified"))
            {
                IsVerified = parameters.GetValue<bool>("IsVerified");
            }
            if (parameters.ContainsKey("registerWithEmail"))
            {
                RegisterWithEmail = parameters.GetValue<bool>("registerWithEmail");
            }
        }
    }
}
