/*
 * Drives a queue-monitoring page. On arrival it reads a hospital id, then either takes an
 * appointment list passed in or fetches one for the active user. It then loads the patient profile
 * and runs a one-second countdown from 30 that fetches the list again when it reaches zero. Each
 * fetch that reaches the queue service starts a new countdown, so the list keeps refreshing until
 * the page is left. The stop flag and the timerGeneration counter together decide whether a
 * running timer keeps ticking. Pulling a number asks the queue service for one, shows it in a
 * popup titled with the patient's name, and then fetches the list again.
 */
using Bogus;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using static CustomActions.Common.Cache.ApplicationProperties;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using Helpers = CustomActions.Common.Helpers;
using Prism.Commands;
using Prism.Navigation;
using AutoMapper;
using PHR_MVVM.Models.Queue;
using PHR_MVVM.Business.Models.DTOs.Queue;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Models.Profile;
using PHR_MVVM.Business.Models.DTOs.Profile;
using CustomActions.Common.Enums;

namespace PHR_MVVM.ViewModels.Queue
{
    public class MonitorQueueViewModel : BaseViewModel
    {
        #region fields
        private QueueContext _queueContext;
        private ProfileContext _profileContext;
        ObservableCollection<QueueAppointmentsUI> _QueueAppointments = new ObservableCollection<QueueAppointmentsUI>();
        /// <summary>
        /// Stays 0 until a navigation supplies "HospitalId", and keeps its last value when a later
        /// navigation omits it.
        /// </summary>
        int HospitalId;
        /// <summary>
        /// Seconds left before the next automatic refresh; bound through ElapsedTime.
        /// </summary>
        int elapsedTime = 30;
        bool haveAppointments;
        /// <summary>
        /// Counts calls to TimerToRefresh; each timer remembers the value it was started with, and
        /// only the timer holding the latest value acts.
        /// </summary>
        int timerGeneration;
        #endregion
        #region Properties
        public ObservableCollection<QueueAppointmentsUI> QueueAppointments
        {
            get => _QueueAppointments;
            set => SetProperty(ref _QueueAppointments, value);
        }
        public int ElapsedTime
        {
            get => elapsedTime;
            set => SetProperty(ref elapsedTime, value);
        }
        /// <summary>
        /// Set on leaving the page and cleared on returning; any running timer checks it on each
        /// tick.
        /// </summary>
        public bool stop { get; set; }
        public bool HaveAppointments
        {
            get => haveAppointments;
            set => SetProperty(ref haveAppointments, value);
        }
        public ProfileDataUIModels Patient { get; set; }
        #endregion
        #region Commands
        public DelegateCommand<object> BackCommand { get; set; }
        public DelegateCommand RefreshCommand { get; set; }
        public DelegateCommand GoToBookingCommand { get; set; }
        public DelegateCommand<object> PullNumberCommand { get; set; }
        #endregion

