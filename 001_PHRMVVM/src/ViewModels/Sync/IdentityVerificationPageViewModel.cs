/*
 * Runs a two-stage check of a phone number before syncing records from a chosen hospital entity:
 * the user picks an account and an entity, enters a mobile number, receives a one-time code and
 * types it as four separate digits. The constructor wires the commands, starts loading the entity
 * list through the injected sync context and fills the account list. The main button first orders
 * the code and reveals the verification section, then on the next press checks the digits and, on
 * success, opens "HospitalFilesPage" with the chosen user, entity and number. A ten-second
 * countdown drives ElapsedTime and ResendOpacity, and these gate the resend command. MobileNumber
 * stays null until OnNavigatedTo calls AddValidationRules, and the main button and
 * CheckMainButtonStatus both read it.
 */
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.DataTemplates;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Singletons;
using PHR_MVVM.Validations;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.Sync
{
    /// <summary>
    /// Members used here but not declared, such as IsBusy, IsNotNavigating, IsLoggedUser,
    /// CurrentUser, RelatedAccounts, CheckNetworkConnection, the navigation helpers and
    /// LogUnhandledException, come from BaseViewModel.
    /// </summary>
    public class IdentityVerificationPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected sync context; it is the only source here for the entity list, for ordering a
        /// code and for checking one.
        /// </summary>
        private SyncPatientByProviderContext _syncContext;
        /// <summary>
        /// Starts true. It is cleared when only one account exists or while the verification
        /// section is open, and ChangeDataForSyncCommandExcute sets it back.
        /// RelatedUsersPopupCommandExecute will not open the account chooser while it is false.
        /// </summary>
        private bool _AcountsArrowVisible = true;
        private bool _IsCareCalendar;
        private bool fromVisitsView;
        private bool _ChangeActionVisible;
        private ObservableCollection<RelatedAccountResponseDTO> _users;
        private RelatedAccountResponseDTO _selectedUser;
        private ObservableCollection<BusinessUnitUIModel> _EntityList = new ObservableCollection<BusinessUnitUIModel>();
        private BusinessUnitUIModel _SelectedEntity;
        private ValidatableObject<string> _MobileNumber;
        private string _buttonTxt;
        private bool _mainButtonEnabled;
        /// <summary>
        /// Null until OpenHospitalListCommandExcute stores the sheet passed as the command
        /// parameter; BackCommandExceute checks for null before using it.
        /// </summary>
        public SheetContainer HospitalSheet;

        /// <summary>
        /// Each field holds one part of the code; VerifyCommandExt joins them in order, so "1",
        /// "2", "3", "4" becomes "1234".
        /// </summary>
        private string _firstVerificationDigit;
        private string _secondVerificationDigit;
        private string _thirdVerificationDigit;
        private string _fourthVerificationDigit;
        private string _errorMsg;
        /// <summary>
        /// Seconds left on the current countdown. Countdown sets it to 10 and the timer lowers it
        /// by one each second.
        /// </summary>
        private int _elapsedTime = 0;
        /// <summary>
        /// Serves as both a look and a gate: ResendCodeCommandExec acts only when the value is
        /// exactly 1, and 0.3 means resend is not yet allowed.
        /// </summary>
        private double _resendOpacity = 0.3;
        private bool _resend;
        /// <summary>
        /// Counts resend presses. Countdown reads this field directly to decide whether resend may
        /// re-enable when a countdown ends.
        /// </summary>
        private int resendBTNClicked = 0;
        /// <summary>
        /// Generation number for countdown timers. Each Countdown call increments it and keeps its
        /// own copy, so older timers can tell they have been replaced.
        /// </summary>
        private int _countdownRun = 0;
        private bool _isVerificationSectionVisible = false;
        private bool _isPhoneVerified = false;

        public bool IsCareCalendar
        {
            get { return _IsCareCalendar; }
            set { SetProperty(ref _IsCareCalendar, value); }
        }
        public bool FromVisitsView
        {
            get { return fromVisitsView; }
            set { SetProperty(ref fromVisitsView, value); }
        }
        public bool ChangeActionVisible
        {
            get { return _ChangeActionVisible; }
            set { SetProperty(ref _ChangeActionVisible, value); }
        }
        public bool AcountsArrowVisible
        {
            get { return _AcountsArrowVisible; }
            set { SetProperty(ref _AcountsArrowVisible, value); }
        }
        public ObservableCollection<RelatedAccountResponseDTO> Users
        {
            get { return _users; }
            set { SetProperty(ref _users, value); }
        }
        public RelatedAccountResponseDTO SelectedUser
        {
            get { return _selectedUser; }
            set { SetProperty(ref _selectedUser, value); }
        }
        /// <summary>
        /// Read fresh from LocationHelpers on every access and sent with both the code order and
        /// the code check.
        /// </summary>
        public int CountryId
        {
            get => LocationHelpers.GetCountryId();
        }
        public ObservableCollection<BusinessUnitUIModel> EntityList
        {
            get => _EntityList;
            set { SetProperty(ref _EntityList, value); }
        }
        public BusinessUnitUIModel SelectedEntity
        {
            get => _SelectedEntity;
            set { SetProperty(ref _SelectedEntity, value); }
        }
        /// <summary>
        /// Replaced by a new object on each AddValidationRules call, so any earlier value and
        /// validation state is dropped.
        /// </summary>
        public ValidatableObject<string> MobileNumber
        {
            get => _MobileNumber;
            set { SetProperty(ref _MobileNumber, value); }
        }
        public string ButtonTxt
        {
            get => _buttonTxt;
            set { SetProperty(ref _buttonTxt, value); }
        }
        /// <summary>
        /// Set by CheckMainButtonStatus, MainActionBtnExecuteMethod and
        /// ChangeDataForSyncCommandExcute. MainActionBtnCommand itself only observes
        /// IsNotNavigating.
        /// </summary>
        public bool MainButtonEnabled
        {
            get => _mainButtonEnabled;
            set { SetProperty(ref _mainButtonEnabled, value); }
        }

        public string FirstVerificationDigit
        {
            get => _firstVerificationDigit;
            set
            {
                SetProperty(ref _firstVerificationDigit, value);
            }
        }

        public string SecondVerificationDigit
        {
            get => _secondVerificationDigit;
            set
            {
                SetProperty(ref _secondVerificationDigit, value);
            }
        }
        public string ThirdVerificationDigit
        {
            get => _thirdVerificationDigit;
            set
            {
                SetProperty(ref _thirdVerificationDigit, value);
            }
        }
        public string FourthVerificationDigit
        {
            get => _fourthVerificationDigit;
            set
            {
                SetProperty(ref _fourthVerificationDigit, value);
            }
        }

        public string ErrorMsg
        {
            get => _errorMsg;
            set
            {
                SetProperty(ref _errorMsg, value);
            }
        }

        public int ElapsedTime
        {
            get => _elapsedTime;
            set
            {
                SetProperty(ref _elapsedTime, value);
            }
        }
        public double ResendOpacity
        {
            get => _resendOpacity;
            set
            {
                SetProperty(ref _resendOpacity, value);
            }
        }

        public bool Resend
        {
            get => _resend;
            set
            {
                SetProperty(ref _resend, value);
            }
        }
        /// <summary>
        /// Same counter as resendBTNClicked; going through the property raises change notification,
        /// while Countdown reads the field.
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

        public bool IsVerificationSectionVisible
        {
            get => _isVerificationSectionVisible;
            set
            {
                SetProperty(ref _isVerificationSectionVisible, value);
            }
        }

        /// <summary>
        /// Becomes true only in ValidUIVerificationCode. While it is false, the main button,
        /// CheckMainButtonStatus and resend all treat the code as still needed.
        /// </summary>
        public bool IsPhoneVerified
        {
            get => _isPhoneVerified;
            set
            {
                SetProperty(ref _isPhoneVerified, value);
            }
        }

        public DelegateCommand<object> BackCommand { get; set; }
        public DelegateCommand SubmitHospital { get; set; }
        public DelegateCommand<object> OpenHospitalListCommand { get; set; }
        public ICommand LoadingCommand { get; set; }
        public DelegateCommand RelatedUsersPopupCommand { get; set; }
        public DelegateCommand MainActionBtnCommand { get; set; }
        public DelegateCommand ResendCodeCommand { get; set; }
        public DelegateCommand VerifyCodeCommand { get; set; }
        public DelegateCommand ChangeDataForSyncCommand { get; set; }

        /// <summary>
        /// Builds the commands, then starts the entity load and fills the account list. The back
        /// command is created last, and ButtonTxt is set from IsPhoneVerified, which is still false
        /// here, so the button starts as VERIFY.
        /// </summary>
        public IdentityVerificationPageViewModel(SyncPatientByProviderContext syncContext, IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            _syncContext = syncContext;

            // Each command observes IsNotNavigating, so it is disabled while a navigation is in
            // progress and any unhandled exception goes to LogUnhandledException.
            OpenHospitalListCommand = new BaseCommandHandler<object>(OpenHospitalListCommandExcute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);

            // Unlike the others, no exception handler is passed here, because Loading catches its
            // own exceptions.
            LoadingCommand = new BaseCommandHandler(async () => await Loading(), null);

            MainActionBtnCommand = new BaseCommandHandler(MainActionBtnExecuteMethod, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);

            ResendCodeCommand = new BaseCommandHandler(ResendCodeCommandExec, null, LogUnhandledException)
                        .ObservesCanExecute(() => IsNotNavigating);

            VerifyCodeCommand = new BaseCommandHandler(VerifyCommandExt, null, LogUnhandledException)
                          .ObservesCanExecute(() => IsNotNavigating);

            RelatedUsersPopupCommand = new BaseCommandHandler(RelatedUsersPopupCommandExecute, null, LogUnhandledException)
                        .ObservesCanExecute(() => IsNotNavigating);

            ChangeDataForSyncCommand = new BaseCommandHandler(ChangeDataForSyncCommandExcute, null, LogUnhandledException)
                        .ObservesCanExecute(() => IsNotNavigating);

            SubmitHospital = new BaseCommandHandler(SubmitHospitalCommandExcute, null, LogUnhandledException)
                       .ObservesCanExecute(() => IsNotNavigating);

            // Runs Loading without awaiting it, so the constructor returns before EntityList is
            // filled; the list is set later, when GetAllEntities answers.
            LoadingCommand.Execute(null);
            GetRelatedUsers();

            BackCommand = new BaseCommandHandler<object>(BackCommandExceute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            ButtonTxt = IsPhoneVerified ? Resource.Next : Resource.VERIFY;
        }

        /// <summary>
        /// Back first closes the hospital sheet if it is open, and leaves the page only when no
        /// sheet is showing.
        /// </summary>
        private async void BackCommandExceute(object obj)
        {
            if (HospitalSheet != null && HospitalSheet.IsOpen)
            {
                HospitalSheet.CloseSheet();
            }
            else
            {
                await GoBackAsync();
            }
        }

        /// <summary>
        /// Takes the first entity whose IsSelected is true. If none is checked, SelectedEntity
        /// becomes null and CheckMainButtonStatus disables the button.
        /// </summary>
        private async Task SubmitHospitalCommandExcute()
        {
            SelectedEntity = EntityList.Where(x => x.IsSelected == true).FirstOrDefault();
            HospitalSheet.CloseSheet();
            CheckMainButtonStatus();
        }

        public async void OpenHospitalListCommandExcute(object obj)
        {
            // The command parameter must be the SheetContainer itself; any other type throws on
            // this cast.
            HospitalSheet = (SheetContainer)obj;
            await HospitalSheet.OpenSheet();
        }

        /// <summary>
        /// Returns to the number-entry stage and re-enables the main button and the account
        /// chooser. The typed digits and any running countdown are left as they are.
        /// </summary>
        private void ChangeDataForSyncCommandExcute()
        {
            IsVerificationSectionVisible = false;
            ButtonTxt = Resource.VERIFY;
            MainButtonEnabled = true;
            AcountsArrowVisible = true;
            ChangeActionVisible = false;
        }

        /// <summary>
        /// Maps the entities for the current location and language into UI models. Any failure is
        /// logged rather than thrown, so the page stays with the list it already had.
        /// </summary>
        private async Task Loading()
        {
            try
            {
                IsBusy = true;
                var BusinessUnitsOptions = await _syncContext.GetAllEntities(ApplicationProperties.Location, ApplicationProperties.Language);
                // Busy is cleared as soon as the call returns, before the mapping.
                IsBusy = false;
                // A null response leaves EntityList unchanged, which at first is the empty
                // collection from the field initializer.
                if (BusinessUnitsOptions != null)
                {
                    EntityList = Mapper.Map<ObservableCollection<BusinessUnitUIModel>>(BusinessUnitsOptions);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Does nothing for a user who is not logged in. Otherwise Users is never null afterwards:
        /// it holds the related accounts or, when there are none, only CurrentUser.
        /// </summary>
        private void GetRelatedUsers()
        {
            if (!IsLoggedUser)
                return;

            var RelatedUsersLst = SingletonUserInfo.CurrentInstance.GetRelatedUsers();

            if (RelatedUsersLst != null && RelatedUsersLst.Count > 0)
            {
                Users = new ObservableCollection<RelatedAccountResponseDTO>(RelatedUsersLst);
            }
            else
            {
                Users = new ObservableCollection<RelatedAccountResponseDTO>();
                Users.Add(CurrentUser);
            }
            // With a single account there is nothing to switch to, so the chooser arrow is hidden.
            if (Users != null && Users.Count == 1)
                AcountsArrowVisible = false;

            // Set selected User
            SelectedUser = Users.FirstOrDefault(u => u.IsActiveUser == true);
        }

        /// <summary>
        /// Opens the account chooser only when online, not busy, with more than one related account
        /// and with the arrow shown; any failed check returns without changing state.
        /// </summary>
        private async void RelatedUsersPopupCommandExecute()
        {
            if (!CheckNetworkConnection())
                return;

            if (IsBusy)
                return;

            // Checks the shared BaseViewModel.RelatedAccounts, not the local Users collection.
            if (RelatedAccounts == null || RelatedAccounts?.Count() == 1)
                return;

            if (!AcountsArrowVisible)
                return;

            IsBusy = true;

            // Selection flags are updated before grouping so the popup marks the active account.
            UpdateRelatedUsersSelection();

            List<RelatedAccountsGrouping> relatedUsersList = new List<RelatedAccountsGrouping>();
            // Splits the accounts into a main group (isMain true) and a linked group (isMain
            // false).
            relatedUsersList.Add(new RelatedAccountsGrouping(Resource.MainAccount, BaseViewModel.RelatedAccounts.Where(r => r.isMain == true).ToList()));
            relatedUsersList.Add(new RelatedAccountsGrouping(Resource.LinkedAccounts, BaseViewModel.RelatedAccounts.Where(r => r.isMain == false).ToList()));

            // Header3 reads SelectedUser.DisplayingFullName, so SelectedUser has to be set by the
            // time the popup opens.
            RelatedAccountsPopup RelatedAccountsPopupPage = new RelatedAccountsPopup
            {
                Header2 = Resource.ChooseAccountForSyncTo,
                Header3 = string.Format(Resource.SyncedAs, SelectedUser.DisplayingFullName),
                ActiveAccountFullName = " " + CurrentUser?.firstName + " " + CurrentUser?.secondName,
                RelatedUsersList = relatedUsersList,
                ItemSelectedCommand = new DelegateCommand<object>(SwitchAccount),
                AddMemberCommand = new DelegateCommand(async () =>
                {
                    // Closes the chooser and opens registration modally, with parameters asking it
                    // to add a related account and naming this page as where to return.
                    await PopupNavigation.Instance.PopAsync();
                    string page = "Register";
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("AddingRelatedAccount", true);
                    parameters.Add("ReturnPage", "IdentityVerificationPage");

                    await NavigateToAsync(page, parameters, isModal: true);
                }),
                SelectedAccount= SelectedUser,
            };

            // Busy is cleared only after the popup has been pushed.
            await PopupNavigation.Instance.PushAsync(RelatedAccountsPopupPage);
            IsBusy = false;
        }

        /// <summary>
        /// Makes the picked account the active one. A main account is identified by userId and a
        /// linked account by relatedUserId, and the result is written to
        /// ApplicationProperties.ActiveUserID.
        /// </summary>
        private async void SwitchAccount(object RelatedAccountObj)
        {
            if (RelatedAccountObj == null)
                return;

            IsBusy = true;

            SelectedUser = (RelatedAccountResponseDTO)RelatedAccountObj;

            if (SelectedUser.isMain)
            {
                if (ApplicationProperties.ActiveUserID == SelectedUser.userId)
                {
                    IsBusy = false;
                }

                ApplicationProperties.ActiveUserID = SelectedUser.userId;
            }

            else
            {
                if (ApplicationProperties.ActiveUserID == SelectedUser.relatedUserId)
                {
                    IsBusy = false;
                }

                ApplicationProperties.ActiveUserID = SelectedUser.relatedUserId;
            }

            UpdateRelatedUsersSelection();

            // CurrentUser is taken from the shared list after UpdateRelatedUsersSelection has run,
            // choosing the first entry whose IsActiveUser is true.
            CurrentUser = BaseViewModel.RelatedAccounts.Where(x => x.IsActiveUser == true).FirstOrDefault();

            try
            {
                // The chooser closes after the switch; an error while closing is logged and busy
                // is still cleared.
                await PopupNavigation.Instance.PopAsync();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false; LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Creates a fresh MobileNumber with four rules, added in this order: required (with the
        /// Required message), mobile format, at most 15 digits, and mobile with the country code
        /// from LocationHelpers.
        /// </summary>
        public void AddValidationRules()
        {
            MobileNumber = new ValidatableObject<string>(() =>
            {
                // The initializer sets Value before the new object is assigned, so on the first
                // call the field can still be null at that moment; the check avoids calling
                // Validate on null.
                if (_MobileNumber != null)
                {
                    MobileNumber.Validate();
                }
            }
            )
            {
                Value = string.Empty
            };

            var IsEmptyRule = new IsEmptyValidationRule();
            IsEmptyRule.UpdateMessage(Resource.Required);
            MobileNumber.Validations.Add(IsEmptyRule);
            MobileNumber.Validations.Add(new IsMobileRule());
            MobileNumber.Validations.Add(new IsMaxLength15NumberRule());
            MobileNumber.Validations.Add(new IsMobileWithCodeRule()
            {
                _countryCode = LocationHelpers.GetCountryCode(),
                _mobile = MobileNumber.Value ?? string.Empty
            });
        }

        /// <summary>
        /// Handles both stages of the main button. With the number stage done and the section
        /// hidden, it orders a code; with the section shown, it checks the code.
        /// </summary>
        private async Task MainActionBtnExecuteMethod()
        {
            // The code is ordered only when the phone is not yet verified, the number is valid, an
            // entity is chosen and the section is still hidden.
            if (!IsPhoneVerified && MobileNumber.IsValid && SelectedEntity != null && !IsVerificationSectionVisible)
            {
                //// Show informative popup
                await PopupNavigation.Instance.PushAsync(new DialogPopupWithCornerImage
                {
                    PopupTitle = Resource.OTPSent,
                    PopupBody = Resource.SyncSuccessMessage,
                    ImageSource = "SyncFiles.png",
                    ImageHeight = 65,
                    ImageWidth = 65,
                    ImageTranslateX = ApplicationProperties.Language == "ar" ? -30 : 30,
                    CancelButtonCommand = new DelegateCommand(
                    async () =>
                    {
                        await PopupNavigation.Instance.PopAsync();
                    }),
                });

                // The popup is awaited first, then the page switches to code entry: the chooser
                // locks, the change action appears and the button stays off until
                // CheckMainButtonStatus sees all four digits.
                IsVerificationSectionVisible = true;
                AcountsArrowVisible = false;
                ChangeActionVisible = true;
                ButtonTxt = Resource.VerifyAccount;
                MainButtonEnabled = false;

                // On Android only, the SMS retriever receiver starts before the code is ordered so
                // it is listening when the SMS arrives.
                if (Device.RuntimePlatform == Device.Android)
                {
                    DependencyService.Get<IHashService>().StartSmsRetriverReciever();
                }

                await OrderOTP();
            }
            else if (!IsPhoneVerified && IsVerificationSectionVisible)
            {
                // Second stage. When the phone is already verified, or the section is hidden and
                // the first-stage conditions fail, the button does nothing.
                await VerifyCommandExt();
            }
        }

        /// <summary>
        /// Enables the main button and returns true in either of two cases: the number stage is
        /// complete, or the section is shown and all four digits are non-empty. Otherwise it
        /// disables the button and returns false.
        /// </summary>
        public bool CheckMainButtonStatus()
        {
            // This branch does not look at IsVerificationSectionVisible, so a valid number with a
            // chosen entity enables the button even with the digits still empty.
            if (!IsPhoneVerified && !string.IsNullOrEmpty(MobileNumber.Value) && MobileNumber.IsValid && SelectedEntity != null)
            {
                MainButtonEnabled = true;
                return true;
            }
            else if ((IsVerificationSectionVisible && !string.IsNullOrEmpty(FirstVerificationDigit) && !string.IsNullOrEmpty(SecondVerificationDigit) && !string.IsNullOrEmpty(ThirdVerificationDigit) && !string.IsNullOrEmpty(FourthVerificationDigit)))
            {
                MainButtonEnabled = true;
                return true;
            }
            else
            {
                MainButtonEnabled = false;
                return false;
            }
        }

        /// <summary>
        /// An ordering error is logged, not rethrown. The finally block starts the countdown either
        /// way, so resend stays off for ten seconds even after a failed order.
        /// </summary>
        private async Task OrderOTP()
        {
            IsBusy = true;
            try
            {
                await _syncContext.OrderOTPMessageAsync(CountryId, MobileNumber.Value);
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
            finally
            {
                Countdown();
                IsBusy = false;
            }
        }

        /// <summary>
        /// Acts only once a countdown has finished (opacity exactly 1) and the phone is not
        /// verified. For presses 1 to 3 the counter goes up, a new 10-second countdown starts and
        /// the code is resent.
        /// </summary>
        private async void ResendCodeCommandExec()
        {
            if (ResendOpacity == 1 && !IsPhoneVerified)
            {
                ResendOpacity = .3;
                ResendBTNClicked++;
                if (ResendBTNClicked < 4)
                {
                    ElapsedTime = 10;
                    Countdown();

                }
                await ResendCode();
                // On the fourth press the code is still resent, but ElapsedTime is zeroed, so the
                // running timer stops on its next tick and leaves opacity at 0.3 because the
                // counter is 4. After a one-day delay the counter resets and resend turns back on.
                if (ResendBTNClicked == 4)
                {
                    ElapsedTime = 0;
                    await Task.Delay(TimeSpan.FromDays(1));
                    ResendBTNClicked = 0;
                    ResendOpacity = 1;
                }
            }
        }

        /// <summary>
        /// Starts a one-second timer after setting ElapsedTime to 10. For example, ten ticks bring
        /// it to 0, and the eleventh tick ends the timer and sets the final opacity.
        /// </summary>
        private void Countdown()
        {
            ElapsedTime = 10;
            var run = ++_countdownRun;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                // A newer countdown replaces this one, so only the latest timer keeps ticking.
                if (run != _countdownRun)
                    return false;
                // Works as an if: each tick lowers the count once, keeps resend dimmed and asks
                // for another tick.
                while (ElapsedTime != 0)
                {
                    ElapsedTime--;
                    ResendOpacity = .3;
                    return true;
                }

                // At zero, resend becomes available again unless four resends have already been
                // used.
                if (resendBTNClicked < 4)
                    ResendOpacity = 1;
                else
                    ResendOpacity = .3;
                return false;
            });
        }

        /// <summary>
        /// Clears the four digits and, on Android, restarts the SMS retriever before ordering
        /// again. Returns false when offline, which happens after the countdown has already
        /// started.
        /// </summary>
        private async Task<bool> ResendCode()
        {
            // Countdown is also called inside OrderOTP. Every call starts a new timer, and only
            // the latest one decrements ElapsedTime.
            Countdown();
            if (!CheckNetworkConnection())
                return false;
            try
            {
                IsBusy = true;
                FirstVerificationDigit = "";
                SecondVerificationDigit = "";
                ThirdVerificationDigit = "";
                FourthVerificationDigit = "";

                if (Device.RuntimePlatform == Device.Android)
                {
                    DependencyService.Get<IHashService>().StartSmsRetriverReciever();
                }

                await OrderOTP();
                IsBusy = false;
                return true;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
                return false;
            }
        }

        /// <summary>
        /// Checks the code only when all four digits are present. A wrong code shows
        /// VerificationCodeNotAvailable; a right one marks the phone verified, plays the overlay
        /// animation and moves to the files page.
        /// </summary>
        private async Task VerifyCommandExt()
        {
            if (!CheckNetworkConnection())
                return;
            try
            {
                IsBusy = true;
                if (!string.IsNullOrEmpty(FirstVerificationDigit) && !string.IsNullOrEmpty(SecondVerificationDigit) && !string.IsNullOrEmpty(ThirdVerificationDigit) && !string.IsNullOrEmpty(FourthVerificationDigit))
                {
                    var VerificationDigit = FirstVerificationDigit + SecondVerificationDigit + ThirdVerificationDigit + FourthVerificationDigit;

                    // If the countdown has already run out, checking the code starts a new one.
                    if (ElapsedTime <= 0)
                    {
                        Countdown();
                    }

                    if (!await IsOTPValidAsync(MobileNumber.Value, VerificationDigit))
                    {
                        ErrorMsg = Resource.VerificationCodeNotAvailable;
                    }
                    else
                    {
                        ValidUIVerificationCode();
                        // to show animation
                        await ShowAnimationOverLay(string.Empty);
                        await GoTOHospitalFilesView();
                    }
                }
                else
                {
                    // With any digit missing, no request is sent and the page only shows a
                    // message.
                    InValidUIVerificationCode();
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
        /// Passes the whole MobileNumber object, not just its text. The "IsCareCalender" key has
        /// the same spelling that OnNavigatedTo reads.
        /// </summary>
        private async Task GoTOHospitalFilesView()
        {
            var parameters = new NavigationParameters();
            parameters.Add("SelectedUser", SelectedUser);
            parameters.Add("SelectedEntity", SelectedEntity);
            parameters.Add("MobileNumber", MobileNumber);
            parameters.Add("IsCareCalender", IsCareCalendar);
            parameters.Add("FromVisitsView", FromVisitsView);
            await NavigateToAsync("HospitalFilesPage", parameters, isModal: true);
        }

        /// <summary>
        /// Used when digits are missing; it shows VerificationCodeSent as the message and keeps the
        /// phone unverified.
        /// </summary>
        private void InValidUIVerificationCode()
        {
            IsBusy = false;
            IsPhoneVerified = false;
            ErrorMsg = Resource.VerificationCodeSent;
        }

        /// <summary>
        /// Clears the error, marks the phone verified and changes the button text to Next.
        /// </summary>
        private void ValidUIVerificationCode()
        {
            ErrorMsg = string.Empty;
            IsBusy = true;
            IsPhoneVerified = true;
            ButtonTxt = Resource.Next;
            IsBusy = false;
        }

        /// <summary>
        /// Returns true only when the call succeeds and Data is true. A failed call, a false result
        /// or any exception, including a Data that cannot be cast to bool, gives false. Busy is
        /// cleared in finally.
        /// </summary>
        private async Task<bool> IsOTPValidAsync(string MobileNumber, string OTP)
        {
            IsBusy = true;
            try
            {
                var res = await _syncContext.CheckOTPAsync(CountryId, MobileNumber, OTP);
                if (res.IsSuccess)
                {
                    if ((bool)res.Data)
                    {
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                return false;
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Coming back to this page forwards the back navigation at once with the received
        /// parameters. Going forward, it reads the flags and the selected user, then rebuilds the
        /// number validation.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.GetNavigationMode() == NavigationMode.Back)
            {
                await GoBackAsync(false, true, (parameters as NavigationParameters));
                return;
            }

            base.OnNavigatedTo(parameters);
            if (parameters != null)
            {
                if (parameters.ContainsKey("IsCareCalender"))
                {
                    IsCareCalendar = parameters.GetValue<bool>("IsCareCalender");
                }

                if (parameters.ContainsKey("SelectedUser"))
                {
                    SelectedUser = parameters.GetValue<RelatedAccountResponseDTO>("SelectedUser");
                }

                if (parameters.ContainsKey("FromVisitsView"))
                {
                    FromVisitsView = parameters.GetValue<bool>("FromVisitsView");
                }
                else
                {
                    // The account list is refreshed only when no FromVisitsView key is given.
                    GetRelatedUsers();
                }
                // Runs on every forward arrival that has parameters, so the mobile number starts
                // empty each time.
                AddValidationRules();
            }
        }
    }
}
