/*
 * Loads one reservation to rate, takes the doctor rating, per-service ratings and notes from the
 * view, and submits them through RatingContext. Navigation must run first: OnNavigatedTo reads the
 * ReservationId parameter, and GetRatingTopics fills Ratingitem. The submit methods then read
 * Ratingitem.ServiceRateList and DoctorRate. After a submit, an integer average of those ratings
 * picks the thanks popup's message and buttons, and every popup button closes the popup and
 * navigates back. IsBusy is shared by loading, sending and opening the app store, and the send and
 * store actions skip their work when it is already set.
 */
using AutoMapper;
using CustomActions.Common.Cache;
using Rg.Plugins.Popup.Services;
using CustomActions.Common.Config;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Rating;
using Prism.Commands;
using Prism.Navigation;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.CustomComponents.Popups;
using CustomActions.Common;
using Prism.Events;

namespace PHR_MVVM.ViewModels
{
    public class RatingActionsViewModel : BaseViewModel
    {


        #region Fields
        RatingContext _ratingContext;
        int doctorRate;
        ObservableCollection<UIRatingTopicModel> ratingTopics;
        LatestAppointementUIModel ratingitem;
        #endregion

        #region Commands
        public DelegateCommand<object> SubmitFeedBackCommand { get; set; }

        #endregion

        #region properties



        public int DoctorRate
        {
            get
            {

                return doctorRate;
            }
            set
            {
                // Set from the view; read both by the submitted DTO and by the average that picks
                // the popup text.
                SetProperty<int>(ref doctorRate, value);
            }
        }
        /// <summary>
        /// Fixed once at construction as the screen width less 20, e.g. 360 gives 340.
        /// </summary>
        double _ProperRatingItemsCollectionViewSize = ApplicationProperties.ScreenWidth - 20;
        public double ProperRatingItemsCollectionViewSize
        {
            get
            {
                return _ProperRatingItemsCollectionViewSize;
            }
            set
            {
                SetProperty<double>(ref _ProperRatingItemsCollectionViewSize, value);

            }

        }
        public ObservableCollection<UIRatingTopicModel> RatingTopics
        {
            get
            {
                return ratingTopics;
            }
            set
            {
                SetProperty<ObservableCollection<UIRatingTopicModel>>(ref ratingTopics, value);
            }
        }
        public ObservableCollection<LatestAppointementUIModel> Ratingitems { get; set; } = new ObservableCollection<LatestAppointementUIModel>();
        public LatestAppointementUIModel Ratingitem
        {
            get
            {
                return ratingitem;
            }
            set
            {
                SetProperty<LatestAppointementUIModel>(ref ratingitem, value);
            }
        }

        bool isRatingServiceVisible;
        public bool IsRatingServiceVisisble
        {
            get
            {
                return isRatingServiceVisible;
            }
            set
            {
                SetProperty<bool>(ref isRatingServiceVisible, value);
            }
        }
        string notes = null;
        public string Notes
        {
            get
            {
                return notes;
            }
            set
            {
                SetProperty<string>(ref notes, value);
            }
        }
        #endregion

        #region ctor
        public RatingActionsViewModel(RatingContext ratingContext, IMapper mapper,
        INavigationService navigationService) : base(mapper, navigationService)
        {


            _ratingContext = ratingContext;

            // The command's exceptions go to LogUnhandledException, and ObservesCanExecute
            // disables it while IsNotNavigating is false.
            SubmitFeedBackCommand = new BaseCommandHandler<object>(
                async (obj) => await SubmitFeedBackCommandExecute(obj), null, ex => LogUnhandledException(ex)).
                ObservesCanExecute(() => IsNotNavigating);




        }
        #endregion

