/*
 * Drives the reservation confirmation page: it receives a filled-in ReservationUIModel through
 * navigation, shows it, and submits it when the user confirms. On submit it picks one of three
 * save paths (integration, quota online booking or visiting doctor). Each path maps the UI model
 * to a ReservationDTOModel, calls ReservationContext, then turns the numeric ReservationStatus
 * into a popup, an optional profile update, a fire-and-forget SMS, an analytics event and
 * navigation. ReservationModel and IsBusy are the shared state. OnNavigatedTo must run first,
 * since every save path reads ReservationModel. Dismissing alerts can send
 * BackFromSuccessReservationKey backwards, which OnNavigatedTo passes on so several pages unwind.
 */
using Newtonsoft.Json;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.CustomComponents.Popups.XStatePopUp;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models.Reservation;
using PHR_MVVM.Singletons;
using PHR_MVVM.Theme;
using Prism.Commands;
using Prism.Navigation;
using NavigationMode = Prism.Navigation.NavigationMode;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

using static CustomActions.Common.Cache.ApplicationProperties;
using CustomActions.Common.Translation.Resx;
using CustomActions.Common;

namespace PHR_MVVM.ViewModels.Reservation
{
    public class ConfirmationDetailsViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Every server call made here goes through this context: the three save endpoints, SMS
        /// sending, the post-reservation user update and the waiting-list update.
        /// </summary>
        private readonly ReservationContext ReservationContext;
        /// <summary>
        /// Used only in UpdateProfileData, to store the gender chosen during booking.
        /// </summary>
        readonly ProfileContext _profileContext;
        /// <summary>
        /// Bound from the view; it can only execute while IsNotNavigating is true, so it cannot be
        /// fired again during a page transition.
        /// </summary>
        public DelegateCommand<object> SubmitReservationCommand { get; }
        bool _showExpandIcon;
        /// <summary>
        /// Set only by HandelMarketingTips, according to how long the marketing tips are.
        /// </summary>
        public bool ShowExpandIcon
        {
            get => _showExpandIcon;
            set => SetProperty(ref _showExpandIcon, value);
        }

        ReservationUIModel reseravationModel;
        /// <summary>
        /// The reservation being confirmed; the submit command and every save path read it, and
        /// OnNavigatedTo replaces it when a "reservationModel" parameter arrives.
        /// </summary>
        public ReservationUIModel ReservationModel
        {
            get => reseravationModel;
            set => SetProperty(ref reseravationModel, value);
        }

        private bool _isPriceShown = true;

        public bool IsPriceShown
        {
            get => _isPriceShown;
            set => SetProperty(ref _isPriceShown, value);
        }

        /// <summary>
        /// Read from the incoming navigation parameters and handed back out in OnNavigatedFrom, so
        /// the next page (or the previous one, on back) receives the same object.
        /// </summary>
        public ReservationParameterModel reservationParameterModel { get; set; }
        #endregion

