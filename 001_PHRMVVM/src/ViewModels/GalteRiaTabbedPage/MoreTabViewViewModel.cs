/*
 * Drives the "More" tab: it navigates to profile, favorites, settings, complaint, health score and
 * login pages, shares or opens store links, confirms logout and switches between related accounts.
 * The constructor builds all ten commands in InitCommands. Each command wraps its handler in a
 * BaseCommandHandler that sends exceptions to LogUnhandledException and is enabled only while
 * IsNotNavigating is true. Several handlers use IsBusy as a re-entry guard, so one tap's work must
 * finish, or a popup must close, before another guarded action runs. Logout and account switching
 * both call OpenSingletonUpdate and mark the medical record caches as needing update. Each time
 * the tab is shown, OnNavigatedTo reloads the related accounts that the switch popup groups.
 */
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Plugin.Badge;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Singletons;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Commands;
using Rg.Plugins.Popup.Services;
using PHR_MVVM.CustomComponents.Popups;
using Xamarin.Essentials;
using PHR_MVVM.DataTemplates;
using CustomActions.Common.Config;
using Xamarin.Forms;
using Plugin.DeviceInfo;
using PHR_MVVM.Helpers;
using System.Threading.Tasks;


namespace PHR_MVVM.ViewModels.GalteRiaTabbedPage
{
    public class MoreTabViewViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only by the logout confirmation, to stop notifications for this device and then log
        /// the user out.
        /// </summary>
        private readonly ProfileContext _profileContext;
        public SheetContainer HospitalsOfComplain;

        private RelatedAccountResponseDTO selectedAccount;
        /// <summary>
        /// Set by SwitchAccount and handed to the switch popup, so the popup opens with the last
        /// chosen account.
        /// </summary>
        public RelatedAccountResponseDTO SelectedAccount
        {
            get => selectedAccount;
            set => SetProperty(ref selectedAccount, value);
        }

        public DelegateCommand NavigateLoginCommand { get; set; }
        public DelegateCommand MyFavoritesCommand { get; set; }
        public DelegateCommand<object> GoToProfileCommand { get; set; }
        public DelegateCommand InviteAFriendCommand { get; set; }
        public DelegateCommand GamificationsCommand { get; set; }
        public DelegateCommand PushRelatedUsersPopupCommand { get; set; }
        public DelegateCommand GoToSettingsCommand { get; set; }
        public DelegateCommand<object> GotoComplainCommand { get; set; }
        public DelegateCommand RateAppCommand { get; set; }
        public DelegateCommand<object> LogOutCommand { get; set; }

        public MoreTabViewViewModel(IMapper mapper,
            INavigationService navigationService,
            ProfileContext profileContext) : base(mapper, navigationService)

        {
            _profileContext = profileContext;
            InitCommands();
        }

        #region Public Methods

