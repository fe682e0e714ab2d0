/*
 * Shows a patient's number-queue appointments, split into running and upcoming lists, and lets the
 * user pull a queue number for a running appointment. On navigation the appointments come from a
 * "QueuingList" parameter when one is supplied; otherwise they are fetched from QueueContext using
 * HospitalId and MobileNumber. Pulling maps the UI item to a service model, calls QueueContext,
 * shows a popup with the pulled number and then removes the item from the running list.
 * IsEmptyViewVisible is recomputed each time the lists change. Two other commands navigate to
 * booking and to the QMS first page, and all three commands are enabled only while IsNotNavigating
 * is true.
 */
using Infrastructure.Responses;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Enums;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Queue;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Queue;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.Queue
{
    public class GetNumberPageViewModel : BaseViewModel
    {
        /// <summary>
        /// The running and upcoming collections are replaced as whole collections on each load, but
        /// DeleteItem removes items from the running collection in place.
        /// </summary>
        ObservableCollection<NumbersQueueAppointmentUI> runingQueueAppointments = new ObservableCollection<NumbersQueueAppointmentUI>();
        ObservableCollection<NumbersQueueAppointmentUI> upcomingQueueAppointments = new ObservableCollection<NumbersQueueAppointmentUI>();
        QueueContext _queueContext;
        /// <summary>
        /// This flag is true only when both lists are empty, and it is recomputed after each load
        /// and each removal.
        /// </summary>
        bool isEmptyViewVisible;
        ObservableCollection<QueueAppointmentsUI> _QueueAppointments = new ObservableCollection<QueueAppointmentsUI>();
        public ObservableCollection<NumbersQueueAppointmentUI> RuningQueueAppointments
        {
            get => runingQueueAppointments;
            set => SetProperty(ref runingQueueAppointments, value);
        }
        public ObservableCollection<NumbersQueueAppointmentUI> UpcomingQueueAppointments
        {
            get => upcomingQueueAppointments;
            set => SetProperty(ref upcomingQueueAppointments, value);
        }
        public ObservableCollection<QueueAppointmentsUI> QueueAppointments
        {
            get => _QueueAppointments;
            set => SetProperty(ref _QueueAppointments, value);
        }
        public bool IsEmptyViewVisible
        {
            get => isEmptyViewVisible;
            set => SetProperty(ref isEmptyViewVisible, value);
        }
        /// <summary>
        /// HospitalId is set only when the navigation parameters contain "HospitalId", so otherwise
        /// it keeps its earlier value, which is 0 on a new instance. It is passed to the fetch, to
        /// the pull and to the MonitorQueue navigation.
        /// </summary>
        public int HospitalId { get; set; }
        /// <summary>
        /// MobileNumber is read together with HospitalId and is used only by the fetch.
        /// </summary>
        public string MobileNumber { get; set; }
        public DelegateCommand GoToBookingCommand { get; set; }
        public DelegateCommand GoToFirstQMSPageCommand { get; set; }
        public DelegateCommand<object> PullNumberCommand { get; set; }

        public GetNumberPageViewModel(IMapper mapper, INavigationService navigationService,
             QueueContext queueContext)
            : base(mapper, navigationService)
        {
            PageTitle = Resource.GetNumber;
            _queueContext = queueContext;
            // Each command passes LogUnhandledException as its error handler, and
            // ObservesCanExecute re-evaluates whether it can run whenever IsNotNavigating changes.
            GoToBookingCommand = new BaseCommandHandler(GoToBookingCommandExceute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            PullNumberCommand = new BaseCommandHandler<object>(PullNumberCommandExceute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            GoToFirstQMSPageCommand = new BaseCommandHandler(GoToFirstQMSPageCommandExceute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
        }
        private async Task GoToFirstQMSPageCommandExceute()
        {
            // The IsBusy check drops repeated taps while this navigation is still running.
            if (!IsBusy)
            {
                IsBusy = true;
                await NavigateToAsync("QMSFirstPage", null, true, true);
                IsBusy = false;
            }
        }
        private async Task PullNumberCommandExceute(object obj)
        {
            // A null parameter casts to null without error; PullNumber then returns false, so
            // DeleteItem is never reached.
            var parm = (NumbersQueueAppointmentUI)obj;
            // The item is removed from the running list only when a number was pulled.
            if (await PullNumber(obj))
                DeleteItem(parm);
        }
        private void DeleteItem(NumbersQueueAppointmentUI Item)
        {
            // Remove leaves the list unchanged if the item is not in it.
            RuningQueueAppointments.Remove(Item);
            // For example, removing the last running item while two upcoming items remain leaves
            // this flag false.
            IsEmptyViewVisible = RuningQueueAppointments.Count() == 0 && upcomingQueueAppointments.Count() == 0;

        }
        private async Task GoToBookingCommandExceute()
        {
            if (!IsBusy)
            {
                IsBusy = true;
                // The SelectedTabIndex value tells the main page which tab to open. The leading
                // "/" in the path makes this an absolute Prism navigation, which resets the
                // navigation stack.
                NavigationParameters navParam = new NavigationParameters();
                navParam.Add("SelectedTabIndex", ApplicationProperties.BookingTabIndex);
                await NavigateToAsync("/GalteRiaMainPage", navParam, true, true);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Connectivity is checked before the null check, so a null item with no network still goes
        /// through CheckNetworkConnection. Returns whether a number was pulled.
        /// </summary>
        private async Task<bool> PullNumber(object obj)
        {
            if (!CheckNetworkConnection())
                return false;

            if (obj == null)
                return false;

            // pulled is set before the popup is shown, so if the popup throws, the method still
            // returns true and the caller still removes the item.
            bool pulled = false;
            try
            {
                IsBusy = true;
                var NumbersQueueAppointment = (NumbersQueueAppointmentUI)obj;
                // The patient name is passed separately as the first argument and is reused as the
                // popup title.
                NumbersQueueAppointment Model = Mapper.Map<NumbersQueueAppointment>(NumbersQueueAppointment);
                var response = await _queueContext.PullNumberByAppointmentObject(Model.PatientName, Model, HospitalId);
                if (response.IsSuccess)
                {
                    pulled = true;
                    // Only IsServed and PulledNumber are read from the mapped response data.
                    var pulledItemInfo = Mapper.Map<PulledNumberClass>(response.Data);
                    await ShowNumberPopUp(pulledItemInfo.IsServed, pulledItemInfo.PulledNumber, Model.PatientName);
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
            finally
            {
                // IsBusy is cleared on every path: success, an unsuccessful response, or an
                // exception.
                IsBusy = false;
            }
            return pulled;
        }

        private async Task GetNumbersQueuingAppointements()
        {
            if (!CheckNetworkConnection())
                return;

            // For guests nothing is fetched, and the lists keep their current contents.
            if (ApplicationProperties.IsGuest)
                return;

            try
            {
                IsBusy = true;
                var numberQueues = await _queueContext.GetNumbersQueuingAppointements(ApplicationProperties.ActiveUserID, HospitalId, MobileNumber);
                // If the fetch returns null, the lists and the empty-view flag stay as they were.
                if (numberQueues != null)
                {
                    var numbersQueueAppotintment = Mapper.Map<List<NumbersQueueAppointmentUI>>(numberQueues).ToObservableCollection<NumbersQueueAppointmentUI>(); ;
                    // Clearing the old instances first empties any view still bound to them before
                    // the new collections are assigned.
                    RuningQueueAppointments.Clear();
                    UpcomingQueueAppointments.Clear();

                    // Items whose IsRunning is true go to the running list and items whose
                    // IsRunning is false go to the upcoming list. Assigning through the properties
                    // raises property-changed notifications, so the view rebinds to the new
                    // collections.
                    RuningQueueAppointments = numbersQueueAppotintment.Where(x => x.IsRunning == true).ToObservableCollection();

                    UpcomingQueueAppointments = numbersQueueAppotintment.Where(x => x.IsRunning == false).ToObservableCollection();

                    IsEmptyViewVisible = RuningQueueAppointments.Count() == 0 && upcomingQueueAppointments.Count() == 0;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);

            }
        }
        private async Task ShowNumberPopUp(bool IsServed, string PulledNumber, string patientName)
        {
            // The popup shows the patient name as its title and the pulled number as its message.
            // The close button and a tap on the background only dismiss the popup, while View
            // Queue also opens MonitorQueue for the current HospitalId.
            var popup = new QueueNumberPopup()
            {
                PopUpImageSrc = "MontorQueue",
                IsServed = IsServed,
                PopUpTitle = patientName,
                PopUpMsg = PulledNumber,
                ViewQueueBtnText = Resource.ViewQueue,
                CloseBtnText = Resource.CloseAction,
                ViewQueueBtnVisibility = true,


                ViewQueueBtnCommand = new Command(async () =>
                {
                    NavigationParameters NavParameters = new NavigationParameters();
                    NavParameters.Add("HospitalId", HospitalId);

                    // The popup is popped before navigating, so it does not remain on top of the
                    // MonitorQueue page.
                    await PopupNavigation.Instance.PopAsync();
                    await NavigateToAsync("MonitorQueue", NavParameters, true, true);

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
            await PopupNavigation.Instance.PushAsync(popup, true);
        }


        /// <summary>
        /// The method is async void because it overrides Prism's void OnNavigatedTo. No caller can
        /// await it or observe its exceptions, so every failure is caught and logged here.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);

                IsBusy = true;

                // Both values are read only when "HospitalId" is present, so parameters without
                // that key leave HospitalId and MobileNumber unchanged.
                if (parameters != null && parameters.ContainsKey("HospitalId"))
                {
                    HospitalId = parameters.GetValue<int>("HospitalId");
                    MobileNumber = parameters.GetValue<string>("MobileNumberWithoutCode");
                }

                if (parameters != null && parameters.ContainsKey("QueuingList"))
                {
                    // The supplied list is split by IsRunning in the same way as fetched data, and
                    // no network call is made on this path.
                    var QueuingList = parameters.GetValue<ObservableCollection<NumbersQueueAppointmentUI>>("QueuingList");
                    RuningQueueAppointments.Clear();
                    UpcomingQueueAppointments.Clear();
                    RuningQueueAppointments = QueuingList.Where(x => x.IsRunning == true).ToObservableCollection();

                    UpcomingQueueAppointments = QueuingList.Where(x => x.IsRunning == false).ToObservableCollection();

                    IsEmptyViewVisible = RuningQueueAppointments.Count() == 0 && upcomingQueueAppointments.Count() == 0;

                    IsBusy = false;
                }
                else
                {
                    // This fetch runs after HospitalId and MobileNumber are read from the
                    // parameters above.
                    await GetNumbersQueuingAppointements();
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

    }
}
