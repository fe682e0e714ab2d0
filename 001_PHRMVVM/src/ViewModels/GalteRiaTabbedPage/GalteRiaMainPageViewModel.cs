/*
 * Backs the home dashboard tab. It holds the bindable state for each dashboard section: upcoming
 * appointments, rating prompts, articles, visiting and favorite doctors, hot offers, home care
 * services, care reminders, home cards, health score and notifications. It also holds the commands
 * the page invokes. The constructor stores the injected contexts and the other tabs' view models,
 * builds the commands, then starts the app-update check. Whenever the page is navigated to, except
 * for back navigation onto another tab, LoadDashBoardData starts all section loaders together.
 * Most loaders call one context, map the reply with AutoMapper into UI models, size their
 * horizontal list from the screen width and flip a visibility or "not loaded" flag. Several
 * loaders first ask SingletonDashboardInfo or SingletonOffer whether their cached data needs
 * updating. Most command handlers record an analytics event and navigate, routing guests to Login
 * with a ReturnPage parameter instead.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Business.Models.DTOs.DynamicUI;
using PHR_MVVM.Business.Models.DTOs.Queue;
using PHR_MVVM.Business.Models.DTOs.Rating;
using PHR_MVVM.Business.Models.InnerPage;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Article;
using PHR_MVVM.Models.Offer;
using PHR_MVVM.Models.Queue;
using PHR_MVVM.Models.Rating;
using PHR_MVVM.Models.Reservation;
using PHR_MVVM.Singletons;
using Plugin.FirebasePushNotification;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using NavigationMode = Prism.Navigation.NavigationMode;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.DTOs.Article;
using PHR_MVVM.Business.Models.DTOs.Doctor;
using PHR_MVVM.Business.Models.DTOs.Reservation;

namespace PHR_MVVM.ViewModels.GalteRiaTabbedPage
{
    /// <summary>
    /// Dashboard view model. Its section state is filled by the private loaders and read by the
    /// page through bindings; the other four tab view models are held only so back navigation can
    /// be forwarded to them.
    /// </summary>
    public class GalteRiaMainPageViewModel : BaseViewModel
    {
        #region Attributes

        #region managers
        /// <summary>
        /// Data contexts injected through the constructor and assigned once; the loaders and
        /// command handlers below reach the server through them.
        /// </summary>
        private readonly UserFavoritesContext _userFavoritesContext;
        private readonly DoctorContext _doctorContext;
        private readonly ProfileContext _profileContext;
        private readonly NotificationCenterContext _notificationCenterContext;
        private readonly AppointementContext AppointementContext;
        private readonly GamificationsContext _gamificationsContext;
        private readonly DynamicUIContext _dynamicUIContext;
        private readonly OfferContext _offerContext;
        private readonly RatingContext _ratingContext;
        private readonly QueueContext _queueContext;
        private readonly CareCalendarContext _CareCalendarContext;
        #endregion

        /// <summary>
        /// View models of the other tabs, injected rather than created here. GetItemContentVm maps
        /// tab indexes 1 to 4 onto them when back navigation has to be forwarded to the visible
        /// tab.
        /// </summary>
        private UserMedicalRecordViewModel timeline_ViewModel;
        private BookingTabViewViewModel booking_ViewModel;
        private MoreTabViewViewModel more_ViewModel;
        private OffersTabViewViewModel offer_ViewModel;

        public UserMedicalRecordViewModel Timeline_ViewModel { get => timeline_ViewModel; set => SetProperty(ref timeline_ViewModel, value); }
        public BookingTabViewViewModel Booking_ViewModel { get => booking_ViewModel; set => SetProperty(ref booking_ViewModel, value); }
        public MoreTabViewViewModel More_ViewModel { get => more_ViewModel; set => SetProperty(ref more_ViewModel, value); }
        public OffersTabViewViewModel Offer_ViewModel { get => offer_ViewModel; set => SetProperty(ref offer_ViewModel, value); }
        private bool isLikeArticle;
        public bool IsLikeArticle { get => isLikeArticle; set => SetProperty(ref isLikeArticle, value); }

        /// <summary>
        /// Starts at 120 and is raised to 195 by GetHomeCareServices once the home care types have
        /// loaded; the care reminders height below is changed to 195 at the same moment.
        /// </summary>
        private int heightHomeCareCollectionView = 120;

        private int heightCareRemindersCollectionView = 120;

        /// <summary>
        /// Set true by GetFavoriteDoctorsPerUser when more than five favorite doctors come back.
        /// Nothing in this class sets it back to false, so it stays true for the life of the view
        /// model.
        /// </summary>
        private bool _moreThan5Doctors;

        public bool MoreThan5Doctors
        {
            get { return _moreThan5Doctors; }
            set { SetProperty(ref _moreThan5Doctors, value); }
        }

        private ObservableCollection<FavDoctorUIModel> userFavoriteDoctors;
        public ObservableCollection<FavDoctorUIModel> UserFavoriteDoctors
        { get => userFavoriteDoctors; set => SetProperty(ref userFavoriteDoctors, value); }

        /// <summary>
        /// Guard flag for the emergency popup. HomeCareTypeClickedCommandExecute sets it before
        /// pushing the popup and refuses to push another while it is true. Within this class only
        /// the popup's background-click command clears it.
        /// </summary>
        private bool _emergencyPopVisible;
        public bool EmergencyPopVisible
        { get => _emergencyPopVisible; set => SetProperty(ref _emergencyPopVisible, value); }

        /// <summary>
        /// Same guard as EmergencyPopVisible, for the ambulance popup; it is cleared only by that
        /// popup's background-click command.
        /// </summary>
        private bool _ambulancePopVisible;
        public bool AmbulancePopVisible
        { get => _ambulancePopVisible; set => SetProperty(ref _ambulancePopVisible, value); }

        public int HeightHomeCareCollectionView
        { get => heightHomeCareCollectionView; set => SetProperty(ref heightHomeCareCollectionView, value); }
        public int HeightCareRemindersCollectionView
        { get => heightCareRemindersCollectionView; set => SetProperty(ref heightCareRemindersCollectionView, value); }
        /// <summary>
        /// Filled by GetHomeCareServices, which also returns it so navigateToHomecareTypes can pass
        /// the list on.
        /// </summary>
        private ObservableCollection<HomeCareType> homeCareTypeList;
        public ObservableCollection<HomeCareType> HomeCareTypeList
        {
            get { return homeCareTypeList; }
            set { SetProperty(ref homeCareTypeList, value); }
        }

        /// <summary>
        /// Starts empty and is replaced wholesale by GetLatestappointements.
        /// RemoveItemFromRatingList also swaps in a new collection after each removal, so views
        /// always see a fresh instance.
        /// </summary>
        private ObservableCollection<LatestAppointementUIModel> ratingitems = new ObservableCollection<LatestAppointementUIModel>();
        public ObservableCollection<LatestAppointementUIModel> Ratingitems
        {
            get { return ratingitems; }
            set { SetProperty(ref ratingitems, value); }
        }

        /// <summary>
        /// Created with an empty PersonalDataModel so bindings into personal data resolve against a
        /// real object before GetProfileData replaces the whole value with the mapped server
        /// result.
        /// </summary>
        private PHR_MVVM.Models.Profile.ProfileDataUIModels profileData = new PHR_MVVM.Models.Profile.ProfileDataUIModels { PersonalDataModel = new PHR_MVVM.Models.Profile.PersonalDataUIModel() };
        public PHR_MVVM.Models.Profile.ProfileDataUIModels ProfileData
        {
            get { return profileData; }
            set { SetProperty(ref profileData, value); }
        }

        private ObservableCollection<MedicalRecordTypes> _ManualRemindersRecordTypes;

        public ObservableCollection<MedicalRecordTypes> ManualRemindersRecordTypes
        {
            get { return _ManualRemindersRecordTypes; }
            set { SetProperty(ref _ManualRemindersRecordTypes, value); }
        }

        /// <summary>
        /// Commands are assigned in iniCommands. Their setters are public but raise no change
        /// notification, so they must be set before the view binds.
        /// </summary>
        public DelegateCommand NavigateToWhatsAppCommand { get; set; }
        public DelegateCommand<object> ToSpecialityCommand { get; set; }
        public DelegateCommand FavDocCommand { get; set; }
        public DelegateCommand SubmitHospitalOfQms { get; set; }
        public DelegateCommand<object> SelectedReminderTypeCommand { get; set; }
        public DelegateCommand<object> LikeArticleCommand { get; set; }
        public DelegateCommand<object> AddArticleToFavoriteCommand { get; set; }
        public DelegateCommand<object> CommentIconClickedCommand { get; set; }
        public DelegateCommand NavigateToArticlesListCommand { get; set; }
        /// <summary>
        /// Starts empty; LoadHotOffer replaces it only when the server returns at least one offer.
        /// </summary>
        private ObservableCollection<OfferUIModel> _HotOfferItems = new ObservableCollection<OfferUIModel>();
        public ObservableCollection<OfferUIModel> HotOfferItems
        {
            get { return _HotOfferItems; }
            set { SetProperty(ref _HotOfferItems, value); }
        }

        /// <summary>
        /// Item width for the hot offers list. It starts at the one-item width, screen width less
        /// 12, and LoadHotOffer recomputes it from the offer count.
        /// </summary>
        private double _ProperHotOfferCollectionViewSize = ApplicationProperties.ScreenWidth - 12;
        public double ProperHotOfferCollectionViewSize
        {
            get { return _ProperHotOfferCollectionViewSize; }
            set { SetProperty(ref _ProperHotOfferCollectionViewSize, value); }
        }

        /// <summary>
        /// True until LoadHotOffer has received at least one offer. An empty or failed load leaves
        /// it true.
        /// </summary>
        private bool isHotOfferItemsNotLoaded = true;
        public bool IsHotOfferItemsNotLoaded
        {
            get { return isHotOfferItemsNotLoaded; }
            set { SetProperty(ref isHotOfferItemsNotLoaded, value); }
        }

        /// <summary>
        /// Item width for the articles list; GetArticles recomputes it with the same
        /// one/two/three-or-more rule used for hot offers.
        /// </summary>
        private double _ProperArticleCollectionViewSize = ApplicationProperties.ScreenWidth - 12;
        public double ProperArticleCollectionViewSize
        {
            get { return _ProperArticleCollectionViewSize; }
            set { SetProperty(ref _ProperArticleCollectionViewSize, value); }
        }

        /// <summary>
        /// Item width for the rating cards. GetLatestappointements sets it after loading, and
        /// RemoveItemFromRatingList sets it again after each removal.
        /// </summary>
        private double _ProperRatingItemsCollectionViewSize = ApplicationProperties.ScreenWidth - 12;
        public double ProperRatingItemsCollectionViewSize
        {
            get { return _ProperRatingItemsCollectionViewSize; }
            set { SetProperty(ref _ProperRatingItemsCollectionViewSize, value); }
        }

        /// <summary>
        /// Item width for the visiting doctors list; GetVisitingDoctors recomputes it from the
        /// doctors' totalCount.
        /// </summary>
        private double _ProperVisitingCollectionViewSize = ApplicationProperties.ScreenWidth - 12;
        public double ProperVisitingCollectionViewSize
        {
            get { return _ProperVisitingCollectionViewSize; }
            set { SetProperty(ref _ProperVisitingCollectionViewSize, value); }
        }

        /// <summary>
        /// Item width for the upcoming appointment cards; LoadThreeDaysAppointments recomputes it
        /// from the number of appointments.
        /// </summary>
        private double _ProperAppointmentsCollectionViewSize = ApplicationProperties.ScreenWidth - 12;
        public double ProperAppointmentsCollectionViewSize
        {
            get { return _ProperAppointmentsCollectionViewSize; }
            set { SetProperty(ref _ProperAppointmentsCollectionViewSize, value); }
        }

        public DelegateCommand<object> HomeCareTypeClickedCommand { get; set; }
        public DelegateCommand<object> GoToCustomerinfoCommand { get; set; }
        public DelegateCommand<object> HomeTabbedPageSelectionChangedCommand { get; set; }
        public DelegateCommand<object> ShareArticleURLCommand { get; set; }

        /// <summary>
        /// Typed as plain ICommand. It is built in iniCommands with no error handler and no
        /// can-execute observation, and the constructor executes it once.
        /// </summary>
        public ICommand LoadingCommand { get; set; }
        #region Rating Section
        public DelegateCommand<object> SubmitDidnotAttandCommand { get; set; }
        public DelegateCommand<object> SelectedAnwserChangedCommand { get; set; }
        public DelegateCommand<object> HomeCardsActionCommand { get; set; }
        /// <summary>
        /// Rebuilt by DidNotAttendCommandExecute each time the missed-appointment popup opens.
        /// SelectedAnwserChangedCommandExcuted keeps exactly one entry checked, and
        /// SubmitDidnotAttandCommandExcuted sends the checked entry's Id.
        /// </summary>
        private List<DidnotAttandClass> _DidnotAttandReasonlist;

        public List<DidnotAttandClass> DidnotAttandReasonlist
        {
            get { return _DidnotAttandReasonlist; }
            set { SetProperty(ref _DidnotAttandReasonlist, value); }
        }
        /// <summary>
        /// Shown only while at least one rating item is pending. GetLatestappointements hides it
        /// before loading, and RemoveItemFromRatingList hides it when the last item goes.
        /// </summary>
        private bool _ratingSectionVisible;

        public bool RatingSectionVisible
        {
            get { return _ratingSectionVisible; }
            set { SetProperty(ref _ratingSectionVisible, value); }
        }
        /// <summary>
        /// The popup built by DidNotAttendCommandExecute. The answer-change and submit handlers
        /// read its ReasonText and write its AnswersList and submit-button state, so it has to
        /// exist before either of them runs.
        /// </summary>
        private FeedbackPopup DidnotAttandPopup;
        public DelegateCommand<object> DismissCommand { get; set; }
        public DelegateCommand<object> DidNotAttendCommand { get; set; }
        public DelegateCommand<object> RateBarCommand { get; set; }
        #endregion
        public DelegateCommand LoadDashBoardDataCommand { get; set; }
        public DelegateCommand NotificationIconTappedCommand { get; set; }
        public DelegateCommand<object> GoToArticleDetails { get; set; }
        public DelegateCommand ShowQueueCommand { get; set; }
        public DelegateCommand ViewGetNumberCommand { get; set; }

        /// <summary>
        /// The bottom sheet passed as the parameter of NavigatToQueueCommand. It is kept so
        /// SubmitHospitalOfQmsCommandExecute and OnNavigatedFrom can close it. It is null until
        /// that command has run once.
        /// </summary>
        public SheetContainer MonitorQueueSheet;

        /// <summary>
        /// Health-score state. GetHealthScoreProgressValue sets the percentage, and
        /// HandelingProgessBarCases derives the displayed text, title and body from it.
        /// </summary>
        private int progressBarPercentage;
        private string displayingProgressBarPercentage;
        private string progressBarTitle;
        private string progressBarBody;

        /// <summary>
        /// Home cards from the dynamic UI context, ordered by GetHomeCards; IsHomeCardVisible tells
        /// whether the list is worth showing.
        /// </summary>
        private List<HomeCard> homeCards;

        private bool isHomeCardVisible;

        /// <summary>
        /// Computed once in iniCommands from the guest flag.
        /// </summary>
        private bool _isShowLogOut;
        public DelegateCommand GoToBookingCommand { get; set; }
        public DelegateCommand SeeAllVisitingDoctorsCommand { get; set; }
        public DelegateCommand<object> NavigateToDoctorProfileCommand { get; set; }
        public DelegateCommand NavigateToAppointmentsCommand { get; set; }
        public DelegateCommand NavigateToProfileCommand { get; set; }
        public DelegateCommand<object> ShowAccountsPickerCommand { get; set; }
        /// <summary>
        /// One instance shared by every doctor-profile navigation.
        /// NavigateToDoctorProfileCommandExecute overwrites its doctorID and consultationType on
        /// each call and passes this same object as the navigation parameter.
        /// </summary>
        public PHR_MVVM.Models.Reservation.ReservationParameterModel reservationParameterModel { get; set; } = new PHR_MVVM.Models.Reservation.ReservationParameterModel();

        /// <summary>
        /// Item width for the favorite doctors list; GetFavoriteDoctorsPerUser recomputes it from
        /// the number of favorites.
        /// </summary>
        private double favoriteDoctorCollectionViewSize = ApplicationProperties.ScreenWidth - 12;
        public double FavoriteDoctorCollectionViewSize
        {
            get { return favoriteDoctorCollectionViewSize; }
            set { SetProperty(ref favoriteDoctorCollectionViewSize, value); }
        }
        public DelegateCommand<object> NavigatToHomeCareCommand { get; set; }
        public DelegateCommand<object> NavigatToQueueCommand { get; set; }
        public DelegateCommand NavigatToGetNumberCommand { get; set; }
        public DelegateCommand<object> GoBackCommand { get; set; }
        /// <summary>
        /// Defaults to the moment the view model was constructed.
        /// </summary>
        private DateTime problemStartDate = DateTime.Now;

        private ObservableCollection<ArticlesUI> _ArticlesList = new ObservableCollection<ArticlesUI>();

        private DoctorListResponseDTO _VisitingDoctorsList = new DoctorListResponseDTO();

        /// <summary>
        /// Loading-placeholder flags. Each starts true and is set false by its section's loader
        /// once data arrives; no loader here sets one back to true.
        /// </summary>
        private bool isDataNotLoaded = true;

        private bool isCareRemindersNotLoaded = true;

        private bool isAppointmentsNotLoaded = true;

        private bool isArticlesNotLoaded = true;

        private bool isHomeCareTypeListNotLoaded = true;

        private bool isFavoriteDoctorsNotLoaded = true;

        /// <summary>
        /// Visible by default. GetVisitingDoctors hides it on an empty or failed load, and nothing
        /// here shows it again.
        /// </summary>
        private bool _isVisitingDoctorsSectionVisible = true;


        #endregion

        #region Properties
        /// <summary>
        /// Raw percentage from the gamification context. DisplayingProgressBarPercentage holds its
        /// text form, with digits localized for Arabic.
        /// </summary>
        public int ProgressBarPrecentage
        {
            get { return progressBarPercentage; }
            set { SetProperty(ref progressBarPercentage, value); }
        }

        public string DisplayingProgressBarPercentage
        {
            get { return displayingProgressBarPercentage; }
            set { SetProperty(ref displayingProgressBarPercentage, value); }
        }

        public string ProgressBarTitle
        {
            get { return progressBarTitle; }
            set { SetProperty(ref progressBarTitle, value); }
        }

        public string ProgressBarBody
        {
            get { return progressBarBody; }
            set { SetProperty(ref progressBarBody, value); }
        }

        /// <summary>
        /// Bound date that starts at construction time; no method in this class reads or changes
        /// it.
        /// </summary>
        public DateTime ProblemStartDate
        {
            get { return problemStartDate; }
            set { SetProperty(ref problemStartDate, value); }
        }

        public List<HomeCard> HomeCardList
        {
            get { return homeCards; }
            set { SetProperty(ref homeCards, value); }
        }

        public bool IsHomeCardVisible
        {
            get { return isHomeCardVisible; }
            set { SetProperty(ref isHomeCardVisible, value); }
        }

        public bool IsShowLogOut
        {
            get => _isShowLogOut;
            set => SetProperty(ref _isShowLogOut, value);
        }

        public ObservableCollection<ArticlesUI> ArticlesList
        {
            get => _ArticlesList;
            set => SetProperty(ref _ArticlesList, value);
        }

        private bool isArticlesTitleVisible;
        public bool IsArticlesTitleVisible
        {
            get => isArticlesTitleVisible;
            set => SetProperty(ref isArticlesTitleVisible, value);
        }

        public DoctorListResponseDTO VisitingDoctorsList
        {
            get => _VisitingDoctorsList;
            set => SetProperty(ref _VisitingDoctorsList, value);
        }

        public bool IsDataNotLoaded
        {
            get => isDataNotLoaded;
            set => SetProperty(ref isDataNotLoaded, value);
        }

        public bool IsCareRemindersNotLoaded
        {
            get => isCareRemindersNotLoaded;
            set => SetProperty(ref isCareRemindersNotLoaded, value);
        }

        public bool IsAppointmentsNotLoaded
        {
            get => isAppointmentsNotLoaded;
            set => SetProperty(ref isAppointmentsNotLoaded, value);
        }

        public bool IsArticlesNotLoaded
        {
            get => isArticlesNotLoaded;
            set => SetProperty(ref isArticlesNotLoaded, value);
        }

        public bool IsHomeCareTypeListNotLoaded
        {
            get => isHomeCareTypeListNotLoaded;
            set => SetProperty(ref isHomeCareTypeListNotLoaded, value);
        }

        public bool IsFavoriteDoctorsNotLoaded
        {
            get => isFavoriteDoctorsNotLoaded;
            set => SetProperty(ref isFavoriteDoctorsNotLoaded, value);
        }

        private bool notificationIconVisibility;
        public bool NotificationIconVisibility
        {
            get => notificationIconVisibility;
            set => SetProperty(ref notificationIconVisibility, value);
        }

        public bool IsVisitingDoctorsSectionVisible
        {
            get => _isVisitingDoctorsSectionVisible;
            set => SetProperty(ref _isVisitingDoctorsSectionVisible, value);
        }

        /// <summary>
        /// Initialized from the language at construction, so the section is visible only when
        /// ApplicationProperties.Language is "ar". This matches GetArticles, which returns
        /// immediately for any other language.
        /// </summary>
        bool _isArticlesSectionVisible = ApplicationProperties.Language == "ar";

        public bool IsArticlesSectionVisible
        {
            get => _isArticlesSectionVisible;
            set => SetProperty(ref _isArticlesSectionVisible, value);
        }

        /// <summary>
        /// Set by GetArticles when more than three articles come back; only three are ever placed
        /// in ArticlesList.
        /// </summary>
        private bool isShowMoreArticles;
        public bool IsShowMoreArticles
        {
            get => isShowMoreArticles;
            set => SetProperty(ref isShowMoreArticles, value);
        }

        /// <summary>
        /// Starts empty. LoadThreeDaysAppointments replaces it with the sorted, formatted list
        /// built by SettingAppointementListProperties.
        /// </summary>
        private ObservableCollection<UserReservationUIModel> _nearestAppointments = new ObservableCollection<UserReservationUIModel>();
        public ObservableCollection<UserReservationUIModel> NearestAppointments
        {
            get => _nearestAppointments;
            set => SetProperty(ref _nearestAppointments, value);
        }

        private bool notificationCountVisibility;
        public bool NotificationCountVisibility
        {
            get => notificationCountVisibility;
            set => SetProperty(ref notificationCountVisibility, value);
        }

        /// <summary>
        /// Unread count from the notification context. NotificationIconTappedCommandExecute zeroes
        /// it locally before opening the notification center.
        /// </summary>
        private int notificationCount;
        public int NotificationCount
        {
            get => notificationCount;
            set => SetProperty(ref notificationCount, value);
        }
        /// <summary>
        /// Evaluated from CurrentUser on every read and false when no user is set. With no backing
        /// field it raises no change notification of its own, so views only refresh it when
        /// something else prompts a re-read.
        /// </summary>
        public bool IsUserNameCharsVisible
        {
            get
            {
                if (CurrentUser != null && CurrentUser.IsCharachtersVisible)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Filled by GetQMSBusinessUnit. SubmitHospitalOfQmsCommandExecute acts on the first entry
        /// whose IsSelected is true.
        /// </summary>
        private ObservableCollection<QMSHospitalUI> _QMSBusinessUnitsList = new ObservableCollection<QMSHospitalUI>();

        public ObservableCollection<QMSHospitalUI> QMSBusinessUnitsList
        {
            get { return _QMSBusinessUnitsList; }
            set { SetProperty(ref _QMSBusinessUnitsList, value); }
        }

        /// <summary>
        /// Filled by GetQueuingAppointements for one hospital and handed to the MonitorQueue page
        /// as QueuingList.
        /// </summary>
        private ObservableCollection<QueueAppointmentsUI> _QueueAppointments = new ObservableCollection<QueueAppointmentsUI>();

        public ObservableCollection<QueueAppointmentsUI> QueueAppointments
        {
            get { return _QueueAppointments; }
            set { SetProperty(ref _QueueAppointments, value); }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Stores the contexts and the four tab view models, then builds the commands. iniCommands
        /// must run before LoadingCommand.Execute because iniCommands is what creates
        /// LoadingCommand; reversing the two calls would dereference a null command.
        /// </summary>
        public GalteRiaMainPageViewModel(DynamicUIContext dynamicUIContext, GamificationsContext gamificationsContext, RatingContext ratingContext, AppointementContext appointementContext, ProfileContext profileContext, MedicalRecordContext medicalRecordContext, UserFavoritesContext userFavoritesContext, DoctorContext doctorContext, OfferContext offerContext, NotificationCenterContext notificationCenterContext, QueueContext queueContext, CareCalendarContext careCalendarContext, UserMedicalRecordViewModel TimelineVM, BookingTabViewViewModel BookingVM, MoreTabViewViewModel MoreVM, OffersTabViewViewModel OfferVM, IMapper mapper, INavigationService navigationService)
        : base(mapper, navigationService)
        {
            _userFavoritesContext = userFavoritesContext;
            _ratingContext = ratingContext;
            _dynamicUIContext = dynamicUIContext;
            _doctorContext = doctorContext;
            _profileContext = profileContext;
            _notificationCenterContext = notificationCenterContext;
            AppointementContext = appointementContext;
            _gamificationsContext = gamificationsContext;
            _offerContext = offerContext;
            _queueContext = queueContext;
            _CareCalendarContext = careCalendarContext;
            Booking_ViewModel = BookingVM;
            More_ViewModel = MoreVM;
            offer_ViewModel = OfferVM;
            Timeline_ViewModel = TimelineVM;
            iniCommands();
            // ICommand.Execute returns void, so the constructor cannot await Loading. Construction
            // finishes while the settings fetch and update check are still running.
            LoadingCommand.Execute(null);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Creates every command of the page. All but LoadingCommand call Prism's
        /// ObservesCanExecute on IsNotNavigating, so they are disabled while that property is false
        /// and re-evaluated when it changes. All but LoadingCommand and GoBackCommand pass
        /// LogUnhandledException as the third argument.
        /// </summary>
        private void iniCommands()
        {
            FavDocCommand = new BaseCommandHandler(NavigateToFavoriteDoctorsCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            GoToCustomerinfoCommand = new BaseCommandHandler<object>(GoToCustomerinfoCommandExceute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            LoadingCommand = new BaseCommandHandler(async () => await Loading(), null, null);
            ShareArticleURLCommand = new BaseCommandHandler<object>(ShareArticleURLExec, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NotificationIconTappedCommand = new BaseCommandHandler(NotificationIconTappedCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateToDoctorProfileCommand = new BaseCommandHandler<object>(NavigateToDoctorProfileCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateToAppointmentsCommand = new BaseCommandHandler(NavigateToAppointmentsCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            GoToArticleDetails = new BaseCommandHandler<object>(GoToArticleDetailsExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            GoToBookingCommand = new BaseCommandHandler(GoToBookingCommandExceute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            SeeAllVisitingDoctorsCommand = new BaseCommandHandler(SeeAllVisitingDoctorsCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            GoBackCommand = new BaseCommandHandler<object>(GoBackCommandExecute, null, null).ObservesCanExecute(() => IsNotNavigating);
            NavigatToQueueCommand = new BaseCommandHandler<object>(NavigatToMonitorQueueCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigatToGetNumberCommand = new BaseCommandHandler(NavigatToQueueCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            // Computed once here, so the logout option reflects the guest state at construction
            // time only.
            IsShowLogOut = !ApplicationProperties.IsGuest;
            HomeCareTypeClickedCommand = new BaseCommandHandler<object>(HomeCareTypeClickedCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ToSpecialityCommand = new BaseCommandHandler<object>(ToSpecialityCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            HomeCardsActionCommand = new BaseCommandHandler<object>(HomeCardCommandActionMethod, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            SubmitHospitalOfQms = new BaseCommandHandler(SubmitHospitalOfQmsCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            //Loading
            LoadDashBoardDataCommand = new BaseCommandHandler(LoadDashBoardDataCommandExec, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateToWhatsAppCommand = new BaseCommandHandler(NavigateToWhatsAppCommandExec, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            SubmitDidnotAttandCommand = new BaseCommandHandler<object>(SubmitDidnotAttandCommandExcuted, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            SelectedAnwserChangedCommand = new BaseCommandHandler<object>(SelectedAnwserChangedCommandExcuted, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            DismissCommand = new BaseCommandHandler<object>(DismissRatingItem, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            DidNotAttendCommand = new BaseCommandHandler<object>(DidNotAttendCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            RateBarCommand = new BaseCommandHandler<object>(RateBarCommandCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            SelectedReminderTypeCommand = new BaseCommandHandler<object>(SelectedReminderTypeCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            LikeArticleCommand = new BaseCommandHandler<object>(LikeArticleExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            AddArticleToFavoriteCommand = new BaseCommandHandler<object>(AddArticleToFavoriteExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            CommentIconClickedCommand = new BaseCommandHandler<object>(CommentIconClickedCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateToArticlesListCommand = new BaseCommandHandler(NavigateToArticlesListExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
        }

        /// <summary>
        /// IsBusy acts as a re-entry guard: a second tap while the first navigation is still
        /// running returns at once instead of pushing the articles list twice.
        /// </summary>
        private async void NavigateToArticlesListExecute()
        {
            if (IsBusy)
                return;
            IsBusy = true;
            await NavigateToAsync("ArticlesList", null, true, true);
            IsBusy = false;
        }

        /// <summary>
        /// Toggles the favorite state of an article. The network and IsBusy checks come first so
        /// nothing is sent offline or while another busy operation runs. The final local state
        /// follows the server's reply message, not the value that was sent.
        /// </summary>
        private async void AddArticleToFavoriteExecute(object obj)
        {
            if (obj == null)
                return;
            if (!CheckNetworkConnection())
                return;
            if (IsBusy) return;
            try
            {
                IsBusy = true;
                ArticlesUI ArticleObj = (ArticlesUI)obj;
                // Sends 0 when the article is already a favorite and 1 when it is not.
                int addedOrRemoved = ArticleObj.user_favorite ? 0 : 1;
                var result = await _articlesContext.AddArticleToFavoriteOrNot(ArticleObj.id, GetUserId(), addedOrRemoved);

                // Updates the entry in ArticlesList with the same id rather than the object passed
                // in, so the change lands on the instance the list shows.
                var articleToUpdate = ArticlesList.FirstOrDefault(x => x.id == ArticleObj.id);
                // Only a reply message equal to Resource.ArrticleIsFav marks the article favorite;
                // any other message, whatever was requested, marks it not favorite.
                if (result.message == Resource.ArrticleIsFav)
                {
                    articleToUpdate.user_favorite = true;
                }
                else
                {
                    articleToUpdate.user_favorite = false;
                }
                IsBusy = false;
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Opens an article positioned at its comments. Guests are sent to Login with the same
        /// ArticleId and ScrollToComment parameters plus ReturnPage set to ArticleDetails.
        /// </summary>
        private async void CommentIconClickedCommandExecute(object obj)
        {
            var article = (ArticlesUI)obj;
            var param = new NavigationParameters
            {
                { "ArticleId", article.id },
                { "ScrollToComment", true }
            };

            if (ApplicationProperties.IsGuest)
            {
                param.Add("ReturnPage", "ArticleDetails");
                await NavigateToAsync("Login", param, true, true);
            }
            else
            {
                await NavigateToAsync("ArticleDetails", param, true, true);
            }
        }

        /// <summary>
        /// Toggles the like on an article and adjusts the shown like count locally instead of
        /// reloading. The reply message decides the direction. Example: an article with likes 10
        /// and user_like false sends 1; any reply other than Resource.UnlikedArticle sets user_like
        /// to true and likes to 11.
        /// </summary>
        private async void LikeArticleExecute(object obj)
        {
            if (obj == null)
                return;
            if (!CheckNetworkConnection())
                return;
            if (IsBusy) return;
            try
            {
                IsBusy = true;
                ArticlesUI ArticleObj = (ArticlesUI)obj;
                // Sends 0 when the user already likes the article and 1 otherwise.
                int addedOrRemoved = ArticleObj.user_like ? 0 : 1;
                var result = await _articlesContext.LikeOrUnlikeArticle(ArticleObj.id, GetUserId(), addedOrRemoved);

                var articleToUpdate = ArticlesList.FirstOrDefault(x => x.id == ArticleObj.id);
                if (result.message == Resource.UnlikedArticle)
                {
                    articleToUpdate.user_like = false;
                    articleToUpdate.likes--;
                }
                else
                {
                    articleToUpdate.user_like = true;
                    articleToUpdate.likes++;
                }
                IsBusy = false;
            }
            catch (Exception e)
            {

                IsBusy = false;
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Records the load-more event, then opens the favorites page; it is wired to
        /// FavDocCommand.
        /// </summary>
        private async Task NavigateToFavoriteDoctorsCommandExecute()
        {
            EventsHelper.TrackEvent("FavoriteDoctors_LoadMore_Clicked", null);
            await NavigateToAsync("MyFavorite", null, true, true);
        }

        /// <summary>
        /// Opens the add-reminder page for the tapped record type after recording its analytics
        /// event. Guests go to Login with ReturnPage AddRecordReminder and the ReminderType
        /// parameter. Signed-in users are navigated through NavigationService.NavigateAsync
        /// directly rather than the NavigateToAsync helper used elsewhere.
        /// </summary>
        private async Task SelectedReminderTypeCommandExecute(object obj)
        {
            if (obj == null)
                return;
            var ReminderType = (MedicalRecordTypes)obj;
            handleReminderEvent(ReminderType);
            var param = new NavigationParameters
            {
                { "ReminderType", ReminderType }
            };
            if (ApplicationProperties.IsGuest)
            {
                param.Add("ReturnPage", "AddRecordReminder");
                await NavigateToAsync("Login", param, true, true);
            }
            else
            {
                await NavigationService.NavigateAsync("AddRecordReminder", param);
            }
        }

        /// <summary>
        /// Maps a record type Id to its analytics event. Ids 5, 6, 4, 12, 1 and 13 each record one
        /// event; 2 and 3 record nothing, and any other Id falls through with no event.
        /// </summary>
        private void handleReminderEvent(MedicalRecordTypes obj)
        {
            switch (obj.Id)
            {
                case 5:
                    EventsHelper.TrackEvent("AddReminder_Lab_Clicked", null);
                    break;
                case 6:
                    EventsHelper.TrackEvent("AddReminder_RadiationReminder_Clicked", null);
                    break;
                case 4:
                    EventsHelper.TrackEvent("AddReminder_Procedure_Clicked", null);
                    break;
                case 12:
                    EventsHelper.TrackEvent("AddReminder_Examination_Clicked", null);
                    break;
                case 1:
                    EventsHelper.TrackEvent("AddReminder_Medication_Clicked", null);
                    break;
                case 2:
                case 3:
                    break;
                case 13:
                    EventsHelper.TrackEvent("AddReminder_FollowUp_Clicked", null);
                    break;
            }
        }

        /// <summary>
        /// Opens a WhatsApp chat in the system browser. The event is recorded first. Any exception
        /// from building the link or opening the browser is caught and discarded without logging.
        /// </summary>
        private async void NavigateToWhatsAppCommandExec()
        {
            try
            {
                EventsHelper.TrackEvent("Home_WhatsAppWidged_Clicked", null);

                // A null location or "egypt" gives prefix "2"; any other location value, "ksa"
                // included, gives "966". The prefix is placed directly in front of WhatsAppNumber
                // in the phone query.
                string locationNumberCode = ApplicationProperties.Location == null ? "2" : ApplicationProperties.Location == "egypt" ? "2" : "966";
                string customerServiceWhatsNumber = "https://api.whatsapp.com/send?phone=" + locationNumberCode + WhatsAppNumber;

                await Browser.OpenAsync(customerServiceWhatsNumber, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Wired to ToSpecialityCommand. The command parameter is not read; it records the event
        /// and opens the risk assessment specialities.
        /// </summary>
        private async void ToSpecialityCommandExecute(object obj)
        {
            EventsHelper.TrackEvent("Home_RiskAssessmentWidged_Clicked", null);

            await NavigateToAsync("RiskAssessmentSpeciality", null, true, true);
        }

        /// <summary>
        /// Opens the system phone dialer with PhoneNumberByCity. Xamarin.Essentials throws when
        /// dialing is not supported on the device, and that exception is logged here instead of
        /// propagating.
        /// </summary>
        private void OpenDailer(int HomeCareType)
        {
            try
            {
                PhoneDialer.Open(PhoneNumberByCity);
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Handles a tap on a home care service by its ActionCode. "ambulance" and "emergency" push
        /// a call-now popup. "doctor-visit", "nurse-visit", "physiotherapy", "lab" and "rad" each
        /// record their own event and open HomeCareReservationDetails. Any other code does nothing.
        /// Null input, no network or IsBusy stop it before any popup or navigation.
        /// </summary>
        public async Task HomeCareTypeClickedCommandExecute(object obj)
        {
            if (obj == null)
                return;
            if (!CheckNetworkConnection())
                return;
            if (IsBusy) return;

            var obje = (HomeCareType)obj;
            // The Rg.Plugins popup stack singleton, used to push the call-now popups.
            IPopupNavigation popupNavigation = Rg.Plugins.Popup.Services.PopupNavigation.Instance;
            switch (obje.ActionCode)
            {
                case "ambulance":
                    // Returning while the flag is set stops repeated taps from stacking several
                    // ambulance popups. The popup's background command is the only place in this
                    // class that clears the flag again.
                    if (AmbulancePopVisible) // To Avoid Showing Many Popups
                        return;
                    AmbulancePopVisible = true;
                    EventsHelper.TrackEvent("HomeCareServices_Ambulance_Clicked", null);
                    await popupNavigation.PushAsync(new HomeCarePopup
                    {
                        CallNowCommand = new DelegateCommand(() => OpenDailer(1)),
                        HomeCareTypeName = Resource.Ambulance,
                        HomeCareTypeImage = "AmbulancePopup.png",
                        HomeCareTypeMsg = Resource.DoYouNeedAn,
                        BackgroundClickedCommand = new DelegateCommand(() =>
                        {
                            AmbulancePopVisible = false;
                        })
                    });
                    break;
                case "emergency":
                    // Same guard as the ambulance case, using EmergencyPopVisible.
                    if (EmergencyPopVisible) // To Avoid Showing Many Popups
                        return;
                    EmergencyPopVisible = true;
                    EventsHelper.TrackEvent("HomeService_EmergencyDoctor_Clicked", null);
                    await popupNavigation.PushAsync(new HomeCarePopup
                    {
                        CallNowCommand = new DelegateCommand(() => OpenDailer(2)),
                        HomeCareTypeName = Resource.EmergencyRoom,
                        HomeCareTypeImage = "emergency.png",
                        HomeCareTypeMsg = Resource.DoYouNeedAn,
                        BackgroundClickedCommand = new DelegateCommand(() =>
                        {
                            EmergencyPopVisible = false;
                        })
                    });
                    break;
                case "doctor-visit":
                    {
                        EventsHelper.TrackEvent("HomeService_DoctorVisit_Clicked", null);
                        // The tapped HomeCareType itself travels as HomeCareTypeAction, together
                        // with the current country and city ids and FromKsaDashboard set to true.
                        // The four other reservation cases below build the identical parameter
                        // set.
                        var param = new NavigationParameters
                        {
                            { "HomeCareTypeAction", obj },
                            { "CountryId", LocationHelpers.GetCountryId() },
                            { "CityId", LocationHelpers.GetCityId() },
                            { "FromKsaDashboard", true }
                        };
                        await NavigateToAsync("HomeCareReservationDetails", param, true, true);
                    }
                    break;


                case "nurse-visit":
                    {
                        EventsHelper.TrackEvent("HomeService_NurseVisit_Clicked", null);
                        var param = new NavigationParameters
                        {
                            { "HomeCareTypeAction", obj },
                            { "CountryId", LocationHelpers.GetCountryId() },
                            { "CityId", LocationHelpers.GetCityId() },
                            { "FromKsaDashboard", true }
                        };
                        await NavigateToAsync("HomeCareReservationDetails", param, true, true);
                    }
                    break;

                case "physiotherapy":
                    {
                        EventsHelper.TrackEvent("HomeService_Physiotherapy_Click", null);
                        var param = new NavigationParameters
                        {
                            { "HomeCareTypeAction", obj },
                            { "CountryId", LocationHelpers.GetCountryId() },
                            { "CityId", LocationHelpers.GetCityId() },
                            { "FromKsaDashboard", true }
                        };
                        await NavigateToAsync("HomeCareReservationDetails", param, true, true);
                    }
                    break;

                case "lab":
                    {
                        EventsHelper.TrackEvent("HomeServices_LabHomeService_Clicked", null);
                        var param = new NavigationParameters
                        {
                            { "HomeCareTypeAction", obj },
                            { "CountryId", LocationHelpers.GetCountryId() },
                            { "CityId", LocationHelpers.GetCityId() },
                            { "FromKsaDashboard", true }
                        };
                        await NavigateToAsync("HomeCareReservationDetails", param, true, true);
                    }
                    break;

                case "rad":
                    {
                        EventsHelper.TrackEvent("HomeServices_RadHomeService_Clicked", null);
                        var param = new NavigationParameters
                        {
                            { "HomeCareTypeAction", obj },
                            { "CountryId", LocationHelpers.GetCountryId() },
                            { "CityId", LocationHelpers.GetCityId() },
                            { "FromKsaDashboard", true }
                        };
                        await NavigateToAsync("HomeCareReservationDetails", param, true, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Loads appointments awaiting a rating. The section is hidden first, so a guest, an
        /// offline device, a null reply or an empty list all leave it hidden. It is shown only when
        /// at least one mapped item exists.
        /// </summary>
        private async Task GetLatestappointements()
        {
            RatingSectionVisible = false;
            if (IsGuest) return;
            if (!CheckNetworkConnection())
                return;
            try
            {
                IsBusy = true;
                var result = await _ratingContext.GetLatestAppointementList(ApplicationProperties.ActiveUserID);
                if (result != null)
                {
                    Ratingitems = Mapper.Map<List<LatestAppointementUIModel>>(result).ToObservableCollection<LatestAppointementUIModel>();
                    if (Ratingitems.Count > 0)
                    {
                        RatingSectionVisible = true;
                        // One item takes the full width less 12. More items take that width times
                        // 0.8 on phones and 0.5 otherwise. Example with a 400 wide screen: one
                        // item is 388, several on a phone are 310.4 each, on a tablet 194.
                        ProperRatingItemsCollectionViewSize = Ratingitems?.Count == 1 ? (ApplicationProperties.ScreenWidth - 12) : ((ApplicationProperties.ScreenWidth - 12) * (Device.Idiom == TargetIdiom.Phone ? 0.8 : 0.5));
                    }
                }
            }
            catch (Exception ex)
            {
                RatingSectionVisible = false;
                LogUnhandledException(ex);
            }
            finally { IsBusy = false; }
        }

        /// <summary>
        /// Opens the rating page for one appointment, passing its ReservationId. The event is
        /// recorded even when the parameter is null.
        /// </summary>
        private async Task RateBarCommandCommandExecute(object obj)
        {
            EventsHelper.TrackEvent("Rating_RatingStars_Clicked", null);
            if (obj == null)
                return;
            var ratingObject = obj as LatestAppointementUIModel;
            var param = new NavigationParameters
            {
                {"ReservationId",ratingObject.ReservationId }
            };
            await NavigateToAsync("RatingActions", param, true, true);
        }

        /// <summary>
        /// Opens the missed-appointment feedback popup for one rating item. The reason list and the
        /// popup are rebuilt on every call, so previous selections and text are not carried over.
        /// </summary>
        private async Task DidNotAttendCommandExecute(object obj)
        {
            EventsHelper.TrackEvent("Rating_DidnotAttend_Clicked", null);
            if (obj == null)
                return;
            var RatingObject = obj as LatestAppointementUIModel;
            // The first reason, NotAvailable, starts checked, so the submit handler always finds
            // one checked entry even if the user never changes the answer.
            DidnotAttandReasonlist = new List<DidnotAttandClass>
                            {
                                new DidnotAttandClass {Id = DidnotAttandReason.NotAvailable,Name =Resource.WasnotAvailable,IsChecked=true},
                                new DidnotAttandClass {Id = DidnotAttandReason.AppointmentwasInappropriate,Name=Resource.AppointmentWasnotAppropriate},
                                new DidnotAttandClass {Id = DidnotAttandReason.DoctorApologies,Name=Resource.DoctorApologize},
                                new DidnotAttandClass {Id = DidnotAttandReason.Other,Name=Resource.Other}
                            };

            // The submit command hides the keyboard and then submits with the rating item captured
            // here. Answer changes go through SelectedAnwserChangedCommandExcuted, which also
            // re-evaluates the submit button.
            DidnotAttandPopup = new FeedbackPopup
            {
                PopupMsg = Resource.SorryMissedAppointment,
                PopupAnswersTitle = Resource.ChooseReason,
                ReasonTextTitle = Resource.YourReason,
                ReasonTextPlaceholder = Resource.ReasonPlaceholder,
                ReasonTextError = Resource.ReasonError,
                AnswersList = DidnotAttandReasonlist,
                IsSadEmotionVisible = true,
                SubmitAnswerCommand = new DelegateCommand<object>(async o =>
                {
                    DependencyService.Get<IKeyboardHelper>(DependencyFetchTarget.GlobalInstance).HideKeyboard();
                    await SubmitDidnotAttandCommandExcuted(RatingObject);
                }),
                AnswerSelectedChangedCommand = new DelegateCommand<object>(SelectedAnwserChangedCommandExcuted)
            };

            await PopupNavigation.Instance.PushAsync(DidnotAttandPopup);
        }

        /// <summary>
        /// Sends the chosen missed-appointment reason for one reservation. On a true result it
        /// removes the item from the rating list, closes the feedback popup and shows a thank-you
        /// popup that offers booking. A false result changes nothing; exceptions are logged and
        /// IsBusy is always cleared in finally.
        /// </summary>
        private async Task SubmitDidnotAttandCommandExcuted(object obj)
        {
            if (!CheckNetworkConnection())
                return;
            if (IsBusy) return;
            try
            {
                IsBusy = true;
                var RatingObject = obj as LatestAppointementUIModel;
                // ReasonId is the Id of the single checked reason, cast to int, and ReasonText is
                // whatever the popup currently holds.
                var model = new MissedAppointmentReasonDTO
                {
                    ReservationId = RatingObject.ReservationId,
                    UserId = CurrentUser.userId,
                    ReasonId = (int)DidnotAttandReasonlist.FirstOrDefault(u => u?.IsChecked == true).Id,
                    ReasonText = DidnotAttandPopup.ReasonText
                };
                var result = await _ratingContext.SumbitMissedAppointmentReason(model);

                if (result)
                {
                    // The Book button switches to the booking tab through GoToBookingCommand and
                    // then pops the thank-you popup. Close and background taps only pop it.
                    var SucessMsg = new SucessMessagePopup
                    {
                        IsActionBtnVisible = true,
                        PopUpImageSrc = "ic_rating_thanks",
                        PopUpTitle = Resource.Thank,
                        PopUpMsg = Resource.SorryMissedAppointment,
                        BookingBtnText = Resource.Book,
                        CloseBtnText = Resource.CloseAction,
                        PopUpBookingBtnCommand = new Command(async () =>
                        {
                            GoToBookingCommand.Execute(); await PopupNavigation.Instance.PopAsync();
                        }),
                        PopUpCloseBtnCommand = new Command(async () => await PopupNavigation.Instance.PopAsync()),
                        BackgroundClickedCommand = new Command(async () => await PopupNavigation.Instance.PopAsync())
                    };

                    RemoveItemFromRatingList(RatingObject);

                    // The feedback popup is popped before the thank-you popup is pushed, so the
                    // pop removes the feedback popup and not the new one.
                    await PopupNavigation.Instance.PopAsync();
                    await PopupNavigation.Instance.PushAsync(SucessMsg);
                }
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Skips rating one appointment. The item is removed from the list before the server call,
        /// so it disappears immediately. If SkipRatingItem fails the failure is only logged and the
        /// item stays removed locally.
        /// </summary>
        private async Task DismissRatingItem(object obj)
        {
            EventsHelper.TrackEvent("Rating_Skip_Clicked", null);
            if (!CheckNetworkConnection())
                return;
            if (obj == null)
                return;
            if (IsBusy) return;

            var ratingObject = obj as LatestAppointementUIModel;
            RemoveItemFromRatingList(ratingObject);
            try { await _ratingContext.SkipRatingItem(ratingObject.ReservationId); }
            catch (Exception ex) { LogUnhandledException(ex); }
        }

        /// <summary>
        /// Keeps exactly one reason checked and re-evaluates the submit button. All entries are
        /// unchecked and then the entry with the selected Id is checked, so selecting the same
        /// reason twice leaves it checked.
        /// </summary>
        private void SelectedAnwserChangedCommandExcuted(object obj)
        {
            if (obj == null)
                return;

            try
            {
                var Selected = (DidnotAttandClass)obj;
                DidnotAttandReasonlist?.ForEach(x => x.IsChecked = false);
                DidnotAttandReasonlist.FirstOrDefault(u => u?.Id == Selected.Id).IsChecked = true;

                // Assigns a new list copy so the popup receives a different instance for
                // AnswersList and refreshes the checked marks.
                DidnotAttandPopup.AnswersList = new List<DidnotAttandClass>(DidnotAttandReasonlist);

                // The condition groups as (Other selected and reason empty) or reason longer than
                // 150. Example: "Other" with empty text disables submit; any reason with 151
                // characters of text disables it; NotAvailable with empty text keeps it enabled.
                if (Selected.Id == DidnotAttandReason.Other && DidnotAttandPopup.ReasonText.Length <= 0 ||
                    DidnotAttandPopup.ReasonText.Length > 150)
                {
                    DidnotAttandPopup.IsSubmitBtnEnabled = false;
                }
                else
                {
                    DidnotAttandPopup.IsSubmitBtnEnabled = true;
                }
            }
            catch (Exception ex) { IsBusy = false; LogUnhandledException(ex); }
        }

        /// <summary>
        /// Removes a rating card and resizes the rest. The sizing differs from
        /// GetLatestappointements: one remaining item gets screen width less 12, any other count
        /// gets 0.9 of the screen width, for example 360 on a 400 wide screen.
        /// </summary>
        private void RemoveItemFromRatingList(LatestAppointementUIModel item)
        {
            Ratingitems.Remove(item);
            ProperRatingItemsCollectionViewSize = Ratingitems?.Count == 1 ? (ApplicationProperties.ScreenWidth - 12) : (ApplicationProperties.ScreenWidth * 0.9);

            // Wrapping the remaining items in a new collection makes the setter raise a change
            // notification for Ratingitems, so bound lists rebind to the reduced set.
            Ratingitems = new ObservableCollection<LatestAppointementUIModel>(Ratingitems);
            if (Ratingitems.Count == 0)
                RatingSectionVisible = false;
        }

        /// <summary>
        /// Command entry point for a manual dashboard reload; failures clear IsBusy and are logged
        /// rather than reaching the command.
        /// </summary>
        private async Task LoadDashBoardDataCommandExec()
        {
            try
            {
                await LoadDashBoardData();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Startup routine run once from the constructor. It fetches mobile settings, then, while
        /// AppConfiguration.CheckAppUpdate is set and the device is online, shows the update popup
        /// when NeedUpdqate reports one. Without a connection it returns before the final two
        /// assignments, so CheckAppUpdate and the exception-handler flag keep their previous
        /// values.
        /// </summary>
        private async Task Loading()
        {
            IsGuest = ApplicationProperties.IsGuest;

            // The settings are fetched before the update check, and that check reads NeedUpdqate
            // and CanUseApp.
            await _articlesContext.GetMobileLocalSettings();
            if (AppConfiguration.CheckAppUpdate)
            {
                AppConfiguration.CheckAppUpdate = true;
                if (!CheckNetworkConnection())
                    return;
                if (NeedUpdqate())
                {
                    // Clears IsBusy so the busy state does not remain while the update popup is
                    // displayed.
                    if (IsBusy)
                        IsBusy = false;
                    // Static flag marking that the update popup is up; the action and cancel
                    // commands reset it.
                    BaseViewModel.IsUpdatePopup = true;
                    // When CanUseApp() is false the popup has no close or cancel button and
                    // ignores background taps, so the update is forced. The back-button command
                    // does nothing in either case.
                    await PopupNavigation.Instance.PushAsync(new Update_PopupDialog()
                    {
                        MsgBody = Resource.NewUpdateMessageTxt,
                        ActionButtonText = Resource.UpdateTxt,
                        CenterImageSource = "Img_Update.png",
                        HasCloseButton = CanUseApp(),
                        HasCancelButton = CanUseApp(),
                        CloseWhenBackgroundIsClicked = CanUseApp(),
                        PopUpBackButtonCommand = new DelegateCommand<object>(obj => { return; }),
                        ActionButtonCommand = new DelegateCommand(async () =>
                        {
                            try
                            {
                                if (!CheckNetworkConnection())
                                    return;
                                // On Android the Play Store link is opened only when Google
                                // services are available; otherwise nothing is opened but the flag
                                // reset and event below still run.
                                if (Device.RuntimePlatform == "Android")
                                {
                                    if (IsGoogleServicesAvailable)
                                        await Browser.OpenAsync(URI.PlayStore);
                                }
                                else if (Device.RuntimePlatform == "iOS")
                                {
                                    await Browser.OpenAsync(URI.AppStore, BrowserLaunchMode.SystemPreferred);
                                    // The iOS path returns right after opening the App Store, so
                                    // IsUpdatePopup stays true and no update event is recorded for
                                    // iOS.
                                    return;
                                }

                                BaseViewModel.IsUpdatePopup = false;
                                // CanUseApp() decides whether the tap is recorded as an optional
                                // or a forced update.
                                if (CanUseApp())
                                    EventsHelper.TrackEvent("OptionalUpdate_Update_Clickable", null);
                                else
                                    EventsHelper.TrackEvent("ForcedUpdate_Update_Clickable", null);
                            }
                            catch (Exception e)
                            {
                                BaseViewModel.IsUpdatePopup = false;
                                IsBusy = false;
                                LogUnhandledException(e);
                            }
                        }).ObservesCanExecute(() => IsNotNavigating),
                        CancelButtonCommand = new DelegateCommand(async () =>
                        {
                            // Cancel runs only when CanUseApp() is true, the can-execute delegate
                            // passed with it. It records the event, clears IsBusy, pops the popup
                            // and then resets the update flag.
                            EventsHelper.TrackEvent("OptionalUpdate_Later_Clickable", null);
                            IsBusy = false;
                            await PopupNavigation.Instance.PopAsync();
                            BaseViewModel.IsUpdatePopup = false;
                        }, () => CanUseApp())
                    });
                }
            }
            AppConfiguration.CheckAppUpdate = true;
            IsEnabledSubscriptedOnExceptionHandlers = false;
        }

        /// <summary>
        /// Clears the unread count and its badge on the page before opening the notification
        /// center. The app icon badge set in GetUserNotificationCount is not touched here.
        /// </summary>
        private async Task NotificationIconTappedCommandExecute()
        {
            EventsHelper.TrackEvent("Titlebar_NotificationIcon_Clicked", null);
            NotificationCountVisibility = false;
            NotificationCount = 0;
            await NavigateToAsync("NotificationCenterPage", null, true, true);
        }

        /// <summary>
        /// Shares the article link, built by appending the article's slug to URI.BaseURLShare.
        /// Non-article input is ignored, and failures from the share sheet are logged.
        /// </summary>
        private async Task ShareArticleURLExec(object obj)
        {
            var item = obj as ArticlesUI;
            if (item == null) { return; }
            try
            {
                await Share.RequestAsync(URI.BaseURLShare + item.slug);
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }

        }

        /// <summary>
        /// Reloads every dashboard section. Care reminders load synchronously first; the remaining
        /// loaders are started together so their server calls overlap. Nothing loads without a
        /// connection.
        /// </summary>
        private async Task LoadDashBoardData()
        {
            try
            {
                IsGuest = ApplicationProperties.IsGuest;

                if (!CheckNetworkConnection())
                    return;

                GetCareReminders();
                // Task.WhenAny completes as soon as any one loader finishes; the others keep
                // running and update their own properties when they complete. The loaders here
                // catch and log their own exceptions instead of relying on the catch below.
                await Task.WhenAny(
                    GetLatestappointements(),
                    GetArticles(),
                    GetVisitingDoctors(),
                    GetUserNotificationCount(),
                    SetRelatedAccounts(),
                    LoadThreeDaysAppointments(),
                    GetHotline(),
                    GetHomeCards(),
                    GetHealthScoreProgressValue(),
                    GetHomeCareServices(LocationHelpers.GetCountryId()),
                    GetFavoriteDoctorsPerUser(),
                    LoadHotOffer());
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Loads the hot offers for the current country only when SingletonOffer reports they need
        /// updating. A non-empty reply is stored in the singleton, the update flag is cleared, and
        /// the items are mapped and sized. A null or empty reply leaves the flag set, so the next
        /// dashboard load asks again.
        /// </summary>
        private async Task LoadHotOffer()
        {
            try
            {
                if (!CheckNetworkConnection())
                    return;

                var CountryId = LocationHelpers.GetCountryId();
                if (SingletonOffer.CurrentInstance.IsHotOfferNeedUpdate())
                {
                    var hotOfferResult = await _offerContext.GetHotOffer(CountryId);
                    if (hotOfferResult != null && hotOfferResult?.Count > 0)
                    {
                        SingletonOffer.CurrentInstance.SetHotOffer(hotOfferResult);
                        SingletonOffer.CurrentInstance.SetHotOfferNeedUpdateValue(false);
                        HotOfferItems = Mapper.Map<ObservableCollection<OfferUIModel>>(hotOfferResult);
                        // One offer takes screen width less 12; two take 0.7 of the screen on
                        // phones or 0.5 otherwise; three or more take 0.7 on phones or 0.4
                        // otherwise. Example on a 400 wide screen: 388, then 280 or 200, then 280
                        // or 160.
                        ProperHotOfferCollectionViewSize = HotOfferItems?.Count == 1 ? (ApplicationProperties.ScreenWidth - 12) : HotOfferItems?.Count == 2 ? ((ApplicationProperties.ScreenWidth) * (Device.Idiom == TargetIdiom.Phone ? 0.7 : 0.5)) : ((ApplicationProperties.ScreenWidth) * (Device.Idiom == TargetIdiom.Phone ? 0.7 : 0.4));
                        IsHotOfferItemsNotLoaded = false;
                    }
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Derives the health-score texts from ProgressBarPrecentage. Any value below 100 gives the
        /// not-yet-verified title and body, and 100 or more gives the verified ones.
        /// </summary>
        private void HandelingProgessBarCases()
        {
            // For Arabic the digits of the number are passed through DigitsLocalizationHandler;
            // other languages show the plain ToString result.
            DisplayingProgressBarPercentage = ApplicationProperties.Language == "ar" ? ProgressBarPrecentage.ToString().DigitsLocalizationHandler() : ProgressBarPrecentage.ToString();
            if (ProgressBarPrecentage < 100)
            {
                ProgressBarTitle = Resource.beverifiedTxt;
                ProgressBarBody = Resource.progressNotCompleteDescTxt;
            }
            else
            {
                ProgressBarTitle = Resource.verifiedTxt;
                ProgressBarBody = Resource.progressCompleteDescTxt;
            }
        }

        /// <summary>
        /// Synchronous and local: the reminder types come straight from the care calendar context
        /// without a server wait, so this section is filled before the parallel loaders start.
        /// </summary>
        private void GetCareReminders()
        {
            ManualRemindersRecordTypes = _CareCalendarContext.GetManualReminderTypesList();
            IsCareRemindersNotLoaded = false;
        }

        /// <summary>
        /// Loads the active user's favorite doctors, only when the location is "ksa" and the device
        /// is online. IsBusy is set around the call and cleared in finally even on failure.
        /// </summary>
        private async Task GetFavoriteDoctorsPerUser()
        {
            if (ApplicationProperties.Location != "ksa")
                return;
            if (!CheckNetworkConnection())
                return;

            IsBusy = true;
            try
            {
                // Falls back to the signed-in UserID when no related account is active, that is
                // when ActiveUserID is null or empty.
                var userId = string.IsNullOrEmpty(ApplicationProperties.ActiveUserID) ? ApplicationProperties.UserID : ApplicationProperties.ActiveUserID;
                var isarabic = ApplicationProperties.Language == "ar" ? true : false;
                var result = await _userFavoritesContext.GetFavoriteDoctorsPerUser(userId, isarabic);
                if (result != null)
                {
                    var resultUI = Mapper.Map<List<FavDoctorUIModel>>(result);
                    UserFavoriteDoctors = resultUI.ToObservableCollection<FavDoctorUIModel>();
                    // Same width rule as the hot offers: one favorite is screen width less 12; two
                    // are 0.7 or 0.5 of the screen; more are 0.7 or 0.4, phone value first.
                    FavoriteDoctorCollectionViewSize = UserFavoriteDoctors?.Count == 1 ? (ApplicationProperties.ScreenWidth) - 12 : UserFavoriteDoctors?.Count == 2 ? ((ApplicationProperties.ScreenWidth) * (Device.Idiom == TargetIdiom.Phone ? 0.7 : 0.5)) : ((ApplicationProperties.ScreenWidth) * (Device.Idiom == TargetIdiom.Phone ? 0.7 : 0.4));
                    IsFavoriteDoctorsNotLoaded = false;
                    if (UserFavoriteDoctors.Count > 5)
                    {
                        MoreThan5Doctors = true;
                    }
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

        /// <summary>
        /// Acts on a tapped home card by NavigationTypeId. 1 opens favorites, 2 settings, 3
        /// switches to the medical records tab, 4 opens the card's hyperlink in a web view, and 5
        /// loads and opens home care types. Other ids and non-card input do nothing after the event
        /// is recorded.
        /// </summary>
        private async void HomeCardCommandActionMethod(object obj)
        {
            EventsHelper.TrackEvent("HomeCards_Cards_Clicked", null);
            var item = obj as HomeCard;
            if (item == null) { return; }

            switch (item.NavigationTypeId)
            {
                case 1:
                    await NavigateToAsync("MyFavorite", null, true, true);
                    break;
                case 2:
                    await NavigateToAsync("Settings", null, true, true);
                    break;
                case 3:
                    // Switching tabs changes SelectedTabIndex instead of navigating, so the tabbed
                    // page stays in place.
                    SelectedTabIndex = ApplicationProperties.MedicalRecordsTabIndex;
                    break;
                case 4:
                    // The web view receives the card's HyperLink as PageURL and its Name as the
                    // page title.
                    var navigationParameters = new NavigationParameters { { "PageURL", item.HyperLink }, { "Title", item.Name } };
                    await NavigateToAsync("WebViewPage", navigationParameters, true, true);
                    break;
                case 5:
                    await navigateToHomecareTypes();
                    break;
                default:
                    break;
            }
            return;
        }

        /// <summary>
        /// Guests skip the score entirely, so the progress texts keep their previous values.
        /// </summary>
        private async Task GetHealthScoreProgressValue()
        {
            if (IsGuest) return;
            try
            {
                // The percentage is stored first, and HandelingProgessBarCases then reads it to
                // build the displayed text.
                ProgressBarPrecentage = await this._gamificationsContext.GetProfileProgressByUserId(ApplicationProperties.ActiveUserID);
                HandelingProgessBarCases();
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Loads the home cards and shows the section only when at least one card arrives; a null
        /// or empty list or an exception hides it.
        /// </summary>
        private async Task GetHomeCards()
        {
            try
            {
                var cards = await _dynamicUIContext.GetHomeCards();

                if (cards == null || cards?.Count <= 0)
                {
                    IsHomeCardVisible = false;
                    return;
                }

                // Sorted by IsNew in descending order. OrderByDescending is a stable sort, so
                // cards with equal IsNew keep the order the context returned.
                HomeCardList = cards
                                .OrderByDescending(n => n.IsNew)
                                .ToList();
                IsHomeCardVisible = true;
            }
            catch (Exception e)
            {
                IsHomeCardVisible = false;
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Loads the dashboard articles, only for Arabic and only when SingletonDashboardInfo says
        /// the cached articles need updating. An empty reply hides the section without touching the
        /// singleton, so the next load asks again.
        /// </summary>
        private async Task GetArticles()
        {
            if (ApplicationProperties.Language != "ar")
                return;
            try
            {
                if (SingletonDashboardInfo.CurrentInstance.IsArticlesNeedUpdate())
                {
                    // Called with 1 and 4, the current user id and no filter; at most three of the
                    // returned articles are shown.
                    var articlesResult = await _articlesContext.GetArticles(1, 4, null, userId: GetUserId());
                    if (articlesResult.data == null || articlesResult.data.Count < 1)
                    {
                        IsArticlesSectionVisible = false;
                        return;
                    }
                    // With four articles returned the flag becomes true, with three or fewer
                    // false, matching the Take(3) below.
                    IsShowMoreArticles = articlesResult.data.Count > 3;
                    SingletonDashboardInfo.CurrentInstance.SetArticles(articlesResult);
                    SingletonDashboardInfo.CurrentInstance.SetArticlesNeedUpdateValue(false);
                    // Same width rule as hot offers, applied to the number of articles returned
                    // before Take(3). With four articles it uses the three-or-more width, 0.7 or
                    // 0.4 of the screen.
                    ProperArticleCollectionViewSize = articlesResult?.data.Count == 1 ? (ApplicationProperties.ScreenWidth - 12) : articlesResult?.data.Count == 2 ? ((ApplicationProperties.ScreenWidth) * (Device.Idiom == TargetIdiom.Phone ? 0.7 : 0.5)) : ((ApplicationProperties.ScreenWidth) * (Device.Idiom == TargetIdiom.Phone ? 0.7 : 0.4));
                    ArticlesList = Mapper.Map<List<ArticlesUI>>(articlesResult.data).Take(3).ToObservableCollection();
                    IsArticlesSectionVisible = true;
                    IsArticlesNotLoaded = false;
                }
            }
            catch (Exception e)
            {
                IsArticlesSectionVisible = false;
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Loads visiting doctors for the current country when the singleton says they need
        /// updating. The reply is cached and the flag cleared before it is inspected, so even a
        /// null or empty reply is cached and not requested again until the singleton asks for it.
        /// </summary>
        private async Task GetVisitingDoctors()
        {
            var isarabic = ApplicationProperties.Language != null && ApplicationProperties.Language == "ar" ? true : false;
            try
            {
                if (SingletonDashboardInfo.CurrentInstance.IsVisitingDoctorsNeedUpdate())
                {
                    // The boolean before the paging values is the language flag computed above;
                    // the call is passed 1 and 10 and a null filter.
                    var visitingdoctors = await _doctorContext.GetVisitingDoctorsByCountryWidgetAsync(LocationHelpers.GetCountryId(), isarabic, true, 1, 10, null);
                    SingletonDashboardInfo.CurrentInstance.SetVisitingDocotors(visitingdoctors);
                    SingletonDashboardInfo.CurrentInstance.SetVisitingDoctorsNeedUpdateValue(false);
                    // totalCount decides whether the section is shown. The List inside may still
                    // be null or empty, in which case it is shown without sorting or resizing.
                    if (visitingdoctors != null && visitingdoctors?.totalCount > 0)
                    {
                        VisitingDoctorsList = visitingdoctors;
                        if (VisitingDoctorsList.List != null && VisitingDoctorsList.List.Count > 0)
                        {
                            // Sorted by DoctorID, highest first.
                            VisitingDoctorsList.List = VisitingDoctorsList.List.OrderByDescending(x => x.DoctorID).ToObservableCollection();
                            // The width uses totalCount, not the list length. One doctor gives
                            // screen width less 12; otherwise 0.87 of the screen on phones, for
                            // example 348 on a 400 wide screen, and 0.5 otherwise.
                            ProperVisitingCollectionViewSize = visitingdoctors?.totalCount == 1 ? (ApplicationProperties.ScreenWidth - 12) : ((ApplicationProperties.ScreenWidth) * (Device.Idiom == TargetIdiom.Phone ? 0.87 : 0.5));
                        }
                        IsDataNotLoaded = false;
                    }
                    else
                    {
                        IsVisitingDoctorsSectionVisible = false;
                    }
                }
            }
            catch (Exception e)
            {
                IsVisitingDoctorsSectionVisible = false;
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Shows the notification icon for signed-in users and loads their unread count. The count
        /// badge is shown only for a count above zero.
        /// </summary>
        private async Task GetUserNotificationCount()
        {
            if (ApplicationProperties.IsGuest)
            {
                NotificationIconVisibility = false;
                return;
            }
            try
            {
                NotificationIconVisibility = true;
                var result = await _notificationCenterContext.GetUserNotificationCount();
                NotificationCount = result;
                if (result > 0)
                {
                    NotificationCountVisibility = true;
                    // The app icon badge call has its own try so a failure there is logged without
                    // hiding the in-page count already set.
                    try
                    {
                        Plugin.Badge.CrossBadge.Current.SetBadge(result);
                    }
                    catch (Exception e)
                    {
                        LogUnhandledException(e);
                    }
                }
                else
                    NotificationCountVisibility = false;
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Loads appointments of the next three days for the active user when the singleton says
        /// they need updating. Guests, and null or empty replies, hide the section.
        /// </summary>
        private async Task LoadThreeDaysAppointments()
        {
            IsGuest = ApplicationProperties.IsGuest;
            if (IsGuest)
            {
                IsAppointmentsSectionVisible = false;
                return;
            }
            try
            {
                if (!CheckNetworkConnection())
                    return;

                // Falls back to the signed-in UserID when no related account is active.
                var userId = string.IsNullOrEmpty(ApplicationProperties.ActiveUserID) ? ApplicationProperties.UserID : ApplicationProperties.ActiveUserID;

                if (NearestAppointments == null)
                    NearestAppointments = new ObservableCollection<UserReservationUIModel>();

                if (SingletonDashboardInfo.CurrentInstance.IsNearestAppointmentsNeedUpdate())
                {
                    var result = await AppointementContext.GetNextThreeDaysReservationsByUserId(userId, LocationHelpers.GetCountryId());
                    // Only a non-empty reply is cached and clears the update flag, so an empty
                    // result is asked for again on the next load.
                    if (result != null && result?.Count > 0)
                    {
                        SingletonDashboardInfo.CurrentInstance.SetNearestAppointments(result);
                        SingletonDashboardInfo.CurrentInstance.SetNearestAppointmentsNeedUpdateValue(false);
                    }
                    if (result == null || result?.Count < 1)
                    {
                        IsAppointmentsSectionVisible = false;
                        return;
                    }
                    // The mapped list is sorted and its display texts filled before it is bound.
                    var resultUI = SettingAppointementListProperties(Mapper.Map<List<UserReservationUIModel>>(result));
                    if (resultUI != null)
                    {
                        // One appointment takes screen width less 12; several take 0.7 of the
                        // screen on phones or 0.5 otherwise.
                        ProperAppointmentsCollectionViewSize = resultUI?.Count == 1 ? (ApplicationProperties.ScreenWidth - 12) : ((ApplicationProperties.ScreenWidth) * (Device.Idiom == TargetIdiom.Phone ? 0.7 : 0.5));
                        IsAppointmentsSectionVisible = true;
                        NearestAppointments = resultUI.ToObservableCollection();
                        IsAppointmentsNotLoaded = false;
                    }
                    else
                    {
                        IsAppointmentsSectionVisible = false;
                    }
                }
            }
            catch (Exception e)
            {
                IsAppointmentsSectionVisible = false;
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Sorts appointments and fills their display texts. The items are changed in place and the
        /// sorted list is returned. Dates and times are parsed with the "en" culture so the texts
        /// parse the same way whatever the device language is.
        /// </summary>
        private List<UserReservationUIModel> SettingAppointementListProperties(List<UserReservationUIModel> appointements)
        {
            //The Api of ThreeDayAppointments does not sort any condition which make me sort it here.
            CultureInfo ci = new CultureInfo("en");
            // Ordered by calendar date, then by the time of day of ToTime within the same date.
            appointements = appointements.OrderBy(A => Convert.ToDateTime(A.AppoinmentDate, ci).Date).ThenBy(A => Convert.ToDateTime(A.ToTime, ci).TimeOfDay).ToList();
            foreach (var item in appointements)
            {
                item.DoctorName = ApplicationProperties.Language == "ar" ? item.DoctorArName : item.DoctorEnName;
                // The date is normalized to dd/MM/yyyy text and compared with today and tomorrow
                // formatted the same way.
                var appointementdate = Convert.ToDateTime(item.AppoinmentDate, ci).Date.ToString("dd/MM/yyyy", ci);
                if (appointementdate == DateTime.Today.ToString("dd/MM/yyyy", ci) || appointementdate == DateTime.Today.AddDays(1).ToString("dd/MM/yyyy", ci))
                {
                    // For today or tomorrow the dd/MM/yyyy text is split into day, month and year
                    // and rebuilt as DateTime(year, month, day), so GetDayName supplies the label
                    // instead of a date.
                    var splitDate = appointementdate.Split('/');
                    DateTime date4Format = new DateTime(int.Parse(splitDate[2]), int.Parse(splitDate[1]), int.Parse(splitDate[0]));
                    item.AppoinmentDate = date4Format.GetDayName();
                }
                else
                {
                    // Other dates become day and short month text in the "en" culture, then go
                    // through DateTextHandler.
                    var date2str = Convert.ToDateTime(item.AppoinmentDate, ci).Date.ToString("dd MMM", ci);
                    //i used it this way because converting date to "dd MMM" format turned April to the short one Apr" even it's Ar.
                    item.AppoinmentDate = date2str.DateTextHandler();
                }
                item.FromTimeTxt = item.FromTime.TimeTextHandler();
                item.ToTimeTxt = item.ToTime.TimeTextHandler();
                // Consultation types 1, 3 or null get the hospital icon; any other type gets the
                // video camera icon.
                item.ConsultationTypeTxt = item.ConsultaionType == 1 || item.ConsultaionType == 3 || item.ConsultaionType == null ?
                                                   "Hospital.png" :
                                                   "VideoCamera.png";
                // Cash is shown when the type is null, or when the type is not 2 and PaymentMethod
                // is 1. Otherwise PriceState 1 shows Paid, 2 shows UnPaidYet and anything else
                // ContactCallCenter. Example: type 2, PaymentMethod 1, PriceState 2 gives
                // UnPaidYet, because type 2 skips the cash branch.
                item.PaymentStateTxt = (item.ConsultaionType == null || (item.ConsultaionType != 2 && item.PaymentMethod == 1)) ?
                                                   Resource.cashTxt :
                                                   (item.PriceState == 1 ? Resource.Paid :
                                                   (item.PriceState == 2 ?
                                                   Resource.UnPaidYet : Resource.ContactCallCenter));
                // The text color follows exactly the same branches as the payment text above, one
                // color string per outcome.
                item.PaymentStateTxtColor = (item.ConsultaionType == null || (item.ConsultaionType != 2 && item.PaymentMethod == 1)) ?
                                                   "#0d63b0" :
                                                   (item.PriceState == 1 ? "#9cc257" :
                                                   (item.PriceState == 2 ?
                                                   "#f7c848" : "#BEBEBE"));
                item.ExceptionTypeVisible = item.ExceptionTypeID != null ? true : false;
                // ExceptionTypeID 1 shows Apologized and 2 Rescheduled. Any other non-null id
                // leaves the label visible with empty text.
                item.ExceptionTypeTxt = item.ExceptionTypeID != null ? (item.ExceptionTypeID == 1 ? Resource.Apologized : (item.ExceptionTypeID == 2 ? Resource.Rescheduled : String.Empty)) : String.Empty;
            }
            return appointements;
        }

        /// <summary>
        /// Opens a doctor's profile for booking. The event name depends on the country: country id
        /// 1 records the visiting-doctor event, any other the favorite-doctors one. The event and
        /// the shared reservation model are updated before the connection check, so they change
        /// even when offline.
        /// </summary>
        private async Task NavigateToDoctorProfileCommandExecute(object obj)
        {

            EventsHelper.TrackEvent(LocationHelpers.GetCountryId() == 1 ? "VisitingDoctor_BookNow_Clicked" : "FavoriteDoctors_BookNow_Clicked", null);

            // A JSON round trip turns whatever doctor object the view passed into a DoctorDTO by
            // matching property names, so a missing or differently named DoctorID property leaves
            // it at its default.
            var docToSend = JsonConvert.DeserializeObject<DoctorDTO>(JsonConvert.SerializeObject(obj));
            reservationParameterModel.doctorID = docToSend.DoctorID;
            reservationParameterModel.consultationType = ConsultationTypeEnum.Reservation;
            var param = new NavigationParameters
                        {
                              { "reservationParameterModel", reservationParameterModel },
                         };

            if (!CheckNetworkConnection())
                return;

            await NavigateToAsync("DoctorProfile", param, true, true);
        }

        /// <summary>
        /// Replaces ProfileData with the mapped profile of the given user; a null reply keeps the
        /// current value.
        /// </summary>
        private async Task GetProfileData(string userId = null)
        {
            var profileResult = await _profileContext.GetProfileData(userId);

            if (profileResult == null)
                return;
            ProfileData = Mapper.Map<PHR_MVVM.Models.Profile.ProfileDataUIModels>(profileResult);
        }

        /// <summary>
        /// Makes the related account marked IsActiveUser the current user, reloads that user's
        /// profile, and republishes the related accounts as a new collection so bound pickers
        /// refresh.
        /// </summary>
        private async Task SwitchActiveAccountCommandExecute(object obj)
        {
            UpdateRelatedUsersSelection();
            CurrentUser = RelatedAccounts.FirstOrDefault(x => x.IsActiveUser);
            try
            {
                IsBusy = true;
                // Uses ActiveUserID when it is not null, otherwise the signed-in UserID.
                await GetProfileData(ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID);
                IsBusy = false;
                CurrentRelatedAccounts = new ObservableCollection<RelatedAccountResponseDTO>(RelatedAccounts);
            }
            catch (Exception e)
            {
                IsBusy = false;
                LogUnhandledException(e);
            }
        }



        /// <summary>
        /// Wired to NavigateToAppointmentsCommand; records the event and opens the appointments
        /// page.
        /// </summary>
        private async Task NavigateToAppointmentsCommandExecute()
        {
            EventsHelper.TrackEvent("Apponitment_Cards_Clicked", null);
            await NavigateToAsync("Appointments", null, true, true);
        }

        /// <summary>
        /// Opens the tapped article's details page by its id.
        /// </summary>
        private async Task GoToArticleDetailsExecute(object item)
        {
            var article = item as ArticlesUI;
            var param = new NavigationParameters
                        {
                            {"ArticleId", article.id }
                        };
            EventsHelper.TrackEvent("Home_Article_Clicked", null);
            await NavigateToAsync("ArticleDetails", param, true, true);
        }

        /// <summary>
        /// Changes tab instead of navigating: setting SelectedTabIndex to the booking tab index
        /// shows the booking tab within the same tabbed page.
        /// </summary>
        private void GoToBookingCommandExceute()
        {
            EventsHelper.TrackEvent("Booking_BookNow_Clicked", null);
            SelectedTabIndex = ApplicationProperties.BookingTabIndex;

        }

        /// <summary>
        /// Opens the full visiting doctors page with the already loaded VisitingDoctorsList and a
        /// PreviousPage route back to this dashboard tab.
        /// </summary>
        private async Task SeeAllVisitingDoctorsCommandExecute()
        {
            EventsHelper.TrackEvent("VisitingDoctor_SeeAll_Clicked", null);

            var param = new NavigationParameters
            {
                {"PreviousPage", "HomeTabbed?selectedTab=DashBoard"},
                {"VisitingDoctorsList", VisitingDoctorsList }
            };
            await NavigateToAsync("VisitingDoctorsPage", param, true, true);
        }

        /// <summary>
        /// Goes back and passes the dashboard tab index under ApplicationProperties.SelectedTabKey,
        /// so the receiving page can select the dashboard tab.
        /// </summary>
        private async Task GoBackCommandExecute(object obj)
        {
            var param = new NavigationParameters { { ApplicationProperties.SelectedTabKey, ApplicationProperties.DashBoardTabIndex } };

            await GoBackAsync(false, true, param);
        }

        /// <summary>
        /// Opens the user's appointments, or Login with ReturnPage Appointments for guests.
        /// Failures clear IsBusy and are logged.
        /// </summary>
        private async Task NavigatToAppointmentCommandExt(object obj)
        {
            try
            {
                EventsHelper.TrackEvent("Booking_MyAppointments_Clicked", null);

                if (!CheckNetworkConnection())
                    return;

                if (ApplicationProperties.IsGuest)
                {
                    var navParam = new NavigationParameters
                    {
                        {"ReturnPage","Appointments" }
                    };
                    await NavigateToAsync("Login", navParam, true, true);
                }
                else
                {
                    await NavigateToAsync("Appointments", null, true, true);
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Loads the active user's queue appointments for one hospital into QueueAppointments.
        /// Offline devices and guests return without changing the list, and a null reply also keeps
        /// the previous list.
        /// </summary>
        private async Task GetQueuingAppointements(int hospitalId)
        {
            if (!CheckNetworkConnection())
                return;
            if (ApplicationProperties.IsGuest)
                return;

            try
            {
                IsBusy = true;
                var queueAppointments = await _queueContext.GetMonitorQueuingAppointements(ApplicationProperties.ActiveUserID, hospitalId);
                if (queueAppointments != null)
                {
                    QueueAppointments = Mapper.Map<List<QueueAppointmentsUI>>(queueAppointments).ToObservableCollection();
                }
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                LogUnhandledException(e);
            }
        }
        /// <summary>
        /// Loads the QMS hospitals before opening the bottom sheet given as the command parameter,
        /// so the sheet opens with the list already filled. The sheet is stored for later closing.
        /// </summary>
        private async Task NavigatToMonitorQueueCommandExt(object obj)
        {
            try
            {
                EventsHelper.TrackEvent("MonitorNumber_Clicked", null);
                await GetQMSBusinessUnit();

                MonitorQueueSheet = (SheetContainer)obj;

                await MonitorQueueSheet.OpenSheet();

            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Leaving the page also closes the emergency view through CloseEmergencyCommand and, if it
        /// is open, the queue bottom sheet.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            CloseEmergencyCommand.Execute();
            if (MonitorQueueSheet != null && MonitorQueueSheet.IsOpen)
            {
                MonitorQueueSheet.CloseSheet();
            }
        }

        /// <summary>
        /// Applies a SelectedTabIndex parameter first. On back navigation while a tab other than
        /// the dashboard is selected, the call is forwarded to that tab's view model and the
        /// dashboard is not reloaded; every other arrival reloads the dashboard.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters != null && parameters.ContainsKey("SelectedTabIndex"))
            {
                SelectedTabIndex = (int)parameters["SelectedTabIndex"];
            }
            if (parameters != null && parameters.GetNavigationMode() == NavigationMode.Back && SelectedTabIndex != 0)
            {
                (GetItemContentVm(SelectedTabIndex) as INavigationAware)?.OnNavigatedTo(parameters);
                return;
            }
            await LoadDashBoardData();
        }

        /// <summary>
        /// Acts on the hospital chosen in the queue sheet; with none selected nothing happens.
        /// Hospitals without the new QMS open their MonitorQueueURL in a web view. Otherwise guests
        /// go to Login with the hospital id, and signed-in users get the queue list loaded first.
        /// The sheet is closed on every path, so NavigatToQueueCommand must have stored it before
        /// this runs.
        /// </summary>
        private async void SubmitHospitalOfQmsCommandExecute()
        {
            var BussinessUnit = QMSBusinessUnitsList.Where(x => x.IsSelected).FirstOrDefault();
            if (BussinessUnit != null)
            {
                if (!BussinessUnit.IsNewQMS)
                {
                    IsBusy = false;
                    MonitorQueueSheet.CloseSheet();
                    OpenWebView(Resource.MonitorQueue, BussinessUnit.MonitorQueueURL);
                }
                else
                {
                    if (ApplicationProperties.IsGuest)
                    {
                        IsBusy = false;
                        var navParam = new NavigationParameters
                                        {
                                            {"ReturnPage","MonitorQueue" },
                                            {"HospitalId",BussinessUnit.Id }
                                        };
                        MonitorQueueSheet.CloseSheet();
                        await NavigateToAsync("Login", navParam, true, true);
                    }
                    else
                    {
                        IsBusy = false;
                        // Awaited before the parameters are built so QueuingList carries the
                        // appointments just loaded for this hospital.
                        await GetQueuingAppointements(BussinessUnit.Id);
                        var navParam = new NavigationParameters
                                        {
                                            {"QueuingList",QueueAppointments },
                                            {"HospitalId",BussinessUnit.Id }
                                        };
                        MonitorQueueSheet.CloseSheet();
                        await NavigateToAsync("MonitorQueue", navParam, true, true);
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the QMS hospitals for the current country. A null reply or a null mapping result
        /// keeps the previous list, so callers may see stale or empty data after a failed call.
        /// </summary>
        private async Task GetQMSBusinessUnit()
        {
            if (!CheckNetworkConnection())
            {
                return;
            }

            try
            {
                IsBusy = true;

                var units = await _queueContext.GetQMSBusinessUnits(LocationHelpers.GetCountryId());
                IsBusy = false;
                if (units != null)
                {
                    var mappedUnits = Mapper.Map<ObservableCollection<QMSHospitalUI>>(units);
                    if (mappedUnits == null)
                    {
                        return;
                    }
                    QMSBusinessUnitsList = mappedUnits;
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Opens the get-number flow. Guests go to Login with ReturnPage QMSFirstPage. Signed-in
        /// users get the hospital list refreshed first; it is passed as BusinessUnitsList only when
        /// non-empty, otherwise the page opens with no list parameter.
        /// </summary>
        private async Task NavigatToQueueCommandExt()
        {
            try
            {
                EventsHelper.TrackEvent("GetNumberWidget_Clicked", null);
                if (!CheckNetworkConnection())
                    return;
                if (ApplicationProperties.IsGuest)
                {
                    var navParam = new NavigationParameters
                    {
                        {"ReturnPage","QMSFirstPage" }
                    };
                    await NavigateToAsync("Login", navParam, true, true);
                }
                else
                {
                    await GetQMSBusinessUnit();
                    var navparam = new NavigationParameters();
                    if (QMSBusinessUnitsList != null && QMSBusinessUnitsList.Count > 0)
                    {
                        navparam.Add("BusinessUnitsList", QMSBusinessUnitsList);
                    }

                    await NavigateToAsync("QMSFirstPage", navparam, true, true);
                }
            }
            catch (Exception e)
            {
                IsBusy = false;
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// Maps a tab index to the view model that handles it. 1 to 4 return the timeline, booking,
        /// offers and more view models; any other index, 0 included, returns this dashboard.
        /// </summary>
        private object GetItemContentVm(int index)
        {
            switch (index)
            {
                case 1:
                    return Timeline_ViewModel;
                case 2:
                    return Booking_ViewModel;
                case 3:
                    return Offer_ViewModel;
                case 4:
                    return More_ViewModel;
                default:
                    return this;
            }
        }

        /// <summary>
        /// Loads the home care types for a country and returns them. Offline it returns a new empty
        /// collection and leaves HomeCareTypeList untouched. On failure it returns whatever
        /// HomeCareTypeList held before.
        /// </summary>
        private async Task<ObservableCollection<HomeCareType>> GetHomeCareServices(int IdOfCountry)
        {
            if (!CheckNetworkConnection())
            {
                return new ObservableCollection<HomeCareType>();
            }
            IsBusy = true;
            try
            {
                var isarabic = ApplicationProperties.Language == "ar" ? true : false;
                HomeCareTypeList = await _homeCareContext.GetHomeCareTypes(IdOfCountry, isarabic);
                // Both section heights grow from their initial 120 to 195 once the types have
                // loaded.
                HeightHomeCareCollectionView = 195;
                HeightCareRemindersCollectionView = 195;

                IsHomeCareTypeListNotLoaded = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                LogUnhandledException(e);
            }
            IsBusy = false;
            return HomeCareTypeList;
        }

        /// <summary>
        /// Used by home card type 5: reloads the home care types and opens the HomeCareTypes page
        /// with them, a home consultation type and the current country id.
        /// </summary>
        private async Task navigateToHomecareTypes()
        {
            ObservableCollection<HomeCareType> list = null;
            // The returned collection is copied into a new ObservableCollection so the page
            // receives its own instance rather than the one bound to HomeCareTypeList.
            list = new ObservableCollection<HomeCareType>(await GetHomeCareServices(LocationHelpers.GetCountryId()));
            if (list != null)
            {
                var parameters = new NavigationParameters
                {
                    {"homecaretypes",list },
                    {"consultationType",ConsultationTypeEnum.Home},
                    {"CountryId",LocationHelpers.GetCountryId()}
                };
                await NavigateToAsync("HomeCareTypes", parameters, true, true);
            }
        }

        /// <summary>
        /// Opens the customer info page for a hot offer. Guests go to Login instead, carrying the
        /// offer with ReturnPage CustomerInfoPage, selectedTab Offer and the offers title, so the
        /// flow can resume after sign-in.
        /// </summary>
        private async Task GoToCustomerinfoCommandExceute(object obj)
        {
            EventsHelper.TrackEvent("TopOffers_GetOffer_Clicked", null);
            if (ApplicationProperties.IsGuest)
            {
                string linkGuest = "Login";
                
                var paramGuest = new NavigationParameters
                {
                    {"ReturnPage","CustomerInfoPage" },
                    {"selectedTab","Offer"},
                    {"title",Resource.Offers},
                    {"Offer",obj }
                };
                await NavigateToAsync(linkGuest, paramGuest, true, true);
                IsBusy = false;
                return;
            }
            
            // Signed-in users go straight to the customer info page with the offer as the only
            // parameter.
            string la = "CustomerInfoPage";            
            var param = new NavigationParameters
            {
                {"Offer",obj }
            };
            await NavigateToAsync(la, param, true, true);
        }

        #endregion
    }
}