        /// <summary>
        /// ObservesCanExecute re-queries CanExecute whenever IsNotNavigating raises a change, so
        /// every button here is disabled during navigation.
        /// </summary>
        private void InitCommands()
        {
            GoToProfileCommand = new BaseCommandHandler<object>(GoToProfileView, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
            PushRelatedUsersPopupCommand = new BaseCommandHandler(PushRelatedUsersPopupCommandExecute, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
            InviteAFriendCommand = new BaseCommandHandler(InviteAFriendCommandExecute, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
            GamificationsCommand = new BaseCommandHandler(GamificationsCommandExecute, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
            MyFavoritesCommand = new BaseCommandHandler(NavigateToFavoritesExecute, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
            GoToSettingsCommand = new BaseCommandHandler(GoToSettingsCommandExecute, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
            GotoComplainCommand = new BaseCommandHandler<object>(GotoComplainCommandExecute, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
            RateAppCommand = new BaseCommandHandler(RateAppCommandExecute, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
            LogOutCommand = new BaseCommandHandler<object>(SubmitAnswerCommandExecute, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
            NavigateLoginCommand = new BaseCommandHandler(NavigateLoginCommandExecute, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
        }


        #endregion

        #region Private Methods


        private async void GotoComplainCommandExecute(object obj)
        {
            // A second tap while the navigation is still awaited returns here. IsBusy is cleared
            // only after NavigateToAsync completes.
            if (IsBusy)
                return;

            IsBusy = true;
            EventsHelper.TrackEvent("More_SubmitACompalint_Clicked");
            await NavigateToAsync("ComplainPage", null, true);
            IsBusy = false;
        }

        private async void NavigateLoginCommandExecute()
        {
            await NavigateToAsync("Login", null, true);
        }

        /// <summary>
        /// Needs a network connection. It opens the Play Store link on Android only when Google
        /// services are available, and the App Store link on iOS. On any other platform neither
        /// branch runs, yet IsBusy is still cleared.
        /// </summary>
        private async Task RateAppCommandExecute()
        {
            if (!CheckNetworkConnection())
                return;

            if (IsBusy)
                return;

            IsBusy = true;
            EventsHelper.TrackEvent("More_RateGalteRiaApp_Clicked");

            if (Device.RuntimePlatform == Device.Android)
            {
                if (IsGoogleServicesAvailable)
                    await Browser.OpenAsync(URI.PlayStore, BrowserLaunchMode.SystemPreferred);
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                await Browser.OpenAsync(URI.AppStore, BrowserLaunchMode.SystemPreferred);
            }
            IsBusy = false;
        }

        /// <summary>
        /// Bound to LogOutCommand. IsBusy is set before the confirmation popup is pushed and stays
        /// set after this method returns. Only the popup's background, cancel or action commands
        /// clear it, so other IsBusy-guarded actions are blocked while the dialog is open.
        /// </summary>
        private async Task SubmitAnswerCommandExecute(object obj)
        {
            if (IsBusy)
                return;
            IsBusy = true;

            await PopupNavigation.Instance.PushAsync(new PopupDialog
            {
                PopupDialogTitle = Resource.Confirm_Logout,
                MsgBody = Resource.Are_you_sure_you_want_to_logout_,
                ActionButtonText = Resource.Yes,
                CancelButtonText = Resource.Cancel,
                BackgroundClickedCommand = new DelegateCommand(async () =>
                {
                    // A background tap and Cancel behave the same way: they release IsBusy and
                    // close the dialog. An error closing the popup still clears IsBusy.
                    try
                    {
                        IsBusy = false;
                        await PopupNavigation.Instance.PopAsync();
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        LogUnhandledException(ex);
                    }
                }),
                CancelButtonCommand = new DelegateCommand(async () =>
                {
                    try
                    {
                        IsBusy = false;
                        await PopupNavigation.Instance.PopAsync();
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        LogUnhandledException(ex);
                    }
                }),
                ActionButtonCommand = new DelegateCommand(async () =>
                {
                    try
                    {
                        // Without a network connection this returns before any logout step, and
                        // the dialog stays open.
                        if (!CheckNetworkConnection())
                            return;

                        IsBusy = true;
                        // The device id selects which notification registration to stop. This call
                        // is awaited before the local session is cleared by LogOutUser.
                        await _profileContext.StopUserNotification(CrossDeviceInfo.Current.Id);
                        _profileContext.LogOutUser();
                        // Marks cached patients and record types as needing update, so data held
                        // for the logged-out user is fetched again next time.
                        OpenSingletonUpdate();
                        SingletonMedicalRecords.CurrentInstance.SetPatientsNeedUpdateValue(true);
                        SingletonMedicalRecords.CurrentInstance.SetTypesNeedUpdateValue(true);
                        CrossBadge.Current.ClearBadge();

                        await PopupNavigation.Instance.PopAsync();
                        // Switches the view model to guest state. It clears related accounts,
                        // hides the account-only sections and moves the selected tab to the
                        // dashboard tab.
                        ApplicationProperties.IsGuest = true;
                        RelatedAccounts?.Clear();
                        IsAppointmentsSectionVisible = false;
                        HasRelated = false;
                        IsRelatedImageVisible = false;
                        IsFamilyCardVisible = false;
                        IsLastSyncVisible = false;
                        IsGuest = true;
                        SelectedTabIndex = ApplicationProperties.DashBoardTabIndex;
                        EventsHelper.TrackEvent("Logout_Successful");
                        IsBusy = false;
                    }
                    catch (Exception ex)
                    {
                        IsBusy = false;
                        LogUnhandledException(ex);
                    }
                }).ObservesCanExecute(() => IsNotNavigating)
            }, true);
        }

        private async Task NavigateToFavoritesExecute()
        {
            EventsHelper.TrackEvent("More_FavoriteDoctors_Clicked");
            await NavigateToAsync("MyFavorite", null, true);
        }

        private async void GoToProfileView(object obj)
        {
            await NavigateToAsync("ProfileView", null, true);
        }

        /// <summary>
        /// Refreshes the selection flags first, so that grouping and the popup's checked item
        /// reflect the current ActiveUserID. IsBusy is cleared as soon as the popup is pushed, not
        /// when it closes.
        /// </summary>
        protected async void PushRelatedUsersPopupCommandExecute()
        {
            if (!CheckNetworkConnection())
                return;

            if (IsBusy)
                return;
            IsBusy = true;

            EventsHelper.TrackEvent("More_SwichingAccount_Clicked");

            UpdateRelatedUsersSelection();

            // Splits RelatedAccounts by isMain into two groups. For example, one main account and
            // two linked accounts give groups of 1 and 2 items.
            var relatedUsersList = new List<RelatedAccountsGrouping>
            {
                new RelatedAccountsGrouping(Resource.MainAccount, RelatedAccounts.Where(r => r.isMain).ToList()),
                new RelatedAccountsGrouping(Resource.LinkedAccounts, RelatedAccounts.Where(r => !r.isMain).ToList())
            };

            RelatedAccountsPopup newPopup = new RelatedAccountsPopup
            {
                Header3 = Resource.ChooseAccountToSwitch,
                HeightPopUP = (int)ApplicationProperties.ScreenHeight,
                ActiveAccountFullName = " " + (CurrentUser?.firstName) + " " + (CurrentUser?.secondName),
                RelatedUsersList = relatedUsersList,
                ItemSelectedCommand = new DelegateCommand<object>(SwitchAccount),
                SelectedAccount = SelectedAccount
            };

            await PopupNavigation.Instance.PushAsync(newPopup);
            IsBusy = false;
        }

        /// <summary>
        /// Called when an account in the popup is tapped. A main account activates its userId and a
        /// linked account activates its relatedUserId. For example, a linked entry with
        /// relatedUserId 42 sets ActiveUserID to 42. The selection flags are then recomputed, and
        /// CurrentUser becomes the first account flagged active.
        /// </summary>
        private async void SwitchAccount(object RelatedAccountObj)
        {
            if (RelatedAccountObj == null)
                return;
            IsBusy = true;

            SelectedAccount = (RelatedAccountResponseDTO)RelatedAccountObj;
            EventsHelper.TrackEvent("SwitchingAccount_Account_Clicked");

            if (SelectedAccount.isMain)
            {
                if (ApplicationProperties.ActiveUserID == SelectedAccount.userId)
                {
                    IsBusy = false;
                }
                ApplicationProperties.ActiveUserID = SelectedAccount.userId;
            }
            else
            {
                if (ApplicationProperties.ActiveUserID == SelectedAccount.relatedUserId)
                {
                    IsBusy = false;
                }
                ApplicationProperties.ActiveUserID = SelectedAccount.relatedUserId;
            }

            UpdateRelatedUsersSelection();

            // FirstOrDefault yields null if no account is flagged active after the update.
            CurrentUser = RelatedAccounts.FirstOrDefault(x => x.IsActiveUser);
            try
            {
                await PopupNavigation.Instance.PopAsync();

                // After the popup closes, the medical record caches are marked for update and
                // App.IsSessionStarted is set.
                OpenSingletonUpdate();
                SingletonMedicalRecords.CurrentInstance.SetPatientsNeedUpdateValue(true);
                SingletonMedicalRecords.CurrentInstance.SetTypesNeedUpdateValue(true);
                App.IsSessionStarted = true;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }

        }

        /// <summary>
        /// Shares the store link instead of opening it. Android shares the Play Store link only
        /// when Google services are available. Every other platform shares the App Store link.
        /// Errors are logged here rather than by the command wrapper.
        /// </summary>
        private async void InviteAFriendCommandExecute()
        {
            try
            {
                EventsHelper.TrackEvent("More_InviteAFriend_Clicked");
                if (Device.RuntimePlatform == Device.Android)
                {
                    if (IsGoogleServicesAvailable)
                        await Share.RequestAsync(URI.PlayStore);
                }
                else
                    await Share.RequestAsync(URI.AppStore);
            }
            catch (Exception Ex)
            {
                LogUnhandledException(Ex);
            }
        }

        private async Task GoToSettingsCommandExecute()
        {
            if (IsBusy)
                return;
            IsBusy = true;

            EventsHelper.TrackEvent("More_Settings_Clicked");

            await NavigateToAsync("Settings", null, true);
            IsBusy = false;
        }

        private async Task GamificationsCommandExecute()
        {
            await NavigateToAsync("HealthScorePage", null, true);
        }

        #endregion

        #region OnNavigation
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // Leaving the tab closes the emergency view through the base command.
            CloseEmergencyCommand.Execute();
        }
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Runs on every visit to the tab, so the related accounts used by the switch popup are
            // refreshed each time.
            await SetRelatedAccounts();
        }
        #endregion
    }
}