        public MonitorQueueViewModel(AutoMapper.IMapper mapper, ProfileContext profileContext,
            INavigationService navigationService
            , QueueContext queueContext) : base(mapper, navigationService)
        {
            PageTitle = Resource.MonitorQueue;
            _queueContext = queueContext;
            _profileContext = profileContext;

            // All four commands are disabled while a navigation is in progress, and exceptions
            // they throw go to LogUnhandledException.
            BackCommand = new BaseCommandHandler<object>(BackCommandExcute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            // The refresh runs the same fetch as page entry, which also restarts the countdown.
            RefreshCommand = new BaseCommandHandler(GetQueuingAppointements, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            GoToBookingCommand = new BaseCommandHandler(GoToBookingCommandExceute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            PullNumberCommand = new BaseCommandHandler<object>(PullNumberCommandExceute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
        }

        private async void BackCommandExcute(object obj)
        {
            await NavigateToHomePage();
        }
        /// <summary>
        /// Each call starts a new timer and resets the countdown to 30; any earlier timer ends on
        /// its next tick.
        /// </summary>
        private void TimerToRefresh()
        {
            ElapsedTime = 30;
            // Pre-increment, so this timer holds the new value: if an earlier timer captured 1 and
            // this call makes it 2, the earlier timer sees 1 != 2 on its next tick and stops.
            var generation = ++timerGeneration;
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (!stop && generation == timerGeneration)
                {
                    // Starting from 30, the first 30 ticks count down to 0, and the 31st tick
                    // starts the refresh.
                    if (ElapsedTime != 0)
                    {
                        ElapsedTime--;
                        return true;
                    }
                    // The refresh starts its own timer through the fetch, so this one ends. If the
                    // fetch returns early because there is no network or the user is a guest, no
                    // new timer starts and the countdown stays at 0.
                    RefreshCommand.Execute();
                }
                // Returning false ends Device.StartTimer's repetition.
                return false;
            });
        }
        private async Task PullNumberCommandExceute(object obj)
        {
            // The command parameter must be a QueueAppointmentsUI; any other type throws
            // InvalidCastException, and null fails on the next line.
            var item = (QueueAppointmentsUI)obj;
            await PullNumber(item.AppointmentId_ADS, item.HospitalId);
            // The list is fetched again whether or not the pull succeeded, which also restarts the
            // countdown.
            await GetQueuingAppointements();
            return;
        }
        private async Task PullNumber(int Id, int hospitalId)
        {
            // With no connection the pull is skipped, and the caller still goes on to fetch the
            // list.
            if (!CheckNetworkConnection())
            {
                return;
            }

            try
            {
                IsBusy = true;
                var result = await _queueContext.PullNumberByAppointmentId(Id, hospitalId);
                // A result that is not successful shows no popup and no message.
                if (result.IsSuccess)
                {
                    var model = Mapper.Map<PulledNumberClass>(result.Data);
                    await ShowNumberPopUp(model.IsServed, model.PulledNumber);
                }
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }
            finally
            {
                // Runs on success, failure and exception, so the busy indicator is always cleared.
                IsBusy = false;
            }
        }
        /// <summary>
        /// Patient is set by GetPatientInfoData. If that returned nothing or has not finished,
        /// the name shown here is left blank.
        /// </summary>
        private async Task ShowNumberPopUp(bool IsServed, string PulledNumber)
        {
            // The title joins the first and second names with a space, so with no Patient loaded
            // it is just " ". The close button and a background tap both pop the topmost popup
            // with animation, and the view-queue button is hidden.
            QueueNumberPopup page = new QueueNumberPopup()
            {
                PopUpImageSrc = "MontorQueue",
                IsServed = IsServed,
                PopUpTitle = Patient?.PersonalDataModel?.firstName + " " + Patient?.PersonalDataModel?.secondName,
                PopUpMsg = PulledNumber,
                ViewQueueBtnText = Resource.ViewQueue,
                CloseBtnText = Resource.Done,
                ViewQueueBtnVisibility = false,
                PopUpCloseBtnCommand = new Command(async () => await PopupNavigation.Instance.PopAsync(true)),
                BackgroundClickedCommand = new Command(async () => await PopupNavigation.Instance.PopAsync(true)),
            };
            await PopupNavigation.Instance.PushAsync(page, true);
        }
        /// <summary>
        /// Loads the profile for ActiveUserID so ShowNumberPopUp can title its popup with the
        /// patient's name.
        /// </summary>
        private async Task GetPatientInfoData()
        {
            if (!CheckNetworkConnection())
            {
                return;
            }
            try
            {
                IsBusy = true;

                ProfileDataDTOModels model = await _profileContext.GetProfileData(ActiveUserID);
                ProfileDataUIModels patientprofileDataModel = Mapper.Map<ProfileDataUIModels>(model);
                // A null mapping result leaves any earlier Patient in place.
                if (patientprofileDataModel != null)
                {
                    Patient = patientprofileDataModel;
                }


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
        private async Task GoToBookingCommandExceute()
        {
            // Ignores taps while the view model is busy, so repeated taps do not open the page
            // twice.
            if (IsBusy)
                return;
            IsBusy = true;


            OpenSingletonUpdate();
            // Opens the main page modally with "SelectedTabIndex" set to the booking tab.
            await NavigateToAsync("/GalteRiaMainPage", new NavigationParameters { { "SelectedTabIndex", BookingTabIndex } }, isModal: true);

            IsBusy = false;
            return;
        }

        /// <summary>
        /// Builds a Bogus generator of random MonitorQueuingAppointments: ids from 1 to 100,
        /// patient counts from 0 to 50, and a Message that is null about half the time.
        /// </summary>
        private Faker<MonitorQueuingAppointments> getAppointements()
        {
            return new Faker<MonitorQueuingAppointments>()
                .RuleFor(c => c.AppointmentId_ADS, f => f.Random.Number(1, 100))
                .RuleFor(c => c.DoctorNameAr, f => f.Person.FirstName)
                .RuleFor(c => c.DoctorNameEn, f => f.Person.FirstName)
                .RuleFor(c => c.DoctorSpecialityAr, f => f.Person.Company.Bs)
                .RuleFor(c => c.DoctorSpecialityEn, f => f.Person.Company.Bs)
                .RuleFor(c => c.HospitalLogo, f => f.Person.Avatar)
                .RuleFor(c => c.HospitalNameAr, f => f.Company.CompanyName(1))
                .RuleFor(c => c.HospitalNameEn, f => f.Company.CompanyName(1))
                .RuleFor(c => c.PatientName, f => f.Person.FirstName)
                .RuleFor(c => c.PatternEndTime, f => f.Date.Timespan())
                .RuleFor(c => c.PatternStartTime, f => f.Date.Timespan())
                .RuleFor(c => c.QueueingModel, f => f.Random.Int(1, 2))
                .RuleFor(c => c.SlotEndTime, f => f.Date.Timespan())
                .RuleFor(c => c.SlotStartTime, f => f.Date.Timespan())
                .RuleFor(c => c.VisitTypeNameAr, f => f.Random.Word())
                .RuleFor(c => c.VisitTypeNameEn, f => f.Random.Word())
                .RuleFor(c => c.PatternEndTime, f => f.Date.Timespan())
                .RuleFor(c => c.PatternStartTime, f => f.Date.Timespan())
                .RuleFor(c => c.SlotStartTime, f => f.Date.Timespan())
                .RuleFor(c => c.SlotEndTime, f => f.Date.Timespan())
                .RuleFor(c => c.WaitingPatient, f => f.Random.Int(0, 50))
                .RuleFor(c => c.ArrivedPatient, f => f.Random.Int(0, 50))
                .RuleFor(c => c.OnlineQueuedPatient, f => f.Random.Int(0, 50))
                .RuleFor(c => c.CurrentNumber, f => f.Random.Int(0, 50).OrNull(f, .5f).ToString())
                .RuleFor(c => c.CanGetNumber, f => f.Random.Bool())
                .RuleFor(c => c.CurrentNumber, f => f.Random.Int(0, 100).ToString())
                .RuleFor(c => c.HospitalLogo, f => f.Image.LoremFlickrUrl(200, 200, "business"))
                .RuleFor(c => c.PulledNumber, f => f.Random.Number(50).ToString())
                .RuleFor(c => c.Message, f => f.Lorem.Sentence(10, 20).OrNull(f, .5f))
                .RuleFor(c => c.NumberIsMissed, f => f.Random.Bool())
                ;

        }

        /// <summary>
        /// Guests and offline users get no fetch and no new countdown.
        /// </summary>
        private async Task GetQueuingAppointements()
        {
            if (!CheckNetworkConnection())
            {
                return;
            }
            if (IsGuest)
            {
                return;
            }

            try
            {
                var queueList = await _queueContext.GetMonitorQueuingAppointements(ActiveUserID, HospitalId);
                // A null list leaves the current collection and HaveAppointments unchanged, but
                // the countdown still restarts below.
                if (queueList != null)
                {
                    // Replaces the whole collection instead of editing it, so SetProperty raises a
                    // change for the new instance.
                    QueueAppointments = CustomActions.Common.Helpers.ToObservableCollection(Mapper.Map<List<QueueAppointmentsUI>>(queueList));
                    HaveAppointments = QueueAppointments.Count > 0;
                }
                // Restarting after every completed fetch makes the list refresh about every 31
                // seconds (30 counted ticks plus the tick that fires).
                TimerToRefresh();
            }
            catch (Exception e)
            {
                // An exception skips the timer restart, so automatic refreshing stops until the
                // next manual refresh or page entry.
                IsBusy = false;
                LogUnhandledException(e);
            }
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedFrom(parameters);
                // Stops the countdown when leaving the page; OnNavigatedTo clears it again on
                // return.
                stop = true;
            }
            catch (Exception e) { LogUnhandledException(e); }
        }
        /// <summary>
        /// async void, so every step is wrapped here and a failure is only logged.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);
                // Cleared before any timer starts. An older timer that has not ticked since the
                // page was left is then ended by the generation check once the timer below starts.
                stop = false;
                if (parameters != null && parameters.ContainsKey("HospitalId"))
                {
                    HospitalId = parameters.GetValue<int>("HospitalId");
                }
                if (parameters != null && parameters.ContainsKey("QueuingList"))
                {
                    // A passed list is shown as given, with no fetch, so the first refresh happens
                    // only when the countdown ends.
                    QueueAppointments = parameters.GetValue<ObservableCollection<QueueAppointmentsUI>>("QueuingList");
                    HaveAppointments = QueueAppointments.Count > 0;
                }
                else
                {
                    await GetQueuingAppointements();
                }

                // Loaded after the list, so the patient name is ready before the user can pull a
                // number, unless the load fails or returns nothing.
                await GetPatientInfoData();
                // A fetch that ran above has already started a timer; this call replaces it with a
                // new one.
                TimerToRefresh();
            }
            catch (Exception e) { LogUnhandledException(e); }
            finally
            {
                // Clears busy state left by any step above, including a fetch that threw.
                IsBusy = false;
            }
        }
    }
}
