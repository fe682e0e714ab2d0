/*
 * Runs the payment step of a reservation. On arrival it takes a ReservationUIModel and a
 * ReservationParameterModel from the navigation parameters. It loads payment methods through
 * ReservationContext and restores insurance choices saved in Preferences under the user ID. It
 * then decides the payment type, which methods are enabled and whether the promo code section
 * shows. Page commands change the method or payment type, add or delete insurance card images
 * through the media helper, and check a promo code, writing the discounted price onto
 * ReservationModel. Most changes end in ValidateReservationModel, which sets EnableNextButton, and
 * Next passes both models on to the confirmation page.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using NavigationMode = Prism.Navigation.NavigationMode;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using PHR_MVVM.Business.Models.PromoCode;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Reservation;
using PHR_MVVM.Theme;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.ViewModels.Reservation
{
    public class PaymentDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// Service used for the promo code check and the payment method lookup; assigned once in
        /// the constructor.
        /// </summary>
        readonly ReservationContext ReservationContext;
        /// <summary>
        /// Backing field for ReservationModel. The same object is filled in here and handed to the
        /// next page, and OnNavigatedTo replaces it whenever a "reservationModel" parameter
        /// arrives.
        /// </summary>
        private ReservationUIModel _reseravationModel;
        public DelegateCommand<object> NextCommand { get; }
        public DelegateCommand<object> ClearPromoCodeTextCommand { get; }
        public DelegateCommand<object> AddInsuredCardImagesCommand { get; }
        public DelegateCommand<object> ChangePaymentMethodCommand { get; }
        public DelegateCommand<object> ChangePaymentTypeCommand { get; }
        public DelegateCommand<object> DeleteInsuredCardImageCommand { get; }
        public DelegateCommand ApplyPromocodeCommand { get; set; }
        public ICommand LoadingCommand { get; set; }
        public DelegateCommand ClearPromocodeCommand { get; set; }
        public DelegateCommand TextChangedCommand { get; set; }
        /// <summary>
        /// Owns the working collection of insurance card images. After an add or delete,
        /// ReservationModel.InsuredCardImages is reassigned from it. SetCollections pushes a
        /// rebuilt collection back into it.
        /// </summary>
        public IMediaHelper _MediaHelper { get; set; }
        public ReservationUIModel ReservationModel
        {
            get => _reseravationModel;
            set => SetProperty(ref _reseravationModel, value);
        }
        private bool isPromocodeSectionVisible;
        /// <summary>
        /// Computed by the same condition in OnNavigatedTo, ChangePaymentTypeCommandExecute and
        /// HandlePaymentMethodListforInsured, so a change to the rule has to be made in all three.
        /// </summary>
        public bool IsPromocodeSectionVisible
        {
            get => isPromocodeSectionVisible;
            set => SetProperty(ref isPromocodeSectionVisible, value);
        }
        private string currency;
        public string Currency
        {
            get => currency;
            set => SetProperty(ref currency, value);
        }
        private bool _enableNextButton;
        public bool EnableNextButton
        {
            get => _enableNextButton;
            set => SetProperty(ref _enableNextButton, value);
        }

        private string promocode;
        public string Promocode
        {
            get => promocode;
            set => SetProperty(ref promocode, value);
        }
        private Xamarin.Forms.Color promocodeCheckColor;
        public Xamarin.Forms.Color PromocodeCheckColor
        {
            get => promocodeCheckColor;
            set => SetProperty(ref promocodeCheckColor, value);
        }
        private string promocodeCheckIcon;
        public string PromocodeCheckIcon
        {
            get => promocodeCheckIcon;
            set => SetProperty(ref promocodeCheckIcon, value);
        }
        private string promocodeCheckMessage;
        public string PromocodeCheckMessage
        {
            get => promocodeCheckMessage;
            set => SetProperty(ref promocodeCheckMessage, value);
        }
        private bool applyBtnEnabled;
        /// <summary>
        /// Turned on and off by TextChangedCommandExecute as the promo text becomes non-empty or
        /// empty, and forced off at the end of a successful Loading.
        /// </summary>
        public bool ApplyBtnEnabled
        {
            get => applyBtnEnabled;
            set => SetProperty(ref applyBtnEnabled, value);
        }
        private bool isPromocodeApplied;
        public bool IsPromocodeApplied
        {
            get => isPromocodeApplied;
            set => SetProperty(ref isPromocodeApplied, value);
        }
        private bool isWrongPromocode;
        public bool IsWrongPromocode
        {
            get => isWrongPromocode;
            set => SetProperty(ref isWrongPromocode, value);
        }
        private double? price;
        /// <summary>
        /// Taken from reservationParameterModel.Price in OnNavigatedTo. While it is null or zero,
        /// the promo section stays hidden.
        /// </summary>
        public double? Price
        {
            get => price;
            set => SetProperty(ref price, value);
        }
        private double disscountPresentage;
        /// <summary>
        /// Percentage returned by the promo check, so 15 means fifteen percent off Price.
        /// </summary>
        public double DisscountPresentage
        {
            get => disscountPresentage;
            set => SetProperty(ref disscountPresentage, value);
        }
        private double disscountAmount;
        public double DisscountAmount
        {
            get => disscountAmount;
            set => SetProperty(ref disscountAmount, value);
        }
        private double? totalPrice;
        /// <summary>
        /// Price minus DisscountAmount. It is copied into ReservationModel.PriceAfterPromo when a
        /// code is accepted.
        /// </summary>
        public double? TotalPrice
        {
            get => totalPrice;
            set => SetProperty(ref totalPrice, value);
        }
        /// <summary>
        /// Read from the navigation parameters. Supplies specialityID to the promo request and
        /// Price to this page, and is passed on unchanged to the confirmation page.
        /// </summary>
        public ReservationParameterModel reservationParameterModel { get; set; }

        /// <summary>
        /// Only ChangePaymentMethodCommandExecute assigns this, and it writes the field directly,
        /// so no change notification is raised for SelectedMethod. Starting from a new instance
        /// gives the first tap an Id to compare against.
        /// </summary>
        private PaymentMethodsUIModel selectedMethod = new PaymentMethodsUIModel();
        public PaymentMethodsUIModel SelectedMethod
       {
            get => selectedMethod;
            set => SetProperty(ref selectedMethod, value);
        }
        /// <summary>
        /// Rebuilt from the server result on every Loading call. Its items' IsSelected and IsEnable
        /// flags drive the page.
        /// </summary>
        public ObservableCollection<PaymentMethodsUIModel> PaymentMethods { get; set; } = new ObservableCollection<PaymentMethodsUIModel>();
        /// <summary>
        /// Holds the card images while the payment type is cash, so switching back to insurance can
        /// restore them instead of losing them.
        /// </summary>
        public ObservableCollection<MediaFileUIModel> TempInsuredCardImages = new ObservableCollection<MediaFileUIModel>();

        public PaymentDetailsViewModel(
            ReservationContext reservationContext,
            IMediaHelper mediaHelper,
            IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            this.PageTitle = Resource.ReservationDetails;
            ReservationContext = reservationContext;
            _MediaHelper = mediaHelper;
            // ObservesCanExecute ties the command's CanExecute to IsNotNavigating and re-evaluates
            // it when that property changes, so Next cannot start a second navigation while one is
            // running.
            NextCommand = new BaseCommandHandler<object>(NextCommandExecute).ObservesCanExecute(() => IsNotNavigating);
            this.AddInsuredCardImagesCommand = new BaseCommandHandler<object>(
                this.AddInsuredCardImagesCommandExecute, null, LogUnhandledException);
            this.ChangePaymentMethodCommand = new BaseCommandHandler<object>(
                this.ChangePaymentMethodCommandExecute);
            this.ChangePaymentTypeCommand = new BaseCommandHandler<object>(
                this.ChangePaymentTypeCommandExecute);
            this.DeleteInsuredCardImageCommand = new BaseCommandHandler<object>(
                this.DeleteInsuredCardImageCommandExecute);
            // A plain DelegateCommand rather than a BaseCommandHandler, so Loading's own try/catch
            // is the only error handling on this path.
            LoadingCommand = new DelegateCommand(
              async () => await Loading()
             );
            ApplyPromocodeCommand = new BaseCommandHandler(ApplyPromocodeCommandExecute, null, LogUnhandledException);
            ClearPromocodeCommand = new BaseCommandHandler(ClearPromocodeCommandExecute, null, LogUnhandledException);
            TextChangedCommand = new BaseCommandHandler(TextChangedCommandExecute, null, LogUnhandledException);
            ClearPromoCodeTextCommand = new BaseCommandHandler<object>(ClearPromoCodeText, null, LogUnhandledException);

        }
        /// <summary>
        /// Ignores its parameter and does the same reset as ClearPromocodeCommand.
        /// </summary>
        private void ClearPromoCodeText(object ob)
        {
            ClearPromocodeCommandExecute();
        }
        /// <summary>
        /// Runs as the promo text changes. It enables Apply only for non-empty text and drops the
        /// red wrong-code state, so an earlier rejection is not shown against newly typed text.
        /// </summary>
        void TextChangedCommandExecute()
        {
            if (string.IsNullOrEmpty(Promocode))
            {
                ApplyBtnEnabled = false;
            }
            else
            {
                ApplyBtnEnabled = true;
            }
            IsWrongPromocode = false;
            PromocodeCheckColor = Color.Black;
        }
        /// <summary>
        /// Resets both the page's promo state and the promo fields on ReservationModel, which must
        /// already be set. DisscountAmount, TotalPrice and the check message and icon keep their
        /// last values.
        /// </summary>
        void ClearPromocodeCommandExecute()
        {
            IsPromocodeApplied = false;
            IsWrongPromocode = false;
            PromocodeCheckColor = Color.Black;
            Promocode = string.Empty;
            ReservationModel.PromoCode = null;
            ReservationModel.PriceAfterPromo = null;
            ReservationModel.IsPromocodeApplied = false;
        }
        /// <summary>
        /// Sends the code with the reservation's consultation type, country, hospital and
        /// speciality to ReservationContext.CheckPromocode. On acceptance it stores the discount
        /// and the reduced price on ReservationModel. Otherwise it only shows the wrong-code state.
        /// </summary>
        async Task ApplyPromocodeCommandExecute()
        {
            if (!CheckNetworkConnection())
            {
                return;
            }
            PromoCodeRequestDTO model = new PromoCodeRequestDTO();
            try
            {
                model.ConsultaionTypeId = (int)ReservationModel.ConsultaionType;
                // A positive CountryId on the model is used. Zero or below falls back to the
                // country from LocationHelpers.
                model.CountryId = ReservationModel.CountryId > 0 ? (int.Parse(ReservationModel.CountryId.ToString())) : LocationHelpers.GetCountryId();
                model.HomeCareTypeId = 0;
                // The trimmed text is sent to the server, but ReservationModel.PromoCode later
                // stores Promocode as typed.
                model.PromoCode = Promocode.Trim();
                model.HospitalId = ReservationModel.BusinessUnitID;
                // Needs reservationParameterModel to be set, which happens only through the
                // navigation parameters in OnNavigatedTo.
                model.SpecialityId = reservationParameterModel.specialityID;

                IsBusy = true;
                if (!string.IsNullOrEmpty(Promocode))
                {
                    var result = await ReservationContext.CheckPromocode(model);
                    // Acceptance needs a non-null result, IsSuccess and a positive Data. A zero
                    // discount is shown as a wrong code.
                    if (result is not null && result.IsSuccess && result.Data > 0)
                    {
                        DisscountPresentage = result.Data;
                        // Must run before PriceAfterPromo is set below, because that line copies
                        // TotalPrice, which this call computes.
                        CalculateThePriceAfterDisscount();
                        IsPromocodeApplied = true;
                        IsWrongPromocode = false;
                        PromocodeCheckColor = Color.Green;
                        PromocodeCheckMessage = Resource.Applied;
                        PromocodeCheckIcon = FACodes.Check;
                        ReservationModel.PromoCode = Promocode;
                        ReservationModel.PriceAfterPromo = TotalPrice;
                        ReservationModel.IsPromocodeApplied = true;
                    }
                    else
                    {
                        IsWrongPromocode = true;
                        PromocodeCheckColor = Color.Red;
                        PromocodeCheckMessage = Resource.Wrong;
                        PromocodeCheckIcon = FACodes.Times;
                    }
                }
                return;
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                return;
            }
            finally
            {
                // Runs on both the return inside try and the catch path. The network check's early
                // return comes before the try and never sets IsBusy.
                IsBusy = false;
            }
        }
        /// <summary>
        /// Rounds the discount down to a whole amount. With Price 250 and DisscountPresentage 15:
        /// 250 × 0.15 = 37.5, floored to 37, so TotalPrice is 213. If Price has no value, the
        /// exception is logged and both amounts keep their previous values.
        /// </summary>
        void CalculateThePriceAfterDisscount() {

            try
            {
                DisscountAmount = Math.Floor((double)(Price.Value * (DisscountPresentage / 100)));
                TotalPrice = Price - DisscountAmount;
            }
            catch(Exception ex)
            {
                LogUnhandledException(ex);
            }
            
        
        }
        /// <summary>
        /// Fetches payment methods for the current country and the reservation's consultation type
        /// and rebuilds PaymentMethods from them. It then records the selected method's name and
        /// sets Currency. ReservationModel must already be set, which OnNavigatedTo does before
        /// awaiting this.
        /// </summary>
        private async Task Loading()
        {
            if (!CheckNetworkConnection())
            {
                return;
            }
            try
            {
                IsBusy = true;
                var methods = await ReservationContext.GetPaymentMethods(LocationHelpers.GetCountryId(), (int)ReservationModel?.ConsultaionType);

                if (methods is not null)
                {
                    // Online-payment methods are dropped when the doctor is not a visiting doctor,
                    // the visit is not a second visit and PatternPrice is positive.
                    if (!ReservationModel.IsVisitingDoctor && ReservationModel.VisitType != VisitTypeEnum.Second && ReservationModel.PatternPrice != null && ReservationModel.PatternPrice > 0)
                    {
                        methods = methods.Where(x => x.IsOnlinePayment == false).ToList();
                    }
                }
                if (methods is not null)
                {
                    // Cleared before refilling so repeated loads do not duplicate entries.
                    PaymentMethods?.Clear();
                    foreach (var item in methods)
                    {
                        PaymentMethodsUIModel pm = new PaymentMethodsUIModel
                        {
                            ArName = item.ArName,
                            ConsultaionTypeEnName = item.ConsultaionTypeEnName,
                            ConsultationTypeId = item.ConsultationTypeId,
                            CountryEnName = item.CountryEnName,
                            CountryId = item.CountryId,
                            DisplayingName = ApplicationProperties.Language == "ar" ? item.ArName : item.EnName,
                            EnName = item.EnName,
                            IconPath = item.IconPath,
                            PaymentMethodId = item.PaymentMethodId,
                            Id =  item.Id,
                            PaymentMethodEnName = item.PaymentMethodEnName,
                        };
                        PaymentMethods.Add(pm);
                    }
                    if (PaymentMethods.Count == 1)//Solves the case of only having one payment method available, no need to iterate
                    {
                        PaymentMethods.FirstOrDefault().IsSelected = true;
                    }
                    // Null when none is flagged, which is the case after a load with more than one
                    // method until something selects one.
                    ReservationModel.DispalyingPaymentMethod = PaymentMethods?.FirstOrDefault(x => x.IsSelected)?.DisplayingName;
                    // "ksa" selects the SAR label. Any other location gets EGP.
                    Currency = ApplicationProperties.Location == "ksa" ? Resource.SAR : Resource.EGP;

                    ApplyBtnEnabled = false;
                }
                // Runs even when the lookup returned null, so Next is re-evaluated against the
                // previous method list.
                ValidateReservationModel();
                // Cleared on both the success and the catch path, since there is no finally block.
                IsBusy = false;
            }

            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Handles both a fresh arrival and a return from a later page. It reads the models from
        /// the parameters, reloads methods, restores saved insurance data, settles the payment type
        /// and promo visibility, and always clears any applied promo code. Being async void, it
        /// catches its own exceptions and disables Next on failure.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            if (!CheckNetworkConnection())
            {
                return;
            }

            try
            {
              
                if (parameters is not null && parameters.GetNavigationMode() == NavigationMode.Back)
                {

                    // Returning from a successful reservation: the flag is forwarded one more page
                    // back, and this page's state is left as it is.
                    if (parameters.ContainsKey(ApplicationProperties.BackFromSuccessReservationKey) && parameters.GetValue<bool>(ApplicationProperties.BackFromSuccessReservationKey))
                    {
                        var parameter = new NavigationParameters();
                        parameter.Add(ApplicationProperties.BackFromSuccessReservationKey, true);
                        await GoBackAsync(false, true, parameter);
                        return;
                    }
                    // Only the key's presence matters; its value is not read.
                    if (parameters.ContainsKey("InvalidPromocode"))
                    {
                        ClearPromocodeCommandExecute();
                    }
                    if (parameters.ContainsKey("reservationParameterModel"))
                    {
                        if (parameters.GetValue<ReservationParameterModel>("reservationParameterModel") != null)
                        {
                            this.reservationParameterModel = parameters.GetValue<ReservationParameterModel>("reservationParameterModel");
                        }
                    }
                }
                if (parameters is not null && parameters.ContainsKey("reservationModel"))
                {
                    ReservationUIModel ReservationuimodelParameter = parameters.GetValue<ReservationUIModel>("reservationModel");
                    if (ReservationuimodelParameter is not null)
                    {
                        ReservationModel = ReservationuimodelParameter;
                        // Starts from an empty image collection, so images come only from the
                        // saved Preferences data below.
                        ReservationModel.InsuredCardImages = new ObservableCollection<MediaFileUIModel>();
                        // Awaited before the callback is wired up and the saved data is applied,
                        // so the method list exists when HandlePaymentMethodListforInsured runs.
                        await Loading();
                        // Gives ReservationModel a way to re-run validation on this page.
                        ReservationModel.callBack = ValidateReservationModel;
                        // Saved choices are restored only for a first visit booked for the user
                        // themselves, outside institution consultations, and only when Preferences
                        // holds JSON under the user ID.
                        if (!string.IsNullOrEmpty(ReservationModel.UserID)
                            && Preferences.ContainsKey(ReservationModel.UserID.ToString())
                            && !ReservationModel.ForSomeoneElse
                            && ReservationModel?.ConsultaionType != ConsultationTypeEnum.Institution
                            && ReservationModel?.VisitType == VisitTypeEnum.First)
                        {
                            var obj = Preferences.Get(ReservationModel.UserID.ToString(), null);
                            if (!string.IsNullOrEmpty(obj))
                            {
                                var reservationdto = JsonConvert.DeserializeObject<ReservationDTOModel>(obj);
                                if (reservationdto is not null)
                                {
                                    ReservationModel.IsInsured = !ReservationModel.ForSomeoneElse && reservationdto.IsInsured;
                                    ReservationModel.PaymentType = reservationdto.PaymentType;
                                    if (reservationdto?.InsuredCardImages is not null)
                                    {
                                        if (reservationdto.InsuredCardImages?.Count > 0)
                                        {
                                            reservationdto.InsuredCardImages.ForEach((x) =>
                                            {
                                                ReservationModel.InsuredCardImages.Add(Mapper.Map<MediaFileUIModel>(x));
                                            });
                                            // Registers the restored images with the media helper
                                            // so later adds and deletes work on the same set.
                                            _MediaHelper.SetCollections(ReservationModel.InsuredCardImages, null);
                                        }
                                    }
                                }
                            }
                        }

                        // Payment type follows IsInsured: insured means Insurance, otherwise Cash.
                        if (!ReservationModel.IsInsured)
                        {
                            ReservationModel.PaymentType = PaymentTypeEnum.Cash;
                        }
                        else
                        {
                            ReservationModel.PaymentType = PaymentTypeEnum.Insurance;
                        }

                        // Overrides the line above. For example, a first visit with a non-visiting
                        // doctor outside institution consultations is forced to Cash even if the
                        // saved data was insured. Insurance survives only for visiting doctors,
                        // institution consultations or second visits.
                        if (!ReservationModel.IsVisitingDoctor &&
                            (ReservationModel?.ConsultaionType != ConsultationTypeEnum.Institution
                            && ReservationModel?.VisitType != VisitTypeEnum.Second))
                        {
                            ReservationModel.IsInsured = false;
                            ReservationModel.PaymentType = PaymentTypeEnum.Cash;
                        }
                        HandlePaymentMethodListforInsured(ReservationModel.IsInsured);
                    }
                }
                if (parameters is not null)
                {
                    // Read again whatever the navigation mode, and it replaces any value taken in
                    // the back-navigation branch. Price is refreshed from it.
                    if (parameters.ContainsKey("reservationParameterModel"))
                    {
                        reservationParameterModel = parameters.GetValue<ReservationParameterModel>("reservationParameterModel");
                        Price = reservationParameterModel?.Price;
                    }
                }
                // Shown only for a positive Price, a non-second visit, a non-Insurance payment
                // type and a non-visiting doctor. ReservationModel must be set by now, or the
                // catch disables Next.
                IsPromocodeSectionVisible = Price is not null && Price > 0 && ReservationModel.VisitType != VisitTypeEnum.Second && ReservationModel?.PaymentType != PaymentTypeEnum.Insurance && !ReservationModel.IsVisitingDoctor;
                ReservationModel.IsPromocodeApplied = false;
                ReservationModel.PromoCode = null;
                ReservationModel.PriceAfterPromo = null;
                IsPromocodeApplied = false;
                Promocode = string.Empty;

                // Also repeats the resets just above and clears the wrong-code state, so every
                // arrival starts with no promo code applied.
                ClearPromocodeCommandExecute();
                ValidateReservationModel();

                base.OnNavigatedTo(parameters);
            }
            catch (Exception ex)
            {
                EnableNextButton = false;
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Enables Next when a payment method id is set and either the type is Cash, or it is
        /// Insurance with at least one card image. For example, Insurance with no images keeps Next
        /// off. It also re-marks the chosen method as the only selected one.
        /// </summary>
        private void ValidateReservationModel()
        {
            try
            {


                if (PaymentMethods?.Count == 1)//Solves the case of only having one payment method available, no need to iterate
                {
                    PaymentMethods.FirstOrDefault().IsSelected = true;
                    // With a single method, that method is written to ReservationModel, so the
                    // check below can pass without a tap.
                    ReservationModel.PaymentMethod = PaymentMethods.FirstOrDefault().PaymentMethodId;
                    ReservationModel.DispalyingPaymentMethod = PaymentMethods?.FirstOrDefault()?.DisplayingName;

                }

                if (ReservationModel.PaymentMethod > 0 && ((ReservationModel.PaymentType == PaymentTypeEnum.Insurance && ReservationModel.InsuredCardImages.Count > 0) || (ReservationModel.PaymentType == PaymentTypeEnum.Cash)))
                {
                    foreach (PaymentMethodsUIModel item in PaymentMethods)
                    {
                        item.IsSelected = false;
                    }

                    // If no method in the list has the stored id, the null result throws and the
                    // catch turns Next off.
                    PaymentMethods.FirstOrDefault(pm => pm.PaymentMethodId == ReservationModel.PaymentMethod).IsSelected = true;
                    ReservationModel.DispalyingPaymentMethod = PaymentMethods?.FirstOrDefault(pm => pm.IsSelected)?.DisplayingName;

                    EnableNextButton = true;
                }
                else
                {
                    EnableNextButton = false;
                }
            }
            catch (Exception ex)
            {
                EnableNextButton = false;
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Marks the tapped method as the only selected one and stores it on ReservationModel.
        /// Tapping the already chosen method returns before validation runs.
        /// </summary>
        public void ChangePaymentMethodCommandExecute(object obj)
        {
            if (obj is not null)
            {
                var item = obj as PaymentMethodsUIModel;
                if (selectedMethod.Id == item.Id)
                {
                    return;
                }
                if (item is not null)
                {
                    foreach (PaymentMethodsUIModel pm in PaymentMethods)
                    {
                        pm.IsSelected = false;
                    }
                    selectedMethod = item;
                    item.IsSelected = true;
                    ReservationModel.PaymentMethod = item.PaymentMethodId;
                    ReservationModel.DispalyingPaymentMethod = item.DisplayingName;
                }

            }
            ValidateReservationModel();
        }
        /// <summary>
        /// Accepts a bool or any text that bool.TryParse reads, such as "True". Other parameters
        /// are ignored.
        /// </summary>
        private void ChangePaymentTypeCommandExecute(object obj)
        {
            if (obj is null)
            {
                return;
            }
            if (!bool.TryParse(obj.ToString(), out bool isInsured))
            {
                return;
            }
            if (isInsured)
            {
                ReservationModel.PaymentType = PaymentTypeEnum.Insurance;
                ReservationModel.IsInsured = true;
            }
            else
            {
                ReservationModel.PaymentType = PaymentTypeEnum.Cash;
                ReservationModel.IsInsured = false;
            }
            IsPromocodeSectionVisible = Price is not null && Price > 0 && ReservationModel.VisitType != VisitTypeEnum.Second && ReservationModel?.PaymentType != PaymentTypeEnum.Insurance && !ReservationModel.IsVisitingDoctor;
           
            // Hiding the section also drops an applied code, so the confirmation page gets no
            // discounted price for an insured booking.
            if (!IsPromocodeSectionVisible)
            {
                ReservationModel.IsPromocodeApplied = false;
                ReservationModel.PromoCode = null;
                ReservationModel.PriceAfterPromo = null;
                IsPromocodeApplied = false;
                Promocode = string.Empty;
            }
            // Must come before validation so the Cash selection and PaymentMethod it writes are
            // what validation checks.
            HandlePaymentMethodListforInsured(isInsured);
            ValidateReservationModel();
        }
        /// <summary>
        /// Online consultations return at once, leaving the method list and promo visibility
        /// untouched.
        /// </summary>
        private void HandlePaymentMethodListforInsured(bool isInsured)
        {
            if (ReservationModel.ConsultaionType == ConsultationTypeEnum.Online)
            {
                return;
            }

            // Adds the isInsured flag to the visibility rule used elsewhere.
            IsPromocodeSectionVisible = Price is not null && Price > 0 && ReservationModel.VisitType != VisitTypeEnum.Second && ReservationModel?.PaymentType != PaymentTypeEnum.Insurance && !ReservationModel.IsVisitingDoctor && !isInsured;
            if (isInsured)
            {
                // All is used as a loop here. The lambda returns true for every item, so each
                // method is visited.
                PaymentMethods.All((a) =>
                {
                    // Insured: every non-cash method is disabled and unselected, and Cash is
                    // enabled, selected and written to ReservationModel. Parked card images move
                    // back on the first non-cash item, and the clear afterwards keeps later items
                    // from moving them again.
                    if (a.PaymentMethodId != (int)PaymentMethodEnum.Cash)
                    {
                        if (TempInsuredCardImages.Count > 0)
                        {
                            foreach (MediaFileUIModel item in TempInsuredCardImages)
                            {
                                ReservationModel.InsuredCardImages.Add(item);
                            }
                            _MediaHelper.SetCollections(ReservationModel.InsuredCardImages, null);
                            TempInsuredCardImages.Clear();
                        }
                        a.IsEnable = false;
                        a.IsSelected = false;
                    }
                    else
                    {
                        a.IsEnable = true;
                        a.IsSelected = true;
                        ReservationModel.PaymentMethod = a.PaymentMethodId;
                        ReservationModel.DispalyingPaymentMethod = a.DisplayingName;
                    }

                    return true;
                });
            }
            else
            {
                // Not insured: Cash is selected and every method enabled, but
                // ReservationModel.PaymentMethod is not written here. Card images are parked in
                // TempInsuredCardImages on the first item, and the clear stops later items from
                // parking them again.
                PaymentMethods.All((a) =>
                {
                    if (a.PaymentMethodId != (int)PaymentMethodEnum.Cash)
                    {
                        a.IsSelected = false;
                    }
                    else
                    {
                        a.IsSelected = true;
                    }
                    a.IsEnable = true;
                    if (ReservationModel.InsuredCardImages.Count > 0)
                    {
                        foreach (MediaFileUIModel item in ReservationModel.InsuredCardImages)
                        {
                            TempInsuredCardImages.Add(item);

                        }
                        ReservationModel.InsuredCardImages.Clear();
                        _MediaHelper.SetCollections(ReservationModel.InsuredCardImages, null);
                    }
                    return true;
                });
            }
        }

        /// <summary>
        /// The media helper adds the files to its own collection. ReservationModel then takes that
        /// collection so validation sees the new count.
        /// </summary>
        private async Task AddInsuredCardImagesCommandExecute(object e)
        {
            await _MediaHelper.AddMediaFilesCommandExecute(e);
            ReservationModel.InsuredCardImages = _MediaHelper.GetMediaFileCollection();
            ValidateReservationModel();
        }
        /// <summary>
        /// Same order as adding: the helper deletes, the model takes the helper's collection, then
        /// Next is re-evaluated.
        /// </summary>
        private void DeleteInsuredCardImageCommandExecute(object param)
        {
            _MediaHelper.DeleteImageCommandExecute(param);
            ReservationModel.InsuredCardImages = _MediaHelper.GetMediaFileCollection();
            ValidateReservationModel();
        }


        /// <summary>
        /// Hides the keyboard through the platform service, then navigates to the confirmation page
        /// with both models. The analytics event is sent only after the navigation call returns.
        /// </summary>
        private async Task NextCommandExecute(object obj)
        {
            DependencyService.Get<IKeyboardHelper>().HideKeyboard();
            var navigationPath = "ConfrirmReservation";
            var param = new NavigationParameters();
            param.Add("reservationModel", ReservationModel);
            param.Add("reservationParameterModel", reservationParameterModel);
            await NavigateToAsync(navigationPath, param, true, true);
            EventsHelper.TrackEvent("PaymentInfo_Next_Clicked", null);
        }
    }

}
