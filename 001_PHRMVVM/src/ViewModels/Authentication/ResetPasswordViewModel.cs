/*
 * Drives the new-password screen with two validatable password fields. Their validation callbacks
 * keep IsValidPassword and IsValidConfirmationPassword in step with each other. A Next command
 * submits the new password through LoginContext and then returns to Login. Validation rules are
 * attached only in OnNavigatedTo, so until the first forward arrival neither field has rules and
 * the confirm-rule refresh finds nothing to update. OnNavigatedTo also keeps the incoming
 * navigation parameters, which the Next command reuses when it navigates to Login after a
 * successful reset.
 */
using AutoMapper;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Validations;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.Authentication
{
    /// <summary>
    /// Reset Password for New User ViewModel.
    /// </summary>
    class ResetPasswordViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected context that sends the password reset request in NextBtnCommandExt.
        /// </summary>
        readonly LoginContext loginContext;

        /// <summary>
        /// Gets the ForgetPassword button command.
        /// </summary>
        public DelegateCommand NextBtnCommand { get; }

        ValidatableObject<string> newPassword;
        /// <summary>
        /// Gets or sets the new password.
        /// </summary>
        public ValidatableObject<string> NewPassword
        {
            get => newPassword;
            set
            {
                SetProperty(ref newPassword, value);
            }
        }

        ValidatableObject<string> confirmNewPassword;
        /// <summary>
        /// Gets or sets the ConfirmNewPassword.
        /// </summary>
        public ValidatableObject<string> ConfirmNewPassword
        {
            get => confirmNewPassword;
            set
            {
                SetProperty(ref confirmNewPassword, value);
            }
        }
        bool isValidPassword;
        /// <summary>
        /// A flag used for indicate if password if valide.
        /// </summary>
        public bool IsValidPassword
        {
            get => isValidPassword;
            set
            {
                SetProperty(ref isValidPassword, value);
            }
        }

        bool isValidConfirmationPassword;
        /// <summary>
        /// A flag used for indicate if password if valide.
        /// </summary>
        public bool IsValidConfirmationPassword
        {
            get => isValidConfirmationPassword;
            set
            {
                SetProperty(ref isValidConfirmationPassword, value);
            }
        }

        string ReturnPage { get; set; }

        /// <summary>
        /// Parameters received on forward arrival; the Next command adds IsForgetPasswordMode to
        /// this same instance and passes it on to Login.
        /// </summary>
        INavigationParameters NavigationParams;
        bool IsForgetPasswordMode;

        bool fromRegister { get; set; }
        public ResetPasswordViewModel(IMapper mapper, INavigationService navigationService, LoginContext loginContext)
            : base(mapper, navigationService)
        {
            // The command can run only while IsNotNavigating is true, and exceptions thrown by the
            // handler go to LogUnhandledException.
            NextBtnCommand = new BaseCommandHandler(NextBtnCommandExt, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            NewPassword = new ValidatableObject<string>(CheckPasswordValidations);
            ConfirmNewPassword = new ValidatableObject<string>(CheckConfrimPasswordValidations);

            this.loginContext = loginContext;
        }

        private void CheckPasswordValidations()
        {
            // Re-checks both fields after the new password changes, refreshing the confirm rule
            // first so it compares against the current new password. An empty confirm field keeps
            // its existing IsValid instead of being validated again, so a field the user has not
            // filled in is not re-flagged. When both validate but differ, e.g. "abcdefg1" and
            // "abcdefg2", the Equals check fails, both flags go false and the confirm error
            // message is set.
            RefreshConfirmPasswordRule();
            if (NewPassword.Validate() && (string.IsNullOrEmpty(ConfirmNewPassword.Value) ? ConfirmNewPassword.IsValid : ConfirmNewPassword.Validate()))
            {
                if (!ConfirmNewPassword.Value.Equals(NewPassword.Value))
                {
                    IsValidConfirmationPassword = false;
                    ConfirmNewPassword.ErrorMsg = CustomActions.Common.Translation.Resx.Resource.ConfirmPassword;
                    IsValidPassword = false;
                }
                else
                {
                    IsValidPassword = true;
                }
            }
            else
            {
                IsValidPassword = false;
            }
        }

        private void CheckConfrimPasswordValidations()
        {
            // Validates only the confirm field and relies on NewPassword.IsValid as last computed,
            // without re-running the new-password rules.
            RefreshConfirmPasswordRule();
            if (ConfirmNewPassword.Validate() && NewPassword.IsValid)
            {
                IsValidPassword = true;
            }
            else
            {
                IsValidPassword = false;
                IsValidConfirmationPassword = false;

            }
        }

        private void RefreshConfirmPasswordRule()
        {
            // Copies the current new password into the first IsConfirmPassword rule on the confirm
            // field; before OnNavigatedTo adds that rule the pattern match fails and nothing
            // changes.
            if (ConfirmNewPassword.Validations.FirstOrDefault(v => v is IsConfirmPassword) is IsConfirmPassword confirmPasswordValidations)
            {
                confirmPasswordValidations.Password = NewPassword.Value;
            }
        }

        async Task NextBtnCommandExt()
        {
            // Returns early with no network connection or while an earlier submit is still busy;
            // IsBusy is cleared in finally, so a thrown request cannot leave the page stuck busy.
            var _isInternetConnected = CheckNetworkConnection();
            if (!_isInternetConnected) return;

            if (IsBusy) return;

            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            IsBusy = true;
            try
            {
                if (await loginContext.ResetPassword(NewPassword.Value))
                {
                    // On success the overlay shows for 500 ms, then the flow navigates to Login
                    // with the stored parameters plus IsForgetPasswordMode = true; the overlay is
                    // hidden once navigation returns.
                    ShowAnimationOverlay = true;
                    await Task.Delay(500);
                    NavigationParams.Add("IsForgetPasswordMode", true);
                    await NavigateToAsync("Login", NavigationParams);
                    ShowAnimationOverlay = false;
                }
                else
                {
                    // A false result keeps the user on this page, and IsValidPassword ends up true
                    // rather than false.
                    IsValidPassword = true;
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Arriving here by back navigation immediately navigates back again, so the page is
            // passed through in that case.
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                await GoBackAsync();
            }
            else
            {
                NewPassword.Validations.Add(new IsMaxLength30CharRule());
                NewPassword.Validations.Add(new IsEmptyValidationRule());
                NewPassword.Validations.Add(new IsContainOneLetter());
                NewPassword.Validations.Add(new IsMinLengthNumberRule(8));
                ConfirmNewPassword.Validations.Add(new IsConfirmPassword());

                // Each forward arrival starts with both fields and IsValidPassword marked invalid
                // until the user types.
                NewPassword.IsValid = false;
                ConfirmNewPassword.IsValid = false;
                IsValidPassword = false;

                // Kept for NextBtnCommandExt; ReturnPage and IsForgetPasswordMode are read only
                // when their keys are present, and the cast requires IsForgetPasswordMode to hold
                // a bool.
                NavigationParams = parameters;
                if (parameters.ContainsKey("ReturnPage"))
                {
                    ReturnPage = parameters["ReturnPage"] as string;
                }
                if (parameters.ContainsKey("IsForgetPasswordMode"))
                {
                    IsForgetPasswordMode = (bool)parameters["IsForgetPasswordMode"];
                }

            }
        }
    }
}