        #region Constructor
        public ConfirmationDetailsViewModel(ProfileContext profileContext, ReservationContext reservationContext, AutoMapper.IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            PageTitle = Resource.ReservationDetails;

            // A placeholder so bindings and the null checks below have an object before
            // OnNavigatedTo supplies the real model.
            ReservationModel = new ReservationUIModel(null);
            ReservationContext = reservationContext;
            _profileContext = profileContext;
            // Errors thrown by the execute delegate are routed to LogUnhandledException, and
            // ObservesCanExecute re-evaluates the command whenever IsNotNavigating changes.
            SubmitReservationCommand = new BaseCommandHandler<object>(SubmitReservationCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
        }
        #endregion

        #region Methods


        /// <summary>
        /// Submit Reservation
        /// </summary>
        async Task SubmitReservationCommandExecute(object obj)
        {
            // The connectivity check comes before the busy flag is set, so an offline tap leaves
            // IsBusy untouched.
            if (!CheckNetworkConnection())
                return;

            // Guards against double submission: a second tap while a save is in flight returns
            // silently instead of booking twice.
            if (IsBusy)
            {
                return;
            }
            try
            {
                IsBusy = true;

                // Routing: IsVisitingDoctor false with ForIntegration goes to the integration
                // endpoint, IsVisitingDoctor false without it goes to quota online booking, and
                // anything else goes to the visiting-doctor endpoint.
                if (this.ReservationModel.IsVisitingDoctor == false)
                {
                    if (ReservationModel.ForIntegration)
                    {
                        await SaveIntegrationReservation(ReservationModel);

                    }
                    else
                    {
                        await SaveQuotaReservationOnlineBooking(ReservationModel);
                    }
                }
                else
                {
                    await CreateNewReservationPhrVisitingDoctor(ReservationModel);
                }

                // The save methods await DisplayAlert, which only awaits pushing the popup. The
                // busy flag is therefore cleared once the popup is on screen, not when the user
                // closes it.
                IsBusy = false;
            }
            catch (Exception e)
            {
                // Clearing the flag here lets the user retry after a failure; the exception is
                // logged and not rethrown.
                IsBusy = false;
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Integration statuses: 0 success, 1 generic failure, 2 clinic full with a waiting-list
        /// offer, 3 slot already booked, 4 duplicate, 5 waiting-list message, 6 invalid promo code,
        /// 15 no clinic. Any other value shows nothing.
        /// </summary>
        private async Task SaveIntegrationReservation(ReservationUIModel reservation)
        {
            ReservationDTOModel data = Mapper.Map<ReservationDTOModel>(reservation);

            OPDReservationDTOResponse response = await ReservationContext.SaveIntegrationReservation(data);
            // A null response is treated as a failure with no navigation, because DisplayAlert's
            // navigate flag defaults to false.
            if (response == null)
            {
                await DisplayAlert(Resource.ReservationFailed, Resource.ErrorTryAgain, Resource.Ok);
                EventsHelper.TrackEvent($"Integration_ReservationFailed", null);
                return;
            }


            switch (response.ReservationStatus)
            {
                case 0:
                    {
                        // The profile is updated only when booking for oneself; UpdateProfileData
                        // checks ForSomeoneElse again on ReservationModel.
                        if (!data.ForSomeoneElse)
                        {
                            await UpdateProfileData();
                        }
                        // The SMS task is discarded, so the success popup appears without waiting
                        // for the SMS call, and its outcome is not observed here.
                        _ = SendSmsAfterSuccessReservation(reservation, response.SMSMsg);
                        var stepsModelObj = Mapper.Map<StepPopupUIModel>(response.StepsModel);
                        await ShowSuccessPopup(stepsModelObj);
                        EventsHelper.TrackEvent($"Integration_ReservationSucceed", null);
                        break;
                    }
                // Passing true makes dismissal go back with BackFromSuccessReservationKey, leaving
                // the confirmation flow.
                case 1:
                    {
                        await DisplayAlert(Resource.ReservationFailed, Resource.ErrorTryAgain, Resource.Ok, true);
                        EventsHelper.TrackEvent($"Integration_ReservationFailed", null);
                        break;
                    }
                case 3:
                    {
                        await DisplayAlert(Resource.ReservationFailed, Resource.SlotAlreadyBooked, Resource.Ok, true);
                        break;
                    }
                case 2:
                    {
                        if (!data.ForSomeoneElse)
                        {
                            await UpdateProfileData();
                        }
                        // The long ReservationID selects the two-button DisplayAlert overload; its
                        // action button puts this reservation on the waiting list.
                        await DisplayAlert(response.ReservationID, Resource.ClinicFull, Resource.FullyBooked, Resource.No, Resource.JoinWaitingList, true);
                        break;
                    }
                case 5:
                    {
                        await DisplayAlert(Resource.WaitingListTitle, Resource.WaitingListMsg, Resource.Ok, true);
                        break;
                    }
                case 15:
                    {
                        await DisplayAlert(Resource.ReservationFailed, Resource.NoClinic, Resource.Ok, true);
                        EventsHelper.TrackEvent($"Integration_ReservationFailed", null);
                        break;
                    }
                case 4:
                    {
                        // Passing pageRouteKey "Appointments" makes dismissal navigate to that
                        // route instead of going back.
                        await DisplayAlert(Resource.DuplicateReservation, Resource.DuplicateReservationMsgBody, Resource.CloseAction, false, "Appointments");
                        break;
                    }
                case 6:
                    {
                        await DisplayAlert(Resource.InvalidPromocode, Resource.InvalidPromocode, Resource.CloseAction);
                        // DisplayAlert returns once the alert is pushed, so the back navigation
                        // below starts without waiting for the user to close it. The
                        // "InvalidPromocode" parameter reaches the previous page.
                        bool isFromAppDeepLink = false;
                        bool useModalNavigation = false;
                        NavigationParameters nagEventsParams = new NavigationParameters();
                        nagEventsParams.Add("InvalidPromocode", "InvalidPromocodePopup");
                        await GoBackAsync(isFromAppDeepLink, useModalNavigation, nagEventsParams);
                        break;

                    }

            }
        }

        /// <summary>
        /// Quota statuses use a different table from the integration path: 0 no clinic, 1 full with
        /// a waiting-list offer, 2 success, 3 generic failure, 4 duplicate, 5 waiting-list message,
        /// 6 invalid promo code. For example, status 2 means success here but "clinic full" in
        /// SaveIntegrationReservation.
        /// </summary>
        async Task SaveQuotaReservationOnlineBooking(ReservationUIModel reservation)
        {
            ReservationDTOModel data = Mapper.Map<ReservationDTOModel>(reservation);

            ReservationDTOResponse response = await ReservationContext.SaveQuotaReservationOnlineBooking(data);
            if (response == null)
            {
                // Unlike the integration path, the failure event is tracked before the alert is
                // shown.
                EventsHelper.TrackEvent($"Quota_ReservationFailed", null);
                await DisplayAlert(Resource.ReservationFailed, Resource.ErrorTryAgain, Resource.Ok);
                return;
            }
            switch (response.ReservationStatus)
            {
                case 0:
                    {
                        await DisplayAlert(Resource.ReservationFailed, Resource.NoClinic, Resource.Ok, true);
                        EventsHelper.TrackEvent($"Quota_ReservationFailed", null);
                        break;
                    }
                case 1:
                    {
                        if (!data.ForSomeoneElse)
                        {
                            await UpdateProfileData();
                        }
                        await DisplayAlert(response.ReservationID, Resource.ClinicFull, Resource.FullyBooked, Resource.No, Resource.JoinWaitingList, true);
                        break;
                    }
                case 5:
                    {
                        await DisplayAlert(Resource.WaitingListTitle, Resource.WaitingListMsg, Resource.Ok, true);
                        break;
                    }
                case 2:
                    {
                        if (!data.ForSomeoneElse)
                        {
                            await UpdateProfileData();
                        }
                        _ = SendSmsAfterSuccessReservation(reservation, response.SMSMsg);
                        var stepsModelObj = Mapper.Map<StepPopupUIModel>(response.StepsModel);
                        await ShowSuccessPopup(stepsModelObj);
                        EventsHelper.TrackEvent($"Quota_ReservationSucceed", null);
                        break;
                    }
                case 3:
                    {
                        await DisplayAlert(Resource.ReservationFailed, Resource.ErrorTryAgain, Resource.Ok, true);
                        EventsHelper.TrackEvent($"Quota_ReservationFailed", null);
                        break;
                    }
                case 4:
                    {
                        await DisplayAlert(Resource.DuplicateReservation, Resource.DuplicateReservationMsgBody, Resource.CloseAction, false, "Appointments");
                        break;
                    }
                case 6:
                    {
                        await DisplayAlert(Resource.InvalidPromocode, Resource.InvalidPromocode, Resource.CloseAction);
                        bool isFromAppDeepLink = false;
                        bool useModalNavigation = false;
                        NavigationParameters nagEventsParams = new NavigationParameters();
                        nagEventsParams.Add("InvalidPromocode", "InvalidPromocodePopup");
                        await GoBackAsync(isFromAppDeepLink, useModalNavigation, nagEventsParams);
                        break;

                    }
            }

        }

        async Task CreateNewReservationPhrVisitingDoctor(ReservationUIModel reservation)
        {
            ReservationDTOModel data = Mapper.Map<ReservationDTOModel>(reservation);
            // Overrides whatever the mapper put in CountryId with the UI model's value before
            // sending.
            data.CountryId = reservation.CountryId;

            ReservationDTOResponse response = await ReservationContext.SaveVisitingReservation(data);
            if (response == null)
            {
                await DisplayAlert(Resource.ReservationFailed, Resource.ErrorTryAgain, Resource.Ok);
                return;
            }

            // Only statuses 0, 2, 3 and 4 are handled, and this path tracks no analytics events.
            // Status 2 is success, as in the quota path.
            switch (response.ReservationStatus)
            {
                case 0:
                    {
                        await DisplayAlert(Resource.ReservationFailed, Resource.NoClinic, Resource.Ok, true);
                        break;
                    }
                case 2:
                    {
                        if (!data.ForSomeoneElse)
                        {
                            await UpdateProfileData();
                        }
                        _ = SendSmsAfterSuccessReservation(reservation, response.SMSMsg);
                        var stepsModelObj = Mapper.Map<StepPopupUIModel>(response.StepsModel);
                        await ShowSuccessPopup(stepsModelObj);
                        break;
                    }
                case 3:
                    {
                        await DisplayAlert(Resource.ReservationFailed, Resource.ErrorTryAgain, Resource.Ok, true);
                        break;
                    }
                case 4:
                    {
                        await DisplayAlert(Resource.DuplicateReservation, Resource.DuplicateReservationMsgBody, Resource.CloseAction, false, "Appointments");
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds the success popup from the server-sent steps and message. Its OK button and its
        /// back button both close it and then leave the flow the same way.
        /// </summary>
        async Task ShowSuccessPopup(StepPopupUIModel stepPopupModel)
        {
            var page = new XStatePopUp()
            {
                StepsItemSource = stepPopupModel.Steps,
                PopUpStateTitle = Resource.ThankYou,
                PopUpHasCloseBtn = false,
                PopUpStateColor = Color.FromHex("#8db93e"),
                PopUpStateIconColor = Color.White,
                PopUpStateIcon = FACodes.Save,
                PopUpStateBtnLabel = Resource.Ok,
                StepsTitle = Resource.NextSteps,
                PopUpStateMsg = stepPopupModel.PopUpMsg,
                PopUpStateBtnCommand = new Command(async () =>
                {
                    // The popup is popped before navigating so it does not stay on top of the
                    // destination page.
                    await PopupNavigation.Instance.PopAsync();
                    if (ReservationModel.IsVisitingDoctor)
                    {
                        NavigationParameters navParams = new NavigationParameters();
                        // The main page receives DashBoardTabIndex as its selected tab index.
                        navParams.Add("SelectedTabIndex", CustomActions.Common.Cache.ApplicationProperties.DashBoardTabIndex);

                        // The leading slash makes this an absolute Prism navigation, which
                        // replaces the navigation stack with the main page.
                        await NavigateToAsync("/GalteRiaMainPage", navParams, true, true);
                    }
                    else
                    {
                        await NavigateToAsync("Appointments", null, true, true);
                    }
                }),
                PopUpBackButtonCommand = new DelegateCommand<object>(async (obj) =>
                {
                    // Mirrors the OK button, so dismissing with back lands on the same page as
                    // pressing OK.
                    await PopupNavigation.Instance.PopAsync();
                    if (ReservationModel.IsVisitingDoctor)
                    {
                        NavigationParameters navParams = new NavigationParameters();
                        navParams.Add("SelectedTabIndex", CustomActions.Common.Cache.ApplicationProperties.DashBoardTabIndex);

                        await NavigateToAsync("/GalteRiaMainPage", navParams, true, true);
                    }
                    else
                    {
                        await NavigateToAsync("Appointments", null, true, true);
                    }
                })
            };

            await PopupNavigation.Instance.PushAsync(page);
        }

        /// <summary>
        /// Builds one SMS from the server template. It picks the recipient number by country code
        /// and leading zero, fills the @-placeholders and sends it through ReservationContext.
        /// Callers discard the returned task.
        /// </summary>
        async Task SendSmsAfterSuccessReservation(ReservationUIModel reservation, string smsMsg)
        {
            SmsDTOModel smsModel = new SmsDTOModel();
            string smsText = smsMsg;

            string phone = null;
            // Four branches: "+020" or "+966", each with or without a leading "0" in
            // MobileNumberWithoutCode. IsEgypt is true only in the "+020" branches.
            if (reservation.MobileNumberWithoutCode.Value.StartsWith("0")
                && reservation.CountryCode.Value == "+020")
            {
                // For "+020" with a leading zero, the number is sent exactly as entered.
                phone = reservation.MobileNumberWithoutCode.Value;
                smsModel.IsEgypt = true;
            }
            else if (reservation.MobileNumberWithoutCode.Value.StartsWith("0")
                && reservation.CountryCode.Value == "+966")
            {
                // Because the number starts with "0", the index is 0 and only that first character
                // is removed; for example "0123" becomes "123".
                int index = reservation.MobileNumberWithoutCode.Value.IndexOf("0");
                if (index != -1)
                {
                    phone = reservation.MobileNumberWithoutCode.Value.Remove(0, index + 1);
                }

                smsModel.IsEgypt = false;
            }
            else if (!reservation.MobileNumberWithoutCode.Value.StartsWith("0") && reservation.CountryCode.Value == "+020")
            {
                // This branch reads PatientMobile instead and drops everything up to and including
                // its first "2". For example, "5123" gives index 2, and Remove(0, 3) leaves "3".
                int index = reservation.PatientMobile.IndexOf("2");
                if (index != -1)
                {
                    phone = reservation.PatientMobile.Remove(0, index + 1);
                }

                smsModel.IsEgypt = true;
            }
            else if (!reservation.MobileNumberWithoutCode.Value.StartsWith("0") && reservation.CountryCode.Value == "+966")
            {
                // For "+966" without a leading zero, the number is sent as entered.
                phone = reservation.MobileNumberWithoutCode.Value;
                smsModel.IsEgypt = false;
            }

            // Non-visiting reservations fill the date and time placeholders too. For visiting
            // doctors only @Doctor, @Phone and @Hospital are replaced, so any other placeholders
            // stay as literal text.
            if (!reservation.IsVisitingDoctor)
            {
                // The start and end times go through the Arabic converter whatever the language,
                // while the date is converted only when Language is not "en".
                string startTime = DateHelper.convertEnglishTimeToArabic(reservation.PatternInstanceStartTime);
                string endTime = DateHelper.convertEnglishTimeToArabic(reservation.PatternInstanceEndTime);

                string date = Language != "en" ? DateHelper.ConvertStringEnglishDateToArabic(reservation.PatternInstanceDate) : reservation.PatternInstanceDate;

                smsText = smsText.Replace("@Doctor", reservation.DoctorName);
                smsText = smsText.Replace("@Phone", reservation.BusinessUnitPhoneNumber);
                smsText = smsText.Replace("@Date", date);
                smsText = smsText.Replace("@Hospital", reservation.ClinicName);
                smsText = smsText.Replace("@StartTime", startTime);
                smsText = smsText.Replace("@EndTime", endTime);
            }
            else
            {
                smsText = smsText.Replace("@Doctor", reservation.DoctorName);
                smsText = smsText.Replace("@Phone", reservation.BusinessUnitPhoneNumber);
                smsText = smsText.Replace("@Hospital", reservation.ClinicName);
            }

            // The SMS language comes from the current resources, and the phone list always holds
            // exactly one entry.
            smsModel.SmsLang = Resource.SmsLang;
            smsModel.SmsText = smsText;
            smsModel.PhonesList = new List<string>();
            smsModel.PhonesList.Add(phone);

            await ReservationContext.SendSMS(smsModel);
        }

        /// <summary>
        /// Pushes booking-time details back to the user's profile. It maps ReservationModel afresh;
        /// callers pass that same object to the save methods, so the data matches.
        /// </summary>
        async Task UpdateProfileData()
        {
            if (ReservationModel != null && !ReservationModel.ForSomeoneElse)
            {
                ReservationDTOModel data = Mapper.Map<ReservationDTOModel>(ReservationModel);

                if (data != null)
                {
                    // Gender is written only when it has a positive value; for example, null or 0
                    // skips the profile call.
                    if (data.Gender != null && data.Gender > 0)
                        await _profileContext.UpdatePersonalUserDataPerSingleEntry("GenderID", data.Gender.ToString());
                    await ReservationContext.UpdateUserDataAfterReservation(data);

                    // Flags the related users as needing an update after the server update.
                    SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
                }

            }
        }
        /// <summary>
        /// Single-button alert: the action button is hidden, and the cancel button, labelled
        /// buttonText, is the only way out. When it is pressed, a non-null pageRouteKey wins over
        /// navigate. The popup's back button ignores pageRouteKey and honours only navigate.
        /// </summary>
        async Task DisplayAlert(string title, string msgBody, string buttonText, bool navigate = false, string pageRouteKey = null)
        {
            await PopupNavigation.Instance.PushAsync(new PopupDialog()
            {
                PopupDialogTitle = title,
                MsgBody = msgBody,
                ActionButtonText = "",
                CancelButtonText = buttonText,
                HasActionButton = false,
                PopupHeight = 200,
                CancelButtonCommand = new DelegateCommand(async () =>
                {
                    await PopupNavigation.Instance.PopAsync();
                    // For example, the duplicate-reservation case passes "Appointments" with
                    // navigate false, so closing the alert opens that route.
                    if (pageRouteKey != null)
                    {
                        await NavigationService.NavigateAsync(pageRouteKey);
                    }
                    else if (navigate)
                    {
                        NavigationParameters parameters = new NavigationParameters();
                        // The previous page receives BackFromSuccessReservationKey = true. A page
                        // of this type that gets it on back navigation passes it on (see
                        // OnNavigatedTo), so the whole booking flow can unwind.
                        parameters.Add(CustomActions.Common.Cache.ApplicationProperties.BackFromSuccessReservationKey, true);
                        await GoBackAsync(false, true, parameters);
                    }
                }).ObservesCanExecute(() => IsNotNavigating),
                PopUpBackButtonCommand = new DelegateCommand<object>(async (x) =>
                {
                    await PopupNavigation.Instance.PopAsync();
                    if (navigate)
                    {
                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add(CustomActions.Common.Cache.ApplicationProperties.BackFromSuccessReservationKey, true);
                        await GoBackAsync(false, true, parameters);
                    }
                }).ObservesCanExecute(() => IsNotNavigating),
                ActionButtonCommand = new DelegateCommand(() =>
                {
                }),
            });
        }
        /// <summary>
        /// Two-button alert offering the waiting list. The first argument is a long, which selects
        /// this overload over the string one. Every caller shown passes navigate as true.
        /// </summary>
        async Task DisplayAlert(long ReservationID, string title, string msgBody, string cancelButtonText, string actionButtonText, bool navigate = false)
        {
            await PopupNavigation.Instance.PushAsync(new PopupDialog()
            {
                PopupDialogTitle = title,
                MsgBody = msgBody,
                ActionButtonText = actionButtonText,
                CancelButtonText = cancelButtonText,
                HasActionButton = true,
                CancelButtonCommand = new DelegateCommand(async () =>
                {
                    await PopupNavigation.Instance.PopAsync();
                    if (navigate)
                    {
                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add(CustomActions.Common.Cache.ApplicationProperties.BackFromSuccessReservationKey, true);
                        await GoBackAsync(false, true, parameters);
                    }
                }).ObservesCanExecute(() => IsNotNavigating),
                ActionButtonCommand = new DelegateCommand(async () =>
                {
                    // The waiting-list call completes before the popup is popped, so the dialog
                    // stays visible while the request runs. ReservationModel.CountryId is cast to
                    // int for the call.
                    await ReservationContext.UpdateWaitingListStateOnlineBooking(ReservationID, (int)ReservationModel.CountryId);
                    await PopupNavigation.Instance.PopAsync();
                    if (navigate)
                    {
                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add(CustomActions.Common.Cache.ApplicationProperties.BackFromSuccessReservationKey, true);
                        await GoBackAsync(false, true, parameters);
                    }
                }).ObservesCanExecute(() => IsNotNavigating),
                PopUpBackButtonCommand = new DelegateCommand<object>(async (x) =>
                {
                    await PopupNavigation.Instance.PopAsync();
                    if (navigate)
                    {
                        NavigationParameters parameters = new NavigationParameters();
                        parameters.Add(CustomActions.Common.Cache.ApplicationProperties.BackFromSuccessReservationKey, true);
                        await GoBackAsync(false, true, parameters);
                    }
                }).ObservesCanExecute(() => IsNotNavigating),
            });
        }
        /// <summary>
        /// Adds reservationParameterModel to the outgoing parameters, so whichever page is reached
        /// next gets back the object this page received.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            parameters.Add("reservationParameterModel", reservationParameterModel);
            base.OnNavigatedFrom(parameters);
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // When arriving back with BackFromSuccessReservationKey set to true, the page skips
            // its setup and goes straight back again with the same key. This is what makes the
            // unwind chain pass through this page.
            if (parameters != null && parameters.GetNavigationMode() == NavigationMode.Back && parameters.ContainsKey(CustomActions.Common.Cache.ApplicationProperties.BackFromSuccessReservationKey) && parameters.GetValue<bool>(CustomActions.Common.Cache.ApplicationProperties.BackFromSuccessReservationKey))
            {
                NavigationParameters nagEventsParams = new NavigationParameters();
                nagEventsParams.Add(CustomActions.Common.Cache.ApplicationProperties.BackFromSuccessReservationKey, true);
                await GoBackAsync(false, true, nagEventsParams);
                return;
            }

            // The busy flag covers the whole setup and is cleared at the end.
            IsBusy = true;
            base.OnNavigatedTo(parameters);
            // The model is replaced only when one is passed. Otherwise the previous value stays,
            // which is the placeholder on first arrival.
            var reservationModel = parameters.GetValue<ReservationUIModel>("reservationModel");
            if (reservationModel != null)
            {
                ReservationModel = reservationModel;
                // Clears the model's callBack.
                ReservationModel.callBack = null;
            }

            // Overwritten on every forward arrival, so it becomes null if the caller sends no such
            // parameter.
            reservationParameterModel = parameters.GetValue<ReservationParameterModel>("reservationParameterModel");
            // Runs against whichever model is current after the step above.
            HandelMarketingTips();


            if (reservationParameterModel != null)
            {
                // The speciality is copied only when positive; for example, a specialityID of 0
                // leaves the model's own value in place.
                if (reservationParameterModel.specialityID > 0)
                {
                    ReservationModel.specialityID = (int)reservationParameterModel.specialityID;
                }

            }

            if (ReservationModel != null)
            {
                // The price is shown only for non-callback visits (a visiting doctor's too) with a price above
                // zero. IsPriceShown starts true and is only ever set false here, so once it is
                // hidden it stays hidden for this view model.
                bool hasPrice = ReservationModel.VisitType != VisitTypeEnum.Callback
                    && ReservationModel.PatternPrice != null && ReservationModel.PatternPrice > 0;
                if (!hasPrice)
                    IsPriceShown = false;
            }

            IsBusy = false;
        }

        /// <summary>
        /// Shows the expand icon only when MarketingTips has more than 85 items: 86 shows it, while
        /// 85 or a null value hides it.
        /// </summary>
        void HandelMarketingTips()
        {
            if (ReservationModel.MarketingTips != null)
            {
                if (ReservationModel.MarketingTips.Count() > 85)
                {
                    ShowExpandIcon = true;
                }
                else
                {
                    ShowExpandIcon = false;
                }
            }
            else
            {
                ShowExpandIcon = false;
            }
        }
        #endregion
    }
}
