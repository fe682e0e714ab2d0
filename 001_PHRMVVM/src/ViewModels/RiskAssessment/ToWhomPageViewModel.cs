/*
 * Drives the risk-assessment step where the user chooses who the assessment is for and gives a
 * contact number, then submits the answers collected earlier. The constructor loads the related
 * accounts from SingletonUserInfo and picks the active one. OnNavigatedTo receives the assessment
 * and the answered questions, then rebuilds the name and mobile fields and attaches their rules.
 * Changing the country code, the account or the "someone else" switch rewrites the mobile field or
 * reruns CheckValidations, which alone sets EnableNextButton. Next flattens the checked answers
 * into a SubmitAssessmentAnswersModel, posts it through RiskAssessmentContext and opens the result
 * page with the reply.
 */
using AutoMapper;
using System.Collections.Generic;
using PHR_MVVM.Models.RiskAssessment;
using CustomActions.Common.Cache;
using Cache = CustomActions.Common.Cache;
using Plugin.FirebasePushNotification;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Business.Models.RiskAssessment;
using PHR_MVVM.Business.Validations;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.DataTemplates;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.Singletons;
using PHR_MVVM.Validations;
using Prism.Navigation;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using CustomActions.Common.Translation.Resx;
using System.Collections.ObjectModel;
using Prism.Commands;
using PHR_MVVM.Abstractions;
using Rg.Plugins.Popup.Services;

namespace PHR_MVVM.ViewModels.RiskAssessment
{
    public class ToWhomPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only by NextButtonCommandExt to post the answers.
        /// </summary>
        private readonly RiskAssessmentContext _riskAssessmentContext;
        public DelegateCommand ShowCodesPopupCommand { get; set; }

        /// <summary>
        /// Name of the flag image, set from CountryCode by SetFlagOfCountry and OnNavigatedTo.
        /// </summary>
        private string flagOfCountry;
        public string FlagOfCountry
        {
            get => flagOfCountry;
            set => SetProperty(ref flagOfCountry, value);
        }

        /// <summary>
        /// SelectedCode is what the code picker writes. selectedCodeChanged copies it into
        /// CountryCode, and CountryCode is the value that the phone string and the mobile rule
        /// actually use.
        /// </summary>
        private string selectedCode;
        public string SelectedCode
        {
            get => selectedCode;
            set => SetProperty(ref selectedCode, value, selectedCodeChanged);
        }

        /// <summary>
        /// True when the assessment is taken for someone not in the account list, which brings the
        /// first and second name into validation.
        /// </summary>
        private bool isCheckedAssessment;
        public bool IsCheckedAssessment
        {
            get => isCheckedAssessment;
            set
            {
                // CheckValidations runs before the mobile field is cleared or restored, so at that
                // moment it judges the previous number under the new mode.
                SetProperty(ref isCheckedAssessment, value);
                CheckValidations();
                if (isCheckedAssessment)
                {
                    // The person is someone else, so the mobile field starts blank and the
                    // selected account's number is not carried over to them.
                    MobileNumber.Value = string.Empty;
                }
                else
                {
                    // Switching back restores the selected account's stored number.
                    MobileNumber.Value = SelectedUser.mobileNumber;
                }
            }
        }

        #region Question List
        /// <summary>
        /// Questions with their answers, received in OnNavigatedTo under "QuestionListWithAnswers".
        /// Next reads the IsChecked flags from this list.
        /// </summary>
        private ObservableCollection<QuestionUI> finalQuestionListResult;
        public ObservableCollection<QuestionUI> FinalQuestionListResult
        {
            get => finalQuestionListResult;
            set => SetProperty(ref finalQuestionListResult, value);
        }
        #endregion

        #region Model
        /// <summary>
        /// The assessment being taken. Its id goes into the submission, and the object itself is
        /// passed on to the result page.
        /// </summary>
        private RiskQuestionsModelUI riskAssessmentModel = new RiskQuestionsModelUI();
        public RiskQuestionsModelUI RiskAssessmentModel
        {
            get => riskAssessmentModel;
            set => SetProperty(ref riskAssessmentModel, value);
        }

        #endregion
        /// <summary>
        /// Bound to the Next button and written only by CheckValidations.
        /// </summary>
        private bool enableNextButton;
        public bool EnableNextButton
        {
            get => enableNextButton;
            set => SetProperty(ref enableNextButton, value);
        }

