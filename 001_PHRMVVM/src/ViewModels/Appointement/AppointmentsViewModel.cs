/*
 * Shows the signed-in user's appointments and handles the actions a user can take on each one.
 * Each load fetches the active account's reservations from AppointementContext, maps them with
 * AutoMapper, sorts them by date and end time, and fills in the display fields for each item.
 * FilterUIList then splits the result into the UpcomingAppointements and PastAppointements
 * collections that the page binds to. Most commands receive a single UserReservationUIModel from
 * the page and either navigate with it, open a popup through Rg.Plugins.Popup, or call a context
 * and then refresh. The flags CancelPopVisible, JoinPopVisible and PayFailPopVisible stop the same
 * dialog from opening twice. Switching to a related account changes
 * ApplicationProperties.ActiveUserID and reloads the list for that account.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Infrastructure.Responses;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Business.Models.DTOs.FawryPayment;
using PHR_MVVM.Business.Models.DTOs.Rating;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.DataTemplates;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Rating;
using PHR_MVVM.Models.Reservation;
using PHR_MVVM.Singletons;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using PHR_MVVM.Models.Profile;

namespace PHR_MVVM.ViewModels.Appointement
{
    /// <summary>
    /// Depends on BaseViewModel for IsBusy, IsNotNavigating, CurrentUser, RelatedAccounts, Mapper,
    /// NavigateToAsync, CheckNetworkConnection and LogUnhandledException.
    /// </summary>
    public class AppointmentsViewModel : BaseViewModel
    {
        readonly AppointementContext AppointementContext;
        readonly ProfileContext ProfileContext;
        readonly FawryContext _fawryContext;
        readonly RatingContext _ratingContext;
        /// <summary>
        /// Holds the complete mapped and sorted list from the last load. FilterUIList builds both
        /// bound collections from this list, so it has to be refreshed before FilterUIList runs.
        /// </summary>
        List<UserReservationUIModel> _userReservationUIModel;
        /// <summary>
        /// Stores an AppointmentsType value as an int. LoadPageInfo reads it only to choose which
        /// analytics event to track, and ToggleAppointementCommandExt changes it.
        /// </summary>
        private int appointementType = (int)AppointmentsType.Upcoming;
        private double _lat;
        private double _long;

        public double lat
        {
            get { return _lat; }
            set { SetProperty(ref this._lat, value); }
        }

        public double Long
        {
            get { return _long; }
            set { SetProperty(ref this._long, value); }
        }

        /// <summary>
        /// Runs LaunchingMap, which opens the device map app with driving directions to the
        /// coordinates stored on the reservation.
        /// </summary>
        public DelegateCommand<object> GetCurrentLocationCommand { get; }

        /// <summary>
        /// Set from the "RedirectFromNotification" navigation parameter when it is present, and
        /// reset to false on any other forward navigation.
        /// </summary>
        public bool IsNavigatedFromNotification { get; set; }
        public List<UserReservationUIModel> UserReservationUIModel { get => _userReservationUIModel; set { SetProperty(ref _userReservationUIModel, value); } }

        #region PROPERTIES

        ObservableCollection<AppointmentTabbedModel> tabbedButtons;
        public ObservableCollection<AppointmentTabbedModel> TabbedButtons { get => tabbedButtons; set => SetProperty(ref tabbedButtons, value); }

        /// <summary>
        /// Changing this value does not reload any data. It only affects which event name
        /// LoadPageInfo tracks on the next load.
        /// </summary>
        public int AppointementType { get => appointementType; set => SetProperty(ref appointementType, value); }

        RelatedAccountResponseDTO selectedAccount;

        /// <summary>
        /// Holds the account last picked in the related-accounts popup. The value is passed back
        /// into the popup the next time it opens, so the previous choice is preselected.
        /// </summary>
        public RelatedAccountResponseDTO SelectedAccount { get => selectedAccount; set => SetProperty(ref selectedAccount, value); }
        /// <summary>
        /// Set to true while the cancel confirmation is showing, so a second tap on cancel does
        /// nothing. Each way out of the dialog resets it.
        /// </summary>
        private bool _CancelPopVisible;
        public bool CancelPopVisible { get => _CancelPopVisible; set => SetProperty(ref _CancelPopVisible, value); }
        /// <summary>
        /// Guards JoinMeetingCommandExecute in the same way: a second join tap is ignored until the
        /// browser call finishes or the fallback dialog is closed.
        /// </summary>
        private bool _joinPopVisible;
        public bool JoinPopVisible { get => _joinPopVisible; set => SetProperty(ref _joinPopVisible, value); }

        /// <summary>
        /// Guards DisplayAlert so that failed payment attempts do not stack several error dialogs.
        /// </summary>
        private bool _PayFailPopVisible;
        public bool PayFailPopVisible { get => _PayFailPopVisible; set => SetProperty(ref _PayFailPopVisible, value); }

        /// <summary>
        /// Rebuilt every time the did-not-attend popup opens. SelectedAnwserChangedCommandExcuted
        /// keeps exactly one entry checked, and the submit step sends the checked entry's Id.
        /// </summary>
        List<DidnotAttandClass> _MissedAppointmentReasonlist;
        public List<DidnotAttandClass> MissedAppointmentReasonlist { get => _MissedAppointmentReasonlist; set => SetProperty(ref _MissedAppointmentReasonlist, value); }

        /// <summary>
        /// FilterUIList replaces this collection with a new instance on every load, so the page
        /// must bind to the property and not keep a reference to an earlier collection.
        /// </summary>
        ObservableCollection<UserReservationUIModel> upcomingAppointements = new ObservableCollection<UserReservationUIModel>();
        public ObservableCollection<UserReservationUIModel> UpcomingAppointements
        {
            get { return upcomingAppointements; }
            set { SetProperty(ref upcomingAppointements, value); }
        }

        /// <summary>
        /// Ordered newest first, because FilterUIList reverses the ascending sort.
        /// </summary>
        ObservableCollection<UserReservationUIModel> pastAppointements = new ObservableCollection<UserReservationUIModel>();
        public ObservableCollection<UserReservationUIModel> PastAppointements
        {
            get { return pastAppointements; }
            set { SetProperty(ref pastAppointements, value); }
        }

        private ObservableCollection<UserReservationUIModel> _appointementsByTime;

        public ObservableCollection<UserReservationUIModel> AppointementsByTime
        {
            get { return _appointementsByTime; }
            set { SetProperty(ref _appointementsByTime, value); }
        }

        /// <summary>
        /// Kept in step with AppointementType by ToggleAppointementCommandExt. It starts as true to
        /// match the Upcoming default.
        /// </summary>
        bool isUpcomingSelected = true;
        public bool IsUpcomingSelected { get => isUpcomingSelected; set => SetProperty(ref isUpcomingSelected, value); }

        /// <summary>
        /// Refers to the feedback popup that is currently open. The submit and answer-changed
        /// handlers read its AppointmentId and ReasonText, so each time it opens it is replaced
        /// with a new instance.
        /// </summary>
        FeedbackPopup DidnotAttandPopup;
        private string emptyViewMainMsg;

        public string EmptyViewMainMsg
        {
            get { return emptyViewMainMsg; }
            set { SetProperty(ref emptyViewMainMsg, value); }
        }

        #endregion


        #region COMMANDS

        /// <summary>
        /// These commands receive the tapped UserReservationUIModel as their parameter. The
        /// exception is ToggleAppointementCommand, which receives a tab number.
        /// </summary>
        public DelegateCommand<object> RateAppointmentCommand { get; set; }
        public DelegateCommand<object> DidNotAttendCommand { get; set; }
        public DelegateCommand<object> NavigateDoctorProfileCommand { get; set; }
        public DelegateCommand<object> PayCommand { get; }
        public DelegateCommand<object> JoinMeetingCommand { get; }
        public DelegateCommand<object> BackFromAppointmentsCommand { get; }
        public DelegateCommand<object> ToggleAppointementCommand { get; }
        public DelegateCommand PushRelatedUsersPopupCommand { get; set; }
        public DelegateCommand<object> PayByFawryCommand { get; set; }
        public DelegateCommand<object> CancelBtnCommand { get; }
        public DelegateCommand<object> ViewReportCommand { get; }
        public DelegateCommand<object> NavigateToUploadFilesPageCommand { get; set; }
        #endregion

        /// <summary>
        /// Most commands observe IsNotNavigating, so they are disabled while a navigation is in
        /// progress. Exceptions thrown in most handlers go to LogUnhandledException instead of
        /// reaching the UI.
        /// </summary>
        public AppointmentsViewModel(FawryContext fawryContext, RatingContext ratingContext, AppointementContext appointementContext, IMapper mapper, INavigationService navigationService, ProfileContext profileContext) : base(mapper, navigationService)
        {
            PageTitle = Resource.Appointments;
            AppointementContext = appointementContext;
            ProfileContext = profileContext;
            _fawryContext = fawryContext;
            _ratingContext = ratingContext;
            UserReservationUIModel = new List<UserReservationUIModel>();

            NavigateDoctorProfileCommand = new BaseCommandHandler<object>(NavigateDoctorProfileCommandExt).ObservesCanExecute(() => IsNotNavigating);
            PushRelatedUsersPopupCommand = new BaseCommandHandler(PushRelatedUsersPopupCommandExecute, exceptionHandler: LogUnhandledException);
            ToggleAppointementCommand = new BaseCommandHandler<object>(ToggleAppointementCommandExt, exceptionHandler: LogUnhandledException);
            JoinMeetingCommand = new BaseCommandHandler<object>(JoinMeetingCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            PayCommand = new BaseCommandHandler<object>(PayCommandExt, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating); ;
            PayByFawryCommand = new BaseCommandHandler<object>(PayByFawry, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            BackFromAppointmentsCommand = new BaseCommandHandler<object>(BackFromAppointmentsCommandExec, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            CancelBtnCommand = new BaseCommandHandler<object>(CancelBtnCommandActionMethod, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            ViewReportCommand = new BaseCommandHandler<object>(ViewReportCommandActionMethod, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            DidNotAttendCommand = new BaseCommandHandler<object>(DidNotAttendCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            RateAppointmentCommand = new BaseCommandHandler<object>(RateAppointmentCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            GetCurrentLocationCommand = new BaseCommandHandler<object>(LaunchingMap, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateToUploadFilesPageCommand = new BaseCommandHandler<object>(NavigateToUploadFilesPageCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            TabbedButtons = new ObservableCollection<AppointmentTabbedModel>();
            EmptyViewMainMsg = Resource.NoUpcomingAppointements;

            // Flags the dashboard's nearest-appointments data as out of date. Cancellations or
            // payments made from this page can change that data.
            SingletonDashboardInfo.CurrentInstance.SetNearestAppointmentsNeedUpdateValue(true);
        }
       

        /// <summary>
        /// Navigates to RatingActions with the reservation id. When the user returns, OnNavigatedTo
        /// reloads the list, so rating state is recalculated from server data.
        /// </summary>
        async Task RateAppointmentCommandExecute(object obj)
        {
            if (obj == null) { return; }
            var Reservation = obj as UserReservationUIModel;
            // Hides the rate bar on the local item straight away, so it is already gone before the
            // reload after navigating back.
            Reservation.IsRateBarVisible = false;
            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add("ReservationId", Reservation.ReservationId);
            await NavigateToAsync("RatingActions", navigationParameters, true, true);

        }
        /// <summary>
        /// Opens the missed-appointment feedback popup for the tapped reservation. The first reason
        /// is pre-checked, so a submit without any change in selection still has a checked reason
        /// to send.
        /// </summary>
        async Task DidNotAttendCommandExecute(object obj)
        {
            if (obj == null) { return; }
            MissedAppointmentReasonlist = new List<DidnotAttandClass>()
            {
                new DidnotAttandClass{Id=DidnotAttandReason.WasNotAvailable,Name=Resource.WasnotAvailable,IsChecked=true},
                new DidnotAttandClass{Id=DidnotAttandReason.AppointmentWasNotAppropriate,Name=Resource.AppointmentWasnotAppropriate},
                new DidnotAttandClass{Id=DidnotAttandReason.Apologize,Name=Resource.DoctorApologize},
                new DidnotAttandClass{Id=DidnotAttandReason.Other,Name=Resource.Other}
            };
            // The submit handler hides the keyboard and then submits using the AppointmentId
            // stored on this popup, not the command parameter.
            DidnotAttandPopup = new FeedbackPopup
            {
                PopupMsg = Resource.SorryMissedAppointment,
                PopupAnswersTitle = Resource.ChooseReason,
                ReasonTextTitle = Resource.YourReason,
                ReasonTextPlaceholder = Resource.ReasonPlaceholder,
                ReasonTextError = Resource.ReasonError,
                AnswersList = MissedAppointmentReasonlist,
                SubmitAnswerCommand = new DelegateCommand<object>(async (a) =>
                {
                    DependencyService.Get<IKeyboardHelper>().HideKeyboard(); // hide keyboard if opened
                    await SubmitDidnotAttandCommandExcuted(DidnotAttandPopup.AppointmentId);

                    return;
                }),
                AnswerSelectedChangedCommand = new DelegateCommand<object>(SelectedAnwserChangedCommandExcuted)
            };
            // The reservation id is cast to int and stored on the popup before it is pushed, so
            // the submit handler can read it back later.
            DidnotAttandPopup.AppointmentId = (int)(obj as UserReservationUIModel).ReservationId;
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(DidnotAttandPopup, true);
        }
        /// <summary>
        /// Sends the chosen missed-appointment reason through _ratingContext. On success it updates
        /// the matching past item in place and replaces the feedback popup with a thank-you popup.
        /// If the call reports failure, no message is shown and the feedback popup stays open.
        /// </summary>
        async Task SubmitDidnotAttandCommandExcuted(object obj)
        {
            if (!CheckNetworkConnection()) { return; }
            if (IsBusy) { return; }
            try
            {
                // The popup passes the reservation id as a boxed int, so a direct unboxing cast is
                // used here.
                int RatingObjectId = (int)obj;
                MissedAppointmentReasonDTO MissedAppointmentReasonModel = new MissedAppointmentReasonDTO()
                {
                    ReservationId = RatingObjectId,
                    UserId = CurrentUser.userId,
                    ReasonId = (int)MissedAppointmentReasonlist.FirstOrDefault(u => u?.IsChecked == true).Id,
                    ReasonText = DidnotAttandPopup.ReasonText
                };
                bool Status = await _ratingContext.SumbitMissedAppointmentReason(MissedAppointmentReasonModel);
                if (Status)
                {
                    // Looks only in PastAppointements, because the did-not-attend action applies
                    // to past reservations. The item is updated in place so no reload is needed.
                    UserReservationUIModel barRated = PastAppointements.FirstOrDefault(a => a != null && a.ReservationId == RatingObjectId);
                    barRated.IsRatingSectionVisible = false;
                    barRated.RatingHeadertxt = Resource.DidNotAttandAppointment;
                    SucessMessagePopup SucessMsg = new SucessMessagePopup
                    {
                        PopUpImageSrc = "ic_rating_thanks",
                        PopUpTitle = Resource.Thank,
                        PopUpMsg = Resource.SorryMissedAppointment,
                        BookingBtnText = Resource.Book,
                        CloseBtnText = Resource.CloseAction,
                        PopUpBookingBtnCommand = new Command(async () =>
                        {
                            await PopupNavigation.Instance.PopAsync();
                        }),
                        PopUpCloseBtnCommand = new Command(async () =>
                        {
                            await PopupNavigation.Instance.PopAsync();
                        }),
                        BackgroundClickedCommand = new Command(async () =>
                        {
                            await PopupNavigation.Instance.PopAsync();
                        })
                    };
                    // Closes the feedback popup first, so the thank-you popup replaces it and does
                    // not sit on top of it.
                    await PopupNavigation.Instance.PopAsync();
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(SucessMsg, true);
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }

        }
        /// <summary>
        /// Makes the reason list act as single-select and recalculates whether submit is allowed.
        /// For example, choosing Other with an empty reason disables submit, as does any reason
        /// with 151 characters of text; 150 characters are allowed. If ReasonText is null, the
        /// Length check throws, the exception is logged, and the button keeps its earlier state.
        /// </summary>
        void SelectedAnwserChangedCommandExcuted(object obj)
        {
            if (obj == null) { return; }
            try
            {
                DidnotAttandClass Selected = (DidnotAttandClass)obj;
                MissedAppointmentReasonlist?.ForEach(x => x.IsChecked = false);
                MissedAppointmentReasonlist.FirstOrDefault(u => u?.Id == Selected.Id).IsChecked = true;
                // Assigns a new list instance so the popup receives a different reference and
                // redraws the changed checkmarks.
                DidnotAttandPopup.AnswersList = new List<DidnotAttandClass>(MissedAppointmentReasonlist);
                if (((Selected.Id == DidnotAttandReason.Other) && (DidnotAttandPopup.ReasonText.Length <= 0)) || (DidnotAttandPopup.ReasonText.Length > 150))
                {
                    DidnotAttandPopup.IsSubmitBtnEnabled = false;
                }
                else
                {
                    DidnotAttandPopup.IsSubmitBtnEnabled = true;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Passes the whole reservation object to UploadFilesPage under the "selectedreservation"
        /// key. Any parameter that is not a reservation is ignored.
        /// </summary>
        async Task NavigateToUploadFilesPageCommandExecute(object obj)
        {
            if (obj == null || !(obj is UserReservationUIModel))
            {
                return;
            }
            var selectedreservation = obj as UserReservationUIModel;
            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add("selectedreservation", selectedreservation);
            await NavigateToAsync("UploadFilesPage", navigationParameters, true, true);
        }
        /// <summary>
        /// Opens AppointementReportView with only the reservation id, under the lowercase key
        /// "reservationId".
        /// </summary>
        private async Task ViewReportCommandActionMethod(object obj)
        {
            try
            {
                if (obj == null)
                {
                    return;
                }
                UserReservationUIModel appointmentObj = obj as UserReservationUIModel;
                NavigationParameters navigationParameters = new NavigationParameters();
                navigationParameters.Add("reservationId", appointmentObj.ReservationId);
                await NavigateToAsync("AppointementReportView", navigationParameters, true, true);
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Shows a confirmation dialog before cancelling. A tap on the background does not close
        /// it. The action button runs CancelAppointmentAsync while the dialog is still open; that
        /// method closes the dialog itself on success.
        /// </summary>
        async void CancelBtnCommandActionMethod(object obj)
        {
            if (CancelPopVisible)
                return;

            CancelPopVisible = true;
            await PopupNavigation.Instance.PushAsync(new PopupDialog
            {
                PopupDialogTitle = Resource.ConfirmationMsgTitle,
                MsgBody = Resource.CancelAppointement,
                ActionButtonText = Resource.Cancel,
                CancelButtonText = Resource.No,
                HasActionButton = true,
                CloseWhenBackgroundIsClicked = false,
                CancelButtonCommand = new DelegateCommand(async () =>
                {
                    await PopupNavigation.Instance.PopAsync();
                    CancelPopVisible = false;
                }),

                ActionButtonCommand = new DelegateCommand(async () =>
                {

                    await CancelAppointmentAsync(obj);
                    // Runs whether the cancellation succeeded, failed or returned early for lack
                    // of network, so the guard is always released afterwards.
                    CancelPopVisible = false;
                })
            });


        }
        /// <summary>
        /// Treats the cancellation as successful only when the response exists, IsSuccess is true
        /// and Data unboxes to true. On success it closes the confirmation and reloads the whole
        /// page through LoadPageInfo. If there is no network it returns without closing the dialog.
        /// </summary>
        private async Task CancelAppointmentAsync(object obj)
        {
            try
            {
                var selectedAppointment = obj as UserReservationUIModel;
                if (!CheckNetworkConnection()) { return; }
                var Response = await AppointementContext.CancelAppointementAsync(selectedAppointment.ReservationId);
               
                if (Response != null && Response.IsSuccess && (bool)Response.Data)
                {
                    await PopupNavigation.Instance.PopAsync();
                    CancelPopVisible = false;
                    await LoadPageInfo();
                    return;
                }
                
                // Reached when the response is null, unsuccessful or false. The error dialog opens
                // on top of the confirmation, which stays open.
                OnCancelRequestFailed();
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Shows an error dialog with only an OK button. Closing it also resets CancelPopVisible.
        /// </summary>
        async void OnCancelRequestFailed()
        {
            await PopupNavigation.Instance.PushAsync(new PopupDialog
            {
                PopupDialogTitle = "",
                MsgBody = Resource.ErrorTryAgain,
                ActionButtonText = "",
                CancelButtonText = Resource.Ok,
                HasActionButton = false,
                CancelButtonCommand = new DelegateCommand(async () =>
                {
                    await PopupNavigation.Instance.PopAsync();
                    CancelPopVisible = false;
                }),

                ActionButtonCommand = new DelegateCommand(() =>
                {
                    return;

                })
            }, false);
        }

        /// <summary>
        /// Uses the reservation's Latitude and Langitude. The map icon that triggers this is only
        /// visible when both values are non-zero (see SettingAppointementListProperties).
        /// </summary>
        public async Task LaunchingMap(object obj)
        {
            if (obj == null) { return; }

            var userReservation = (UserReservationUIModel)obj;
            if (userReservation == null) { return; }
            try
            {
                var location = new Location(userReservation.Latitude, userReservation.Langitude);
                var options = new MapLaunchOptions { NavigationMode = Xamarin.Essentials.NavigationMode.Driving };
                await Map.OpenAsync(location, options);
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PopupDialog
                {
                    PopupDialogTitle = Resource.ServiceNotFound,
                    MsgBody = Resource.ServiceNotFoundOndevice,
                    ActionButtonText = "",
                    CancelButtonText = Resource.Ok,
                    HasActionButton = false,
                    CancelButtonCommand = new DelegateCommand(async () =>
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        return;
                    }).ObservesCanExecute(() => IsNotNavigating),

                    ActionButtonCommand = new DelegateCommand(() =>
                    {
                        return;

                    })
                }, false);
            }
        }
        /// <summary>
        /// Asks _fawryContext for a payment page URL for the reservation and opens it in
        /// WebViewPage. IsBusy is true only while the request runs.
        /// </summary>
        async Task PayByFawry(object obj)
        {
            try
            {
                var Reservation = (UserReservationUIModel)obj;
                if (Reservation != null)
                {
                    PayWithFawryRequestDTO _PayWithFawryRequestDTO = new PayWithFawryRequestDTO();
                    _PayWithFawryRequestDTO.reservationId = Reservation.ReservationId;
                    IsBusy = true; // make busy indicator visible
                    var response = await _fawryContext.PayWithFawry(_PayWithFawryRequestDTO);
                    IsBusy = false; // hide it

                    // Continues only if the response exists, IsSuccess is true and Data is not
                    // null. Otherwise the error shows the server's UserErrorMessage, falling back
                    // to a generic retry message.
                    if (response != null && response.IsSuccess && response.Data != null)
                    {
                        var Url = response.Data.Url;
                        var NavParameters = new NavigationParameters
                        {
                            { "PageURL", Url },
                            {"Title", Resource.PayViaFawry },
                            {"PaymentPage", true }
                        };
                        await NavigateToAsync("WebViewPage", NavParameters, true, true);
                    }
                    else
                    {
                        await DisplayAlert(Resource.PaymentFailTxt, response?.UserErrorMessage ?? Resource.ErrorTryAgain, Resource.Ok);
                    }
                }
            }
            catch (Exception ex)
            {
                // Resets IsBusy here because an exception thrown inside the request skips the
                // reset after the await.
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Shows a single-button error dialog. While one is already showing, further calls return
        /// without showing anything.
        /// </summary>
        async Task DisplayAlert(string title, string msgBody, string buttonText, bool navigate = false, string pageRouteKey = null)
        {
            if (PayFailPopVisible)
                return;

            PayFailPopVisible = true;
            await PopupNavigation.Instance.PushAsync(new PopupDialog
            {
                PopupDialogTitle = title,
                MsgBody = msgBody,
                ActionButtonText = "",
                CancelButtonText = buttonText,
                HasActionButton = false,
                CancelButtonCommand = new DelegateCommand(async () =>
                {
                    await PopupNavigation.Instance.PopAsync();
                    PayFailPopVisible = false;
                }).ObservesCanExecute(() => IsNotNavigating),

                ActionButtonCommand = new DelegateCommand(() =>
                {
                    return;

                })
            }, false);
        }

        /// <summary>
        /// When returning by back navigation, only the data is reloaded. On forward navigation the
        /// notification flag and the related-accounts icon are set up before loading.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);
                if (parameters != null && parameters.GetNavigationMode() == Prism.Navigation.NavigationMode.Back)
                {
                    await LoadPageInfo();
                }
                else
                {
                    if (parameters != null && parameters.ContainsKey("RedirectFromNotification"))
                    {
                        IsNavigatedFromNotification = parameters.GetValue<bool>("RedirectFromNotification");
                    }
                    else
                    {
                        IsNavigatedFromNotification = false;
                    }
                    // The account-switch icon appears only for a user who is not a guest and has
                    // more than one related account. With exactly one account it stays hidden.
                    IsRelatedImageVisible = !ApplicationProperties.IsGuest && BaseViewModel.RelatedAccounts != null && BaseViewModel.RelatedAccounts?.Count > 1 ? true : false;
                    await LoadPageInfo();
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Tracks an event named after the current tab and loads the appointments. For users who
        /// are not guests it then loads related accounts and the profile, in that order, so the
        /// list can appear before profile data arrives.
        /// </summary>
        async Task LoadPageInfo()
        {
            try
            {
                if (AppointementType == (int)AppointmentsType.Upcoming)
                {
                    EventsHelper.TrackEvent("Appointments_Upcoming_Displayed");
                }
                else
                {
                    EventsHelper.TrackEvent("Appointments_Past_Displayed");
                }
               

                await GetAppoinmentCommandExt();
                if (!ApplicationProperties.IsGuest)
                {
                    await SetRelatedAccounts();
                    await GetProfileData();
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Starts with an empty PersonalDataModel, so PayCommandExt can read Email and MobileNumber
        /// before GetProfileData has finished.
        /// </summary>
        private ProfileDataUIModels profileData = new ProfileDataUIModels
        {
            PersonalDataModel = new PersonalDataUIModel()
        };
        public ProfileDataUIModels ProfileData
        {
            get { return profileData; }
            set { SetProperty(ref profileData, value); }
        }

        /// <summary>
        /// Sorts in ascending order by appointment date, then by the time of day of ToTime, parsing
        /// with the "en" culture. For example, two items on the same date ending at 10:00 and 09:30
        /// come out with 09:30 first. If parsing fails, the error is logged and the input comes
        /// back unsorted.
        /// </summary>
        List<UserReservationUIModel> SortingAppointementListByAppointementDateAndTime(List<UserReservationUIModel> appointementList)
        {
            try
            {
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en");

                // This sort must run before SettingAppointementListProperties. That method
                // overwrites AppoinmentDate with day-and-month display text that has no year.
                return new List<UserReservationUIModel>(appointementList.OrderBy(A => Convert.ToDateTime(A.AppoinmentDate, ci).Date).ThenBy(A => Convert.ToDateTime(A.ToTime, ci).TimeOfDay));
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                return appointementList;
            }
        }
        /// <summary>
        /// Fills every display field on each item from its raw data. Names, notes and currency are
        /// taken from the Arabic fields when Language is "ar" and from the English fields
        /// otherwise. If an item throws, the loop stops, the error is logged, and the list is
        /// returned with later items left unprocessed.
        /// </summary>
        List<UserReservationUIModel> SettingAppointementListProperties(List<UserReservationUIModel> appointements)
        {
            try
            {

                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en");

                foreach (var item in appointements)
                {

                    #region Translation
                    item.Note = ApplicationProperties.Language == "ar" ? item.NoteAr : item.NoteEn;
                    item.DoctorName = ApplicationProperties.Language == "ar" ? item.DoctorArName : item.DoctorEnName;
                    item.HospitalName = ApplicationProperties.Language == "ar" ? item.HospitalARName : item.HospitalENName;
                    item.Currency = ApplicationProperties.Language == "ar" ? item.CurrencyAr : item.CurrencyEn;
                    // Parses the original date and formats it as "dd MMM" before passing it to
                    // DateTextHandler. After this step the field can no longer be sorted by date.
                    var appointementDate = Convert.ToDateTime(item.AppoinmentDate, ci).Date.ToString("dd MMM", ci);
                    item.AppoinmentDate = GeneralHelpers.DateTextHandler(appointementDate);
                    item.FromTimeTxt = GeneralHelpers.TimeTextHandler(item.FromTime);
                    item.ToTimeTxt = GeneralHelpers.TimeTextHandler(item.ToTime);
                    #endregion
                    #region IMG Path
                    if (string.IsNullOrEmpty(item.IMG_Path))
                    {
                        // A GenderID of 2 selects FemaleDoctor.png. A null GenderID or any other
                        // value selects MaleDoctor.png.
                        item.IMG_Path = (item.GenderID != null && item.GenderID == 2) ? "FemaleDoctor.png" : "MaleDoctor.png";
                    }
                    if (string.IsNullOrEmpty(item.HospitalLog))
                    {
                        item.HospitalLog = "DefaultHospital.png";
                    }
                    #endregion
                    #region Join Call /Hospital Call
                    // A null consultation type is treated like Hospital or Clinic and gets the
                    // hospital icon. Every other type gets the video icon.
                    item.ConsultationTypeTxt = ((item.ConsultaionType == null) || (item.ConsultaionType == (int)ConsultationTypeEnum.Hospital) || (item.ConsultaionType == (int)ConsultationTypeEnum.Clinic)) ? "Hospital.png" : "VideoCamera.png";
                    #endregion

                    #region ExceptionTypeID
                    item.ExceptionTypeVisible = item.ExceptionTypeID != null;
                    // A doctor exception shows "apologized" and a patient exception shows
                    // "rescheduled". Any other value, including null, shows an empty string.
                    item.ExceptionTypeTxt = item.ExceptionTypeID == (int)ExceptionTypeEnum.Doctor ? Resource.Apologized : item.ExceptionTypeID == (int)ExceptionTypeEnum.Patient ? Resource.Rescheduled : string.Empty;
                    #endregion
                    #region Visit Type
                    // Any visit type other than Examination, including null, is shown as a
                    // follow-up.
                    item.VisitTypeTxt = (item.VisitType != null && item.VisitType == (int)VisitTypeEnum.Examination) ? Resource.Examination : Resource.Followup;
                    #endregion
                    #region  Visibility Related Properties
                    // Uses the same rule as the icon choice above, so hospital details appear
                    // exactly when the hospital icon does.
                    item.IsHospitalDetailsVisible = (item.ConsultaionType == null) || (item.ConsultaionType == (int)ConsultationTypeEnum.Hospital) || (item.ConsultaionType == (int)ConsultationTypeEnum.Clinic);
                    // Both coordinates must be non-zero. A reservation with only one coordinate
                    // set shows no map icon.
                    item.IsHospitalMapIconVisible = (item.Latitude != 0 && item.Langitude != 0);
                    // A missing speciality, or one with id 0 or less, shows the "not defined"
                    // text, and the visibility flag below hides it.
                    item.DisplayingSpecialityName = item.SpecialityId != null && item.SpecialityId > 0 ? ApplicationProperties.Language == "ar" ? item.SpecialityArName : item.SpecialityEnName : Resource.notdefiendspecTxt;
                    item.DisplayingSpecialityVisible = item.SpecialityId != null && item.SpecialityId > 0 ? true : false;
                    item.IsSlotsVisible = !string.IsNullOrEmpty(item.SlotStartTime) && !string.IsNullOrEmpty(item.SlotEndTime) ? true : false;


                    // The recommendations button needs all of the following: a
                    // HealthRecommendation consultation that is past, not cancelled, not rejected,
                    // with no exception, and paid.
                    item.IsRecommendationsBtnVisible = item.ConsultaionType == (int)ConsultationTypeEnum.HealthRecommendation && !item.Upcoming && item.StateId != (int)AppointmentStatus.Cancelled && item.StateId != (int)AppointmentStatus.Rejected && item.ExceptionTypeID == null && item.PriceState == (int)PriceStateEnum.Paid ? true : false;
                    HandlePriceAndPaymentState(item);
                    HandlePayAndJoinStates(item);
                    ReservationRateState(item);
                    #endregion
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
            return appointements;
        }
        /// <summary>
        /// Works out the price row and the payment-status text and colour. The text checks run in
        /// order: non-credit and paid gives Paid; non-credit and not paid gives UnPaidYet; a credit
        /// payment for a hospital consultation with a price gives "on arrival"; anything else gives
        /// UndefinedYet. The colour follows the first two checks, and every other case, including
        /// the on-arrival case, uses the third colour.
        /// </summary>
        void HandlePriceAndPaymentState(UserReservationUIModel item)
        {
            item.PaymentRowVisible = (item.Price != null && item.Price > 0 && !(item.PriceState == (int)PriceStateEnum.HealthRecommendation)) ? true : false;
            item.PaymentStateTxt = (item.PriceState != null && item.PaymentMethod != (int)PaymentMethodEnum.Credit && item.PriceState == (int)PriceStateEnum.Paid) ? Resource.Paid : (item.PriceState != null && item.PaymentMethod != (int)PaymentMethodEnum.Credit && item.PriceState == (int)PriceStateEnum.NotPaid) ? Resource.UnPaidYet : (item.ConsultaionType == (int)ConsultationTypeEnum.Hospital && item.Price != null && item.PaymentMethod == (int)PaymentMethodEnum.Credit) ? Resource.OnArriveToHospitalTxt : Resource.UndefinedYet;
            item.PaymentStateTxtColor = (item.PriceState != null && item.PaymentMethod != (int)PaymentMethodEnum.Credit && item.PriceState == (int)PriceStateEnum.Paid) ? "#9cc257" : (item.PriceState != null && item.PaymentMethod != (int)PaymentMethodEnum.Credit && item.PriceState == (int)PriceStateEnum.NotPaid) ? "#f7c848" : "#09302d";

            // Notes are shown only on upcoming appointments that have a non-empty localized note.
            item.IsNotesVisible = item.Upcoming == true && !string.IsNullOrEmpty(item?.Note) ? true : false;
            item.IsPriceVisible = item.PriceState == (int)PriceStateEnum.HealthRecommendation ? false : true;
        }
        /// <summary>
        /// The pay and join buttons sit in a container that is visible only for upcoming
        /// appointments. Inside it, each button depends on RecordState: pay is shown for Pending or
        /// AwaitingPayment but enabled only for Pending; the Fawry button is shown for
        /// FawryPaymentMethod or FawryPaymentFail but enabled only for FawryPaymentMethod.
        /// </summary>
        void HandlePayAndJoinStates(UserReservationUIModel item)
        {
            item.IsPayAndJoinButtonsVisible = item.Upcoming == true ? true : false;
            item.IsPayButtonVisible = (item.RecordState == (int)AppointmentSheduleStatesEnum.Pending || item.RecordState == (int)AppointmentSheduleStatesEnum.AwaitingPayment) ? true : false;
            item.IsJoinButtonVisible = (item.RecordState == (int)AppointmentSheduleStatesEnum.InProgress) ? true : false;
            item.IsPayButtonEnabled = item.RecordState == (int)AppointmentSheduleStatesEnum.Pending ? true : false;
            item.IsFawryBtnVisible = (item.RecordState == (int)AppointmentSheduleStatesEnum.FawryPaymentMethod || item.RecordState == (int)AppointmentSheduleStatesEnum.FawryPaymentFail) ? true : false;
            item.IsFawryBtnEnabled = item.RecordState == (int)AppointmentSheduleStatesEnum.FawryPaymentMethod ? true : false;
        }
        /// <summary>
        /// Maps RateActionStatus to the rating display. Open, ReviewExist and
        /// DidNotAttandAppointment each have a header text, and any other status gets an empty one.
        /// The header is hidden only for TimeOut. The rating section appears for any non-null
        /// status except DidNotAttandAppointment and TimeOut. A null AverageRate becomes 0.
        /// </summary>
        void ReservationRateState(UserReservationUIModel item)
        {
            item.IsRated = item.RateActionStatus == (int)RateActionStatusEnum.ReviewExist ? true : false;
            item.AverageRate = item.AverageRate != null ? item.AverageRate : 0;
            item.RatingHeadertxt = (item.RateActionStatus == (int)RateActionStatusEnum.Open) ? Resource.AppointmentBarHeader : (item.RateActionStatus == (int)RateActionStatusEnum.ReviewExist) ? Resource.ThankRatingAppointment : (item.RateActionStatus == (int)RateActionStatusEnum.DidNotAttandAppointment) ? Resource.DidNotAttandAppointment : Resource.Empty;
            item.RatingHeadertxtVisible = (item.RateActionStatus == (int)RateActionStatusEnum.TimeOut) ? false : true;
            item.IsRatingSectionVisible = (item.RateActionStatus != null && item.RateActionStatus != (int)RateActionStatusEnum.DidNotAttandAppointment && item.RateActionStatus != (int)RateActionStatusEnum.TimeOut) ? true : false;

        }
        /// <summary>
        /// Builds the credit payment page URL from the reservation id, price, localized currency,
        /// app language and email, then opens it in WebViewPage. The click event is tracked only
        /// after the navigation call has returned.
        /// </summary>
        public async Task PayCommandExt(object obj)
        {
            var item = (UserReservationUIModel)obj;
            var currency = ApplicationProperties.Language == "ar" ? item.CurrencyAr : item.CurrencyEn;
            // When the profile has no email, an address is built from the mobile number and a
            // fixed domain. With MobileNumber 0100 this gives "USER0100" followed by
            // BranetorEmailDomain. ProfileData starts as an empty model, so before GetProfileData
            // finishes the built address is used.
            var UserEmail = ProfileData.PersonalDataModel.Email == null || ProfileData.PersonalDataModel.Email == string.Empty ? "USER" + ProfileData.PersonalDataModel.MobileNumber + ApplicationProperties.BranetorEmailDomain : ProfileData.PersonalDataModel.Email;
            var url = $"{ApplicationProperties.PaymentURL}?reservationId={item.ReservationId}&PaymentAmout={item.Price}&currency={currency}&language={ApplicationProperties.Language}&email={UserEmail}";
            var NavParameters = new NavigationParameters
            {
                { "PageURL", url },
                {"Title", Resource.PayWithCredit },
                {"PaymentPage", true }
            };
            await NavigateToAsync("WebViewPage", NavParameters, true, true);
            EventsHelper.TrackEvent("MyAppointments_Pay_Clicked");
        }

        /// <summary>
        /// Opens DoctorProfile for the reservation's doctor, passing a ReservationParameterModel so
        /// the profile opens with the same consultation type.
        /// </summary>
        public async Task NavigateDoctorProfileCommandExt(object obj)
        {
            var item = (UserReservationUIModel)obj;
            NavigationParameters navigationParameters = new NavigationParameters();
            var reservationParameter = new ReservationParameterModel();

            reservationParameter.doctorID = item.DoctorId;
            // A null consultation type is passed as an in-person hospital visit.
            reservationParameter.consultationType = (ConsultationTypeEnum)(item.ConsultaionType ?? (int)ConsultationTypeEnum.Hospital);
            navigationParameters.Add("reservationParameterModel", reservationParameter);

            await NavigateToAsync("DoctorProfile", navigationParameters, true, true);
        }
        /// <summary>
        /// If the reservation has both a meeting id and a password, it opens the reservation's
        /// ZoomId link in the system browser. Otherwise it offers a dialog to call the hospital.
        /// The call is placed only when HospitalNumber has at least 3 characters; shorter or empty
        /// numbers show an alert. The event is tracked in both branches.
        /// </summary>
        async Task JoinMeetingCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
            {
                return;
            }
            UserReservationUIModel userReservation = obj as UserReservationUIModel;
            if (userReservation == null) { return; }

            if (JoinPopVisible)
                return;

            JoinPopVisible = true;
            if (!string.IsNullOrEmpty(userReservation.ZoomMeetingId) && !string.IsNullOrEmpty(userReservation.ZoomMeetingPassword))
            {
                try
                {
                    await Browser.OpenAsync(userReservation.ZoomId, BrowserLaunchMode.SystemPreferred);
                }
                finally
                {
                    // Resets the guard even when opening the browser throws, so joining is not
                    // blocked for the rest of the page's life.
                    JoinPopVisible = false;
                }
            }
            else
            {
                await PopupNavigation.Instance.PushAsync(new PopupDialog
                {
                    PopupDialogTitle = Resource.CantReachdoctor,
                    MsgBody = Resource.SorryUnexpectederror,
                    ActionButtonText = Resource.Call,
                    CloseWhenBackgroundIsClicked = false,
                    CancelButtonText = Resource.CloseAction,
                    CancelButtonCommand = new DelegateCommand(async () =>
                    {
                        await PopupNavigation.Instance.PopAsync();
                        JoinPopVisible = false;
                    }),

                    ActionButtonCommand = new DelegateCommand(async () =>
                    {
                        await PopupNavigation.Instance.PopAsync();
                        JoinPopVisible = false;
                        if (string.IsNullOrEmpty(userReservation.HospitalNumber) || userReservation.HospitalNumber.Length < 3)
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Error", "Sorry Invalid Number", "Cancel");
                        }
                        else
                        {
                            PhoneDialer.Open(userReservation.HospitalNumber);
                        }
                    })
                }, true);
            }

            EventsHelper.TrackEvent("Appointments_StartConsultat_Click");
        }

        /// <summary>
        /// Loads reservations for ActiveUserID, falling back to UserID, so after an account switch
        /// the chosen account's list is loaded. The steps run in a fixed order: map, sort, fill
        /// display fields, then filter.
        /// </summary>
        public async Task GetAppoinmentCommandExt()
        {
            if (!CheckNetworkConnection())
            {
                return;
            }
            try
            {
                var UserId = ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;

                // Empties the current list in place before the request. If the response is null or
                // empty, the list stays empty, and FilterUIList then publishes two empty
                // collections so the page shows its empty view.
                UserReservationUIModel?.Clear();

                IsBusy = true;
                List<UserReservationDTOModel> responseAppoinments = await AppointementContext.GetAppoinmentByUser(UserId, LocationHelpers.GetCountryId());
                IsBusy = false;

                if (responseAppoinments != null && responseAppoinments?.Count > 0)
                {
                    UserReservationUIModel = Mapper.Map<List<UserReservationUIModel>>(responseAppoinments);
                    UserReservationUIModel = SortingAppointementListByAppointementDateAndTime(UserReservationUIModel);
                    UserReservationUIModel = SettingAppointementListProperties(UserReservationUIModel);
                }
                FilterUIList();


                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Upcoming items keep the ascending date order. Past items are reversed so the most recent
        /// comes first.
        /// </summary>
        private void FilterUIList()
        {
            try
            {
                UpcomingAppointements = UserReservationUIModel?.Where(a => a.Upcoming == true).ToObservableCollection();
                PastAppointements = UserReservationUIModel?.Where(a => a.Upcoming == false).Reverse()?.ToObservableCollection();
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Goes back with BackFromSuccessReservationKey set to true, so the previous page can tell
        /// it was reached from this screen.
        /// </summary>
        public async Task BackFromAppointmentsCommandExec(object obj)
        {
            var NavParameters = new NavigationParameters
            {
                { ApplicationProperties.BackFromSuccessReservationKey, true }
            };
            await GoBackAsync(false, true, NavParameters);
        }
        /// <summary>
        /// Expects the tab number as a value whose ToString gives an integer. Any other value
        /// throws, and the exception is logged by the command. Switching tabs only changes flags
        /// and the empty-view text; both collections are already loaded.
        /// </summary>
        void ToggleAppointementCommandExt(object item)
        {
            int IntItem = int.Parse(item.ToString());
            AppointementType = IntItem;
            IsUpcomingSelected = IntItem == (int)AppointmentsType.Upcoming;

            EmptyViewMainMsg = IsUpcomingSelected ? Resource.NoUpcomingAppointements : Resource.NoPastAppointment;
        }

        /// <summary>
        /// Loads the profile used to build the payment email in PayCommandExt. If the response is
        /// null or the mapping gives null, the previous ProfileData is kept.
        /// </summary>
        private async Task GetProfileData()
        {
            try
            {
                var addedProfileData = await ProfileContext.GetProfileData(null);
                if (addedProfileData == null) { return; }

                ProfileData = Mapper.Map<ProfileDataUIModels>(addedProfileData);
                if (ProfileData == null) { return; }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Uses IsBusy to block repeated taps while the popup is being built. Related accounts are
        /// grouped into the main account and the linked accounts before the popup is pushed.
        /// </summary>
        async void PushRelatedUsersPopupCommandExecute()
        {
            if (!CheckNetworkConnection())
            {
                return;
            }
            if (IsBusy)
                return;

            IsBusy = true;
            UpdateRelatedUsersSelection();
            var RelatedUsersList = new List<RelatedAccountsGrouping>();
            RelatedUsersList.Add(new RelatedAccountsGrouping(Resource.MainAccount, RelatedAccounts.Where(r => r.isMain).ToList()));
            RelatedUsersList.Add(new RelatedAccountsGrouping(Resource.LinkedAccounts, RelatedAccounts.Where(r => !r.isMain).ToList()));

            RelatedAccountsPopup RelatedAccountsPopup = new RelatedAccountsPopup
            {
                Header3 = Resource.ChooseAccountToSwitch,
                ActiveAccountFullName = " " + CurrentUser?.firstName + " " + CurrentUser?.secondName,
                RelatedUsersList = RelatedUsersList,
                ItemSelectedCommand = new DelegateCommand<object>(SwitchAccount),
                SelectedAccount = SelectedAccount
            };
            await PopupNavigation.Instance.PushAsync(RelatedAccountsPopup, true);
            IsBusy = false;
        }
        /// <summary>
        /// For the main account it activates userId; for a linked account it activates
        /// relatedUserId. It then marks medical records and related users as needing a refresh,
        /// closes the popup and reloads appointments for the new ActiveUserID.
        /// </summary>
        async void SwitchAccount(object RelatedAccountObj)
        {
            if (RelatedAccountObj == null)
                return;
            SelectedAccount = (RelatedAccountResponseDTO)RelatedAccountObj;
            if (SelectedAccount.isMain)
            {
                // selectedAccount was just set through the SelectedAccount property, so this
                // compares the current ActiveUserID with the picked account before it is
                // overwritten.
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
            // Refreshes the IsActiveUser flags on RelatedAccounts first, because the next line
            // picks the new CurrentUser using those flags.
            UpdateRelatedUsersSelection();
            CurrentUser = RelatedAccounts.FirstOrDefault(x => x.IsActiveUser);
            SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(true);
            SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
            SingletonUserInfo.CurrentInstance.SetRelatedUsers(RelatedAccounts);

            try
            {
                await PopupNavigation.Instance.PopAsync();

                await GetAppoinmentCommandExt();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }


    }
}
