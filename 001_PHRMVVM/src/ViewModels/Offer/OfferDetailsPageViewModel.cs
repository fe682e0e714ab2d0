/*
 * Backs the offer details page: it receives the chosen offer as the "Offer" navigation parameter,
 * exposes it for display, and loads the recommended offers for it in the current country. The
 * number of recommendations also sets the width used by their collection view, one value for a
 * single item and another for several. From here the user continues to customer info, going
 * through the login page first when browsing as a guest, or opens a recommended offer in another
 * details page.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Prism.Commands;
using PHR_MVVM.Models.Offer;
using System;
using System.Threading.Tasks;
using Syncfusion.SfRating.XForms;
using System.Collections.Generic;
using PHR_MVVM.Business.Models.DTOs.Offer;
using Prism.Navigation;
using PHR_MVVM.Abstractions;
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Services;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Helpers;

namespace PHR_MVVM.ViewModels.Offer
{
    public class OfferDetailsPageViewModel : BaseViewModel
    {
        #region Variables
        private OfferContext _offerContext;
        private ObservableCollection<OfferUIModel> _RecommandedOfferListItems = new ObservableCollection<OfferUIModel>();
        private OfferUIModel _Offer = new OfferUIModel();
        /// <summary>
        /// Starting width equals the single-item width computed after loading: screen width minus
        /// 12.
        /// </summary>
        private double _ProperRecommandedOfferCollectionViewSize = ApplicationProperties.ScreenWidth - (1.2 * 10);
        private string _EmptyViewImage;
        private string _EmptyViewMainMsg;
        #endregion

        #region BindableProperties
        public ObservableCollection<OfferUIModel> RecommandedOfferListItems
        {
            get
            {
                return _RecommandedOfferListItems;
            }
            set
            {
                this.SetProperty(ref _RecommandedOfferListItems, value, nameof(RecommandedOfferListItems));
            }
        }
        public OfferUIModel Offer
        {
            get
            {
                return _Offer;
            }
            set
            {
                this.SetProperty(ref _Offer, value, nameof(Offer));
            }
        }
        public double ProperRecommandedCollectionViewSize
        {
            get
            {
                return _ProperRecommandedOfferCollectionViewSize;
            }
            set
            {
                this.SetProperty(ref _ProperRecommandedOfferCollectionViewSize, value, nameof(ProperRecommandedCollectionViewSize));

            }
        }

        public string EmptyViewImage
        {
            get
            {
                return _EmptyViewImage;
            }
            set
            {
                this.SetProperty(ref _EmptyViewImage, value, nameof(EmptyViewImage));

            }
        }
      
        public string EmptyViewMainMsg
        {
            get
            {
                return _EmptyViewMainMsg;
            }
            set
            {
                this.SetProperty(ref _EmptyViewMainMsg, value, nameof(EmptyViewMainMsg));

            }
        }
        #endregion

        #region Commands
        public DelegateCommand GoToCustomerinfoCommand { get; set; }
        public DelegateCommand<object> GoToOffersDetailsCommand { get; set; }
        #endregion

        #region Constructors
        public OfferDetailsPageViewModel(
                                        IMapper mapper,
                                        INavigationService navigationService,
                                        OfferContext offerContext
                                        ) : base(mapper, navigationService)
        {
            GoToCustomerinfoCommand = new BaseCommandHandler(GoToCustomerinfoCommandExceute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            GoToOffersDetailsCommand = new BaseCommandHandler<object>(GoToOffersDetailsCommandExceute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            _offerContext = offerContext;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Called from OnNavigatedTo with the offer just received; the guards leave the list
        /// untouched when offline, busy, or given something other than an OfferUIModel.
        /// </summary>
        private async Task LoadRecommandedOffersCommandExceute(object obj)
        {
            try
            {
                if (!CheckNetworkConnection())
                {
                    return;
                }

                if (IsBusy)
                {
                    return;
                }

                if (obj == null || !(obj is OfferUIModel))
                {
                    return;
                }

                OfferUIModel offer = (OfferUIModel)obj;

                IsBusy = true;
                // Old recommendations are cleared before the request, so if nothing comes back the
                // list stays empty instead of keeping a previous offer's recommendations.
                RecommandedOfferListItems?.Clear();
                List<OfferModel> RecommandedList = await _offerContext.GetRecommandedOffer(offer.Id, LocationHelpers.GetCountryId());
                
                if (RecommandedList != null && RecommandedList.Count > 0)
                {
                    RecommandedOfferListItems = Mapper.Map<List<OfferUIModel>>(RecommandedList).ToObservableCollection();
                    // One recommendation gets the screen width minus 12, several get 87% of it;
                    // e.g. with a screen width of 400, one item gives 400 - 12 = 388 and two items
                    // give 348.
                    ProperRecommandedCollectionViewSize = RecommandedOfferListItems?.Count == 1 ? ApplicationProperties.ScreenWidth - (1.2 * 10) : ApplicationProperties.ScreenWidth * 0.87;
                }
                IsBusy = false;

            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                IsBusy = false;
            }
        }
        private async Task GoToCustomerinfoCommandExceute()
        {
            // Guests are sent to the login page instead, passing ReturnPage, selectedTab, title
            // and the current offer along as parameters.
            if (CustomActions.Common.Cache.ApplicationProperties.IsGuest)
            {
                var Page = "Login";
                var Paramater = new NavigationParameters();
                Paramater.Add("ReturnPage", "CustomerInfoPage");
                Paramater.Add("selectedTab", "Offer");
                Paramater.Add("title", Resource.Offers);
                Paramater.Add("Offer", this.Offer);
                await NavigateToAsync(Page, Paramater, isModal: true);
                IsBusy = false;
                return;
            }
            
                var Page2 = "CustomerInfoPage";
                var Paramater2 = new NavigationParameters();
                Paramater2.Add("Offer", this.Offer);
                // Signed-in users go straight to customer info with only the offer as a parameter.
                await NavigateToAsync(Page2, Paramater2, isModal: true);
            
        }
        private async Task GoToOffersDetailsCommandExceute(object obj)
        {
            if (obj == null || !(obj is OfferUIModel))
            {
                return;
            }
            OfferUIModel offer = (OfferUIModel)obj;

            var Paramater = new NavigationParameters();
            Paramater.Add("Offer", offer);
            // Opens another details page for the tapped recommendation, whose OnNavigatedTo then
            // loads that offer's own recommendations.
            await NavigateToAsync("OfferDetailsPage", Paramater, isModal: true);

        }
        #endregion

        #region Basemethods
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Without an "Offer" parameter the page keeps the empty OfferUIModel it was created
            // with and loads no recommendations.
            if (parameters != null && parameters.ContainsKey("Offer"))
            {
                
                this.Offer = parameters.GetValue<OfferUIModel>("Offer");
                await LoadRecommandedOffersCommandExceute(this.Offer);
            }
        }
        #endregion
    }
}