        /// <summary>
        /// Page-local list of accounts built by GetRelatedUsers, then re-flagged and reordered by
        /// UpdateRelatedUsersSelectioninThisPageOnly.
        /// </summary>
        private List<RelatedAccountResponseDTO> localRelatedUsers;
        public List<RelatedAccountResponseDTO> LocalRelatedUsers
        {
            get => localRelatedUsers;
            set => SetProperty(ref localRelatedUsers, value);
        }
        #region Validation Properties
        /// <summary>
        /// Replaced in the constructor and again in OnNavigatedTo. Only the OnNavigatedTo instance
        /// carries the mobile rules.
        /// </summary>
        private ValidatableObject<string> mobileNumber = new ValidatableObject<string>();
        public ValidatableObject<string> MobileNumber
        {
            get => mobileNumber;
            set => SetProperty(ref mobileNumber, value);
        }
        private ValidatableObject<string> firstName = new ValidatableObject<string>();
        public ValidatableObject<string> FirstName
        {
            get => firstName;
            set => SetProperty(ref firstName, value);

        }

        private ValidatableObject<string> secondName = new ValidatableObject<string>();
        public ValidatableObject<string> SecondName
        {
            get => secondName;
            set => SetProperty(ref secondName, value);
        }
        #endregion

        /// <summary>
        /// Entries offered by the code picker. SetFlagOfCountry and the placeholder choice handle
        /// exactly these two values.
        /// </summary>
        private List<string> countryCodes = new List<string> { "+966", "+2" };
        public List<string> CountryCodes
        {
            get => countryCodes;
            set => SetProperty(ref countryCodes, value);
        }
        /// <summary>
        /// The account the assessment is taken as. Its email, display name and mobile feed the
        /// submission.
        /// </summary>
        private RelatedAccountResponseDTO _selectedUser;

        public RelatedAccountResponseDTO SelectedUser
        {
            get => _selectedUser;
            set => SetProperty(ref _selectedUser, value);
        }
        /// <summary>
        /// Dialling code used by the mobile rule and prefixed to the number on submit.
        /// </summary>
        private string countryCode;
        public string CountryCode
        {
            get => countryCode;
            set => SetProperty(ref countryCode, value);
        }
        /// <summary>
        /// Name sent when the assessment is for a listed account; it falls back to Resource.Me when
        /// the account has a blank display name.
        /// </summary>
        private string fullName;

        public string FullName
        {
            get => fullName;
            set => SetProperty(ref fullName, value);
        }
        /// <summary>
        /// True when more than one account exists, so there is an account to switch to.
        /// </summary>
        private bool hasRelated;

        public bool HasRelated
        {
            get => hasRelated;
            set => SetProperty(ref hasRelated, value);
        }
        public DelegateCommand<object> CancelButtonCommand { get; set; }
        public DelegateCommand<object> NextButtonCommand { get; set; }
        /// <summary>
        /// Hint in the mobile entry: Resource.MobilePlaceholder for "+2", and the Saudi hint for
        /// any other code.
        /// </summary>
        private string placeholder;
        public string Placeholder { get => placeholder; set => SetProperty(ref placeholder, value); }

        public DelegateCommand<object> RelatedUsersPopupCommand { get; set; }
        /// <summary>
        /// GetRelatedUsers runs first, so SelectedUser and CountryCode are already set when
        /// OnNavigatedTo builds the mobile field and its code rule.
        /// </summary>
        public ToWhomPageViewModel(IMapper mapper, INavigationService navigationService, RiskAssessmentContext riskAssessmentContext) : base(mapper, navigationService)
        {
            _riskAssessmentContext = riskAssessmentContext;
            PageTitle = Resource.RiskAssessment;
            GetRelatedUsers();
            // The action given to this field is CheckValidations. OnNavigatedTo later replaces the
            // whole object.
            MobileNumber = new ValidatableObject<string>(CheckValidations);
            InitCommands();
        }

