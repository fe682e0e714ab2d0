/*
 * Lets the user pick one of a patient's hospital files and link it to a selected account.
 * Navigation hands in the account, business unit, mobile number and flags, and then starts
 * loading. Loading fetches the files for that mobile number and business unit, and it goes back if
 * none come. Choosing a file and ticking the privacy policy together enable the Next button.
 * Confirming shows a popup, then sends the sync request and reacts to each result code. A success
 * for an inactive account can switch the active user before it returns to the dashboard.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.CustomComponents.Popups;
using Infrastructure.Responses;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Business.Models.DTOs.MedicalHistory;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.Models.MedicalHistory;
using PHR_MVVM.Singletons;
using PHR_MVVM.Validations;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.Sync
{
    public class HospitalFilesPageViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Gives both the hospital-file lookup and the file sync call.
        /// </summary>
        private readonly SyncPatientByProviderContext _syncContext;

        private bool fromVisitsView;
        private bool _IsCareCalendar = false;
        private RelatedAccountResponseDTO _selectedUser;
        private BusinessUnitUIModel _SelectedEntity;
        private ValidatableObject<string> _MobileNumber;
        private ObservableCollection<PatientHospitalFileUI> _hospitalFiles;
        private PatientHospitalFileUI _selectedFile;
        private bool _enableNextButton;
        private bool isPrivacyPolicyChecked = false;
        #endregion

        #region properties

        public bool FromVisitsView { get => fromVisitsView; set => SetProperty(ref fromVisitsView, value); }

        public bool IsCareCalendar { get => _IsCareCalendar; set => SetProperty(ref _IsCareCalendar, value); }

        public RelatedAccountResponseDTO SelectedUser { get => _selectedUser; set => SetProperty(ref _selectedUser, value); }
        public BusinessUnitUIModel SelectedEntity { get => _SelectedEntity; set => SetProperty(ref _SelectedEntity, value); }
        public ValidatableObject<string> MobileNumber { get => _MobileNumber; set => SetProperty(ref _MobileNumber, value); }
        public ObservableCollection<PatientHospitalFileUI> HospitalFiles { get => _hospitalFiles; set => SetProperty(ref _hospitalFiles, value); }
        public PatientHospitalFileUI SelectedFile { get => _selectedFile; set => SetProperty(ref _selectedFile, value); }
        public bool EnableNextButton { get => _enableNextButton; set => SetProperty(ref _enableNextButton, value); }
        /// <summary>
        /// The setter always calls ValidSync after storing the value, even when the value is
        /// unchanged, so the Next button state always follows the checkbox.
        /// </summary>
        public bool IsPrivacyPolicyChecked
        {
            get => isPrivacyPolicyChecked;
            set
            {
                SetProperty(ref isPrivacyPolicyChecked, value);
                ValidSync();
            }
        }

        #endregion

        #region Commands
        public ICommand LoadingCommand { get; set; }
        public DelegateCommand ConfirmSyncCommand { get; set; }
        public DelegateCommand<object> UserSelectedCommand { get; set; }
        public ICommand PrivacyPolicyCheckedCommand { get; set; }

        #endregion

        #region Ctor
        public HospitalFilesPageViewModel(SyncPatientByProviderContext syncContext, IMapper mapper, INavigationService navigationService)
            : base(mapper, navigationService)
        {
            _syncContext = syncContext;

            LoadingCommand = new BaseCommandHandler(async () => await Loading());
            ConfirmSyncCommand = new BaseCommandHandler(ShowConfirmationPopupCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            UserSelectedCommand = new BaseCommandHandler<object>(UserSelectedCommandExec, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            PrivacyPolicyCheckedCommand = new DelegateCommand(() => { PrivacyPolicyCheckedCommandExec(); });
        }

        private void PrivacyPolicyCheckedCommandExec()
        {
            // Flips the current value, and this runs the property setter, so ValidSync runs as
            // part of the toggle.
            IsPrivacyPolicyChecked = !IsPrivacyPolicyChecked;
        }

        private void ValidSync()
        {
            // Next is enabled only when both conditions hold. For example, a file chosen with the
            // policy unticked gives false, and ticking the policy then gives true.
            if (SelectedFile == null || !IsPrivacyPolicyChecked)
                EnableNextButton = false;
            else
                EnableNextButton = true;
        }

        #endregion

        #region Methods

        private async Task Loading()
        {
            try
            {
                // A new empty collection is assigned before the request, so files from an earlier
                // load are not shown while this one runs.
                IsBusy = true;
                HospitalFiles = new ObservableCollection<PatientHospitalFileUI>();
                // MobileNumber and SelectedEntity come from OnNavigatedTo. If either was not
                // passed, this line throws, and the catch below logs the error.
                var response = await _syncContext.GetPatientHospitalFiles(MobileNumber.Value, SelectedEntity.BU_ID);


                // A null response, a failed response, missing data or an empty list are all
                // handled the same way. A popup is shown and the page goes back, so the user never
                // sees an empty file list.
                if (response == null || !response.IsSuccess || response?.Data == null || response?.Data?.Count <= 0)
                {
                    await PopupNavigation.Instance.PushAsync(new DialogPopupWithCornerImage
                    {
                        PopupTitle = Resource.WeAre_Sorry,
                        PopupBody = Resource.SyncFailureMessage,
                        ImageSource = "Illustration.png",
                        CancelButtonCommand = new DelegateCommand(async () => { await PopupNavigation.Instance.PopAsync(true); })
                    });
                    await GoBackAsync();
                    return;
                }

                var files = Mapper.Map<List<PatientHospitalFileUI>>(response.Data);

                HospitalFiles = new ObservableCollection<PatientHospitalFileUI>(files);

                // When exactly one file comes back, it is selected automatically. Next still stays
                // disabled until the privacy policy is ticked.
                if (HospitalFiles?.Count == 1)
                    UserSelectedCommandExec(HospitalFiles.FirstOrDefault());
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
            finally
            {
                // Runs on success, on the early return after the failure popup, and after a logged
                // exception, so the busy indicator is always cleared.
                IsBusy = false;
            }

        }

        /// <summary>
        /// Handles taps on a list item and the automatic single-file selection from Loading.
        /// </summary>
        private void UserSelectedCommandExec(object obj)
        {
            try
            {
                // Null check   
                if (obj == null || !(obj is PatientHospitalFileUI hospitalFile))
                    return;

                SelectedFile = hospitalFile;
                ValidSync();
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        private async Task ConfirmSyncCommandExec()
        {
            try
            {
                // The main account is identified by userId and a related account by relatedUserId.
                // SwitchAccount uses the same rule for the active user.
                var requset = new SyncHospitalFileRequestDTO()
                {
                    UserID = SelectedUser.isMain ? SelectedUser?.userId : SelectedUser?.relatedUserId,
                    PatientCode = SelectedFile?.patientCode,
                    BusinessUnitID = SelectedEntity.BU_ID,
                    PatientID = SelectedFile.patientID,
                    PatientMobile = MobileNumber.Value,
                    SourceID = SelectedFile.sourceID,
                    PatientNameAr = SelectedFile.patientNameAr,
                    PatientNameEn = SelectedFile.patientNameEn,
                    IsCareCalender = IsCareCalendar
                };

                // Busy is set only after the request is built.
                IsBusy = true;

                var syncResult = await _syncContext.SyncPatientFileByProvider(requset);

                // A zero or negative result ends the sync with no message. The finally block still
                // clears the busy flag.
                if (syncResult <= 0)
                {
                    return;
                }

                // The result is compared with the SyncResult values as integers. A positive result
                // that matches no case shows nothing and does not navigate.
                switch (Convert.ToInt32(syncResult))
                {
                    case (int)SyncResult.TimelineIsFull:
                        EventsHelper.TrackEvent("Timeline_Sync_Failed");

                        await Application.Current.MainPage.DisplayAlert(
                                                              Resource.ExpectationFailed,
                                                              Resource.PleaseTrayAgain,
                                                              Resource.Cancel);

                        break;

                    case (int)SyncResult.AlreadyLinked:
                        await PopupNavigation.Instance.PushAsync(new DialogPopupWithCornerImage
                        {
                            PopupTitle = Resource.AlreadylinkedTitle,
                            PopupBody = Resource.Alreadylinked,
                            ImageSource = "Illustration.png",
                            CancelButtonCommand = new DelegateCommand(async () => { await PopupNavigation.Instance.PopAsync(true); })
                        });

                        break;

                    case (int)SyncResult.NoMatchUser:

                        EventsHelper.TrackEvent("Timeline_Sync_Failed");

                        // When the business unit has no phone number, a fallback number is chosen
                        // by ApplicationProperties.Location, with "ksa" getting one value and any
                        // other location the other. This makes the null check that follows pass.
                        if (string.IsNullOrEmpty(SelectedEntity?.PhoneNumber))
                            SelectedEntity.PhoneNumber = ApplicationProperties.Location == "ksa" ? "9660100000000" : "10000";

                        // DisplayAlert with two buttons returns true only when the Call button is
                        // pressed, so the dialer steps run only on that choice.
                        if (SelectedEntity?.PhoneNumber != null && await Application.Current.MainPage.DisplayAlert("", Resource.NoMatchedUser + " " + SelectedEntity.PhoneNumber, Resource.Call, Resource.Cancel))
                        {
                            EventsHelper.TrackEvent("ConnectHospital_Call_Clicked");

                            if (!string.IsNullOrEmpty(SelectedEntity?.PhoneNumber))
                            {
                                // A number that is one character or shorter after trimming is
                                // treated as invalid, and the same message is shown as for an
                                // empty number.
                                if (SelectedEntity?.PhoneNumber.Trim().Length > 1)
                                {
                                    PhoneDialer.Open(SelectedEntity?.PhoneNumber.Trim());
                                }
                                else
                                    await App.Current.MainPage.DisplayAlert("", Resource.InvalidNumber, Resource.Cancel);
                            }
                            else
                                await App.Current.MainPage.DisplayAlert("", Resource.InvalidNumber, Resource.Cancel);

                        }

                        break;

                    case (int)SyncResult.Success:

                        EventsHelper.TrackEvent("Timeline_Sync_Successful");

                        // An inactive target account gets a choice between switching to it and
                        // going home. The return skips the direct dashboard navigation below. Both
                        // the background tap and the cancel button go home without switching.
                        if (!SelectedUser.IsActiveUser)
                        {
                            await PopupNavigation.Instance.PushAsync(new PopupDialog
                            {
                                PopupDialogTitle = Resource.SyncedSuccessfullyTitle,
                                MsgBody = string.Format(Resource.SyncedToRelatedAccount, SelectedUser.DisplayingFullName),
                                ActionButtonText = Resource.SwitchAccount,
                                CancelButtonText = Resource.BackToHome,
                                HasActionButton = true,
                                BackgroundClickedCommand = new DelegateCommand(async () => { await BackToDashboardAsync(); }).ObservesCanExecute(() => IsNotNavigating),
                                CancelButtonCommand = new DelegateCommand(async () => { await BackToDashboardAsync(); }).ObservesCanExecute(() => IsNotNavigating),
                                ActionButtonCommand = new DelegateCommand(async () =>
                                {
                                    // The active user is switched before the dashboard opens,
                                    // so the dashboard loads that user's data.
                                    SwitchAccount();
                                    await BackToDashboardAsync();
                                }).ObservesCanExecute(() => IsNotNavigating),
                            }, false);
                            return;
                        }
                        await BackToDashboardAsync();
                        break;
                }
            }
            catch (Exception ex)
            {
                // The finally block below also clears the busy flag, so the result is the same
                // either way.
                IsBusy = false;
                LogUnhandledException(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Opened by ConfirmSyncCommand, whose CanExecute follows only IsNotNavigating.
        /// SelectedFile and SelectedUser must already be set, because both are read here.
        /// </summary>
        private async Task ShowConfirmationPopupCommandExt()
        {
            await PopupNavigation.Instance.PushAsync(new SyncConfirmationPopup
            {
                PopUpImageSrc = "ic_sync_confirm",
                PopUpTitle = Resource.YouAreAboutToSync,
                PopUpMsg = Resource.BeSureOfYourChoices,
                PatientName = SelectedFile.PatientName,
                UserName = SelectedUser.firstName + " " + SelectedUser.secondName,
                ActionBtnVisibility = true,
                ActionBtnText = Resource.Confirm,
                CancelBtnText = Resource.Cancel,
                PopUpActionBtnCommand = new Command(async () =>
                {
                    // The confirmation popup is closed before the sync starts, so the result
                    // dialogs from ConfirmSyncCommandExec are not shown beneath it.
                    await PopupNavigation.Instance.PopAsync(true);
                    await ConfirmSyncCommandExec();
                }),
                PopUpCancelBtnCommand = new Command(async () =>
                {
                    await PopupNavigation.Instance.PopAsync(true);
                    // Cancelling does not stay on this page; it returns to the dashboard without
                    // syncing.
                    await BackToDashboardAsync();
                })
            });
        }

        private async Task BackToDashboardAsync()
        {
            // The dashboard opens on the medical records tab. The care calendar flag is passed
            // under the key "IsCareCalender", in the same spelling that OnNavigatedTo reads.
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SelectedTabIndex", ApplicationProperties.MedicalRecordsTabIndex);
            parameters.Add("IsCareCalender", IsCareCalendar);

            OpenSingletonUpdate();
            // The leading "/" makes Prism navigate by an absolute path, which replaces the
            // navigation stack instead of pushing onto it.
            await NavigateToAsync("/GalteRiaMainPage", parameters, isAnimated: true);
        }

        private void SwitchAccount()
        {
            IsBusy = true;

            // When the target is already the active user, busy is cleared early, but the switch
            // and the cache flags below still run.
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

            // The active account is looked up in RelatedAccounts by userId. FirstOrDefault gives
            // null when no entry matches.
            CurrentUser = RelatedAccounts.FirstOrDefault(x => x.userId == ApplicationProperties.ActiveUserID);

            // These four calls mark the medical records, visits, related users and care calendar
            // as needing an update for the newly active user.
            SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(true);
            SingletonVisits.CurrentInstance.SetRecordsNeedUpdateValue(true);
            SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
            SingletonCareCalendar.CurrentInstance.SetRecordsNeedUpdateValue(true);

            SingletonUserInfo.CurrentInstance.SetRelatedUsers(RelatedAccounts);

            IsBusy = false;
        }
        #endregion

        #region Navigation

        /// <summary>
        /// Every key is optional, and a missing key leaves the earlier value in place. Loading
        /// still starts whenever parameters is not null, so the values that Loading needs must be
        /// passed by the page that navigates here.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters != null)
            {
                if (parameters.ContainsKey("SelectedUser"))
                    SelectedUser = parameters.GetValue<RelatedAccountResponseDTO>("SelectedUser");

                if (parameters.ContainsKey("SelectedEntity"))
                    SelectedEntity = parameters.GetValue<BusinessUnitUIModel>("SelectedEntity");

                if (parameters.ContainsKey("MobileNumber"))
                    MobileNumber = parameters.GetValue<ValidatableObject<string>>("MobileNumber");

                if (parameters.ContainsKey("IsCareCalender"))
                    IsCareCalendar = parameters.GetValue<bool>("IsCareCalender");

                if (parameters.ContainsKey("FromVisitsView"))
                    FromVisitsView = parameters.GetValue<bool>("FromVisitsView");

                // Loading runs through the command instead of being awaited here, because
                // OnNavigatedTo is synchronous.
                LoadingCommand.Execute(null);
            }
        }

        #endregion
    }
}
