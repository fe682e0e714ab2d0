/*
 * Runs the profile screen: it loads the active user's profile, spreads it over bindable entry and
 * picker properties, and writes each edit back through ProfileContext one field at a time.
 * OnNavigatedTo awaits LoadProfileData. For a signed-in user, that calls HandleUserInfo, which
 * builds the validation rules, refreshes related accounts and then loads data, either directly or
 * through SwitchActiveAccountCommandExecute. GetProfileData maps the DTO into ProfileData, and
 * SetCurrentUserProfileFullInfo turns lookup IDs into zero-based picker indexes, which the update
 * commands turn back into IDs. Every update path marks SingletonUserInfo's related users as
 * needing update after its save call. Photo uploads are driven by IMediaHelper's ProcessCompleted
 * event.
 */
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Enums;
using PHR_MVVM.Business.Models.DTOs.Profile;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Validations;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Profile;
using PHR_MVVM.Singletons;
using Rg.Plugins.Popup.Services;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using PHR_MVVM.Interfaces;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Models.RiskAssessment;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.DataTemplates;
using Xamarin.Essentials;

namespace PHR_MVVM.ViewModels
{
    public class ProfileViewViewModel : BaseViewModel
    {
        /// <summary>
        /// Passed as the change callback to SetProperty in the MobileNumber, UserFirstName,
        /// UserSecondName and UserName setters, so it runs when one of those ValidatableObject
        /// references is replaced, not when only their Value changes. It may be null.
        /// </summary>
        public Action callBack;
        public IMediaHelper _MediaHelper { get; set; }
        /// <summary>
        /// Filled from the "RiskAssessment" navigation parameter in OnNavigatedTo and forwarded to
        /// the Login page by NavigateLoginCommandExecute.
        /// </summary>
        public RiskQuestionsModelUI RiskAssessmentModel;

        /// <summary>
        /// Starts with an empty PersonalDataModel, so bindings into ProfileData.PersonalDataModel
        /// have an object to read before GetProfileData replaces the whole model.
        /// </summary>
        private ProfileDataUIModels profileData = new ProfileDataUIModels
        {
            PersonalDataModel = new PersonalDataUIModel()
        };
        private RelatedAccountResponseDTO selectedAccount;
        private double _ProperUserCollectionViewSize;
        private readonly ProfileContext _profileContext;
        private string age;
        private bool loginToViewAssessment;
        private bool showBirthdate;
        private bool _accountsPickerShown;
        private bool _DisplayInfo = true;
        private bool _DisplayLifeStyle;
        /// <summary>
        /// A new collection copied from the shared static list when the view model is built; the
        /// account objects inside are the same references. SetRelatedAccount and
        /// SwitchActiveAccountCommandExecute replace it with a fresh copy.
        /// </summary>
        private ObservableCollection<RelatedAccountResponseDTO> _currentProfileRelatedAccounts =
            BaseViewModel.RelatedAccounts != null ? new ObservableCollection<RelatedAccountResponseDTO> (BaseViewModel.RelatedAccounts) : new ObservableCollection<RelatedAccountResponseDTO>();
        private bool _isArabic;
        private bool _MobileViewMode = true;
        /// <summary>
        /// The two dialling codes offered to the user; SetCurrentUserProfileFullInfo picks between
        /// the same two values from the stored number.
        /// </summary>
        private List<string> countryCodes = new List<string> {
            "+966",
            "+020"
        };
        /// <summary>
        /// Falls back to "+020" when no location is known, otherwise asks LocationHelpers;
        /// SetCurrentUserProfileFullInfo overwrites it once a profile loads.
        /// </summary>
        private string countryCode = ApplicationProperties.Location == null ? "+020" : LocationHelpers.GetCountryCode();
        /// <summary>
        /// "DefaultUser" is the same placeholder GetUserPhoto returns when no image path is stored.
        /// </summary>
        private string userPhoto = "DefaultUser";

        private List<int> numberofchildrenList;
        private ValidatableObject<string> email;
        private ValidatableObject<string> mobileNumber = new ValidatableObject<string>();
        private ValidatableObject<string> userFirstName = new ValidatableObject<string>();
        private ValidatableObject<string> userSecondName = new ValidatableObject<string>();
        /// <summary>
        /// The nullable picker fields below hold zero-based picker indexes computed as lookup ID
        /// minus 1, with -1 meaning nothing selected.
        /// </summary>
        private int? bloodSelectedindex;
        private int? _SelectedGender;
        private int? selectedCoffien;
        private int? selectedsmoking;
        private int? selectedalchol;
        private int? selectedactivity;
        private int? selecteddrug;
        private int? selecteddietory;
        private int? selectedwheelchair;
        private int? selectedorgandonor;
        private int? selectedEducation;
        /// <summary>
        /// Unlike the other picker fields, this holds the child count itself, which equals its
        /// index in NumberofchildrenList.
        /// </summary>
        private int? selectedNumberofchildren;
        private int? selectedMaritalStatus;
        private List<string> _GenderList;
        private string _GenderTitle;
        private string _UserGender;
        private bool _MobileISVerified;
        private bool _EmailISVerified;
        private ValidatableObject<string> userName;
        private DateTime? dateOfBirth;
        private string _lblSelectedDate;

