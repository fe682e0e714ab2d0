/*
 * Loads the user's notifications through NotificationCenterContext each time the page is navigated
 * to, except on back navigation. It splits them into unseen and seen lists, sorts each, and
 * exposes them as groups for the page to bind to. Guests are sent to Login instead, and nothing
 * loads when the network check fails. An empty or failed response shows the empty view, and a
 * successful load clears the app badge. A second command records an event and opens Appointments.
 */
using System.Linq;
using System.Threading.Tasks;
using Plugin.Badge;
using AutoMapper;
using Prism.Commands;
using Prism.Navigation;
using PHR_MVVM.Models.Notification;
using PHR_MVVM.Helpers;
using PHR_MVVM.Business.Models.DTOs.Notification;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Abstractions;
using System.Collections.Generic;
using CustomActions.Common.Cache;
using System.Collections.ObjectModel;
using CustomActions.Common.Translation.Resx;

namespace PHR_MVVM.ViewModels.Notification
{
    public class NotificationCenterPageViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Injected data source; GetUserNotifications reads every notification through it.
        /// </summary>
        private NotificationCenterContext notificationCenterContext;
        #endregion

        #region Commands
        public DelegateCommand GetUserNotificationsCommand { get; set; }
        public DelegateCommand NavigateToAppointmentsCommand { get; set; }
        #endregion

        #region Properties
        /// <summary>
        /// Bound grouped list, cleared and refilled in place on each successful load.
        /// </summary>
        private ObservableCollection<NotificationGroupListUIModel> _NotificationListItem = new ObservableCollection<NotificationGroupListUIModel>();
        public ObservableCollection<NotificationGroupListUIModel> NotificationListItem
        {
            get => _NotificationListItem;
            set
            {
                SetProperty(ref _NotificationListItem, value);
            }
        }
        private List<NotificationModel> _NewNotifications;
        public List<NotificationModel> NewNotifications
        {
            get => _NewNotifications;
            set
            {
                SetProperty(ref _NewNotifications, value);
            }
        }
        private List<NotificationModel> _SeenNotifications;
        public List<NotificationModel> SeenNotifications
        {
            get => _SeenNotifications;
            set
            {
                SetProperty(ref _SeenNotifications, value);
            }
        }

        private bool _isEmptyViewVisible;
        public bool IsEmptyViewVisible
        {
            get => _isEmptyViewVisible;
            set
            {
                SetProperty(ref _isEmptyViewVisible, value);
            }
        }
        #endregion

        #region Constructor
        public NotificationCenterPageViewModel(IMapper mapper, INavigationService navigationService , NotificationCenterContext notificationCenterContext) : base(mapper, navigationService)
        {
            this.notificationCenterContext = notificationCenterContext;
            PageTitle = Resource.NotificationCenter;
            GetUserNotificationsCommand = new BaseCommandHandler(async () => await GetUserNotifications(),
              null, LogUnhandledException);
            // ObservesCanExecute makes the command enabled only while IsNotNavigating is true,
            // re-checked whenever that property raises a change notification.
            NavigateToAppointmentsCommand = new BaseCommandHandler(NavigateToAppointmentsCommandExecute,
            null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
        }
        #endregion

        #region Private Methods
        private async Task NavigateToAppointmentsCommandExecute()
        {
            // The event is recorded before navigation starts.
            EventsHelper.TrackEvent("Notifications_Cards_Clicked", null);
            await NavigateToAsync("Appointments", null, true, true);
        }

        private async Task GetUserNotifications()
        {
            // This check runs before the guest check, so a guest without network stays on the page
            // instead of being sent to Login.
            if (!CheckNetworkConnection())
                return;

            if (ApplicationProperties.IsGuest)
            {
                await NavigateToAsync("Login", null, true, true);
                return;
            }

            try
            {
                // IsBusy is also reset in the catch block, so a throwing call does not leave the
                // busy state set.
                IsBusy = true;
                var response = await notificationCenterContext.GetUserNotifications();
                IsBusy = false;

                // A null response, null data, zero items or IsSuccess false all lead here. The
                // current groups are not cleared on this path, so earlier results stay in the list
                // beneath the empty view.
                if (response == null || response?.Data == null || response?.Data?.Count <= 0 || !response.IsSuccess)
                {
                    IsEmptyViewVisible = true;
                    return;
                }
                else
                {
                    IsEmptyViewVisible = false;
                    if (NewNotifications != null)
                    {
                        NewNotifications.Clear();
                    }
                    if (SeenNotifications != null)
                    {
                        SeenNotifications.Clear();
                    }
                    if (NotificationListItem != null)
                    {
                        NotificationListItem.Clear();
                    }
                    // Sorting uses the calendar day only, newest first, then ascending type id.
                    // For example, today/type 3, yesterday/type 0 and today/type 1 become today/1,
                    // today/3, yesterday/0.
                    NewNotifications = response.Data.Where(n => n.IsSeen == false).ToList();
                    NewNotifications = NewNotifications.OrderByDescending(x => x.NotificationCreationDate.Date).ThenBy(x => (int)x.NotificationTypeId).ToList();
                    SeenNotifications = response.Data.Where(n => n.IsSeen == true).ToList();
                    SeenNotifications = SeenNotifications.OrderByDescending(x => x.NotificationCreationDate.Date).ThenBy(x => (int)x.NotificationTypeId).ToList();
                    // A group is added only when it has items, so the list holds zero, one or two
                    // groups, with New always before Earlier.
                    if (NewNotifications.Count > 0)
                    {
                        NotificationListItem.Add(new NotificationGroupListUIModel(Resource.New, NewNotifications));
                    }

                    if (SeenNotifications.Count > 0)
                    {
                        NotificationListItem.Add(new NotificationGroupListUIModel(Resource.Earlier, SeenNotifications));
                    }

                    // The app icon badge is cleared only after a successful, non-empty load.
                    CrossBadge.Current.ClearBadge();
                }
            }
            catch (System.Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        #endregion

        #region Life Cycle Methods
        /// <summary>
        /// Runs as async void, so exceptions from the load cannot reach the caller;
        /// GetUserNotifications catches them itself. Returning on back navigation keeps the current
        /// list without fetching it again.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters != null && parameters.GetNavigationMode() == NavigationMode.Back)
            {
                return;
            }
            await GetUserNotifications();
        }

        #endregion
    }
}
