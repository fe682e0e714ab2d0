/*
 * Shared base for Prism page view models. It builds the common commands (back, emergency sheet,
 * calls, WhatsApp, add related account), keeps the related accounts and the active user, compares
 * app versions, and reports lost connectivity and exceptions. Every command's CanExecute observes
 * IsNotNavigating, which NavigateToAsync and GoBackAsync clear while a navigation runs, so the
 * commands are disabled during a page change. OnNavigatedTo and OnAppearing attach the global
 * exception handlers and load the WhatsApp and hotline numbers; OnNavigatedFrom and OnDisappearing
 * detach the handlers, and Destroy removes the connectivity subscription made in the constructor.
 * The related-account list, the current user and the no-internet popup gate are static, so every
 * instance shares them.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.CustomComponents.Popups;
using Infrastructure.Providers;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Singletons;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using CustomActions.Common.Translation;
using Infrastructure.Responses;
using System.Net;

namespace PHR_MVVM.ViewModels
{
    public class BaseViewModel : BindableBase, INavigationAware, IDestructible
    {
        /// <summary>
        /// Static, so a single value is shared by every view model instance.
        /// </summary>
        public static bool IsUpdatePopup = false;

        #region public Members

        public DelegateCommand<object> NavigateRegisterRelatedCommand { get; set; } = null!;
        public DelegateCommand<object> BackBtnCommand { get; }
        public DelegateCommand<object> EmergencyButtonTapped { get; private set; }
        public DelegateCommand SetRelatedAccountsCommand { get; }
        public DelegateCommand WhatsAppCommand { get; }
        public DelegateCommand EmergencyDoctorCommand { get; }
        public DelegateCommand AmbulanceCommand { get; }
        public DelegateCommand CloseEmergencyCommand { get; }

        /// <summary>
        /// Snapshot of the guest flag taken at construction; OnNavigatedTo refreshes it each time
        /// the page is navigated to, so bindings get a change notification.
        /// </summary>
        private bool _IsGuest = ApplicationProperties.IsGuest;
        public bool IsGuest
        {
            get => _IsGuest;
            set => SetProperty(ref _IsGuest, value);
        }

        private bool _IsEmergencySheet = false;
        /// <summary>
        /// The first SheetContainer passed to EmergencyButtonTapped is cached here and reused by
        /// later opens and by CloseEmergencySheet.
        /// </summary>
        private SheetContainer EmergencySheet;


        public bool IsEmergencySheet
        {
            get => _IsEmergencySheet;
            set => SetProperty(ref _IsEmergencySheet, value);
        }


        /// <summary>
        /// The field initializer copies the static RelatedAccounts into a new collection when the
        /// instance is built. Later replacements of the static list do not reach this collection
        /// unless CurrentRelatedAccounts is set again.
        /// </summary>
        private ObservableCollection<RelatedAccountResponseDTO> _CurrentRelatedAccounts = (RelatedAccounts != null) ?
        new ObservableCollection<RelatedAccountResponseDTO>(RelatedAccounts) : new ObservableCollection<RelatedAccountResponseDTO>();

        public ObservableCollection<RelatedAccountResponseDTO> CurrentRelatedAccounts
        {
            get => _CurrentRelatedAccounts;
            set
            {
                SetProperty(ref _CurrentRelatedAccounts, value);
            }
        }

        /// <summary>
        /// Static gate for the no-internet popup, shared by all instances. NoInternetException
        /// clears it when it shows the popup. The retry button, a background tap or a restored
        /// connection set it back, so at most one such popup is raised through this gate at a time.
        /// </summary>
        public static bool IsNoInternetPopUpShow = true;


        public String WhatsAppNumber
        {
            get => whatsAppNumber;
            set => SetProperty(ref whatsAppNumber, value);
        }

        private bool _isAppointmentsSectionVisible = true;

        public bool IsAppointmentsSectionVisible
        {
            get => _isAppointmentsSectionVisible;
            set => SetProperty(ref _isAppointmentsSectionVisible, value);
        }

        public bool IsLastSyncVisible
        {
            get => isLastSyncVisible;
            set => SetProperty(ref isLastSyncVisible, value);
        }

        public bool ShowEmptyView
        {
            get => showEmptyView;
            set => SetProperty(ref showEmptyView, value);
        }

        public bool HasInernetConnection
        {
            get => hasInernetConnection;
            set => SetProperty(ref hasInernetConnection, value);
        }

        public double RotaionDegree
        {
            get => _RotaionDegree;
            set => SetProperty(ref _RotaionDegree, value);
        }

        #endregion

        #region Protected Members 

        protected IMapper Mapper { get; set; }
        protected INavigationService NavigationService { get; set; }
        protected LogExceptionContext logExceptionContext { get; set; }
        protected ArticlesContext _articlesContext { get; set; }
        protected HomeCareContext _homeCareContext { get; set; }
        protected BookingContext BookingContext { get; set; }

        #endregion

        #region Own Members
        public bool IsRelatedImageVisible
        {
            get => isRelatedImageVisible;
            set => SetProperty(ref isRelatedImageVisible, value);
        }

        public string PhoneNumberByCity { get; set; }


        private bool isRelatedImageVisible;


        public string PageTitle
        {
            get => _PageTitle;
            set
            {
                SetProperty(ref _PageTitle, value);
            }
        }

        private string _PageTitle = null!;

        /// <summary>
        /// Static list shared by all instances. SetRelatedAccounts and UpdateRelatedUsersSelection
        /// replace it, and other instances read the new list on their next access.
        /// </summary>
        public static List<RelatedAccountResponseDTO>? RelatedAccounts { get; set; }

        /// <summary>
        /// Set by SetRelatedAccounts: true when more than one account came back, false when exactly
        /// one did.
        /// </summary>
        public static bool HasRelated { get; set; }
        /// <summary>
        /// The backing field is static, so setting CurrentUser on one instance changes it for all
        /// of them, although only the instance that set it raises PropertyChanged.
        /// </summary>
        public RelatedAccountResponseDTO? CurrentUser
        {
            get => currentUser;
            set
            {
                SetProperty(ref currentUser, value);
            }
        }

        private static RelatedAccountResponseDTO? currentUser;

        /// <summary>
        /// Reads ApplicationProperties on every get and never raises PropertyChanged, unlike
        /// IsGuest.
        /// </summary>
        public bool IsLoggedUser
        {
            get
            {
                return !ApplicationProperties.IsGuest;
            }
        }

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set => SetProperty(ref _selectedTabIndex, value);
        }

        public bool IsClinicQueueVisible
        {
            get => isClinicQueueVisible;
            set => SetProperty(ref isClinicQueueVisible, value);
        }

        private bool isClinicQueueVisible;

        /// <summary>
        /// Every command in the constructor observes this value for CanExecute, so setting it false
        /// disables all of them at once.
        /// </summary>
        public bool IsNotNavigating
        {
            get => isNotNavigating;
            set => SetProperty(ref isNotNavigating, value);
        }



        #region Exception Handler

        /// <summary>
        /// Records whether this instance's handlers are currently attached, so a repeated subscribe
        /// or unsubscribe does nothing.
        /// </summary>
        public bool IsSubscriptedOnExceptionHandlers
        {
            get => isSubscriptedOnExceptionHandlers;
            set => SetProperty(ref isSubscriptedOnExceptionHandlers, value);
        }

        private bool isSubscriptedOnExceptionHandlers = false;


        /// <summary>
        /// ErrorHandlerSubscript and ErrorHandlerUnSubscript both do nothing while this is false,
        /// so a derived view model can turn off the global handlers.
        /// </summary>
        public bool IsEnabledSubscriptedOnExceptionHandlers
        {
            get => isEnabledSubscriptedOnExceptionHandlers;
            set => SetProperty(ref isEnabledSubscriptedOnExceptionHandlers, value);
        }

        private bool isEnabledSubscriptedOnExceptionHandlers = true;

        /// <summary>
        /// Heights under 350 give 350; otherwise the value is 75 percent of the screen height. An
        /// 800 high screen gives 600, while a 400 high screen gives 300, which is below the floor.
        /// </summary>
        public double DeviceScreenHeight
        {
            get
            {
                var value = ApplicationProperties.ScreenHeight < 350 ? 350 : ApplicationProperties.ScreenHeight * .75;
                return value;
            }
        }
        /// <summary>
        /// Widths under 300 are raised to 300; any larger width is returned unchanged.
        /// </summary>
        public double DeviceScreenWidth
        {
            get
            {
                var value = ApplicationProperties.ScreenWidth < 300 ? 300 : ApplicationProperties.ScreenWidth;
                return value;
            }
        }

        public bool IsFamilyCardVisible
        {
            get => isFamilyCardVisible;
            set => SetProperty(ref isFamilyCardVisible, value);
        }

        public bool IsGoogleServicesAvailable => ApplicationProperties.IsGoogleServicesAvailable;



        #endregion Exception Handler


        public bool ShowWhatsApp
        {
            get => showWhatsApp;
            set => SetProperty(ref showWhatsApp, value);
        }




        #region HelthCheck


        public bool IsBusy { get => isBusy; set => SetProperty(ref isBusy, value); }




        #endregion HelthCheck




        #endregion Own Members

        #region Animation OverLay

        public string AnimationSource
        {
            get => animationSource;
            set => SetProperty(ref animationSource, value);
        }

        public bool ShowAnimationOverlay
        {
            get => showAnimationOverlay;
            set => SetProperty(ref showAnimationOverlay, value);
        }

        #endregion Animation OverLay

        #region Flow Direction & RTL

        public bool Rtl
        {
            get => rtl;
            set => SetProperty(ref rtl, value);
        }

        public FlowDirection AppFlowDirection
        {
            get => _appFlowDirection;
            set => SetProperty(ref _appFlowDirection, value);
        }

        #endregion Flow Direction & RTL

        #region Properties

        private double _RotaionDegree;
        private bool showEmptyView;
        private bool isLastSyncVisible;
        private string whatsAppNumber;
        private bool isFamilyCardVisible;
        private bool showWhatsApp;


        /// <summary>
        /// The starting tab comes from ApplicationProperties.DashBoardTabIndex as it is when the
        /// instance is built.
        /// </summary>
        private int _selectedTabIndex = ApplicationProperties.DashBoardTabIndex;

        private bool isBusy;
        private string animationSource;
        private bool showAnimationOverlay;
        private bool rtl;
        private XPopUpMsg popup;

        private bool isNotNavigating = true;

        /// <summary>
        /// 180 only for the "ar" language, otherwise 0. The iOS variant below also requires the iOS
        /// platform.
        /// </summary>
        public int RotationYProperty =>
            ApplicationProperties.Language == "ar" ?
            180
            :
            0;

        public int RotationYPropertyiOS =>
            ApplicationProperties.Language == "ar" &&
            Device.RuntimePlatform == Device.iOS
                ? 180
                : 0;

        /// <summary>
        /// Right to left only for "ar"; every other language is left to right.
        /// </summary>
        private FlowDirection _appFlowDirection =
            ApplicationProperties.Language == "ar" ?
            FlowDirection.RightToLeft
            :
            FlowDirection.LeftToRight;


        private bool hasInernetConnection = true;

        #endregion Properties

        #region Constuctor
        /// <summary>
        /// Each command wraps its handler in BaseCommandHandler and observes IsNotNavigating. Where
        /// LogUnhandledException is passed, it is the handler's error callback.
        /// </summary>
        public BaseViewModel(IMapper mapper, INavigationService navigationService)
        {
            Mapper = mapper;
            EmergencyButtonTapped = new BaseCommandHandler<object>(param => OpenEmergencySheet(param), null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            BackBtnCommand = new BaseCommandHandler<object>(GoBackCommandExecute)
                .ObservesCanExecute(() => IsNotNavigating);

            SetRelatedAccountsCommand = new BaseCommandHandler(SetRelatedAccounts)
                .ObservesCanExecute(() => IsNotNavigating);

            WhatsAppCommand = new BaseCommandHandler(WhatsApp_Tapped)
                .ObservesCanExecute(() => IsNotNavigating);


            EmergencyDoctorCommand = new BaseCommandHandler(EmergencyDoctor_Tapped, null, null)
                .ObservesCanExecute(() => IsNotNavigating);

            AmbulanceCommand = new BaseCommandHandler(Ambulance_Tapped, null, null)
                .ObservesCanExecute(() => IsNotNavigating);
            CloseEmergencyCommand = new BaseCommandHandler(CloseEmergencySheet, null, null)
                                   .ObservesCanExecute(() => IsNotNavigating);

            NavigationService = navigationService;

            // Each context gets its own NetworkProvider and shares the injected mapper.
            logExceptionContext = new LogExceptionContext(new NetworkProvider(), mapper);
            _articlesContext = new ArticlesContext(new NetworkProvider(), mapper);
            BookingContext = new BookingContext(new NetworkProvider(), mapper);
            _homeCareContext = new HomeCareContext(new NetworkProvider(), mapper);

            AnimationSource = "Success.json";
            Rtl = ApplicationProperties.Language == "ar";
            // 0 only for "en" and 180 for any other language, whereas Rtl is true only for "ar",
            // so a third language gets the rotation without Rtl.
            RotaionDegree = ApplicationProperties.Language == "en" ? 0 : 180;
            ShowEmptyView = false;
            // The comparison lowercases Location, so any casing of "ksa" hides the clinic queue.
            IsClinicQueueVisible = (ApplicationProperties.Location.ToLower() == "ksa") ? false : true;
            // Every instance subscribes to the static connectivity event until Destroy removes
            // the handler, so each live view model reacts to network changes.
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;

            NavigateRegisterRelatedCommand = new BaseCommandHandler<object>(NavigateRegisterRelatedCommandExecute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

        }



        /// <summary>
        /// Acts only when a sheet was cached by OpenEmergencySheet and is open, so a second close
        /// or a close before any open does nothing.
        /// </summary>
        private void CloseEmergencySheet()
        {
            if (EmergencySheet != null && EmergencySheet.IsOpen == true)
            {
                EmergencySheet.CloseSheet();
                IsEmergencySheet = false;
                EventsHelper.TrackEvent("EmergencyService_Close_Clicked");
            }
        }

        /// <summary>
        /// The command parameter is the sheet control itself. A null parameter is ignored, and
        /// after the first sheet is cached, later parameters are not used.
        /// </summary>
        private async void OpenEmergencySheet(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (EmergencySheet == null)
            {
                EmergencySheet = (SheetContainer)obj;
            }
            // IsEmergencySheet becomes true only after OpenSheet completes.
            await EmergencySheet.OpenSheet();
            EventsHelper.TrackEvent("Titlebar_EmergencyIcon_Clicked");
            IsEmergencySheet = true;
        }
        /// <summary>
        /// Dials PhoneNumberByCity, loaded by GetHotline. If PhoneDialer.Open throws, a fixed
        /// number chosen by Location is dialed instead.
        /// </summary>
        private void Ambulance_Tapped()
        {
            try
            {
                EventsHelper.TrackEvent("EmergencyService_Ambulance_Clicked");
                PhoneDialer.Open(this.PhoneNumberByCity);
            }
            catch (Exception)
            {
                PhoneDialer.Open(ApplicationProperties.Location == "egypt"
                    ? "15000"
                    : "0100000000");
            }
        }

        /// <summary>
        /// Same dial-and-fallback flow as Ambulance_Tapped, with its own tracking event.
        /// </summary>
        private void EmergencyDoctor_Tapped()
        {
            try
            {
                EventsHelper.TrackEvent("Emergency_EmergencyDoctor_Clicked");
                PhoneDialer.Open(this.PhoneNumberByCity);
            }
            catch (Exception)
            {
                PhoneDialer.Open(ApplicationProperties.Location == "egypt"
                    ? "15000"
                    : "0100000000");
            }
        }

        /// <summary>
        /// Builds the WhatsApp send address from a prefix chosen by Location followed by
        /// WhatsAppNumber, opens it through Browser, and tracks the event after the open completes.
        /// </summary>
        private async void WhatsApp_Tapped()
        {
            var number = ApplicationProperties.Location == "egypt" ? "2" : "966";
            await Browser.OpenAsync("https://api.whatsapp.com/send?phone=" + number + WhatsAppNumber);
            EventsHelper.TrackEvent("EmergencyService_WhatsApp_Clicked");
        }

        #endregion Constuctor

        /// <summary>
        /// Opens the Register page in a mode for adding a related account, with ProfileView as the
        /// return page. Both events are tracked after navigation finishes.
        /// </summary>
        private async Task NavigateRegisterRelatedCommandExecute(object obj)
        {
            var pageId = @"Register";
            var parms = new NavigationParameters();
            parms.Add("ReturnPage", "ProfileView");
            parms.Add("AddingRelatedAccount", true);
            await NavigateToAsync(pageId, parms);
            EventsHelper.TrackEvent("FamilyCard_Card_Clicked");
            EventsHelper.TrackEvent("AddRelatedAccount_Clicked");
        }


        #region Methods

        /// <summary>
        /// Marks exactly one account as active and moves it to the front. Every entry is first
        /// reset, then either the main account or the entry whose relatedUserId equals ActiveUserID
        /// is marked.
        /// </summary>
        public void UpdateRelatedUsersSelection()
        {
            string SelectedId = ApplicationProperties.ActiveUserID;
            if (RelatedAccounts == null) return;

            RelatedAccounts?.ForEach(x =>
            {
                x.IsActiveUser = false;
                x.DisplayingFrameBorderColor = "#d6e8f5";
            });

            // The main account is chosen only when the active id is the logged-in user's own id
            // and more than one account exists; in every other case the match is by relatedUserId.
            if (ApplicationProperties.UserID == SelectedId && (RelatedAccounts != null && RelatedAccounts.Count > 1))
            {
                RelatedAccounts.FirstOrDefault(u => u?.isMain ?? false).IsActiveUser = true;
                RelatedAccounts.FirstOrDefault(u => u.isMain).DisplayingFrameBorderColor = "#045dad";
            }
            else
            {
                // If no entry matches the active id, no account is marked.
                var selectedAccount = RelatedAccounts.FirstOrDefault(r => r?.relatedUserId == SelectedId);
                if (selectedAccount != null)
                {
                    selectedAccount.IsActiveUser = true;
                    selectedAccount.DisplayingFrameBorderColor = "#045dad";
                }
            }

            // OrderByDescending on a bool puts true first and keeps the rest in order, so [A main,
            // B, C active] becomes [C, A, B]. The result is a new List stored in the static
            // property.
            RelatedAccounts = new ObservableCollection<RelatedAccountResponseDTO>(RelatedAccounts?.OrderByDescending(x => x.IsActiveUser))
                .ToList();
        }

        /// <summary>
        /// Guests return at once. The list is refetched only when SingletonUserInfo reports it
        /// stale. On a refresh the current user is chosen, flagged active and, with several
        /// accounts, has its token stored. IsRelatedImageVisible is recomputed on every call.
        /// </summary>
        public async Task SetRelatedAccounts()
        {
            if (ApplicationProperties.IsGuest)
            {
                return;
            }
            try
            {
                if (SingletonUserInfo.CurrentInstance.IsRelatedUsersNeedUpdate())
                {
                    // A null result leaves the singleton cache and its stale flag unchanged, so
                    // the next call tries the fetch again.
                    RelatedAccounts = await logExceptionContext.GetRelatedUsersByUser();
                    if (RelatedAccounts != null)
                    {
                        SingletonUserInfo.CurrentInstance.SetRelatedUsers(RelatedAccounts);
                        SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(false);
                    }

                    // With several accounts, CurrentUser is the entry matching ActiveUserID. If
                    // that id is empty or matches nothing, ActiveUserID is reset to UserID and the
                    // main account is used.
                    if (RelatedAccounts != null && RelatedAccounts.Count > 1)
                    {
                        HasRelated = true;
                        if (!string.IsNullOrEmpty(ApplicationProperties.ActiveUserID))
                        {
                            string activeUserId = ApplicationProperties.ActiveUserID;
                            var userFind = RelatedAccounts.FirstOrDefault(x => x.relatedUserId != null && x.relatedUserId == activeUserId);
                            if (userFind is not null)
                            {
                                CurrentUser = userFind;
                            }
                            else
                            {
                                ApplicationProperties.ActiveUserID =
                                ApplicationProperties.UserID;
                                CurrentUser = RelatedAccounts.FirstOrDefault(x => x.isMain == true);
                            }
                        }
                        else
                        {
                            ApplicationProperties.ActiveUserID =
                            ApplicationProperties.UserID;
                            CurrentUser = RelatedAccounts.FirstOrDefault(x => x.isMain == true);
                        }


                        // Besides the CurrentUser object, the matching list entry is flagged too:
                        // the main entry, or the entry with CurrentUser's relatedUserId.
                        CurrentUser.IsActiveUser = true;

                        if (CurrentUser.isMain == true)
                        {
                            RelatedAccounts.FirstOrDefault(x => x.isMain == true).IsActiveUser = true;
                        }
                        else
                        {
                            RelatedAccounts.FirstOrDefault(x => x.relatedUserId != null
#pragma warning disable CS8602 // Dereference of a possibly null reference.
                                    && x.relatedUserId == CurrentUser.relatedUserId).IsActiveUser = true;
#pragma warning restore CS8602 // Dereference of a possibly null reference.

                        }

                        // The token of the chosen account is stored through
                        // ApplicationProperties.SetToken; this happens only in the several-account
                        // branch.
                        await ApplicationProperties.SetToken(CurrentUser.jwtSecurityToken);
                    }
                    else if (RelatedAccounts != null && RelatedAccounts.Count == 1)
                    {
                        // With a single account, that account becomes current and ActiveUserID is
                        // reset to UserID; no token is stored here. An empty list matches neither
                        // branch and leaves CurrentUser as it was.
                        CurrentUser = RelatedAccounts.FirstOrDefault();
                        HasRelated = false;
                        ApplicationProperties.ActiveUserID = ApplicationProperties.UserID;
                        CurrentUser.IsActiveUser = true;
                    }
                    // Computed only when a refresh ran: visible for logged users with a null,
                    // empty or single-account list.
                    IsFamilyCardVisible = !ApplicationProperties.IsGuest &&
                    (RelatedAccounts == null ||
                    RelatedAccounts?.Count <= 1);
                }
                // Runs even without a refresh, so it reflects whatever the static list already
                // holds.
                IsRelatedImageVisible = !ApplicationProperties.IsGuest && RelatedAccounts != null && RelatedAccounts.Count > 1;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Asks CheckPatternFullyBooked and, only when the answer is true, pushes a single-button
        /// dialog whose commands pop it. The result is returned once the dialog is pushed, not when
        /// it is closed.
        /// </summary>
        public async Task<bool> IsPatternFullyBooked(string reservationDate, string patternId)
        {
            bool isFullyBooked = false;
            isFullyBooked = await CheckPatternFullyBooked(reservationDate, patternId);
            if (isFullyBooked is true)
            {
                await PopupNavigation.Instance.PushAsync(new PopupDialog
                {
                    PopupDialogTitle = CustomActions.Common.Translation.Resx.Resource.ClinicFull,
                    MsgBody = CustomActions.Common.Translation.Resx.Resource.FullyBooked,
                    ActionButtonText = CustomActions.Common.Translation.Resx.Resource.Ok,
                    HasCancelButton = false,
                    CancelButtonCommand = new BaseCommandHandler(async () =>
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                    }),
                    ActionButtonCommand = new BaseCommandHandler(async () =>
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                    })
                },
               false);
            }
            return isFullyBooked;
        }
        /// <summary>
        /// Returns true only for a non-null, successful response whose Data is non-null and true. A
        /// null response, a failed response, null data or an exception all give false, which reads
        /// as not fully booked.
        /// </summary>
        public async Task<bool> CheckPatternFullyBooked(string reservationDate, string patternId)
        {
            try
            {
                var response = await BookingContext.CheckPatternIsFullyBooked(reservationDate, patternId);
                if (response != null)
                {
                    if (!response.IsSuccess)
                    {
                        return false;
                    }
                    return response?.Data != null ? (bool)response.Data : false;
                }
                return false;
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                return false;
            }

        }

        /// <summary>
        /// Returns false only when the installed version is below the minimum for the current
        /// platform. Any other platform, or an empty minimum string, gives true.
        /// </summary>
        public bool CanUseApp()
        {
            var canUse = true;
            if (Device.RuntimePlatform == Device.Android &&
                                !string.IsNullOrEmpty(ApplicationProperties.MinimumAndroidSupportedVersion))
            {
                // Versions are split on dots, and a part that does not parse becomes 0, so
                // "1.2-beta" reads as [1, 0].
                var currentVersionNumbers = VersionTracking.CurrentVersion.Split('.');
                var currentVersionItems = new int[currentVersionNumbers.Length];
                for (int j = 0; j < currentVersionNumbers.Length; j++)
                {
                    int.TryParse(currentVersionNumbers[j], out currentVersionItems[j]);
                }
                var minimumSupportedVersion = ApplicationProperties.MinimumAndroidSupportedVersion.Split('.');
                var minimumSupportedVersionItems = new int[minimumSupportedVersion.Length];
                for (int j = 0; j < minimumSupportedVersion.Length; j++)
                {
                    int.TryParse(minimumSupportedVersion[j], out minimumSupportedVersionItems[j]);
                }
                int i = 0;
                int canIncreaseI = 0;
                // The minimum version drives the loop; installed parts missing at the end count
                // as 0, so an installed "2.4" compares like "2.4.0" against a minimum "2.4.1".
                foreach (var variable in minimumSupportedVersionItems)
                {
                    // The first unequal part decides the result; when every compared part is
                    // equal, canUse stays true. Installed "2.4.5" against minimum "2.4" passes,
                    // because installed parts beyond the minimum's length are never compared.
                    if (variable < PartAt(currentVersionItems, i))
                    {
                        canUse = true;
                        break;
                    }
                    // Example: installed "3.1.0" against minimum "3.2". The first parts are 3 and
                    // 3, so the loop continues; then 2 is greater than 1, so the result is false.
                    if (variable > PartAt(currentVersionItems, i++) && canIncreaseI >= i - 1)
                    {
                        canUse = false;
                        break;
                    }
                    canIncreaseI++;
                }
                return canUse;
            }
            else if (Device.RuntimePlatform == Device.iOS &&
                   !string.IsNullOrEmpty(ApplicationProperties.MinimumIOSSupportedVersion))
            {
                // Same comparison as the Android branch, against MinimumIOSSupportedVersion.
                var currentVersionNumbers = VersionTracking.CurrentVersion.Split('.');
                var currentVersionItems = new int[currentVersionNumbers.Length];
                for (int j = 0; j < currentVersionNumbers.Length; j++)
                {
                    int.TryParse(currentVersionNumbers[j], out currentVersionItems[j]);
                }
                var liveVersionNumbers = ApplicationProperties.MinimumIOSSupportedVersion.Split('.');
                var liveVersionItems = new int[liveVersionNumbers.Length];
                for (int j = 0; j < liveVersionNumbers.Length; j++)
                {
                    int.TryParse(liveVersionNumbers[j], out liveVersionItems[j]);
                }
                int i = 0;
                int canIncreaseI = 0;
                foreach (var variable in liveVersionItems)
                {
                    if (variable < PartAt(currentVersionItems, i))
                    {
                        canUse = true;
                        break;
                    }
                    if (variable > PartAt(currentVersionItems, i++) && canIncreaseI >= i - 1)
                    {
                        canUse = false;
                        break;
                    }
                    canIncreaseI++;
                }
                return canUse;
            }


            return canUse;
        }

        /// <summary>
        /// Marks the cached data in the singletons as stale, so each one refetches on its next load
        /// instead of using cached values.
        /// </summary>
        public void OpenSingletonUpdate()
        {
            SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);

            SingletonDashboardInfo.CurrentInstance.SetVisitingDoctorsNeedUpdateValue(true);
            SingletonDashboardInfo.CurrentInstance.SetNearestAppointmentsNeedUpdateValue(true);

            SingletonOffer.CurrentInstance.SetOfferCategoriesNeedUpdateValue(true);
            SingletonOffer.CurrentInstance.SetHotOfferNeedUpdateValue(true);

            SingletonVisits.CurrentInstance.SetRecordsNeedUpdateValue(true);
            SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(true);
            SingletonCareCalendar.CurrentInstance.SetRecordsNeedUpdateValue(true);
            SingletonCareCalendar.CurrentInstance.SetTodayRemindersNeedUpdateValue(true);
            SingletonVisits.CurrentInstance.SetRecordsNeedUpdateValue(true);

            SingletonDashboardInfo.CurrentInstance.SetArticlesNeedUpdateValue(true);

            SingletonSpecialities.CurrentInstance.SetSpecialitiesNeedUpdateValue(true);
        }

        /// <summary>
        /// The leading slash makes Prism navigate absolutely, replacing the navigation stack, after
        /// every cache has been marked stale.
        /// </summary>
        public async Task NavigateToHomePage()
        {
            OpenSingletonUpdate();
            await NavigateToAsync("/GalteRiaMainPage", null, true, true);
        }

        /// <summary>
        /// Prefers the selected related account's id and falls back to the logged-in user's id when
        /// ActiveUserID is null or empty.
        /// </summary>
        public string GetUserId()
        {
            if (!string.IsNullOrEmpty(ApplicationProperties.ActiveUserID))
            {
                return ApplicationProperties.ActiveUserID;
            }

            return ApplicationProperties.UserID;
        }


        /// <summary>
        /// Does nothing without Internet. ShowWhatsApp becomes true only when the response exists
        /// and has WhatsAppConfiguration set; otherwise the button stays hidden.
        /// </summary>
        private async Task GetWhatsUpNumber()
        {
            if (!CheckNetworkConnection()) return;
            try
            {
                var whatsApp = await _articlesContext.GetWhatsappNumber(LocationHelpers.GetCountryId());
                if ((whatsApp is not null) && whatsApp.WhatsAppConfiguration)
                {
                    this.WhatsAppNumber = whatsApp.MobileNumber;
                    this.ShowWhatsApp = true;
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }


        /// <summary>
        /// Sets IsBusy around the call and clears it on success or failure. A null result falls
        /// back to a fixed number, so later dialing has a value.
        /// </summary>
        public async Task GetHotline()
        {
            try
            {
                IsBusy = true;
                //Number by City
                var cityNumber = await _homeCareContext.GetHotlineByCityId(LocationHelpers.GetCityId());
                IsBusy = false;
                PhoneNumberByCity = cityNumber ?? "15000";
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Removes the handler added in the constructor. The static Connectivity event otherwise
        /// keeps this instance reachable and calling its handler, so overrides need to call the
        /// base method.
        /// </summary>
        public virtual void Destroy()
        {
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        /// <summary>
        /// Detaches the global exception handlers attached in OnNavigatedTo.
        /// </summary>
        public virtual void OnNavigatedFrom(INavigationParameters parameters)
        {
            ErrorHandlerUnSubscript();
        }

        /// <summary>
        /// Attaches the exception handlers, then loads each number only while it is still empty, so
        /// they are fetched once per instance after a success. IsGuest is refreshed last.
        /// </summary>
        public async virtual void OnNavigatedTo(INavigationParameters parameters)
        {
            ErrorHandlerSubscript();
            if (string.IsNullOrWhiteSpace(this.WhatsAppNumber)) await GetWhatsUpNumber();
            if (string.IsNullOrWhiteSpace(this.PhoneNumberByCity)) await GetHotline();
            this.IsGuest = ApplicationProperties.IsGuest;
        }


        public virtual void OnNavigatingTo(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Public, overridable counterpart of the private handler used by BackBtnCommand; both
        /// track the same event and go back without animation.
        /// </summary>
        public async virtual void BackBtnCommandExt(object obj)
        {
            EventsHelper.TrackEvent($"GalteRia_ BackButton_Clicked");

            await GoBackAsync();
        }

        private async Task GoBackCommandExecute(object obj)
        {
            EventsHelper.TrackEvent($"GalteRia_ BackButton_Clicked");

            await GoBackAsync();
        }


        /// <summary>
        /// Returns without navigating when there is no Internet; the check also raises the
        /// no-internet popup.
        /// </summary>
        public async void OpenWebView(string Title, string Url)
        {
            if (!CheckNetworkConnection())
            {
                return;
            }

            NavigationParameters param = new NavigationParameters();
            param.Add("Title", Title);
            param.Add("PageURL", Url);
            await NavigateToAsync(@"WebViewPage", param);
        }


        /// <summary>
        /// Mirrors the navigation hooks; the subscription flag keeps a page that both appears and
        /// is navigated to from attaching the handlers twice.
        /// </summary>
        public virtual Task OnAppearing()
        {
            ErrorHandlerSubscript();
            return Task.FromResult(0);
        }

        public virtual Task OnDisappearing()
        {
            ErrorHandlerUnSubscript();
            return Task.FromResult(0);
        }

        /// <summary>
        /// Shows the overlay, which plays the AnimationSource set in the constructor, for about
        /// half a second and then hides it.
        /// </summary>
        public async Task ShowAnimationOverLay(string message = "")
        {
            ShowAnimationOverlay = true;
            await Task.Delay(500);
            ShowAnimationOverlay = false;
        }

        /// <summary>
        /// Requests permission T. On the first denial it only stores a Preferences key named after
        /// T's type, so no dialog is shown. Later denials find the key and offer a settings dialog.
        /// The return value is the grant status in every case.
        /// </summary>
        public async Task<bool> RequestPermission<T>() where T : Permissions.BasePermission, new()
        {
            var status = await Permissions.RequestAsync<T>();
            var granted = status == PermissionStatus.Granted;
            if (!granted)
            {
                if (Preferences.ContainsKey("RequestedPermission" + typeof(T).Name))
                {
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        // On iOS the action button opens the "app-settings:" URI through Launcher
                        // before closing the dialog.
                        await PopupNavigation.Instance.PushAsync(new PopupDialog
                        {
                            PopupDialogTitle = CustomActions.Common.Translation.Resx.Resource.Info,
                            MsgBody = CustomActions.Common.Translation.Resx.Resource.EnableFromSettingsRequest,
                            ActionButtonText = CustomActions.Common.Translation.Resx.Resource.Yes,
                            CancelButtonText = CustomActions.Common.Translation.Resx.Resource.Cancel,
                            CancelButtonCommand = new BaseCommandHandler(async () =>
                            {
                                await PopupNavigation.Instance.PopAsync(true);
                            }),
                            ActionButtonCommand = new BaseCommandHandler(async () =>
                            {
                                await Xamarin.Essentials.Launcher.OpenAsync("app-settings:");
                                await PopupNavigation.Instance.PopAsync(true);
                            })
                        },
                            false);

                    }
                    else
                    {
                        // On other platforms the action button calls OpenAppSettings on the
                        // IAppSettings dependency service.
                        await PopupNavigation.Instance.PushAsync(new PopupDialog
                        {
                            PopupHeight = 260,
                            PopupDialogTitle = CustomActions.Common.Translation.Resx.Resource.Info,
                            MsgBody = CustomActions.Common.Translation.Resx.Resource.AllowOrGoToSettings,
                            ActionButtonText = CustomActions.Common.Translation.Resx.Resource.Settings,
                            CancelButtonText = CustomActions.Common.Translation.Resx.Resource.Cancel,
                            CancelButtonCommand = new DelegateCommand(async () =>
                            {
                                await PopupNavigation.Instance.PopAsync(true);
                            }),
                            ActionButtonCommand = new DelegateCommand(async () =>
                            {
                                DependencyService.Get<IAppSettings>().OpenAppSettings();
                                await PopupNavigation.Instance.PopAsync(true);
                            })
                        },
                            false);
                    }
                }
                else
                {
                    // Preferences persists across launches, so the settings dialog also appears
                    // for denials in later sessions.
                    Preferences.Set("RequestedPermission" + typeof(T).Name, true);
                }
            }
            return granted;
        }

        #region Navigation

        /// <summary>
        /// Clears IsNotNavigating for the duration of the navigation, which disables every command
        /// observing it. By default the navigation is modal and animated.
        /// </summary>
        protected async Task NavigateToAsync(string pageId,
            INavigationParameters? @params = null,
            bool? isModal = true,
            bool isAnimated = true)
        {
            this.IsNotNavigating = false;
            if (@params != null)
                await NavigationService.NavigateAsync(pageId, @params, isModal, isAnimated);
            else
                await NavigationService.NavigateAsync(pageId, null, isModal, isAnimated);
            this.IsNotNavigating = true;

        }

        /// <summary>
        /// Default is not animated. Only the parameters and the animation flag are passed to
        /// Prism's GoBackAsync.
        /// </summary>
        protected async Task GoBackAsync(bool isAnimated = false, bool useModalNavigation = true,
                                            NavigationParameters? keyValuePairs = null)
        {
            this.IsNotNavigating = false;
            await NavigationService.GoBackAsync(keyValuePairs, null, isAnimated);
            this.IsNotNavigating = true;
        }

        #endregion Navigation

        #region Exception Handler

        /// <summary>
        /// Attaches the three global handlers only when enabled and not yet attached, then records
        /// that they are attached.
        /// </summary>
        private void ErrorHandlerSubscript()
        {
            if (IsEnabledSubscriptedOnExceptionHandlers == true && IsSubscriptedOnExceptionHandlers == false)
            {
                AppDomain.CurrentDomain.UnhandledException +=
                   CurrentDomainOnUnhandledException;

                // FirstChanceException is raised for every exception thrown in the domain,
                // including ones later caught, so while attached each thrown exception reaches
                // LogUnhandledException.
                AppDomain.CurrentDomain.FirstChanceException +=
                   FirstChanceExceptionHandler;

                System.Threading.Tasks.TaskScheduler.UnobservedTaskException +=
                   TaskSchedulerOnUnobservedTaskException;

                IsSubscriptedOnExceptionHandlers = true;
            }
        }

        /// <summary>
        /// Detaches only when enabled and attached, mirroring ErrorHandlerSubscript, so a second
        /// call does nothing.
        /// </summary>
        private void ErrorHandlerUnSubscript()
        {
            if (IsEnabledSubscriptedOnExceptionHandlers == true && IsSubscriptedOnExceptionHandlers == true)
            {
                AppDomain.CurrentDomain.UnhandledException -=
                   CurrentDomainOnUnhandledException;

                AppDomain.CurrentDomain.FirstChanceException -=
                   FirstChanceExceptionHandler;

                System.Threading.Tasks.TaskScheduler.UnobservedTaskException -=
                   TaskSchedulerOnUnobservedTaskException;

                IsSubscriptedOnExceptionHandlers = false;
            }
        }

        private void TaskSchedulerOnUnobservedTaskException(object sender,
                UnobservedTaskExceptionEventArgs unobservedTaskExceptionEventArgs)
        {
            LogUnhandledException(unobservedTaskExceptionEventArgs.Exception);
        }

        private void CurrentDomainOnUnhandledException(object sender,
                UnhandledExceptionEventArgs unhandledExceptionEventArgs)
        {
            // ExceptionObject is cast with as, so a non-Exception object arrives as null.
            LogUnhandledException(unhandledExceptionEventArgs.ExceptionObject as Exception);
        }

        private void FirstChanceExceptionHandler(object sender,
                FirstChanceExceptionEventArgs firstChanceExceptionEventArgs)
        {
            LogUnhandledException(firstChanceExceptionEventArgs.Exception);
        }

        /// <summary>
        /// Network-type exceptions show the no-internet popup instead of being reported. Any other
        /// exception is sent to Crashes, along with its inner exception, and then to
        /// LogExceptionAsync. If reporting itself throws, that exception is tracked with Crashes,
        /// and IsBusy is cleared.
        /// </summary>
        protected async void LogUnhandledException(Exception exception)
        {
            try
            {
                string exceptionName = exception.GetType().ToString();
                // The type is matched by its full name string, so the check also covers Java
                // exception types without referencing them directly.
                if (false == (exceptionName == "System.Net.Sockets.SocketException"
                                || exceptionName == "Java.Net.UnknownHostException"
                                || exceptionName == "Java.Lang.RuntimeException"))
                {
                    Crashes.TrackError(exception);
                    Exception? exceptionInner = exception?.InnerException;
                    if (exceptionInner != null)
                    {
                        Crashes.TrackError(exceptionInner);
                    }
                    await logExceptionContext.LogExceptionAsync(exception);
                }
                else
                {
                    // The return skips the IsBusy reset below, but NoInternetException clears
                    // IsBusy itself.
                    NoInternetException();
                    return;
                }
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Shows the no-internet popup only while the static gate allows it, and stores it in the
        /// popup field so RetryToConnect and OnInternetConnected can change it. IsBusy is cleared
        /// either way.
        /// </summary>
        protected virtual void NoInternetException()
        {
            if (IsNoInternetPopUpShow)
            {
                IsNoInternetPopUpShow = false;
                popup = new XPopUpMsg()
                {
                    PopUpTypes = PopUpType.NoInternetConnection,
                    PopUpTitle = Resource.DisconnectionTitle,
                    PopUpMsg = Resource.DisconnectionBody,
                    PopUpImageSrc = "PopupDisconnected",
                    PopUpHasFooter = true,
                    IsLoading = false,
                    ButtonVisibility = true,
                    ConnectedLabelVisibility = false,
                    PopUpFooterBtnText = Resource.RetryConnection,
                    PopUpFooterBtnCommand = new BaseCommandHandler<object>(
                        async obj =>
                        {
                            // The gate is reopened before the retry so a later disconnection can
                            // show the popup again.
                            IsNoInternetPopUpShow = true;
                            await RetryToConnect(popup);
                        }),
                    BackgroundClickedCommand = new BaseCommandHandler<object>(
                        async obj =>
                        {
                            IsNoInternetPopUpShow = true;
                            await PopupNavigation.Instance.PopAsync(true);
                        })
                };
                // The push is not awaited, so the method continues before the popup is displayed.
                PopupNavigation.Instance.PushAsync(popup, true);
            }
            IsBusy = false;
        }
        /// <summary>
        /// Shows the loading state for half a second. If Internet is still missing, the retry
        /// button comes back; otherwise the popup stays in its loading state.
        /// </summary>
        private async Task RetryToConnect(XPopUpMsg popup)
        {
            popup.IsLoading = true;
            popup.ButtonVisibility = false;
            await Task.Delay(500);
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                popup.IsLoading = false;
                popup.ButtonVisibility = true;
            }
        }

        #endregion

        #region POPUP Network
        /// <summary>
        /// Runs on every instance still subscribed. Regaining Internet only affects an instance
        /// whose popup field holds a no-internet popup. Losing it shows the popup only when no
        /// other popup is on the stack.
        /// </summary>
        private async void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (e.NetworkAccess == NetworkAccess.Internet)
            {
                if (popup?.PopUpTypes == PopUpType.NoInternetConnection)
                {
                    await OnInternetConnected();
                    IsNoInternetPopUpShow = true;
                }
            }
            else
            {
                // Any open popup, of any kind, stops a second popup from stacking on top of it.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    return;
                CheckNetworkConnection();
            }
        }


        /// <summary>
        /// Switches the popup to its connected state, waits half a second, and pops the top of the
        /// stack. Both checks return early when the stack is empty or no popup is stored.
        /// </summary>
        private async Task OnInternetConnected()
        {

            if (PopupNavigation.Instance.PopupStack.LastOrDefault() == null || popup == null)
                return;
            popup.IsLoading = false;
            popup.ButtonVisibility = false;
            popup.ConnectedLabelVisibility = true;
            popup.PopUpTitle = Resource.ConnectedTitle;
            popup.PopUpMsg = Resource.ConnectedBody;
            popup.PopUpImageSrc = "Connected.png";
            await Task.Delay(500);
            // Checked again after the delay, because the popup may have been dismissed meanwhile.
            if (PopupNavigation.Instance.PopupStack.LastOrDefault() == null || popup == null)
                return;
            // PopAsync removes whichever popup is on top at this moment.
            await PopupNavigation.Instance.PopAsync(true);

        }


        #endregion POPUP Network



        /// <summary>
        /// Mirrors CanUseApp against the live store version: true only when, at the first unequal
        /// part, the live part is higher. Equal versions give false. Installed 1.2.3 against live
        /// 1.3 gives true, installed 1.4 against live 1.3.9 gives false, and installed 1.2 against
        /// live 1.2.1 gives true. Any other platform, or an empty live version, gives false.
        /// </summary>
        public bool NeedUpdqate()
        {
            var canUpdate = false;
            if (Device.RuntimePlatform == Device.Android &&
                                !string.IsNullOrEmpty(ApplicationProperties.LiveAndroidVersion))
            {
                var currentVersionNumbers = VersionTracking.CurrentVersion.Split('.');
                var currentVersionItems = new int[currentVersionNumbers.Length];
                for (int j = 0; j < currentVersionNumbers.Length; j++)
                {
                    int.TryParse(currentVersionNumbers[j], out currentVersionItems[j]);
                }
                var liveVersionNumbers = ApplicationProperties.LiveAndroidVersion.Split('.');
                var liveVersionItems = new int[liveVersionNumbers.Length];
                for (int j = 0; j < liveVersionNumbers.Length; j++)
                {
                    int.TryParse(liveVersionNumbers[j], out liveVersionItems[j]);
                }
                int i = 0;
                int canIncreaseI = 0;
                foreach (var variable in liveVersionItems)
                {
                    if (variable < PartAt(currentVersionItems, i))
                    {
                        canUpdate = false;
                        break;
                    }
                    if (variable > PartAt(currentVersionItems, i++) && canIncreaseI >= i - 1)
                    {
                        canUpdate = true;
                        break;
                    }
                    canIncreaseI++;
                }
                return canUpdate;
            }
            else if (Device.RuntimePlatform == Device.iOS &&
                   !string.IsNullOrEmpty(ApplicationProperties.LiveIOSVersion))
            {
                var currentVersionNumbers = VersionTracking.CurrentVersion.Split('.');
                var currentVersionItems = new int[currentVersionNumbers.Length];
                for (int j = 0; j < currentVersionNumbers.Length; j++)
                {
                    int.TryParse(currentVersionNumbers[j], out currentVersionItems[j]);
                }
                var liveVersionNumbers = ApplicationProperties.LiveIOSVersion.Split('.');
                var liveVersionItems = new int[liveVersionNumbers.Length];
                for (int j = 0; j < liveVersionNumbers.Length; j++)
                {
                    int.TryParse(liveVersionNumbers[j], out liveVersionItems[j]);
                }
                int i = 0;
                int canIncreaseI = 0;
                foreach (var variable in liveVersionItems)
                {
                    if (variable < PartAt(currentVersionItems, i))
                    {
                        canUpdate = false;
                        break;
                    }
                    if (variable > PartAt(currentVersionItems, i++) && canIncreaseI >= i - 1)
                    {
                        canUpdate = true;
                        break;
                    }
                    canIncreaseI++;
                }
                return canUpdate;
            }
            return canUpdate;
        }

        /// <summary>
        /// A version part missing at the end reads as 0.
        /// </summary>
        private static int PartAt(int[] parts, int index)
        {
            return index < parts.Length ? parts[index] : 0;
        }

        /// <summary>
        /// Resets HasInernetConnection to true first, so a restored connection clears the flag.
        /// Without Internet it raises the popup through NoInternetException and returns false.
        /// </summary>
        public bool CheckNetworkConnection()
        {
            HasInernetConnection = true;
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                NoInternetException();
                HasInernetConnection = false;
                return false;
            }
            return true;
        }

        #endregion    
    }
}
