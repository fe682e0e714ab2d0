/*
 * Backs the page that lists the offers of one category and lets the user narrow them by keyword
 * and by hospital. OnNavigatedTo takes the category from the "OfferCategory" parameter, sets the
 * page title, loads the category's offers into OfferListItems and then loads the country's
 * hospitals into HospitalList. OfferListItems holds the full result while FilterOfferListItems
 * holds what is shown, and both the hospital filter and the keyword search rebuild the shown list
 * from the full one. The hospital selection is read from a single FilterByHospitals popup that is
 * created on first use and reused, and both filters read its HospitalsIds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Prism.Commands;
using Prism.Navigation;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Offer;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Offer;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.Offer
{
    public class OfferListPageViewModel : BaseViewModel
    {
        #region Variables
        /// <summary>
        /// Category whose offers are shown; set by LoadOffersCommandExceute and read by every
        /// method that formats the empty-view message, so those methods expect a load to have
        /// happened first.
        /// </summary>
        public OfferCategoriesUIModel OfferCategory;


        private OfferContext _offerContext;
        private BookingContext _bookingContext;
        private ObservableCollection<OfferUIModel> _OfferListItems = new ObservableCollection<OfferUIModel>();
        private ObservableCollection<OfferUIModel> _FilterOfferListItems = new ObservableCollection<OfferUIModel>();
        private ObservableCollection<GeneralHospitalModelUI> _HospitalList  = new ObservableCollection<GeneralHospitalModelUI>();
        
        private bool _showFliterIcon;
        private bool _showFliterIndicator;
        /// <summary>
        /// Null until the filter button is first tapped; GetSearchResult treats null as no hospital
        /// selection, and FilterOfferListWithospitals returns without changing the list.
        /// </summary>
        private FilterByHospitals _FilterByHospitalsPopup;
        private string noOffersFoundToView;
        /// <summary>
        /// Starts true so the empty view shows until offers arrive.
        /// </summary>
        private bool showEmptyViewOffers = true;
        
        #endregion

        #region Bindable_Properties
        public ObservableCollection<OfferUIModel> OfferListItems
        {
            get
            {
                return _OfferListItems;
            }
            set
            {
                this.SetProperty(ref _OfferListItems, value, nameof(OfferListItems));
            }
        }      
        
        public ObservableCollection<OfferUIModel> FilterOfferListItems
        {
            get
            {
                return _FilterOfferListItems;
            }
            set
            {
                this.SetProperty(ref _FilterOfferListItems, value, nameof(FilterOfferListItems));
            }
        }
        public ObservableCollection<GeneralHospitalModelUI> HospitalList
        {
            get
            {
                return _HospitalList;
            }
            set
            {
                this.SetProperty(ref _HospitalList, value, nameof(HospitalList));
            }
        }      
        
        
        public bool ShowFliterIcon
        {
            get
            {
                return _showFliterIcon;
            }
            set
            {
                this.SetProperty(ref _showFliterIcon, value, nameof(ShowFliterIcon));
            }
        }
        public bool ShowFliterIndicator
        {
            get
            {
                return _showFliterIndicator;
            }
            set
            {
                this.SetProperty(ref _showFliterIndicator, value, nameof(ShowFliterIndicator));
            }
        }
        public FilterByHospitals FilterByHospitalsPopup
        {
            get
            {
                return _FilterByHospitalsPopup;
            }
            set
            {
                this.SetProperty(ref _FilterByHospitalsPopup, value, nameof(FilterByHospitalsPopup));
            }
        }
        public string NoOffersFoundToView
        {
            get
            {
                return noOffersFoundToView;
            }
            set
            {
                this.SetProperty(ref noOffersFoundToView, value, nameof(NoOffersFoundToView));
            }
        }
        public bool ShowEmptyViewOffers
        {
            get
            {
                return showEmptyViewOffers;
            }
            set
            {
                this.SetProperty(ref showEmptyViewOffers, value, nameof(ShowEmptyViewOffers));
            }
        }
        #endregion

        #region Commands
        public DelegateCommand<object> GoToOffersDetailsCommand { get; set; }
        public DelegateCommand<object> LoadOffersCommand { get; set; }
        public DelegateCommand<object> ShowFilterCommand { get; set; }

        #endregion

        #region Constructors
        public OfferListPageViewModel(
                                       IMapper mapper,
                                       BookingContext bookingContext,
                                       INavigationService navigationService,
                                       OfferContext offerContext
                                      ) : base(mapper, navigationService)
        {
           

            GoToOffersDetailsCommand = new BaseCommandHandler<object>(GoToOffersDetailsCommandExceute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            LoadOffersCommand = new BaseCommandHandler<object>(LoadOffersCommandExceute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            // All three commands are disabled while IsNotNavigating is false, which
            // ShowFilterListCommandExt also sets around pushing the popup.
            ShowFilterCommand = new BaseCommandHandler<object>(ShowFilterListCommandExt, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            _offerContext = offerContext;
            _bookingContext = bookingContext;
        }
        #endregion
        #region Methods

       
        private async Task GoToOffersDetailsCommandExceute(object obj)
        {
            if (obj == null || !(obj is OfferUIModel))
            {
                return;
            }
            OfferUIModel offer = (OfferUIModel)obj;
            var Paramater = new NavigationParameters();
            Paramater.Add("Offer", offer);
            await NavigateToAsync("OfferDetailsPage", Paramater, isModal: true);
        }
        public void GetSearchResult(string keyword)
        {
            // Matching is case-insensitive by lowering both sides; numbers are compared through
            // their default string form, so "50" matches a DiscountPercentage of 50 and also a
            // NewPrice of 150.
            var keywordLower = keyword.ToLower();

            // The search runs over the full list with the current hospital filter applied, so a
            // shorter or empty keyword brings earlier results back.
            var hospitalsIds = FilterByHospitalsPopup?.HospitalsIds;
            // An offer passes the hospital stage when nothing is selected or when at least one of
            // its hospital Ids is selected; e.g. hospitals {1, 3} against a selection {3, 5} share
            // 3 and pass.
            var source = OfferListItems.Where(x => hospitalsIds == null || hospitalsIds.Count < 1
                                                    || x.Hospitals.Select(h => h.Id).Intersect(hospitalsIds).Any());
            // An offer is kept if its name, discount text, percentage, new or old price, or Arabic
            // or English category name contains the keyword.
            var list = source.Where(x => x.Name.ToLower().Contains(keywordLower)
                                                    || x.Discount.ToLower().Contains(keywordLower)
                                                    || x.DiscountPercentage.ToString().ToLower().Contains(keywordLower)
                                                    || x.NewPrice.ToString().ToLower().Contains(keywordLower)
                                                    || x.OldPrice.ToString().ToLower().Contains(keywordLower)
                                                    || x.CategoryNameAr.ToLower().Contains(keywordLower)
                                                    || x.CategoryNameEn.ToLower().Contains(keywordLower)
                                                    ).ToObservableCollection();
                        
            FilterOfferListItems.Clear();
            // Assigning a new collection raises change notification for the bound list; the Clear
            // just before empties the old instance first.
            FilterOfferListItems = list;
            ShowEmptyViewOffers = FilterOfferListItems?.Count == 0;
            NoOffersFoundToView = string.Format(Resource.NoOffersFoundToView, OfferCategory.Name);
        }
        public async Task LoadOffersCommandExceute(object obj)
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
                // A null argument leaves the previous category and both lists as they are.
                if (obj == null)
                {
                    return;
                }
                else
                {
                    // A non-null argument that is not an OfferCategoriesUIModel throws on this
                    // cast and ends in the catch below.
                    OfferCategory = (OfferCategoriesUIModel)obj;
                }
                
                IsBusy = true;
                // Both lists are emptied before the request, so offers from a previous category
                // are not shown while it runs.
                OfferListItems.Clear();
                FilterOfferListItems.Clear();
                List<OfferModel> offersList = await _offerContext.GetOfferByCategory(LocationHelpers.GetCountryId(), OfferCategory.Id); 

                if (offersList != null && offersList.Count > 0)
                {                    
                    // The full list gets a new collection, while the shown list keeps its instance
                    // and is refilled item by item.
                    OfferListItems = Mapper.Map<List<OfferUIModel>>(offersList).ToObservableCollection();
                    foreach (var item in OfferListItems)
                    {
                        FilterOfferListItems.Add(item);
                    }
                    ShowEmptyViewOffers = false;                   
                    // Re-applies any hospital selection already made in the popup; with no popup
                    // yet it returns early and the unfiltered copy stays.
                    FilterOfferListWithospitals();
                }
                else
                {                    
                    NoOffersFoundToView = string.Format(Resource.NoOffersFoundToView, OfferCategory.Name);
                    // With no offers the filter icon is hidden whatever the hospital list holds.
                    ShowFliterIcon = false;
                    ShowEmptyViewOffers = true;                   
                }
                IsBusy = false;

            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                IsBusy = false;
            }
        }
        private async Task GetHospitalByCountry()
        {
            IsBusy = true;
            try
            {
                var OfferHospitalByCountryList = await _bookingContext.GetHospitalByCountry(LocationHelpers.GetCountryId());
                if (OfferHospitalByCountryList != null && OfferHospitalByCountryList.Count > 0)
                {
                    // When the request returns nothing, the previous HospitalList is kept.
                    HospitalList = Mapper.Map<ObservableCollection<GeneralHospitalModelUI>>(OfferHospitalByCountryList);
                }
                // The icon needs both hospitals and offers, which is why OnNavigatedTo runs this
                // after loading offers; e.g. 4 hospitals with 0 offers hides it.
                ShowFliterIcon = (HospitalList?.Count > 0 && OfferListItems?.Count > 0) ? true : false;
                IsBusy = false;

            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        private async Task ShowFilterListCommandExt(object obj)
        {
            // Clearing IsNotNavigating disables the page's commands while the popup is pushed, so
            // a second tap during the push is ignored.
            IsNotNavigating = false;
            if (FilterByHospitalsPopup == null)
            {
                // Built only on the first tap and reused afterwards, with the HospitalList
                // instance current at that moment as its source.
                FilterByHospitalsPopup = new FilterByHospitals
                {
                    Hospitals_MenuSource = HospitalList,
                    BGColor = (Color)Application.Current.Resources["White"],
                    FilterCommand = new DelegateCommand(FilterOfferListWithospitals),
                    FilterBtnCommand = new DelegateCommand(FilterButton_Clicked),
                };
            }            
            await PopupNavigation.Instance.PushAsync(FilterByHospitalsPopup);
            IsNotNavigating = true;
        }
        public void FilterOfferListWithospitals()
        {
            // The indicator is cleared first and set again only when a non-empty selection is
            // applied.
            ShowFliterIndicator = false;
            if (OfferListItems == null)
            {
                return;
            }

            // Before the popup exists, or while its selection list is null, the shown list is left
            // as it is.
            if (FilterByHospitalsPopup?.HospitalsIds == null)
            {
                return;
            }

            FilterOfferListItems.Clear();
            // An empty selection restores every offer; a non-empty one keeps only offers sharing
            // at least one hospital Id with it.
            if (FilterByHospitalsPopup.HospitalsIds == null || FilterByHospitalsPopup.HospitalsIds.Count < 1)
            {
                foreach (var item in OfferListItems)
                {
                    FilterOfferListItems.Add(item);
                }                     
            }
            else
            {
                ShowFliterIndicator = true;
                foreach (var item in OfferListItems)
                {
                    var contain = item.Hospitals.Select(X => X.Id).Intersect(FilterByHospitalsPopup.HospitalsIds).Count();                   
                    if (contain > 0)
                    {
                        FilterOfferListItems.Add(item);
                    }
                    else
                    {
                        NoOffersFoundToView = string.Format(Resource.NoOffersFoundToView, OfferCategory.Name);
                    }

                }            
            }
            // The empty view follows the shown list, e.g. a selection matching none of 6 offers
            // leaves 0 shown and turns it on.
            ShowEmptyViewOffers = FilterOfferListItems.Count == 0;
            NoOffersFoundToView = string.Format(Resource.NoOffersFoundToView, OfferCategory.Name);
        }
        public async void FilterButton_Clicked()
        {
            // The filter is applied before the popup closes; IsBusy covers both steps and is
            // cleared whether or not PopAsync throws.
            IsBusy = true;
            FilterOfferListWithospitals();
            try
            {
                await PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }

            IsBusy = false;
        }
        #endregion
        #region Basemethods
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters != null && parameters.ContainsKey("OfferCategory"))
            {

                var offer = parameters.GetValue<OfferCategoriesUIModel>("OfferCategory");
                // Title word order depends on the language: for Arabic the offers label comes
                // before the category name, otherwise after it.
                if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar")
                {
                    PageTitle = Resource.Offers + " " + offer.Name;
                }
                else
                {
                    PageTitle = offer.Name + " " + Resource.Offers;
                }
                
                await LoadOffersCommandExceute(offer);
            }
            // Runs even when no category parameter arrived, so the hospital list is loaded on
            // every navigation to the page.
            await GetHospitalByCountry();
        }
        #endregion
    }
}
