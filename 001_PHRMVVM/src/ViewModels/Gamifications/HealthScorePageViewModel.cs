/*
 * A Prism view model for the health-score page. Each time the page is navigated to, it checks the
 * network, loads the score for the current user through GamificationsContext, and maps the voucher
 * and courage badges into bindable collections with AutoMapper. IsBusy is set for the duration of
 * the load. Failures are logged and not shown, so the page keeps its previous values.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using AutoMapper;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Models.Gamifications;
using Prism.Navigation;

namespace PHR_MVVM.ViewModels.Gamifications
{
    /// <summary>
    /// The user's health score: total points, voucher badges and courage badges.
    /// </summary>
    public class HealthScorePageViewModel : BaseViewModel
    {
        private readonly GamificationsContext _gamificationsContext;

        private int userTotalPoint;
        public int UserTotalPoint { get => userTotalPoint; set => SetProperty(ref userTotalPoint, value); }

        /// <summary>
        /// Both badge lists start as empty collections, so the page binds to a non-null list before
        /// the first load.
        /// </summary>
        private ObservableCollection<VoucherBadgeModel> voucherBadges = new ObservableCollection<VoucherBadgeModel>();
        public ObservableCollection<VoucherBadgeModel> VoucherBadges { get => voucherBadges; set => SetProperty(ref voucherBadges, value); }

        private ObservableCollection<EncourageBadgeModel> courageBadges = new ObservableCollection<EncourageBadgeModel>();
        public ObservableCollection<EncourageBadgeModel> CourageBadges { get => courageBadges; set => SetProperty(ref courageBadges, value); }

        public HealthScorePageViewModel(GamificationsContext gamificationsContext, IMapper mapper, INavigationService navigationService)
            : base(mapper, navigationService)
        {
            _gamificationsContext = gamificationsContext;
            // Set once, in the culture current when the view model is built.
            PageTitle = Resource.PointsEarned;
        }

        private async Task GetHealthScore()
        {
            // Without a connection it returns before IsBusy is set, so no busy indicator is shown.
            if (!CheckNetworkConnection())
                return;
            try
            {
                IsBusy = true;
                var healthScore = await _gamificationsContext.GetHealthScoreByUserId(GetUserId());
                // A null result leaves the earlier values in place: 0 and empty lists on the first
                // visit.
                if (healthScore != null)
                {
                    UserTotalPoint = healthScore.userTotalPoint;
                    // Mapping makes a new collection and replaces the old one, so SetProperty
                    // raises a single change for the whole list.
                    VoucherBadges = Mapper.Map<ObservableCollection<VoucherBadgeModel>>(healthScore.voucherBadges);
                    CourageBadges = Mapper.Map<ObservableCollection<EncourageBadgeModel>>(healthScore.courageBadges);
                }
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so they never reach the async void caller.
                LogUnhandledException(e);
            }
            finally
            {
                // The finally block clears IsBusy even when the call throws.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Runs on every navigation to the page, so coming back to it reloads the score.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            await GetHealthScore();
        }
    }
}
