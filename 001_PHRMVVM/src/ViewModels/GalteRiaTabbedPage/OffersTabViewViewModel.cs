/*
 * Backs the "Offers" tab. On each navigation to it, the tab loads hot offers and then offer
 * categories. SingletonOffer holds the cached copies, and the service is called only when the
 * singleton reports that an update is needed. A fetched list is cached and its update flag cleared
 * only when it is non-empty. AutoMapper turns the data into UI models, and the hot offer strip's
 * item width is derived from the number of offers. The commands open an offer list, an offer's
 * details, or the user's own offers; guests go to login first with return details.
 */
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Offer;
using PHR_MVVM.Singletons;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using CustomActions.Common;
using PHR_MVVM.Models.Offer;
using PHR_MVVM.Helpers;

namespace PHR_MVVM.ViewModels.GalteRiaTabbedPage
{
    public class OffersTabViewViewModel : BaseViewModel
    {
        /// <summary>
        /// Source of hot offers, which are requested with a country id, and of offer categories,
        /// used only when the cache needs updating.
        /// </summary>
        private readonly OfferContext _offerContext;

        #region Properties
        private ObservableCollection<OfferCategoriesUIModel> _OfferCategoryItems = new ObservableCollection<OfferCategoriesUIModel>();
        public ObservableCollection<OfferCategoriesUIModel> OfferCategoryItems
        {
            get => _OfferCategoryItems;
            set => SetProperty(ref _OfferCategoryItems, value);
        }


        private ObservableCollection<OfferUIModel> _HotOfferItems = new ObservableCollection<OfferUIModel>();
        public ObservableCollection<OfferUIModel> HotOfferItems
        {
            get => _HotOfferItems;
            set => SetProperty(ref _HotOfferItems, value);
        }

        /// <summary>
        /// Starts at the width used for a single hot offer, which is the screen width minus 12,
        /// until a load recomputes it.
        /// </summary>
        private double _ProperHotOfferCollectionViewSize = ApplicationProperties.ScreenWidth - 12;
        public double ProperHotOfferCollectionViewSize
        {
            get => _ProperHotOfferCollectionViewSize;
            set => SetProperty(ref _ProperHotOfferCollectionViewSize, value);
        }

        /// <summary>
        /// True until a load maps hot offers, so the view can show a loading state first.
        /// </summary>
        private bool isHotOfferItemsNotLoaded = true;
        public bool IsHotOfferItemsNotLoaded
        {
            get => isHotOfferItemsNotLoaded;
            set => SetProperty(ref isHotOfferItemsNotLoaded, value);
        }

        /// <summary>
        /// Both empty flags start true and are recomputed after each load that passes the network
        /// check.
        /// </summary>
        private bool hotOfferItemsEmpty = true;
        public bool HotOfferItemsEmpty
        {
            get => hotOfferItemsEmpty;
            set => SetProperty(ref hotOfferItemsEmpty, value);
        }

        private bool offerCategoryItemsEmpty = true;
        public bool OfferCategoryItemsEmpty
        {
            get => offerCategoryItemsEmpty;
            set => SetProperty(ref offerCategoryItemsEmpty, value);
        }

        #endregion


        #region Commands
        public DelegateCommand<object> GoToOffersListCommand { get; set; }
        public DelegateCommand<object> GoToOffersDetailsCommand { get; set; }
        public DelegateCommand<object> GoToMyOffersCommand { get; set; }

        #endregion



        public OffersTabViewViewModel(IMapper mapper, INavigationService navigationService, OfferContext offerContext) : base(mapper, navigationService)
        {
            _offerContext = offerContext;
            InitCommands();
        }

