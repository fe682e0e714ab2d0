using AutoMapper;
using CustomActions;
using CustomActions.Common.Cache;
using FFImageLoading;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.Authentication;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models.Authentication;
using PHR_MVVM.Validations;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.Authentication
{
    // This class responsible for forgetpassword page with it's commands and events
    internal class ForgetPasswordViewModel : BaseViewModel
    {
        // require injected loginContext to use ForgetPassword api in business layer
          private LoginContext LoginContext { get; set; } 
      
        //required NavigationParams to be part of navigation object with uri to forgetpassword page      
        INavigationParameters NavigationParams;
        
        //required user model to be populated and send along forget password request
        private UserVerifyUIModel userVerifyUIModel;
        
        // booleans need to be changed to show various error messages and set button enabled
        private string errorMsg="";
        /// <summary>
        /// Holds the raw entry with its rules; the request uses the trimmed copy in
        /// UserVerifyUIModel.
        /// </summary>
        private ValidatableObject<string> mobilePhoneOrEmail;
        /// <summary>
        /// Bound to the Next button and set only from the validation result or the request outcome.
        /// </summary>
        private bool enableNextButton;

        // properties tied to xaml layout for UI functions
        #region public properties
        //requried to send during ForgetPassword api request
        public UserVerifyUIModel UserVerifyUIModel { get => userVerifyUIModel ; set => SetProperty(ref userVerifyUIModel, value, onChanged: ()=> { }); }
        // post the mobile phone or email that user entered
        public ValidatableObject<string> MobilePhoneOrEmail { get => mobilePhoneOrEmail; set => SetProperty(ref mobilePhoneOrEmail, value); }
        // show popup error message in forgetpassword from business layer function if needed "Wrong mobilephone or email"
        public string ErrorMsg { get => errorMsg; set => SetProperty(ref errorMsg , value); }
        // flag to enable Next Button if error message is empty this flag set to False during business error or set as true in case correct excution of business layer
        public bool EnableNextButton { get => enableNextButton; set => SetProperty(ref enableNextButton, value); }
        // booleans to know that this view forget password is navigated from login or registration page to navigate back
        public bool fromRegister { get; set; }

        #endregion
         
        //commands tied to UI clicks or events or entered data
        #region commands 
        public DelegateCommand NavigateVerifactionCodeCommand { get; }
        /// <summary>
        /// Closes this screen and goes back.
        /// </summary>
        public DelegateCommand CloseViewCommand { get; }
        /// <summary>
        /// Declared but never assigned here, so it stays null.
        /// </summary>
        public DelegateCommand<string> CheckValidationCommand { get; }
        
        #endregion
        /// <summary>
        /// Both commands observe IsNotNavigating, so neither can run again while a navigation is in
        /// progress.
        /// </summary>
        public ForgetPasswordViewModel(LoginContext loginContext, IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            // load business layer to proceeding
            LoginContext = loginContext;
         
            // bind functions to commands
            NavigateVerifactionCodeCommand = new BaseCommandHandler(NavigateVerifactionCodeCommandExt, null, (exception) => LogUnhandledException(exception)).ObservesCanExecute(() => IsNotNavigating);
            // Closing passes no error handler, because it only navigates back.
            CloseViewCommand = new BaseCommandHandler(CloseViewCommandExt, null, null).ObservesCanExecute(() => IsNotNavigating);

            //instantiate the main model to save data that user will fill in
            MobilePhoneOrEmail = new ValidatableObject<string>(CheckMobilePhoneOrEmailValidation);
            // The backing field is set directly, so no change notification is raised before the
            // view binds.
            userVerifyUIModel = new UserVerifyUIModel();
        }

        /// <summary>
        /// Copies the entry into the request model only when every rule passes.
        /// </summary>
        private void CheckMobilePhoneOrEmailValidation()
        {
            // Called on every change of the entry and once on arrival, so the Next button follows
            // the current validity of the text.
            if (MobilePhoneOrEmail.Validate())
            {
                EnableNextButton = true;
                // The model is updated only while the value passes its rules, so a failing entry
                // leaves the last valid value in place.
                UserVerifyUIModel.MobilePhoneOrEmail = MobilePhoneOrEmail.Value;
            }
            else
            {
                // Leaves the last valid value in the model while Next is disabled.
                EnableNextButton = false;
            }
        }

        /// <summary>
        /// Sets IsBusy and disables Next before any check, so a failed validation or a missing
        /// network connection returns with the screen still busy and the button disabled.
        /// </summary>
        async Task NavigateVerifactionCodeCommandExt()
        {
            // this is a mandatory function to hide keyboard during moves between pages without it buttons will not work as navigation will not be instantiated
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();

            // we are in loading state 
            IsBusy = true;

            // in case next button is clicked then we dont need listen on buttonclick anymore
            EnableNextButton = false;

            // first validation step validate the userinput egyptian phone or email
            if (MobilePhoneOrEmail.Validate())
            {
                // The zero is checked before Trim, so an entry with leading spaces such as "
                // 0100..." keeps its zero.
                if (UserVerifyUIModel.MobilePhoneOrEmail.StartsWith("0") && !UserVerifyUIModel.MobilePhoneOrEmail.Contains("@"))
                {
                    // Strips one leading zero from a phone entry only; an entry containing "@" is
                    // an e-mail and keeps its first character. Example: "01001234567" becomes
                    // "1001234567".
                    UserVerifyUIModel.MobilePhoneOrEmail = UserVerifyUIModel.MobilePhoneOrEmail.Remove(0,1);
                }
                // remove anyunknown spaces
                UserVerifyUIModel.MobilePhoneOrEmail = UserVerifyUIModel.MobilePhoneOrEmail.Trim();

                // second validation state custom validation rules check the phone or email corrct
                if (MobilePhoneOrEmail.Validate())
                {
                    //  yes we are in loading state 
                    IsBusy = true;

                    // check internet connection
                    if (!CheckNetworkConnection()) return;

                    // set phone as default country Egypt wait for country picker
                    UserVerifyUIModel.IsEgypt = UserVerifyUIModel.MobilePhoneOrEmail.StartsWith("5") || UserVerifyUIModel.MobilePhoneOrEmail.StartsWith("9") ? false : true;

                    // wrap up our validation uimodel into business model to send it inside api
                    var model = Mapper.Map<UserVerifyModel>(UserVerifyUIModel);

                    // Only Android starts the SMS retriever, and it is started before the request
                    // so the code message can be caught once the back end sends it.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        //start smsretriver to capture verificationcode during forgetpassword
                        DependencyService.Get<IHashService>().StartSmsRetriverReciever();
                    }                    

                    // forget password function will check whether user is mobilePhone or Email and call it's responsible call
                    string userID = await LoginContext.ForgetPassword(model);

                    // disable next button again cause we move down
                    EnableNextButton = false;

                    // the returned id != null (there is no error) and return user id success
                    if (userID != null)
                    {
                        // we are no longer in loading state 
                        IsBusy = false;

                        // save this userID as application cache to use it later inside verification code page
                        ApplicationProperties.UserID = userID.ToString();
                        
                        //set this booleans to be captured by next page 
                        NavigationParams.Add("isForgetPasswordMode", true);
                        //navigate back to this screen from next verificationcode
                        NavigationParams.Add("fromRegister", fromRegister);
                                               
                        // natiavte to verificationcode page
                        await NavigateToAsync("VerificationCode", NavigationParams, true, true);

                    }
                    // the returned model == null (there is business error) and return user invalid
                    else if (userID == null)
                    {
                        // user not found so we set error message prop to proper message
                        IsBusy = false;
                        // A null user id means the account was not found; the button is enabled
                        // again so the user can correct the entry and retry.
                        ErrorMsg = CustomActions.Common.Translation.Resx.Resource.MobilePhoneOrEmailRequired;
                        EnableNextButton = true;
                    }
                    // the returned model != null (there is server error) and return 
                    else
                    {
                        // server returned error or no returned json
                        IsBusy = false;
                        // This branch never runs, because the two checks above already cover both
                        // null and non-null ids.
                        EnableNextButton = true;
                    }
                    // Runs on every path that reaches the back-end call, so the busy indicator is
                    // cleared even if a branch above did not clear it.
                    IsBusy = false;
                }
            }
        }

        async Task CloseViewCommandExt()
        {
            // The two flags are passed unchanged to the base navigation helper.
            await GoBackAsync(false, true);
        }

       /// <summary>
       /// Each arrival adds another not-empty rule to the same object, so repeated visits stack
       /// duplicate rules.
       /// </summary>
       public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // add custom validation rules to our validatable object
            //not empty rule
            MobilePhoneOrEmail.Validations.Add(new IsEmptyValidationRule());

            //check validation upon each key up to determin wether next button is enabled or not
            CheckMobilePhoneOrEmailValidation();

            //save a local copy of navigationparams to be used during execution here
            NavigationParams = parameters;
            // if this booleans is exist as registraton navigate to forgetpassword then do not navigate back to login screen
            if (parameters.ContainsKey("fromRegister"))
            {
                // Kept so that the verification screen can return the user to registration instead
                // of login.
                fromRegister = parameters.GetValue<bool>("fromRegister");
            }
        }
    }
}