        /// <summary>
        /// The callBack argument is optional and only stored; the four name and mobile setters
        /// invoke it.
        /// </summary>
        public ProfileViewViewModel(ProfileContext profileContext, IMapper mapper, IMediaHelper mediaHelper, INavigationService navigationService, Action callBack = null) : base(mapper, navigationService)
        {
            _profileContext = profileContext;
            _MediaHelper = mediaHelper;
            // The async lambda lets the event handler await the upload; the handler catches its
            // own exceptions, so failures are logged rather than lost in the event.
            _MediaHelper.ProcessCompleted += async (sender, e) => await _MediaHelper_ProcessCompleted(sender,e);

            // ObservesCanExecute ties each command's availability to IsNotNavigating, so these
            // commands are disabled while a navigation is under way and re-enabled when that
            // property changes.
            UpdateLifeStyleLookupsCommand = new BaseCommandHandler<object>(UpdateLifeStyleLookupsCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            UpdatePersonalLookupsCommand = new BaseCommandHandler<object>(UpdatePersonalLookupsCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            UpdateEmailEntryCommand = new BaseCommandHandler<string>(UpdateEmailEntryCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            UpdateMobileEntryCommand = new BaseCommandHandler<string>(UpdateMobileEntryCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            UpdateGenderCommand = new BaseCommandHandler<object>(UpdateGenderCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            UpdateDateOfBirthCommand = new BaseCommandHandler<object>(UpdateDateOfBirthCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            UpdateUserNameCommand = new BaseCommandHandler<string>(UpdateUserNameCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ChangeDisplayedContentCommand = new BaseCommandHandler<object>(ChangeDisplayedContentCommandExecute).ObservesCanExecute(() => IsNotNavigating);
            // The command hands straight to the media helper; the chosen image comes back later
            // through ProcessCompleted, which runs UploadImage.
            ChooseProfileImageCommand = new BaseCommandHandler<object>(_MediaHelper.AddMediaFilesCommandExecute, exceptionHandler: LogUnhandledException);
            SwitchActiveAccountCommand = new BaseCommandHandler<object>(SwitchActiveAccountCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ShowSwitchAccountPopupCommand = new BaseCommandHandler<object>(ShowSwitchPopupommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            PushRelatedUsersPopupCommand = new BaseCommandHandler(PushRelatedUsersPopupCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateLoginCommand = new BaseCommandHandler(NavigateLoginCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateRegisterCommand = new BaseCommandHandler<object>(NavigateRegisterCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            GoBackCommand = new BaseCommandHandler<object>(GoBackCommandExecute);
            GenderTitle = Resource.GenderTitle;

            // Values 0 to 12 sit at the same index, so a picker index of 4 means four children;
            // UpdatePersonalLookupsCommandExecute relies on this when it sends the raw index.
            NumberofchildrenList = new List<int> {
                0,
                1,
                2,
                3,
                4,
                5,
                6,
                7,
                8,
                9,
                10,
                11,
                12
            };
            Email = new ValidatableObject<string>();

            // Order matters: index 0 is Male and index 1 is Female. UpdateGenderCommandExecute
            // maps index 0 to GenderID "1" and any other index to "2".
            // SetCurrentUserProfileFullInfo maps GenderID 1 back to Male.
            GenderList = new List<string> {
                Resource.Male,
                Resource.Female
            };
            this.callBack = callBack;
        }

        /// <summary>
        /// The bool argument is not read; any completed media selection triggers an upload, with
        /// IsBusy cleared on both the success and the exception path.
        /// </summary>
        private async Task _MediaHelper_ProcessCompleted(object sender, bool e)
        {
            try
            {
                IsBusy = true;
                await UploadImage();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Set by HandleUserInfo from the screen width, depending on whether related accounts
        /// exist.
        /// </summary>
        public double ProperUserCollectionViewSize
        {
            get => _ProperUserCollectionViewSize;
            set => SetProperty(ref _ProperUserCollectionViewSize, value);
        }

        public RelatedAccountResponseDTO SelectedAccount
        {
            get => selectedAccount;
            set { SetProperty(ref selectedAccount, value); }
        }

        /// <summary>
        /// Computed from shared static state and has no change notification of its own, so
        /// HandleUserInfo raises PropertyChanged for it by name after refreshing the accounts.
        /// </summary>
        public bool HasRelatedAccounts => BaseViewModel.HasRelated;

        public string Age
        {
            get => age;
            set => SetProperty(ref age, value);
        }
        public bool LoginToViewAssessment
        {
            get => loginToViewAssessment;
            set => SetProperty(ref loginToViewAssessment, value);
        }

        public bool ShowBirthdate
        {
            get => showBirthdate;
            set => SetProperty(ref showBirthdate, value);
        }

        /// <summary>
        /// Read straight from ApplicationProperties; OnNavigatedTo raises its change notification
        /// so the view re-reads it on every visit.
        /// </summary>
        public bool IsGuest => ApplicationProperties.IsGuest;

        public ProfileDataUIModels ProfileData
        {
            get => profileData;
            set => SetProperty(ref profileData, value);
        }

        public ObservableCollection<RelatedAccountResponseDTO> CurrentProfileRelatedAccounts
        {
            get => _currentProfileRelatedAccounts;
            set => SetProperty(ref _currentProfileRelatedAccounts, value);
        }

        public bool AccountsPickerShown
        {
            get => _accountsPickerShown;
            set => SetProperty(ref _accountsPickerShown, value);
        }

        public bool DisplayInfo
        {
            get => _DisplayInfo;
            set => SetProperty(ref _DisplayInfo, value);
        }

        public bool DisplayLifeStyle
        {
            get => _DisplayLifeStyle;
            set => SetProperty(ref _DisplayLifeStyle, value);
        }

        public bool IsArabic
        {
            get => _isArabic;
            set => SetProperty(ref _isArabic, value);
        }

        public bool MobileViewMode
        {
            get => _MobileViewMode;
            set => SetProperty(ref _MobileViewMode, value);
        }

        public List<string> CountryCodes
        {
            get => countryCodes;
            set => SetProperty(ref countryCodes, value);
        }

        public string CountryCode
        {
            get => countryCode;
            set => SetProperty(ref countryCode, value);
        }
        public string UserPhoto
        {
            get => userPhoto;
            set => SetProperty(ref userPhoto, value);
        }

        public List<int> NumberofchildrenList
        {
            get => numberofchildrenList;
            set => SetProperty(ref numberofchildrenList, value);
        }

        public ValidatableObject<string> Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        public ValidatableObject<string> MobileNumber
        {
            get => mobileNumber;
            set => SetProperty(ref mobileNumber, value, () => {
                callBack?.Invoke();
            });
        }

        public int? SelectedBloodIndex
        {
            get => bloodSelectedindex;
            set => SetProperty(ref bloodSelectedindex, value);
        }

        public int? SelectedGender
        {
            get => _SelectedGender;
            set => SetProperty(ref _SelectedGender, value);
        }

        public int? SelectedCoffien
        {
            get => selectedCoffien;
            set => SetProperty(ref selectedCoffien, value);
        }

        public int? SelectedSmoking
        {
            get => selectedsmoking;
            set => SetProperty(ref selectedsmoking, value);
        }

        public int? SelectedAlchol
        {
            get => selectedalchol;
            set => SetProperty(ref selectedalchol, value);
        }

        public int? SelectedActivity
        {
            get => selectedactivity;
            set => SetProperty(ref selectedactivity, value);
        }

        public int? SelectedDrug
        {
            get => selecteddrug;
            set => SetProperty(ref selecteddrug, value);
        }

        public int? SelectedDietory
        {
            get => selecteddietory;
            set => SetProperty(ref selecteddietory, value);
        }

        public int? SelectedWheelChair
        {
            get => selectedwheelchair;
            set => SetProperty(ref selectedwheelchair, value);
        }

        public int? SelectedOrganDonor
        {
            get => selectedorgandonor;
            set => SetProperty(ref selectedorgandonor, value);
        }

        public int? SelectedEducation
        {
            get => selectedEducation;
            set => SetProperty(ref selectedEducation, value);
        }

        public int? SelectedNumberofchildren
        {
            get => selectedNumberofchildren;
            set => SetProperty(ref selectedNumberofchildren, value);
        }

        public int? SelectedMaritalStatus
        {
            get => selectedMaritalStatus;
            set => SetProperty(ref selectedMaritalStatus, value);
        }

        public List<string> GenderList
        {
            get => _GenderList;
            set => SetProperty(ref _GenderList, value);
        }

        public string GenderTitle
        {
            get => _GenderTitle;
            set => SetProperty(ref _GenderTitle, value);
        }

        public string UserGender
        {
            get => _UserGender;
            set => SetProperty(ref _UserGender, value);
        }

        public bool MobileISVerified
        {
            get => _MobileISVerified;
            set => SetProperty(ref _MobileISVerified, value);
        }

        public bool EmailISVerified
        {
            get => _EmailISVerified;
            set => SetProperty(ref _EmailISVerified, value);
        }

        public ValidatableObject<string> UserFirstName
        {
            get => userFirstName;
            set => SetProperty(ref userFirstName, value, () =>
            {
                callBack?.Invoke();
            });
        }

        public ValidatableObject<string> UserSecondName
        {
            get => userSecondName;
            set => SetProperty(ref userSecondName, value, () => {
                callBack?.Invoke();
            });
        }

        public ValidatableObject<string> UserName
        {
            get => userName;
            set => SetProperty(ref userName, value, () => {
                callBack?.Invoke();
            });
        }

        public DateTime? DateOfBirth
        {
            get => dateOfBirth;
            set => SetProperty(ref dateOfBirth, value);
        }

        /// <summary>
        /// Holds either a formatted birth date or Resource.Select when no usable date exists.
        /// </summary>
        public string lblSelectedDate
        {
            get => _lblSelectedDate;
            set => SetProperty(ref _lblSelectedDate, value);
        }

        /// <summary>
        /// True only when a current user exists and its IsCharachtersVisible flag is set; a null
        /// CurrentUser gives false.
        /// </summary>
        public bool IsUserNameCharsVisible
        {
            get
            {
                if (CurrentUser!=null && CurrentUser.IsCharachtersVisible)
                    return true;
                else return false;
            }
        }

        public DelegateCommand NavigateLoginCommand { get; set; }
        public DelegateCommand<object> NavigateRegisterCommand { get; set; }
        public DelegateCommand<object> UpdateLifeStyleLookupsCommand { get; set; }
        public DelegateCommand<object> UpdatePersonalLookupsCommand { get; set; }
        public DelegateCommand<string> UpdateEmailEntryCommand { get; set; }
        public DelegateCommand<string> UpdateMobileEntryCommand { get; set; }
        public DelegateCommand<object> UpdateGenderCommand { get; set; }
        public DelegateCommand<object> UpdateDateOfBirthCommand { get; set; }
        public DelegateCommand<string> UpdateUserNameCommand { get; set; }
        public DelegateCommand<object> ChangeDisplayedContentCommand { get; set; }
        public DelegateCommand<object> GoBackCommand { get; set; }
        public DelegateCommand<object> ChooseProfileImageCommand { get; set; }
        public DelegateCommand<object> SwitchActiveAccountCommand { get; set; }
        public DelegateCommand<object> ShowSwitchAccountPopupCommand { get; set; }
        public DelegateCommand PushRelatedUsersPopupCommand { get; set; }

        /// <summary>
        /// Returns early without a network connection or while IsBusy is already set, which keeps
        /// repeated taps from stacking popups. The popup's ItemSelectedCommand routes the chosen
        /// account to SwitchAccount.
        /// </summary>
        protected async void PushRelatedUsersPopupCommandExecute()
        {
            if (!CheckNetworkConnection()) return;

            if (IsBusy) return;
            IsBusy = true;
            EventsHelper.TrackEvent("Account_Card_Clicked");
            UpdateRelatedUsersSelection();
            List<RelatedAccountsGrouping> relatedUsersListData = new List<RelatedAccountsGrouping>();
            // Accounts are split into two groups, those flagged isMain and all others, shown under
            // the main and linked headings.
            relatedUsersListData.Add(new RelatedAccountsGrouping(Resource.MainAccount ,RelatedAccounts.Where(r => r.isMain).ToList()));
            relatedUsersListData.Add(new RelatedAccountsGrouping(Resource.LinkedAccounts, RelatedAccounts.Where(r => !r.isMain).ToList()));
            RelatedAccountsPopup Page = new RelatedAccountsPopup()
            {
                Header3 = Resource.ChooseAccountToSwitch,
                ActiveAccountFullName = $" {CurrentUser?.firstName} {CurrentUser?.secondName}",
                RelatedUsersList = relatedUsersListData,
                ItemSelectedCommand = new DelegateCommand<object>(SwitchAccount),
                SelectedAccount = SelectedAccount,
            };
            // IsBusy is cleared once PushAsync returns, which is when the popup has been shown
            // rather than when it is closed.
            await PopupNavigation.Instance.PushAsync(Page);
            IsBusy = false;

        }
        /// <summary>
        /// A null selection does nothing. Otherwise the DTO becomes SelectedAccount and its ID
        /// becomes the active user ID. CurrentUser is re-read from the shared accounts, the profile
        /// is reloaded and the popup is popped.
        /// </summary>
        private async void SwitchAccount(object RelatedAccountObj)
        {
            if (RelatedAccountObj == null)
            {
                return;
            }
            IsBusy = true;
            SelectedAccount = RelatedAccountObj as RelatedAccountResponseDTO;
            EventsHelper.TrackEvent("SwitchAccount_Profile_Clicked");
            // A main account is identified by userId and a linked one by relatedUserId; for
            // example, picking a linked account whose relatedUserId is "B" sets ActiveUserID to
            // "B".
            if (SelectedAccount.isMain)
            {
                // When the chosen account is already active, IsBusy is cleared here, but execution
                // still continues to the reload below.
                if (ApplicationProperties.ActiveUserID == selectedAccount.userId)
                {
                    IsBusy = false;
                }
                ApplicationProperties.ActiveUserID = SelectedAccount.userId;
            }
            else
            {
                if (ApplicationProperties.ActiveUserID == selectedAccount.relatedUserId)
                {
                    IsBusy = false;
                }
                ApplicationProperties.ActiveUserID = SelectedAccount.relatedUserId;
            }
            CurrentUser = BaseViewModel.RelatedAccounts.FirstOrDefault(x => x.IsActiveUser);
            try
            {
                // The popup is popped only after the reload completes; if the reload throws, the
                // exception is logged and the popup stays open.
                await SwitchActiveAccountCommandExecute(null);
                IsBusy = false;
                await PopupNavigation.Instance.PopAsync();
                
            }
            catch (System.Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex); 
            }
        }

        /// <summary>
        /// Tags the Register navigation with ReturnPage "ProfileView".
        /// </summary>
        private async Task NavigateRegisterCommandExecute(object obj)
        {
            var navigationpage = "Register";
            NavigationParameters navigationParams = new NavigationParameters();
            navigationParams.Add("ReturnPage", "ProfileView");
            await NavigateToAsync(navigationpage, navigationParams);
        }

        /// <summary>
        /// When LoginToViewAssessment was set by OnNavigatedTo, login is told to return to
        /// "ToWhomPage" and carries the risk assessment model. Otherwise it returns to
        /// "ProfileView".
        /// </summary>
        private async Task NavigateLoginCommandExecute()
        {
            NavigationParameters navigationParams = new NavigationParameters();

            if (LoginToViewAssessment)
            {
                navigationParams.Add("ReturnPage", "ToWhomPage");
                navigationParams.Add("RiskAssessment", RiskAssessmentModel);
            }
            else
                navigationParams.Add("ReturnPage", "ProfileView");

            await NavigateToAsync("Login", navigationParams);
        }

        /// <summary>
        /// Tracks a different analytics event for guests and signed-in users, then stops for
        /// guests, so a guest never loads profile data.
        /// </summary>
        private async Task LoadProfileData()
        {
            if (!IsGuest)
            {
                EventsHelper.TrackEvent("MyProfile_PersonalTab_Displayed");
            }
            else
            {
                EventsHelper.TrackEvent("MyProfile_Guest_Displayed");
            }
            if (IsGuest) return;
            try
            {
                IsBusy = true;
                // Resets the mobile entry to view mode on every load.
                MobileViewMode = true;
                await HandleUserInfo();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex); 
            }
        }
        private async Task GoBackCommandExecute(object obj)
        {
            await GoBackAsync();
        }

        /// <summary>
        /// The argument is not used: the profile is always loaded for
        /// ApplicationProperties.ActiveUserID, falling back to UserID when that is null. After
        /// loading, the related accounts are copied again so the account list reflects the shared
        /// state.
        /// </summary>
        private async Task SwitchActiveAccountCommandExecute(object obj)
        {
            UpdateRelatedUsersSelection();

            CurrentUser = BaseViewModel.RelatedAccounts.FirstOrDefault(x => x.IsActiveUser);
            try
            {
                IsBusy = true;
                // IsBusy stays set while the profile loads; on an exception it is cleared in the
                // catch block and the exception is logged.
                await GetProfileData(ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID);
                IsBusy = false;
                CurrentProfileRelatedAccounts = new ObservableCollection<RelatedAccountResponseDTO>(BaseViewModel.RelatedAccounts);
                OpenSingletonUpdate();
            }
            catch (System.Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex); 
            }
        }

        /// <summary>
        /// The argument must be a boxed int picker index; -1 means no selection, and nothing is
        /// saved. For example, index 1 saves GenderID "2".
        /// </summary>
        private async Task UpdateGenderCommandExecute(object arg)
        {
            if (!CheckNetworkConnection())
                return;

            int GenderIndex = (int)arg;

            if (GenderIndex != -1)
            {
                string genderIDString = GenderIndex == 0 ? "1" : "2";
                await _profileContext.UpdatePersonalUserDataPerSingleEntry("GenderID", genderIDString);
                SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
                EventsHelper.TrackEvent("Gender_Male_Female_Clicked");
            }
        }

        /// <summary>
        /// Rejects a missing date or any year of 1920 or earlier, resetting the label to
        /// Resource.Select without saving. This matches the same cut-off used when loading.
        /// </summary>
        private async Task UpdateDateOfBirthCommandExecute(object arg)
        {
            if (!CheckNetworkConnection())
                return;

            EventsHelper.TrackEvent("DateOfBirth_Ok_Clicked");
            if (!DateOfBirth.HasValue || DateOfBirth.Value.Year <= 1920)
            {
                lblSelectedDate = Resource.Select;
                return;
            }

            try
            {
                if (ProfileData != null && ProfileData.PersonalDataModel != null)
                {
                    if (DateOfBirth.HasValue)
                    {
                        // Month and day are not zero-padded; for example, 5 March 1990 is sent as
                        // "1990-3-5".
                        string dateString = DateOfBirth.Value.Year.ToString() + "-" + DateOfBirth.Value.Month.ToString() + "-" + DateOfBirth.Value.Day.ToString();
                        await _profileContext.UpdatePersonalUserDataPerSingleEntry("DateOfBirth", dateString);
                        // The label is built from a new DateTime with only year, month and day, so
                        // any time part of the picked value is dropped before formatting.
                        lblSelectedDate = CustomActions.Common.DateHelper.ConvertDateToString(new DateTime(DateOfBirth.Value.Year, DateOfBirth.Value.Month, DateOfBirth.Value.Day));

                        SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex); 
            }
        }

        /// <summary>
        /// The argument is the entry text. A blank entry clears the number and returns to view mode
        /// without saving or validating.
        /// </summary>
        private async Task UpdateMobileEntryCommandExecute(string obj)
        {
            if (!CheckNetworkConnection())
                return;

            if (string.IsNullOrWhiteSpace(obj))
            {
                MobileNumber.Value = string.Empty;
                MobileViewMode = true;
                return;
            }

            // Validation uses the rules from SetValidationRules and SetCurrentUserProfileFullInfo,
            // including IsMobileWithCodeRule, whose country code is refreshed by MobileNumber's
            // callback.
            if (MobileNumber.Validate())
            {
                UpdateUserDataModel userModel = new UpdateUserDataModel();
                // Saves against the active account, falling back to the main user ID, together
                // with the currently chosen country code. View mode is restored only after a valid
                // save.
                userModel.UserID = ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;
                userModel.CountryCode = CountryCode;
                userModel.patientMobile = MobileNumber.Value;
                await _profileContext.UpdateUserData(userModel);
                SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
                MobileViewMode = true;
            }
        }

        /// <summary>
        /// The argument is not read; the bound Email.Value is saved. A blank value returns before
        /// validation, so an empty email is never sent.
        /// </summary>
        private async Task UpdateEmailEntryCommandExecute(string arg)
        {
            if (!CheckNetworkConnection())
                return;

            if (string.IsNullOrWhiteSpace(Email.Value))
                return;

            if (Email.Validate())
            {
                await _profileContext.UpdatePersonalUserDataPerSingleEntry("Email", Email.Value);
                SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
            }            
        }

        /// <summary>
        /// IsBusy is set before the type check, so each early exit clears it. The saved ID is
        /// picker index plus 1, the reverse of the ID minus 1 done when loading: index 2 saves
        /// lookup ID 3.
        /// </summary>
        private async Task UpdatePersonalLookupsCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
                return;

            IsBusy = true;

            if (!(obj is XPicker SelectedPicker))
            {
                IsBusy = false;
                return;
            }

            int selectedId = SelectedPicker.PickerSelectedIndex + 1;
            string pickerName = SelectedPicker.PickerName;

            if (SelectedPicker.PickerSelectedIndex == -1)
            {
                IsBusy = false;
                return;
            }

            // The children picker lists the counts themselves, so its index is sent unchanged:
            // index 3 saves 3 children, not ID 4.
            if (pickerName == "Numberofchildren")
            {
                selectedId = SelectedPicker.PickerSelectedIndex;
            }

            await _profileContext.UpdatePersonalDataLookup(pickerName, selectedId);
            SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
            IsBusy = false;
        }

        /// <summary>
        /// Same index-to-ID rule as the personal lookups (index + 1). Here IsBusy is set only
        /// around the save call, and exceptions are caught and logged.
        /// </summary>
        private async Task UpdateLifeStyleLookupsCommandExecute(object obj)
        {
            try
            {
                if (!CheckNetworkConnection())
                    return;

                if (!(obj is XPicker SelectedPicker))
                {
                    IsBusy = false;
                    return;
                }

                int selectedId = SelectedPicker.PickerSelectedIndex + 1;
                string pickerName = SelectedPicker.PickerName;

                if (SelectedPicker.PickerSelectedIndex == -1)
                    return;

                IsBusy = true;
                await _profileContext.UpdateLifeStyleLookup(pickerName, selectedId);
                IsBusy = false;
                SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex); 
            }
        }

        /// <summary>
        /// Both names must pass their rules before anything changes. They are then trimmed, and
        /// null values are sent as empty strings.
        /// </summary>
        private async Task UpdateUserNameCommandExecute(string value)
        {
            if (!CheckNetworkConnection() || !UserFirstName.Validate() || !UserSecondName.Validate())
                return;

            UserFirstName.Value = UserFirstName.Value?.Trim();
            UserSecondName.Value = UserSecondName.Value?.Trim();
            IsBusy = true;
            await _profileContext.UpdateUserName(UserFirstName.Value ?? "", UserSecondName.Value ?? "");
            SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
            // With related accounts, the active entry in the local list is renamed in place so the
            // account card shows the new name without a reload. First throws if no entry is
            // flagged isActive.
            if (HasRelatedAccounts)
            {
                CurrentProfileRelatedAccounts.First(x => x.isActive).firstName = UserFirstName.Value;
                CurrentProfileRelatedAccounts.First(x => x.isActive).secondName = UserSecondName.Value;
            }
            IsBusy = false;

        }
        /// <summary>
        /// A null, empty or whitespace name becomes null; any other name is trimmed. Setting Value
        /// on the existing ValidatableObject does not go through the property setter, so callBack
        /// does not run here.
        /// </summary>
        private void GetUserName(string fname, string lname)
        {
            if (!string.IsNullOrEmpty(fname) && !string.IsNullOrWhiteSpace(fname))
            {
                UserFirstName.Value = fname.Trim();
            }
            else
            {
                userFirstName.Value = null;
            }

            if (!string.IsNullOrEmpty(lname) && !string.IsNullOrWhiteSpace(lname))
            {
                UserSecondName.Value = lname.Trim();
            }
            else
            {
                userSecondName.Value = null;
            }
        }

        /// <summary>
        /// An empty path gives the "DefaultUser" placeholder. Otherwise the URL is built from the
        /// URI base, attachment and profile picture paths plus "/" and the file name.
        /// </summary>
        private string GetUserPhoto(string imgpath)
        {
            if (string.IsNullOrEmpty(imgpath))
                return "DefaultUser";
            else
                return URI.BaseAttachmentURL + URI.attachmentPath + URI.profilePicturePath + "/" + imgpath;
        }

        /// <summary>
        /// Returns null when there is no stream or no network. Otherwise it returns the raw upload
        /// result, which UploadImage parses as a JSON list of URLs.
        /// </summary>
        private async Task<object> onUserPhotoChanged(Stream image, string fileName)
        {
            if (image == null)
                return null;

            if (!CheckNetworkConnection())
                return null;

            return await _profileContext.UpdateUserProfileImage(image, fileName);
        }

        /// <summary>
        /// A null DTO or a null mapping result returns early and leaves the previously shown data
        /// in place.
        /// </summary>
        private async Task GetProfileData(string userId = null)
        {
            ProfileDataDTOModels profileDataDTO = await _profileContext.GetProfileData(userId);
            if (profileDataDTO == null)
                return;

            ProfileData = Mapper.Map<ProfileDataUIModels>(profileDataDTO);

            if (ProfileData == null)
                return;
            SetCurrentUserProfileFullInfo();
        }

        /// <summary>
        /// Fills every bindable field from ProfileData. It must run after SetValidationRules,
        /// because it sets Value on, and adds rules to, the ValidatableObjects that method creates.
        /// </summary>
        private void SetCurrentUserProfileFullInfo()
        {
            GetUserName(ProfileData.PersonalDataModel?.firstName ?? string.Empty, ProfileData.PersonalDataModel?.secondName ?? string.Empty);

            // Only for the three doctor user types, a stored photo that already contains "http"
            // and no "^" is used as given. Every other case goes through GetUserPhoto to build the
            // URL.
            if (ApplicationProperties.UserType == UserTypesEnum.Doctor.ToString() || ApplicationProperties.UserType == UserTypesEnum.DoctorUnderSupervision.ToString() ||
                ApplicationProperties.UserType == UserTypesEnum.FreelanceDoctor.ToString())
            {
                if (profileData.PersonalDataModel != null && profileData.PersonalDataModel.UserPhoto != null 
                    && !string.IsNullOrEmpty(profileData.PersonalDataModel.UserPhoto) && !profileData.PersonalDataModel.UserPhoto.Contains("^")
                    && profileData.PersonalDataModel.UserPhoto.Contains("http"))
                {
                    UserPhoto = profileData?.PersonalDataModel.UserPhoto;
                }
                else
                    UserPhoto = GetUserPhoto(ProfileData.PersonalDataModel.UserPhoto);
            }
            else
                UserPhoto = GetUserPhoto(ProfileData.PersonalDataModel.UserPhoto);

            // An unparsable or missing birth date leaves DateOfBirth null, and the check below
            // then shows Resource.Select.
            var IsBirhthDateParsed = DateTime.TryParse(ProfileData.PersonalDataModel.DateOfBirth, out DateTime parsedDateTime);

            DateOfBirth = IsBirhthDateParsed ? (DateTime?)parsedDateTime : null;

            if (!string.IsNullOrEmpty(ProfileData.PersonalDataModel.DateOfBirth) && DateOfBirth.HasValue && DateOfBirth.Value.Year > 1920)
                lblSelectedDate = CustomActions.Common.DateHelper.ConvertDateToString(new DateTime(DateOfBirth.Value.Year, DateOfBirth.Value.Month, DateOfBirth.Value.Day));
            else
                lblSelectedDate = Resource.Select;

            Email.Value = ProfileData.PersonalDataModel.Email;

            // For phone-registered accounts, the interpolation prefixes the literal 0, so
            // "512345678" is shown as "0512345678". Other accounts show the stored number, or
            // empty when it is null.
            MobileNumber.Value = !ProfileData.PersonalDataModel.IsPhone ? ProfileData.PersonalDataModel.MobileNumber ?? string.Empty : $"{0}{ProfileData.PersonalDataModel.MobileNumber}";

            if (!string.IsNullOrEmpty(profileData.PersonalDataModel.MobileNumber))
            {
                // Country code is inferred from the stored number: "512…" or "0512…" gives "+966",
                // anything else gives "+020". With no stored number, it falls back to
                // LocationHelpers.
                CountryCode = (profileData.PersonalDataModel.MobileNumber.StartsWith("5") || profileData.PersonalDataModel.MobileNumber.StartsWith("05")) ? "+966" : "+020";
            }else
            {
                CountryCode = LocationHelpers.GetCountryCode();
            }

            // Each lookup ID becomes a zero-based picker index: blood type ID 3 selects index 2,
            // and a missing lookup gives -1 for no selection.
            SelectedBloodIndex = ProfileData.PersonalDataModel.SKLP_BloodType != null ? ProfileData.PersonalDataModel.SKLP_BloodType.ID - 1 : -1;
            SelectedMaritalStatus = ProfileData.PersonalDataModel.SKLP_MaritalStatus != null ? ProfileData.PersonalDataModel.SKLP_MaritalStatus.ID - 1 : -1;
            // GenderID 1 shows Male and 2 shows Female; any other value leaves UserGender empty,
            // which ShowSwitchPopupommandExecute treats as no gender.
            UserGender = (ProfileData.PersonalDataModel.GenderID == 1) ? Resource.Male : (ProfileData.PersonalDataModel.GenderID == 2 ? Resource.Female : string.Empty);
            Console.WriteLine("SETTING ui" + UserGender);
            Console.WriteLine("/////////////////////");

            SelectedEducation = ProfileData.PersonalDataModel.SKLP_Education != null ? ProfileData.PersonalDataModel.SKLP_Education.ID - 1 : -1;
            // The child count is assigned directly, because it already equals its index in
            // NumberofchildrenList.
            SelectedNumberofchildren = ProfileData.PersonalDataModel.Numberofchildren ?? null;

            SelectedCoffien = ProfileData.UserLifeStyleData.SKLP_UseofCaffeine != null ? ProfileData.UserLifeStyleData.SKLP_UseofCaffeine.ID - 1 : -1;

            SelectedSmoking = ProfileData.UserLifeStyleData.SKLP_SmokingHabit != null ? ProfileData.UserLifeStyleData.SKLP_SmokingHabit.ID - 1 : -1;

            SelectedAlchol = ProfileData.UserLifeStyleData.SKLP_AlcoholConsumption != null ? ProfileData.UserLifeStyleData.SKLP_AlcoholConsumption.ID - 1 : -1;

            SelectedActivity = ProfileData.UserLifeStyleData.SKLP_ActivityLevel != null ? ProfileData.UserLifeStyleData.SKLP_ActivityLevel.ID - 1 : -1;

            SelectedDrug = ProfileData.UserLifeStyleData.SKLP_IllicitDrug != null ? ProfileData.UserLifeStyleData.SKLP_IllicitDrug.ID - 1 : -1;

            SelectedDietory = ProfileData.UserLifeStyleData.SKLP_DietaryHabits != null ? ProfileData.UserLifeStyleData.SKLP_DietaryHabits.ID - 1 : -1;

            SelectedWheelChair = ProfileData.UserLifeStyleData.SKLP_Wheelchair != null ? ProfileData.UserLifeStyleData.SKLP_Wheelchair.ID - 1 : -1;

            SelectedOrganDonor = ProfileData.UserLifeStyleData.SKLP_OrganDonor != null ? ProfileData.UserLifeStyleData.SKLP_OrganDonor.ID - 1 : -1;

            // Extra rules depend on how the account is identified. A phone account requires a
            // well-formed email and a non-empty mobile. An email account requires a non-empty
            // email. The verified flags mark which of the two is fixed.
            if (ProfileData.PersonalDataModel.IsPhone == true)
            {
                MobileISVerified = true;
                EmailISVerified = false;
                Email.Validations.Add(new IsEmailRule());
                MobileNumber.Validations.Add(new IsEmptyValidationRule());
            }
            else
            {
                MobileISVerified = false;
                EmailISVerified = true;
                Email.Validations.Add(new IsEmptyValidationRule());
            }
        }

        /// <summary>
        /// SetValidationRules runs first because it replaces MobileNumber and the name objects;
        /// doing it after loading would discard the loaded values. The related accounts are then
        /// refreshed before the data load.
        /// </summary>
        private async Task HandleUserInfo()
        {
            if (!IsGuest)
            {
                try
                {
                    SetValidationRules();
                    await SetRelatedAccount();
                    RaisePropertyChanged("HasRelatedAccounts");
                    if (HasRelatedAccounts)
                    {
                        // Card width is 80% of the screen when related accounts exist, otherwise
                        // the screen width minus 12; on a 400-wide screen that gives 320 or 388.
                        ProperUserCollectionViewSize = ApplicationProperties.ScreenWidth * 0.8;
                    }
                    else
                    {
                        ProperUserCollectionViewSize = ApplicationProperties.ScreenWidth - (12);
                    }
                    if (HasRelatedAccounts)
                    {
                        if (CurrentUser != null && !string.IsNullOrEmpty(CurrentUser.userId))
                        {
                            // Whatever argument is passed, this loads the profile for
                            // ActiveUserID, falling back to UserID. The direct GetProfileData
                            // calls below load the main user.
                            await SwitchActiveAccountCommandExecute(CurrentUser);

                        }
                        else
                        {
                            await GetProfileData(ApplicationProperties.UserID);

                        }
                    }
                    else
                    {
                        await GetProfileData(ApplicationProperties.UserID);

                    }

                    IsBusy = false;

                }
                catch (Exception ex)
                {
                    LogUnhandledException(ex); 
                    IsBusy = false;
                }
            }
        }

        /// <summary>
        /// The popup's switch command ignores its own parameter and passes the outer obj on. It
        /// clears the gender picker, reloads the profile, and then selects index 0 when the loaded
        /// gender is Male and 1 otherwise, before closing the popup.
        /// </summary>
        private async Task ShowSwitchPopupommandExecute(object obj)
        {
            await PopupNavigation.Instance.PushAsync(new RelatedAccountsPopup
            {
                IsProfileSwitch = true,
                SwitchProfileActiveAccountCommand = new DelegateCommand<object>(async (x) =>
                {
                    SelectedGender = -1;
                    // The async load is awaited, so the UserGender read below holds the new
                    // account's value.
                    await SwitchActiveAccountCommandExecute(obj);
                    if (!string.IsNullOrEmpty(UserGender))
                    {
                        SelectedGender = Resource.Male == UserGender ? 0 : 1;
                    }
                    await PopupNavigation.Instance.PopAsync();
                })
            });
        }

        /// <summary>
        /// Refreshes the shared related accounts, then replaces the local collection with a copy.
        /// When the shared list is null, the previous collection is kept.
        /// </summary>
        private async Task SetRelatedAccount()
        {
            await SetRelatedAccounts();
            if (BaseViewModel.RelatedAccounts != null)
            {
                CurrentProfileRelatedAccounts = new System.Collections.ObjectModel.ObservableCollection<RelatedAccountResponseDTO>(BaseViewModel.RelatedAccounts);
            }
        }

        /// <summary>
        /// Only the strings "PersonalInfo" and "LifeStyle" switch tabs, and they keep exactly one
        /// of the two display flags true; any other value, or a non-string, is ignored.
        /// </summary>
        private void ChangeDisplayedContentCommandExecute(object obj)
        {
            if (!(obj is string ContentToShow))
                return;

            switch (ContentToShow)
            {
                case "PersonalInfo":
                    EventsHelper.TrackEvent("Profile_PersonalInfo_Clicked");
                    DisplayInfo = true;
                    DisplayLifeStyle = false;
                    break;
                case "LifeStyle":
                    EventsHelper.TrackEvent("Profile_Lifestyle_Clicked");
                    DisplayLifeStyle = true;
                    DisplayInfo = false;
                    break;
            }
        }

        /// <summary>
        /// Uploads the most recently selected media file. The file name sent is the last '/'
        /// segment of its path, so "a/b/photo.jpg" uploads as "photo.jpg".
        /// </summary>
        private async Task UploadImage()
        {
            string path = string.Empty;
            MediaFileUIModel selectedImage = _MediaHelper.GetMediaFileCollection().LastOrDefault();
            var img = selectedImage.ImageStream;
            string[] pathParams = selectedImage.Path.ToString().Split('/');
            if (pathParams.Length > 0)
            {
                path = pathParams[pathParams.Length - 1].ToString();
            }
            var result = await onUserPhotoChanged(img, path);
            if (result != null)
            {
                // The upload result is read as a JSON array of URLs, and only the first URL is
                // saved as the profile photo. An empty array skips the save and the UI updates.
                List<string> urls = JsonConvert.DeserializeObject<List<string>>(result.ToString());
                if (urls.Count > 0)
                {
                    if (!CheckNetworkConnection())
                        return;

                    await _profileContext.UpdateUserProfilePhoto(urls[0].ToString());
                    SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
                    // UserPhoto is shown from the local file path, not the uploaded URL. The set
                    // is marshalled to the main thread because this method is reached from the
                    // media helper's event.
                    await MainThread.InvokeOnMainThreadAsync(() => UserPhoto = selectedImage.Path);

                    if (CurrentProfileRelatedAccounts != null && CurrentProfileRelatedAccounts.Count > 0)
                    {
                        // The active account's photo is changed in place, and the collection
                        // property is re-announced so bindings re-read the list even though its
                        // reference is unchanged.
                        CurrentProfileRelatedAccounts.FirstOrDefault(x => x.IsActiveUser).photo = selectedImage.Path;
                        RaisePropertyChanged("CurrentProfileRelatedAccounts");
                    }
                }
            }
        }

        /// <summary>
        /// Email keeps its object and gains rules. UserName, MobileNumber, UserFirstName and
        /// UserSecondName are replaced with new ValidatableObjects that start empty and carry a
        /// callback that validates the current object. Each replacement goes through its setter, so
        /// callBack runs once per object.
        /// </summary>
        private void SetValidationRules()
        {
            Email.Validations.Add(new IsEmailRule());
            Email.Validations.Add(new IsEmptyValidationRule());
            Email.Validations.Add(new ContainsEmojis());

            UserName = new ValidatableObject<string>(() =>
            {
                if (UserName != null)
                {
                    UserName.Validate();
                }
            })
            {
                Value = string.Empty
            };

            // The mobile callback first copies the current number and CountryCode into the
            // IsMobileWithCodeRule instance, so the rule checks against the code chosen now, not
            // the one captured when the rule was added.
            MobileNumber = new ValidatableObject<string>(() =>
            {
                if (CountryCode != null && MobileNumber != null && !string.IsNullOrEmpty(MobileNumber.Value))
                {
                    if (MobileNumber.Validations.Count > 0)
                    {
                        IsMobileWithCodeRule isMobileWithCodeRuleObj = MobileNumber.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule)).FirstOrDefault() as IsMobileWithCodeRule;
                        isMobileWithCodeRuleObj._mobile = MobileNumber.Value;
                        isMobileWithCodeRuleObj._countryCode = CountryCode;
                    }
                    MobileNumber.Validate();
                }
            })
            {
                Value = string.Empty
            };

            MobileNumber.Validations.Add(new IsMaxLength15NumberRule());
            MobileNumber.Validations.Add(new IsMobileRule());
            MobileNumber.Validations.Add(new IsContainSpecialCharRule());
            MobileNumber.Validations.Add(new IsEmptyValidationRule());
            MobileNumber.Validations.Add(new ContainsEmojis());
            // The rule's starting values fall back to "+020" and an empty string; the callback
            // above keeps them current afterwards.
            MobileNumber.Validations.Add(new IsMobileWithCodeRule
            {
                _countryCode = CountryCode ?? "+020",
                _mobile = MobileNumber.Value ?? string.Empty
            });

            UserName.Validations.Add(new IsContainSpecialCharRule());
            UserName.Validations.Add(new ContainsEmojis());
            UserName.Validations.Add(new ContainsNumbers());

            UserFirstName = new ValidatableObject<string>(() =>
            {
                if (UserFirstName != null)
                    UserFirstName.Validate();
            })
            {
                Value = string.Empty
            };

            UserFirstName.Validations.Add(new IsContainSpecialCharRule());
            UserFirstName.Validations.Add(new ContainsNumbers());
            UserFirstName.Validations.Add(new ContainsEmojis());

            UserSecondName = new ValidatableObject<string>(() =>
            {
                if (UserSecondName != null)
                    UserSecondName.Validate();
            })
            {
                Value = string.Empty
            };
            UserSecondName.Validations.Add(new IsContainSpecialCharRule());
            UserSecondName.Validations.Add(new ContainsNumbers());
            UserSecondName.Validations.Add(new ContainsEmojis());
        }

        /// <summary>
        /// Profile loading is awaited before base.OnNavigatedTo runs. The assessment flag and model
        /// are set only when both "FromAssessment" and "RiskAssessment" parameters are present.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            RaisePropertyChanged("IsGuest");
            RaisePropertyChanged("IsLoggedUser");

            await LoadProfileData();

            base.OnNavigatedTo(parameters);

            if (parameters != null && parameters.ContainsKey("FromAssessment"))
                if (parameters.ContainsKey("RiskAssessment"))
                {
                    LoginToViewAssessment = true;
                    this.RiskAssessmentModel = parameters.GetValue<RiskQuestionsModelUI>("RiskAssessment");
                }
        }
    }
}