        #region Private Methods
        private void InitCommands()
        {
            GoToOffersListCommand = new BaseCommandHandler<object>(GoToOffersListCommandExceute, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
            GoToOffersDetailsCommand = new BaseCommandHandler<object>(GoToOffersDetailsCommandExceute, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
            GoToMyOffersCommand = new BaseCommandHandler<object>(GoToMyOffersCommandExceute, null, e => LogUnhandledException(e)).ObservesCanExecute(() => IsNotNavigating);
        }

        /// <summary>
        /// Guests are sent to Login with ReturnPage, selectedTab and title parameters, which let
        /// the login flow know where the user came from. Signed-in users go straight to
        /// MyOfferPage.
        /// </summary>
        private async Task GoToMyOffersCommandExceute(object obj)
        {
            if (ApplicationProperties.IsGuest)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("ReturnPage", "MyOfferPage");
                parameters.Add("selectedTab", "Offer");
                parameters.Add("title", Resource.Offers);

                await NavigateToAsync("Login", parameters, true);
                IsBusy = false;
            }
            else
            {
                await NavigateToAsync("MyOfferPage", null, true);
            }
        }

        private async Task GoToOffersListCommandExceute(object obj)
        {
            // The tapped item must be an OfferCategoriesUIModel, and anything else is ignored. It
            // is passed as "OfferCategory" to the list page.
            if (obj == null || !(obj is OfferCategoriesUIModel)) return;

            OfferCategoriesUIModel OfferCategoryItem = (OfferCategoriesUIModel)obj;
            NavigationParameters keyValues = new NavigationParameters();
            keyValues.Add("OfferCategory", OfferCategoryItem);

            await NavigateToAsync("OfferListPage", keyValues, true);
        }

        private async Task GoToOffersDetailsCommandExceute(object obj)
        {
            // Only an OfferUIModel is accepted. It is passed as "Offer" to the details page.
            if (obj == null || !(obj is OfferUIModel)) return;

            OfferUIModel Offer = (OfferUIModel)obj;
            NavigationParameters keyValues = new NavigationParameters();
            keyValues.Add("Offer", Offer);

            await NavigateToAsync("OfferDetailsPage", keyValues, true);
        }


        /// <summary>
        /// Cache-first loading of categories. A fetch that returns null or an empty list stores
        /// nothing and keeps the update flag set. In that case the next visit fetches again, and
        /// the currently shown items stay as they were.
        /// </summary>
        private async Task LoadOfferCategories()
        {
            try
            {
                // Without a network connection the method returns before the cached copy is read,
                // so the collection and the empty flag are left unchanged.
                if (!CheckNetworkConnection()) return;

                var needUpdate = SingletonOffer.CurrentInstance.IsOfferCategoriesNeedUpdate();

                if (needUpdate)
                {
                    var offerCategoryData = await _offerContext.GetOfferCategories();
                    if (offerCategoryData != null && offerCategoryData?.Count > 0)
                    {
                        SingletonOffer.CurrentInstance.SetOfferCategories(offerCategoryData);
                        SingletonOffer.CurrentInstance.SetOfferCategoriesNeedUpdateValue(false); // If needUpdate = false, then don't load singleton next time
                        OfferCategoryItems = Mapper.Map<List<OfferCategoriesUIModel>>(offerCategoryData).ToObservableCollection();
                    }
                }
                else
                {
                    // When no fetch is needed, the cached categories are shown, as hot offers are.
                    OfferCategoryItems = Mapper.Map<List<OfferCategoriesUIModel>>(SingletonOffer.CurrentInstance.GetOfferCategories()).ToObservableCollection();
                }

                // Recomputed from whichever collection is now bound, whether fetched, cached or
                // unchanged.
                OfferCategoryItemsEmpty = OfferCategoryItems.Count > 0 ? false : true;
            }
            catch (Exception ex)
            {
                // Errors are logged here rather than thrown, so Loading can go on to the next
                // step.
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        private async Task LoadHotOffer()
        {
            try
            {
                if (!CheckNetworkConnection()) return;

                // The country id is read before the cache check, but it is used only when a fetch
                // is needed.
                var countryID = LocationHelpers.GetCountryId();
                var needUpdate = SingletonOffer.CurrentInstance.IsHotOfferNeedUpdate();

                if (needUpdate)
                {
                    var hotOfferData = await _offerContext.GetHotOffer(countryID);
                    if (hotOfferData != null && hotOfferData?.Count > 0)
                    {
                        SingletonOffer.CurrentInstance.SetHotOffer(hotOfferData);
                        SingletonOffer.CurrentInstance.SetHotOfferNeedUpdateValue(false); // If needUpdate = false, then don't load singleton next time

                        HotOfferItems = Mapper.Map<ObservableCollection<OfferUIModel>>(hotOfferData);
                        // Sets the item width by count. With a screen width of 400, one offer
                        // gives 388. Two offers give 280 on a phone or 200 otherwise. Three or
                        // more give 280 on a phone or 160 otherwise.
                        ProperHotOfferCollectionViewSize = HotOfferItems?.Count == 1 ? ApplicationProperties.ScreenWidth - 12 : (HotOfferItems?.Count == 2 ? ApplicationProperties.ScreenWidth * (Device.Idiom == TargetIdiom.Phone ? 0.7 : 0.5) : ApplicationProperties.ScreenWidth * (Device.Idiom == TargetIdiom.Phone ? 0.7 : 0.4));
                        IsHotOfferItemsNotLoaded = false;
                    }
                }
                else
                {
                    // The cached branch recomputes the same width and clears the not-loaded flag
                    // even if the cache holds no items.
                    var hotOfferData = SingletonOffer.CurrentInstance.GetHotOffer();
                    HotOfferItems = Mapper.Map<ObservableCollection<OfferUIModel>>(hotOfferData);
                    ProperHotOfferCollectionViewSize = HotOfferItems?.Count == 1 ? ApplicationProperties.ScreenWidth - 12 : (HotOfferItems?.Count == 2 ? ApplicationProperties.ScreenWidth * (Device.Idiom == TargetIdiom.Phone ? 0.7 : 0.5) : ApplicationProperties.ScreenWidth * (Device.Idiom == TargetIdiom.Phone ? 0.7 : 0.4));
                    IsHotOfferItemsNotLoaded = false;
                }

                // Throws if HotOfferItems is null. The catch below then logs the exception, and
                // the empty flag keeps its previous value.
                HotOfferItemsEmpty = HotOfferItems.Count > 0 ? false : true;

            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }


        /// <summary>
        /// Loads hot offers fully before categories, one after the other. Each step handles its own
        /// errors, so a failure in the first does not stop the second.
        /// </summary>
        private async Task Loading()
        {
            await LoadHotOffer();
            await LoadOfferCategories();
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

            // Reloads on every visit. The service is only called again once SingletonOffer flags a
            // list as needing update.
            await Loading();
        }
        #endregion
    }
}