        #region Methods
        /// <summary>
        /// Get the rateing items for the topic
        /// </summary>
        private async Task GetRatingTopics(int reservationId)
        {
            // With no connection, nothing is loaded and Ratingitem stays null.
            if (!CheckNetworkConnection())
                return;
            try
            {
                IsBusy = true;
                var latestAppointment = await _ratingContext.GetRatingReservation(reservationId);
                // Maps the reservation from RatingContext into the UI model that the view and the
                // submit DTO both read.
                Ratingitem = Mapper.Map<LatestAppointementUIModel>(latestAppointment);
                if (Ratingitem != null)
                {

                    // Adds to the Ratingitems collection, so each successful load appends one
                    // entry.
                    Ratingitems.Add(Ratingitem);
                    if (Ratingitem.ServiceRateList != null && Ratingitem.ServiceRateList.Count > 0)
                    {
                        // The services section is shown only when the reservation has at least one
                        // service to rate; otherwise the flag keeps its previous value.
                        IsRatingServiceVisisble = true;
                    }
                }

                // Raised even after the setter, because Prism's SetProperty raises nothing when
                // the new reference equals the old one.
                RaisePropertyChanged(nameof(Ratingitem));
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
            finally
            {
                IsBusy = false;
            }

        }

        /// <summary>
        /// Show The user a success popup message after thanks
        /// </summary>
        /// <param name="isSuccess"></param>
        /// <returns></returns>
        private async Task ShowSuccessPopUp(bool isSuccess = true)
        {
            // The enum picks every text and the rate-app button below.
            var popUpMsg = ReturnRateAverage(Ratingitem.ServiceRateList, DoctorRate);

            SucessMessagePopup sucessMessagePopup = new SucessMessagePopup
            {
                BookingBtnVisibility = (popUpMsg == RateAverageEnum.HigthRateAverage),

                PopUpImageSrc = "ic_rating_thanks",
            };

            // Both branches give ThanksFeedback, so the title is the same for every average.
            sucessMessagePopup.PopUpTitle = popUpMsg == RateAverageEnum.HigthRateAverage ? Resource.ThanksFeedback : Resource.ThanksFeedback;


            // Average gives IntermediateRateMsgPopup, Low gives LowRateMsgPopup, High gives
            // HighRateMsgPopup, and any other value gives Resource.Empty.
            sucessMessagePopup.PopUpMsg = popUpMsg != RateAverageEnum.HigthRateAverage ?
                (popUpMsg == RateAverageEnum.AveRateAverage ? Resource.IntermediateRateMsgPopup : (popUpMsg == RateAverageEnum.LowRateAverage ? Resource.LowRateMsgPopup : Resource.Empty)) :

                    Resource.HighRateMsgPopup;

            // On a high average this button shows and opens the store; for other averages it is
            // hidden by BookingBtnVisibility.
            sucessMessagePopup.BookingBtnText = popUpMsg == RateAverageEnum.HigthRateAverage ? Resource.RateApp : Resource.CloseAction;
            sucessMessagePopup.CloseBtnText = Resource.CloseAction;

            sucessMessagePopup.PopUpBookingBtnCommand = new Command(async () =>
            {


                // Opens the store page before the popup closes, and the store page is skipped if
                // IsBusy is still set.
                await RateAppCommandExecute();


                await PopupNavigation.Instance.PopAsync();
                await GoBackAsync(false, true);
            });

            sucessMessagePopup.PopUpCloseBtnCommand = new Command(async () =>
            {


                await PopupNavigation.Instance.PopAsync();
                await GoBackAsync(false, true);

            });

            // Tapping outside the popup closes it the same way the close button does.
            sucessMessagePopup.BackgroundClickedCommand = new Command(async () =>
            {

                await PopupNavigation.Instance.PopAsync();
                await GoBackAsync(false, true);
            });

            await PopupNavigation.Instance.PushAsync(sucessMessagePopup);
        }

        /// <summary>
        /// Return the review average for the doctor and the user
        /// </summary>
        /// <param name="serviceRateList"></param>
        /// <param name="RateDoctor"></param>
        /// <returns></returns>
        public RateAverageEnum ReturnRateAverage(List<UIRatingTopicModel> serviceRateList, int RateDoctor)
        {
            // Services rated 0 are treated as not rated and left out of the average.
            var rateDoneItems = serviceRateList.Where(a => a.ServiceRate > 0);
            // The sum uses the DoctorRate property; the RateDoctor argument is not read.
            int sum = rateDoneItems.Sum(a => a.ServiceRate) + DoctorRate;
            var count = rateDoneItems.Count() + 1;
            // Integer division truncates. For services 5 and 4 with doctor 5, 14 / 3 = 4, which is
            // Average because High needs more than 4. For 5, 5 and 5 it is 15 / 3 = 5, which is
            // High. For 2 with doctor 3 it is 5 / 2 = 2, which is Low. With no rated services the
            // average is DoctorRate.
            var average = sum / count;
            if (average < 3)
                return RateAverageEnum.LowRateAverage;
            else if (average > 4)
                return RateAverageEnum.HigthRateAverage;
            else
                return RateAverageEnum.AveRateAverage;
        }

        /// <summary>
        /// Action to exectue when the user clicked on rate app action in app app reviews provider
        /// </summary>
        private async Task RateAppCommandExecute()
        {
            if (!CheckNetworkConnection())
                return;
            if (IsBusy)
                return;
            IsBusy = true;

            // Only Android and iOS open a store page; on any other platform nothing opens.
            if (Device.RuntimePlatform == "Android")
                await Browser.OpenAsync(URI.PlayStore, BrowserLaunchMode.SystemPreferred);
            if (Device.RuntimePlatform == "iOS")
                await Browser.OpenAsync(URI.AppStore, BrowserLaunchMode.SystemPreferred);
            IsBusy = false;



        }

        /// <summary>
        /// Submit user Feedback
        /// </summary>
        private async Task SendFeedBack(object obj)
        {
            try
            {
                if (!CheckNetworkConnection())
                    return;
                if (IsBusy)
                    return;
                IsBusy = true;

                // The call is awaited, so the finally clears IsBusy only after the send ends or
                // throws.
                await _ratingContext.SubmitFeedBack(obj);
            }
            finally
            {
                IsBusy = false;
            }


        }

        /// <summary>
        /// Prepare the dto to be sent to the api
        /// </summary>
        /// <returns></returns>
        private object BuildSubmitRateDTO()
        {
            var rateServiceTopicDTO = new List<object>();
            // Every service goes into the DTO, including those rated 0 that the average skips.
            foreach (var ratingTopic in Ratingitem.ServiceRateList)
            {
                rateServiceTopicDTO.Add(new { serviceId = ratingTopic.ServiceId, serviceRate = ratingTopic.ServiceRate });
            }
            // An anonymous object, so the property names as written here are the field names the
            // context receives.
            var submitRateDTO = new { notes = Notes, reservationRate = rateServiceTopicDTO, doctorRate = DoctorRate, reservationId = Ratingitem.ReservationId };

            return submitRateDTO;
        }
        /// <summary>
        /// Actions to execute when submit
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private async Task SubmitFeedBackCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
                return;
            // The thanks popup is shown even when sending returns early for a lost connection or a
            // busy flag; a failed send throws to the command, which logs it, so the popup is not
            // shown.
            await SendFeedBack(BuildSubmitRateDTO());
            await ShowSuccessPopUp();
        }
        #endregion

        #region event Handler
        /// <summary>
        /// Async void, so the catch here is the only handler for a failed load.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            try
            {
                if (parameters != null && parameters.ContainsKey("ReservationId"))
                {
                    // The value is read as int; the load runs only when the key is present.
                    int ReservationId = parameters.GetValue<int>("ReservationId");
                    await GetRatingTopics(ReservationId);
                }


            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }
        #endregion

    }


}