        /// <summary>
        /// Copies the picked code into CountryCode and refreshes the flag. It then pushes the code
        /// and number into IsMobileWithCodeRule, because that rule keeps its own copies rather than
        /// reading the field.
        /// </summary>
        private void selectedCodeChanged()
        {
            CountryCode = SelectedCode;
            SetFlagOfCountry();
            // The rule is found by exact type, so a subclass of IsMobileWithCodeRule would not
            // match.
            var rule = MobileNumber.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule)).FirstOrDefault() as IsMobileWithCodeRule;
            rule._mobile = MobileNumber.Value;
            rule._countryCode = CountryCode;
            // The field is checked directly only once it holds a number.
            if (!string.IsNullOrEmpty(MobileNumber.Value))
            {
                CheckMobileValid();
            }
            // Recomputed on every code change, so Next follows the full validation under the new
            // code even when the number field is empty.
            CheckValidations();
            // Any code other than "+2" gets the Saudi placeholder.
            Placeholder = CountryCode == "+2" ? Resource.MobilePlaceholder : Resource.SuadiNumberPlaceholder;

        }
        /// <summary>
        /// Maps the two known codes to flag names. Any other code leaves FlagOfCountry as it was.
        /// </summary>
        void SetFlagOfCountry()
        {
            switch (CountryCode)
            {
                case "+966":
                    FlagOfCountry = "SaudiArabia";
                    break;
                case "+2":
                    FlagOfCountry = "Egypt";
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// For someone else, both names and the mobile must pass; for a listed account, only the
        /// mobile counts. CheckMobileValid calls Validate, so each call also refreshes the mobile
        /// field's errors.
        /// </summary>
        public void CheckValidations()
        {
            if (IsCheckedAssessment)
            {
                // The event is recorded on every call made while the switch is on, including calls
                // from field changes, not only when the switch is flipped.
                EventsHelper.TrackEvent("UserData_ForSomeOneElse_Clicked");
                // FirstName.IsValid and SecondName.IsValid are read as last set; they are not
                // re-validated here.
                if (FirstName.IsValid && SecondName.IsValid && CheckMobileValid())
                    EnableNextButton = true;
                else
                    EnableNextButton = false;
            }
            else
            {
                if (CheckMobileValid())
                    EnableNextButton = true;
                else
                    EnableNextButton = false;
            }
        }
        /// <summary>
        /// A null field or null value returns false without running the rules. An empty string does
        /// run them.
        /// </summary>
        bool CheckMobileValid()
        {
            if (MobileNumber != null
             && MobileNumber.Value != null
             && MobileNumber.Validate())
                return true;
            else
                return false;
        }
        /// <summary>
        /// Each command is disabled while IsNotNavigating is false, and each routes its exceptions
        /// to LogUnhandledException.
        /// </summary>
        void InitCommands()
        {
            CancelButtonCommand = new BaseCommandHandler<object>(ShowCancelPopup, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ShowCodesPopupCommand = new BaseCommandHandler(ShowCodesPopupCommandExceute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NextButtonCommand = new BaseCommandHandler<object>(NextButtonCommandExt, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            RelatedUsersPopupCommand = new BaseCommandHandler<object>(RelatedUsersPopupCommandExt, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
        }

        private async void ShowCodesPopupCommandExceute()
        {
            // IsBusy blocks a second picker while the first one is being pushed.
            if (IsBusy)
                return;
            IsBusy = true;
            var popup = new RelatedAccountsPopup
            {
                IsCountryPicker = true,
                HeightPopUP = 200,
                Title = Resource.CCode,
                CountryList = CountryCodes,
                ItemSelectedCommand = new DelegateCommand<object>((async x =>
                {
                    // Assigning SelectedCode leads to selectedCodeChanged, which updates
                    // CountryCode, the flag, the rule and the placeholder.
                    SelectedCode = x.ToString();
                    await PopupNavigation.Instance.PopAsync(true);
                }))

            };
            await PopupNavigation.Instance.PushAsync(popup);
            // IsBusy is cleared as soon as the popup is shown, not when a code is picked.
            IsBusy = false;

        }
        /// <summary>
        /// Asks for confirmation before leaving. Continue and a tap on the background only close
        /// the popup; the cancel-assessment button goes to the speciality page.
        /// </summary>
        private async Task ShowCancelPopup(object obj)
        {
            var popup = new SucessMessagePopup
            {
                IsActionBtnVisible = true,
                PopUpTitle = Resource.CancelAssessment,
                PopUpTitleColor = (Color)Xamarin.Forms.Application.Current.Resources["CancelLabel"],
                PopUpMsg = Resource.SureCancelRiskAssessment,
                PopUpMsgColor = (Color)Xamarin.Forms.Application.Current.Resources["GreyLight"],
                BookingBtnText = Resource.Continue,
                CloseBtnText = Resource.CancelAssessment,
                CloseBtnStyle = (Style)Xamarin.Forms.Application.Current.Resources["NewCancelbtnStyle"],
                PopUpBookingBtnCommand = new Command(
                async () =>
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
                ),
                PopUpCloseBtnCommand = new Command(async () =>
                {
                    NavigationParameters param = new NavigationParameters();
                    // The speciality page receives FromResultPage as true.
                    param.Add("FromResultPage", true);
                    // The popup is closed before navigating away.
                    await PopupNavigation.Instance.PopAsync(true);
                    await NavigateToAsync("RiskAssessmentSpeciality", param);
                }),
                BackgroundClickedCommand = new Command(async () =>
                {
                    await PopupNavigation.Instance.PopAsync(true);
                }
                )
            };
            await PopupNavigation.Instance.PushAsync(popup);
        }
        /// <summary>
        /// Marks SelectedUser as the active entry in LocalRelatedUsers and moves it to the top.
        /// Every entry is reset first, so at most one stays flagged. If SelectedUser has no
        /// relatedUserId and there are several accounts, the main account is flagged instead.
        /// Example: [A main, B, C] with C selected becomes [C, A, B], because OrderByDescending
        /// keeps the order of tied entries.
        /// </summary>
        public void UpdateRelatedUsersSelectioninThisPageOnly()
        {
            // SelectedUser must already be set; GetRelatedUsers and SwitchAccount assign it before
            // calling this.
            string SelectedId = SelectedUser.relatedUserId;


            LocalRelatedUsers?.ForEach(x =>
            {
                x.IsActiveUser = false;
                // Inactive border colour. The active entry gets "#045dad" below.
                x.DisplayingFrameBorderColor = "#d6e8f5";
            }
            );
            if (SelectedId == null && LocalRelatedUsers != null && LocalRelatedUsers.Count > 1)
            {
                LocalRelatedUsers.FirstOrDefault(u => u?.isMain == true).IsActiveUser = true;
                LocalRelatedUsers.FirstOrDefault(u => u.isMain).DisplayingFrameBorderColor = "#045dad";
            }
            else
            {
                LocalRelatedUsers.FirstOrDefault(r => r?.relatedUserId == SelectedId).IsActiveUser = true;
                LocalRelatedUsers.FirstOrDefault(r => r?.relatedUserId == SelectedId).DisplayingFrameBorderColor = "#045dad";
            }

            // A new list is assigned, so the setter receives a different reference from the
            // current one.
            LocalRelatedUsers = new List<RelatedAccountResponseDTO>(LocalRelatedUsers?.OrderByDescending(x => x.IsActiveUser));
        }


        /// <summary>
        /// Opens the account switcher, grouped into the main account and the linked accounts. It
        /// does nothing when no list was loaded or the list has only one account.
        /// </summary>
        private async void RelatedUsersPopupCommandExt(object obj)
        {
            if (IsBusy || LocalRelatedUsers == null || LocalRelatedUsers.Count() == 1)
                return;
            IsBusy = true;
            // Refreshes the flags and order so that the popup lists the current choice first.
            UpdateRelatedUsersSelectioninThisPageOnly();
            var relatedUsers = new List<RelatedAccountsGrouping>();
            relatedUsers.Add(new RelatedAccountsGrouping(Resource.MainAccount, LocalRelatedUsers.Where(r => r.isMain).ToList()));
            relatedUsers.Add(new RelatedAccountsGrouping(Resource.LinkedAccounts, LocalRelatedUsers.Where(r => r.isMain == false).ToList()));
            // ActiveAccountFullName shows the signed-in user, which can differ from SelectedUser,
            // the account the assessment is taken as.
            var popup = new RelatedAccountsPopup
            {
                HeightPopUP = 500,
                Header3 = string.Format(Resource.TakeAssessmentAs, SelectedUser.DisplayingFullName),
                ActiveAccountFullName = (" " + CurrentUser?.firstName + " " + CurrentUser?.secondName),
                RelatedUsersList = relatedUsers,
                ItemSelectedCommand = new DelegateCommand<object>(SwitchAccount),
                SelectedAccount = SelectedUser
            };
            await PopupNavigation.Instance.PushAsync(popup);
            IsBusy = false;
        }

        /// <summary>
        /// Makes the chosen account the subject: it updates the name, code and number, re-flags the
        /// local list and sets the singleton's related-users update flag.
        /// </summary>
        private async void SwitchAccount(object RelatedAccountObj)
        {
            if (RelatedAccountObj == null)
                return;
            IsBusy = true;
            SelectedUser = (RelatedAccountResponseDTO)RelatedAccountObj;
            FullName = SelectedUser.DisplayingFullName;
            // With no stored id, location "egypt" gives "+2" and any other location gives "+966".
            // An id of 2 gives "+966", and any other id gives "+2". CountryCode is written
            // directly, not through SelectedCode, so selectedCodeChanged does not run on a switch.
            CountryCode = SelectedUser.countryCodeId == null
                ? (Cache.ApplicationProperties.Location == "egypt" ? "+2" : "+966")
                : (SelectedUser.countryCodeId == 2 ? "+966" : "+2");
            // A null or empty mobile becomes "", so after a switch the field value is never null
            // and CheckMobileValid runs the rules.
            MobileNumber.Value = string.IsNullOrEmpty(SelectedUser.mobileNumber) ? "" : SelectedUser.mobileNumber;
            EventsHelper.TrackEvent("UserData_SwitchAccount_Clicked");
            UpdateRelatedUsersSelectioninThisPageOnly();
            SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
            try
            {
                // A failure while closing the popup is logged, and IsBusy is cleared on both
                // paths.
                await PopupNavigation.Instance.PopAsync(true);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Fills LocalRelatedUsers and picks the starting account. It returns at once for a user
        /// who is not logged in, leaving SelectedUser null.
        /// </summary>
        void GetRelatedUsers()
        {
            if (!IsLoggedUser)
                return;
            List<RelatedAccountResponseDTO> SingletonRelatedMembersCheck = SingletonUserInfo.CurrentInstance.GetRelatedUsers();
            // The singleton's entries are put into a new list, so adding or reordering here does
            // not change the order of the singleton's list.
            if (SingletonRelatedMembersCheck != null && SingletonRelatedMembersCheck.Count > 0)
                LocalRelatedUsers = new List<RelatedAccountResponseDTO>(SingletonRelatedMembersCheck);
            else
            {
                // With no related accounts, the signed-in user is the only entry, which keeps
                // HasRelated false and stops the switcher from opening.
                LocalRelatedUsers = new List<RelatedAccountResponseDTO>();
                LocalRelatedUsers.Add(CurrentUser);
            }
            HasRelated = LocalRelatedUsers.Count > 1;
            // The starting account is the first entry flagged IsActiveUser.
            SelectedUser = LocalRelatedUsers.FirstOrDefault(u => u.IsActiveUser);
            FullName = string.IsNullOrWhiteSpace(SelectedUser.DisplayingFullName) ? Resource.Me : SelectedUser.DisplayingFullName;

            if(!string.IsNullOrEmpty(SelectedUser.mobileNumber))
            {
                // A number starting with "5" gets "+966": "512345678" gives "+966", while
                // "01012345678" gives "+2".
                CountryCode = SelectedUser.mobileNumber.StartsWith("5") ? "+966" : "+2";
            }
            else
            {
                // With no stored number, location "ksa" gives "+966" and any other location gives
                // "+2".
                CountryCode = Cache.ApplicationProperties.Location == "ksa" ? "+966" : "+2";
            }
        }

        /// <summary>
        /// Submits the answers. It needs a network connection and returns early if IsBusy is
        /// already set. A failure is logged and clears IsBusy.
        /// </summary>
        private async Task NextButtonCommandExt(object obj)
        {
            if (!CheckNetworkConnection())
                return;
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;

                ObservableCollection<QuestionAnswer> answersArray = new ObservableCollection<QuestionAnswer>();
                // Each question produces one entry even when none of its answers is checked. For
                // example, answers 3 and 7 checked on question 12 give question_id 12 with
                // answer_id [3, 7].
                foreach (QuestionUI question in FinalQuestionListResult)
                {
                    List<int> answerIds = new List<int>();
                    foreach (AnswerUI answer in question.answers)
                    {
                        if (answer.IsChecked)
                            answerIds.Add(answer.id);
                    }
                    answersArray.Add(new QuestionAnswer()
                    {
                        question_id = question.id,
                        answer_id = answerIds
                    });
                }

                // For someone else the name is the first and second name joined with a space. The
                // phone is the code followed by the number: "+966" and "512345678" give
                // "+966512345678".
                var riskAssementModel = new SubmitAssessmentAnswersModel
                {
                    risk_id = RiskAssessmentModel.id,
                    email = SelectedUser.email,
                    name = IsCheckedAssessment ? FirstName.Value + " " + SecondName.Value : FullName,
                    phone = CountryCode + MobileNumber.Value,
                    data = answersArray
                };

                ReturnSubmitAnswersModel response = await _riskAssessmentContext.SumbitAssessmentsAnswers(riskAssementModel, Cache.ApplicationProperties.Language);
                IsBusy = false;

                // A null response leaves the user on this page with no message.
                if (response != null)
                {
                    NavigationParameters parameters = new NavigationParameters();
                    parameters.Add("RiskAssessmentModel", RiskAssessmentModel);
                    parameters.Add("ReturnSubmitAnswersModel", response);
                    EventsHelper.TrackEvent("UserData_ViewAllResults_Clicked");
                    await NavigateToAsync("ResultOfRiskAssessment", parameters);

                }

            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                IsBusy = false;
            }

        }

        /// <summary>
        /// Runs after the constructor, so SelectedUser and CountryCode from GetRelatedUsers are
        /// available when the fields are rebuilt.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters != null && parameters.ContainsKey("RiskAssessment"))
                RiskAssessmentModel = parameters.GetValue<RiskQuestionsModelUI>("RiskAssessment");

            if (parameters != null && parameters.ContainsKey("QuestionListWithAnswers"))
                FinalQuestionListResult = parameters.GetValue<ObservableCollection<QuestionUI>>("QuestionListWithAnswers");

            // The name fields start empty. The action given to each one registers its rules,
            // validates the field and refreshes Next.
            FirstName = new ValidatableObject<string>(() =>
            {
                var emptyRule = new IsEmptyValidationRule();
                emptyRule.UpdateMessage(Resource.EnterFirstName);
                FirstName.Validations.Add(emptyRule);
                FirstName.Validations.Add(new IsContainSpecialCharRule());
                FirstName.Validations.Add(new ContainsNumbers());
                FirstName.Validations.Add(new ContainsEmojis());
                FirstName.Validate();
                CheckValidations();
            })
            { Value = string.Empty };

            SecondName = new ValidatableObject<string>(() =>
            {
                var emptyRule = new IsEmptyValidationRule();
                emptyRule.UpdateMessage(Resource.EnterLastName);
                SecondName.Validations.Add(emptyRule);
                SecondName.Validations.Add(new IsContainSpecialCharRule());
                SecondName.Validations.Add(new ContainsNumbers());
                SecondName.Validations.Add(new ContainsEmojis());
                SecondName.Validate();
                CheckValidations();
            })
            { Value = string.Empty };

            // The mobile field starts with the selected account's number.
            MobileNumber = new ValidatableObject<string>(() =>
            {
                if (CountryCode != null && MobileNumber != null)
                {
                    // The count check lets the action run before any rule is attached. Once the
                    // rules exist, the code rule is given the current number and code before
                    // Validate.
                    if (MobileNumber.Validations.Count > 0)
                    {
                        var rule = MobileNumber.Validations.Where(c => c.GetType() == typeof(IsMobileWithCodeRule)).FirstOrDefault() as IsMobileWithCodeRule;
                        rule._mobile = MobileNumber.Value;
                        rule._countryCode = CountryCode;
                    }
                    MobileNumber.Validate();
                    CheckValidations();
                }
            })
            { Value = SelectedUser?.mobileNumber };

            // The rules are added after the field exists because the code rule is seeded from its
            // initial value.
            MobileNumber.Validations.Add(new IsMaxLength15NumberRule());
            MobileNumber.Validations.Add(new IsMobileRule());
            MobileNumber.Validations.Add(new IsContainSpecialCharRule());
            // A missing code defaults to "+2", and a missing number to "".
            MobileNumber.Validations.Add(new IsMobileWithCodeRule
            {
                _countryCode = CountryCode ?? "+2",
                _mobile = MobileNumber.Value ?? string.Empty
            });
            Placeholder = CountryCode == "+2" ? Resource.MobilePlaceholder : Resource.SuadiNumberPlaceholder;
            // Here, unlike in SetFlagOfCountry, any code other than "+2" shows the Saudi flag.
            FlagOfCountry = CountryCode == "+2" ? "Egypt" : "SaudiArabia";
        }
    }

}
