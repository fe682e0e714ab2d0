/*
 * Backs a page that shows a web address in a web view under a title, both taken from the
 * navigation parameters. Reservation models and sign-in values passed in by the previous page are
 * kept, then added back to the parameters on leaving, together with FromPage = "WebViewPage". The
 * page reports when loading starts and ends through the show and hide loading commands, which
 * toggle IsBusy. The back and refresh commands post "Back" and "Reload" through MessagingCenter
 * for any subscriber.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using Xamarin.Forms;
using Prism.Commands;
using Prism.Navigation;
using Prism.AppModel;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Models.Reservation;

namespace PHR_MVVM.ViewModels.General
{
    public class WebViewViewModel : BaseViewModel
    {
        #region Properties

        private string pageUrl;
        public string PageURL
        {
            get { return pageUrl; }
            set { SetProperty(ref pageUrl, value); }
        }
        private string title;
        public string Title
        {
            get
            {
                return title;
            }
            set { SetProperty(ref title, value); }
        }
        public string ReturnPage { get; set; }

        public DelegateCommand<object> OnBackButtonPressedCommand { get; set; }
        public DelegateCommand ShowLoadingCommand { get; }

        public DelegateCommand HideLoadingCommand { get; }
        public DelegateCommand<object> BackFromWebViewCommand { get; }

        public DelegateCommand<object> RefreshViewCommand { get; set; }

        public ReservationUIModel reservationUIModel { get; private set; }

        public string MobileNumber { get; set; }
        public string EmailOrMobile { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }

        #endregion

        #region Constructor

        public WebViewViewModel(IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            OnBackButtonPressedCommand = new BaseCommandHandler<object>(BackBtnCommandExt).ObservesCanExecute(() => IsNotNavigating);
            ShowLoadingCommand = new BaseCommandHandler(ShowLoadingCommandExt);
            HideLoadingCommand = new BaseCommandHandler(HideLoadingCommandExt);
            BackFromWebViewCommand = new BaseCommandHandler<object>(BackFromWebViewCommandExec).ObservesCanExecute(() => IsNotNavigating);
            RefreshViewCommand = new BaseCommandHandler<object>(RefreshViewCommandExt).ObservesCanExecute(() => IsNotNavigating);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Title goes to the base PageTitle, not to the Title property. Every other key is optional
        /// and overwrites its property only when present. The PaymentPage key hides the refresh
        /// button just by being present, whatever its value.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            PageTitle = parameters.GetValue<string>("Title");
            PageURL = parameters.GetValue<string>("PageURL");
            if (parameters.ContainsKey("ReturnPage"))
                ReturnPage = parameters["ReturnPage"] as string;
            if (parameters.ContainsKey("reservationUIModel"))
                reservationUIModel = parameters.GetValue<ReservationUIModel>("reservationUIModel");
            if (parameters.ContainsKey("reservationParameterModel"))
                reservationParameterModel = parameters.GetValue<ReservationParameterModel>("reservationParameterModel");
            if (parameters.ContainsKey("MobileNumber"))
                MobileNumber = parameters.GetValue<string>("MobileNumber");
            if (parameters.ContainsKey("Email"))
                Email = parameters.GetValue<string>("Email");
            if (parameters.ContainsKey("Password"))
                Password = parameters.GetValue<string>("Password");
            if (parameters.ContainsKey("EmailOrMobile"))
                EmailOrMobile = parameters.GetValue<string>("EmailOrMobile");
            if (parameters.ContainsKey("PaymentPage"))
                IsRefershVisible = false;
        }
        /// <summary>
        /// Refresh stays visible unless a PaymentPage parameter was passed.
        /// </summary>
        private bool _isRefershVisible = true;

        /// <summary>
        /// Passes every stored value back, including nulls for keys that never arrived, so the next
        /// page gets the same reservation and sign-in data that this page received.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            parameters.Add("ReturnPage", ReturnPage);
            parameters.Add("reservationUIModel", reservationUIModel);
            parameters.Add("reservationParameterModel", reservationParameterModel);
            parameters.Add("MobileNumber", MobileNumber);
            parameters.Add("Email", Email);
            parameters.Add("EmailOrMobile", EmailOrMobile);
            parameters.Add("Password", Password);
            parameters.Add("FromPage", "WebViewPage");
        }
        /// <summary>
        /// Skips the busy indicator on Android when the URL contains both "EGP" and "payment"
        /// (case-sensitive); every other load sets IsBusy. For example, a URL containing "EGP" but
        /// not "payment" still shows the indicator.
        /// </summary>
        public void ShowLoadingCommandExt()
        {
            if (PageURL.Contains("EGP") && PageURL.Contains("payment"))
            {
                // Compares the Xamarin platform string with the name of Prism's Android value.
                if (Device.RuntimePlatform == RuntimePlatform.Android.ToString())
                    return;
            }
            IsBusy = true;
        }

        public void HideLoadingCommandExt()
        {
            IsBusy = false;
        }

        /// <summary>
        /// The "Back" message is sent, with this view model as sender, only after the navigation
        /// back completes.
        /// </summary>
        public async Task BackFromWebViewCommandExec(object obj)
        {
            await GoBackAsync(isAnimated: false);
            MessagingCenter.Send(this, "Back");
        }

        public async Task GoBack()
        {
            await GoBackAsync(isAnimated: false);
        }

        /// <summary>
        /// Does nothing when the connectivity check fails. Otherwise it posts "Reload" with this
        /// view model as sender.
        /// </summary>
        private void RefreshViewCommandExt(object obj)
        {
            if (!CheckNetworkConnection())
                return;
            MessagingCenter.Send(this, "Reload");
        }

        public bool IsRefershVisible
        {
            get { return _isRefershVisible; }
            set { SetProperty(ref _isRefershVisible, value); }
        }

        public ReservationParameterModel reservationParameterModel { get; private set; }
        #endregion
    }
}
