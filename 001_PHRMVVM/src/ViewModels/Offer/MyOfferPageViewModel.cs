/*
 * Backs the page that lists the current user's own offers and lets them pay for or delete one.
 * Each navigation to the page loads offers through OfferContext.GetMyOffer, which replaces
 * MyOfferListItems and sets IsEmpty. Deleting goes through a confirmation popup whose confirm
 * button calls DeleteOffer and then reloads the list the same way. Paying builds a payment URL
 * from the selected offer and opens it in a modal web view. All three commands are enabled only
 * while IsNotNavigating is true, and IsBusy keeps loads and payments from overlapping.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Enums;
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
using PHR_MVVM.CustomComponents.Popups;

namespace PHR_MVVM.ViewModels.Offer
{
    public class MyOfferPageViewModel : BaseViewModel
    {
        #region Variables
        private OfferContext _offerContext;
        /// <summary>
        /// Set to true when a load returns nothing, and back to false when a load returns offers.
        /// </summary>
        private bool _isEmpty = false;
        private ObservableCollection<MyOfferUIModel> _MyOfferListItems;
        /// <summary>
        /// True while the delete confirmation popup is on screen; DeleteOfferCommandExceuteAsync
        /// checks it first, so repeated taps push only one popup.
        /// </summary>
        private bool isDeletePopUPOpen;

        #endregion

        #region Bindable_Properties
        public bool IsEmpty
        {
            get
            {
                return _isEmpty;
            }
            set
            {
                this.SetProperty(ref _isEmpty, value, nameof(IsEmpty));
            }
        }
        public ObservableCollection<MyOfferUIModel> MyOfferListItems
        {
            get
            {
                return _MyOfferListItems;
            }
            set
            {
                this.SetProperty(ref _MyOfferListItems, value, nameof(MyOfferListItems));
            }
        }
        public bool IsDeletePopUPOpen
        {
            get { return isDeletePopUPOpen; }
            set { SetProperty(ref isDeletePopUPOpen, value, nameof(IsDeletePopUPOpen)); }
        }
        #endregion

        #region Commands
        public DelegateCommand<object> PayCommand { get; set; }
        public DelegateCommand<object> DeleteOfferCommand { get; set; }
        public DelegateCommand<object> GoToMyOffersCommand { get; set; }
        #endregion

        #region Constructors
        public MyOfferPageViewModel(
                                    IMapper mapper,
                                    INavigationService navigationService,
                                    OfferContext offerContext
                                   ) : base(mapper, navigationService)
        {
            // Each command re-evaluates CanExecute whenever IsNotNavigating changes, so it is
            // disabled while a navigation is under way; exceptions from the handlers go to
            // LogUnhandledException.
            PayCommand = new BaseCommandHandler<object>(PayCommandExceuteAsync, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            DeleteOfferCommand = new BaseCommandHandler<object>(DeleteOfferCommandExceuteAsync, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            GoToMyOffersCommand = new BaseCommandHandler<object>(GoToMyOffersCommandExt, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            _offerContext = offerContext;
        }
        #endregion

        #region Methods
        private async void GoToMyOffersCommandExt(object obj)
        {
            OpenSingletonUpdate();
            // Returns to the main page with the offer tab selected; the leading slash makes this
            // an absolute Prism navigation, which replaces the navigation stack instead of pushing
            // onto it.
            var Paramater = new NavigationParameters();
            Paramater.Add("SelectedTabIndex", ApplicationProperties.OfferTabIndex);
            await NavigateToAsync("/GalteRiaMainPage", Paramater, isModal: true);
        }
        private async void DeleteOfferCommandExceuteAsync(object obj)
        {
            if (!IsDeletePopUPOpen)
            {
                // Set before the await on PushAsync, so a second tap during the push already sees
                // the popup as open.
                IsDeletePopUPOpen = true;
                var popup = new SaveRecordSuccessfullyPopup
                {
                    CenteredImage = "ic_delete",                    
                    BoldTitle = Resource.AskDeleteOffer,
                    SecondTitle_1 = Resource.SureToDelete,

                    FirstButton = Resource.Cancel,
                    BgColor = (Color)App.Current.Resources["White"],
                   
                    SecondButton = Resource.Delete,
                    SecondButtoNStyle = (Style)App.Current.Resources["DeletebtnStyle"],

                    FirstButtonStyle = (Style)App.Current.Resources["BlueCancelbtnStyle"],
                    ClosePopUpCommand = new Command(async () =>
                    {
                        // Closing or cancelling clears the flag so the delete command can open the
                        // popup again.
                        IsDeletePopUPOpen = false;
                        await PopupNavigation.Instance.PopAsync();
                    }),
                    FirstButtonCommand = new Command(async () =>
                    {
                        IsDeletePopUPOpen = false;
                        await PopupNavigation.Instance.PopAsync();
                    }),

                    SecondButtonCommand = new Command(async () =>
                    {
                        // Without a connection the popup stays open and nothing is deleted.
                        if (!CheckNetworkConnection())
                        {
                            return;
                        }

                        IsBusy = true;
                        try
                        {
                            // obj is the list item the delete command was bound to; its Id
                            // identifies the offer to delete.
                            MyOfferUIModel offer = (MyOfferUIModel)obj;
                            var result =await _offerContext.DeleteOffer(offer.Id);
                            
                            if (result)
                            {
                                // Only on a true result is the popup dismissed and the list
                                // reloaded, so the removed offer disappears and IsEmpty turns true
                                // if it was the last one; the animation overlay then shows for 500
                                // ms.
                                await PopupNavigation.Instance.PopAsync();
                                IsDeletePopUPOpen = false;
                                await GetMyOffers();
                                ShowAnimationOverlay = true;
                                await Task.Delay(500);
                                ShowAnimationOverlay = false;
                            }
                            
                        }
                        catch (Exception ex)
                        {
                            LogUnhandledException(ex);
                        }
                        finally
                        {
                            // Runs on success, on a false result and on an exception alike, so
                            // neither the flag nor IsBusy stays set after the confirm button.
                            IsDeletePopUPOpen = false;
                            IsBusy = false;
                        }
                    })
                };

                await PopupNavigation.Instance.PushAsync(popup);
            }
        }
        private async Task PayCommandExceuteAsync(object obj)
        {
            try
            {
                // Ignores anything that is not a MyOfferUIModel, and any tap while another
                // operation holds IsBusy.
                if (obj == null || !(obj is MyOfferUIModel) || IsBusy)
                {
                    return;
                }                    
               
                IsBusy = true;
                MyOfferUIModel offer = (MyOfferUIModel)obj;

                // The email passed to the payment page is assembled from a fixed prefix, the
                // patient's phone and a configured domain, e.g. phone 555 gives "USER555" followed
                // by the domain.
                string PatientEmail = "USER" + offer.PatientPhone + CustomActions.Common.Cache.ApplicationProperties.BranetorEmailDomain;

                // Query parameters in order: the offer Id as reservation id, NewPrice as the
                // amount, currency, app language, the email above, and the booking service type as
                // its integer value.
                string paymentURL = ApplicationProperties.PaymentURL + "?reservationId=" + offer.Id + "&PaymentAmout=" + offer.NewPrice
                            + "&currency=" + offer.Currency + "&language="
                            + ApplicationProperties.Language + "&email=" + PatientEmail
                            +"&bookingServiceType="+((int)Enums.BookingServiceType.Offer).ToString(); //for resServiceType claim value to identify it is offer

                var Paramater = new NavigationParameters();
                Paramater.Add("PageURL", paymentURL);
                Paramater.Add("Title", Resource.PayWithCredit);
                Paramater.Add("PaymentPage", true);


                await NavigateToAsync("WebViewPage", Paramater, isModal: true);

                // IsBusy is cleared only after the modal navigation call returns; the catch clears
                // it too, so a failed navigation does not leave payments blocked.
                IsBusy= false;

            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        private async Task LoadMyOffersCommandExceute()
        {
            try
            {
                // The network check comes before the busy check, so an offline visit returns
                // without touching IsBusy.
                if (!CheckNetworkConnection())
                {
                    return;
                }

                if (IsBusy)
                {
                    return;
                }

                IsBusy = true;
                await GetMyOffers();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                IsBusy = false;
            }
        }
       
        private async Task GetMyOffers()
        {
            // A null result and an empty one both lead to an empty collection with IsEmpty true,
            // so the bound list has a non-null source after each completed load.
            List<MyOfferModel> MyOfferList = await _offerContext.GetMyOffer();

            if (MyOfferList != null && MyOfferList.Count > 0)
            {
                MyOfferListItems = Mapper.Map<List<MyOfferUIModel>>(MyOfferList).ToObservableCollection();
                IsEmpty = false;
            }
            else
            {
                MyOfferListItems = new ObservableCollection<MyOfferUIModel>();
                IsEmpty = true;
            }
        }
        #endregion

        #region Basemethods
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            try
            {
                base.OnNavigatedTo(parameters);
                // Reloads the offers on each navigation to the page; because this method is async
                // void the caller cannot observe its exceptions, so they are caught here, IsBusy
                // is reset and the error is logged.
                await LoadMyOffersCommandExceute();
            }
            catch (Exception ex)
            {
                
                IsBusy = false;
                LogUnhandledException(ex);
            }

        }
        #endregion
    }
}
