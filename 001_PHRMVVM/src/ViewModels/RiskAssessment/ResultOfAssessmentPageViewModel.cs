/*
 * Shows the result of a submitted risk assessment and the follow-up actions around it. Loading
 * starts in OnNavigatedTo, which needs both the question model and the submit-answers model before
 * it calls GetResult. GetResult fetches the result, picks the risk band title and colour, and then
 * starts the recommended-doctor and specialty loads without awaiting them. IsBusy is the shared
 * guard that keeps loads from overlapping. The commands read the loaded AssessmentResult to expand
 * sections, open or close the result sheet, or navigate to questions, doctor profiles, the doctor
 * list or an article page.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.RiskAssessment;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Helpers;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using BusinessMRModel = PHR_MVVM.Business.Models.RiskAssessment;
using BusinessModels = PHR_MVVM.Business.Models;
using DTO = PHR_MVVM.Business.Models.DTOs;
using UIMRModel = PHR_MVVM.Models.RiskAssessment;
using UIModels = PHR_MVVM.Models;
using UIReservation = PHR_MVVM.Models.Reservation;

namespace PHR_MVVM.ViewModels.RiskAssessment
{
    public class ResultOfAssessmentPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Serves every risk assessment request here: the single result, the assessments of a
        /// specialty and the specialty list.
        /// </summary>
        readonly RiskAssessmentContext _riskAssessmentContext;
        /// <summary>
        /// Used only to fetch recommended doctors for the assessed specialty and country.
        /// </summary>
        readonly BookingContext _BookingContext;
        /// <summary>
        /// Both widths start as the full screen width minus 30 and are recomputed once their data
        /// loads.
        /// </summary>
        private double _AdviceCollectionViewSize = ApplicationProperties.ScreenWidth - 30;
        private double _SpecialtyCollectionViewSize = ApplicationProperties.ScreenWidth - 30;
        /// <summary>
        /// Holds the specialty last tapped, mapped from the tapped item before any network check,
        /// so it updates even when offline.
        /// </summary>
        private UIMRModel.SpecialitiesUIModel specialitiesUIModel;
        private ObservableCollection<UIMRModel.AssessmentOfSpecialityUIModel> assessmentOfSpecialityUIModel;
        private ObservableCollection<UIMRModel.AdviceUI> advicesCollection;
        private ObservableCollection<UIMRModel.SpecialitiesUIModel> _specialitiesList;

        public UIMRModel.SpecialitiesUIModel SpecialitiesUIModel
        {
            get => specialitiesUIModel;
            set => SetProperty(ref specialitiesUIModel, value);
        }
        public ObservableCollection<UIMRModel.AssessmentOfSpecialityUIModel> AssessmentOfSpecialityUIModel
        {
            get => assessmentOfSpecialityUIModel;
            set => SetProperty(ref assessmentOfSpecialityUIModel, value);
        }
        public ObservableCollection<UIMRModel.AdviceUI> AdvicesCollection
        {
            get => advicesCollection;
            set => SetProperty(ref advicesCollection, value);
        }
        public double AdviceCollectionViewSize
        {
            get { return _AdviceCollectionViewSize; }
            set { SetProperty(ref _AdviceCollectionViewSize, value); }
        }
        public double SpecialtyCollectionViewSize
        {
            get { return _SpecialtyCollectionViewSize; }
            set { SetProperty(ref _SpecialtyCollectionViewSize, value); }
        }
        /// <summary>
        /// Stays null until ViewAllResultCommand stores the sheet passed as its parameter;
        /// BackCommand then closes this sheet instead of leaving the page.
        /// </summary>
        public SheetContainer ResultSheet { get; set; }
        public ObservableCollection<UIMRModel.SpecialitiesUIModel> SpecialitiesList
        {
            get
            {
                return _specialitiesList;
            }
            set
            {
                SetProperty(ref _specialitiesList, value);
            }
        }
        /// <summary>
        /// Starts as an empty model so bindings have an object before OnNavigatedTo replaces it
        /// with the navigation parameter.
        /// </summary>
        private UIMRModel.RiskQuestionsModelUI riskAssessmentModel = new UIMRModel.RiskQuestionsModelUI();
        public UIMRModel.RiskQuestionsModelUI RiskAssessmentModel { get => riskAssessmentModel; set { SetProperty(ref riskAssessmentModel, value); } }

        private BusinessModels.RiskAssessment.ReturnSubmitAnswersModel resultofQuestions = new BusinessModels.RiskAssessment.ReturnSubmitAnswersModel();
        public BusinessModels.RiskAssessment.ReturnSubmitAnswersModel ResultofQuestions { get => resultofQuestions; set { SetProperty(ref resultofQuestions, value); } }
        private bool _moreThan5Doctors;

        /// <summary>
        /// Only ever set to true, and only when more than five recommended doctors come back.
        /// </summary>
        public bool MoreThan5Doctors
        {
            get { return _moreThan5Doctors; }
            set { SetProperty(ref _moreThan5Doctors, value); }
        }

        private string specialityTitle;
        public string SpecialityTitle
        {
            get { return specialityTitle; }
            set { SetProperty(ref specialityTitle, value); }
        }
        /// <summary>
        /// Null until GetResult maps the fetched result; the section, sheet and doctor commands
        /// read AssessmentResult.risk and assume it has loaded.
        /// </summary>
        private UIMRModel.SingleRiskAssessmentResultUIModel assessmentResult;
        private double doctorsollectionViewSize = ApplicationProperties.ScreenWidth - 30;

        public UIMRModel.SingleRiskAssessmentResultUIModel AssessmentResult
        {
            get => assessmentResult;
            set => SetProperty(ref assessmentResult, value);
        }
        public double DoctorsollectionViewSize
        {
            get { return doctorsollectionViewSize; }
            set { SetProperty(ref doctorsollectionViewSize, value); }
        }

        private string resultTitle;

        public string ResultTitle
        {
            get { return resultTitle; }
            set { SetProperty(ref resultTitle, value); }
        }
        private Color resultColor;

        public Color ResultColor
        {
            get { return resultColor; }
            set { SetProperty(ref resultColor, value); }
        }

        private ObservableCollection<UIModels.RecommendedDoctorListUIModel> recommendedDoctors;

        public ObservableCollection<UIModels.RecommendedDoctorListUIModel> RecommendedDoctors
        {
            get { return recommendedDoctors; }
            set { SetProperty(ref recommendedDoctors, value); }
        }

        private bool haveRecommededDoctor;

        /// <summary>
        /// True when at least one recommended doctor is shown after capping the list at five.
        /// </summary>
        public bool HaveRecommendDoctor
        {
            get { return haveRecommededDoctor; }
            set { SetProperty(ref haveRecommededDoctor, value); }
        }
        public DelegateCommand<object> TapSpecialityCommand { get; set; }
        public DelegateCommand<object> ToQuestionsOfRiskAssessment { get; set; }
        public DelegateCommand<object> RecommendedDocCommand { get; set; }
        public DelegateCommand<object> SelectArticleCommand { get; set; }
        public DelegateCommand<object> NavigateToDoctorProfileCommand { get; set; }
        public DelegateCommand<object> BackCommand { get; set; }
        public DelegateCommand<object> ViewAllResultCommand { get; set; }
        public DelegateCommand<object> ExpandSectionCommand { get; set; }

        /// <summary>
        /// Sets the page title and stores both contexts before wiring the commands, because the
        /// command handlers use these contexts.
        /// </summary>
        public ResultOfAssessmentPageViewModel(IMapper mapper, INavigationService navigationService, BookingContext bookingContext, RiskAssessmentContext riskAssessmentContext) : base(mapper, navigationService)
        {
            this.PageTitle = Resource.RiskAssessment;
            _riskAssessmentContext = riskAssessmentContext;
            _BookingContext = bookingContext;
            InitCommands();
        }
        /// <summary>
        /// Each command sends exceptions to LogUnhandledException and is disabled while
        /// IsNotNavigating is false, which blocks double taps during navigation.
        /// </summary>
        void InitCommands() {
            ToQuestionsOfRiskAssessment = new BaseCommandHandler<object>(ToQuestionsOfRiskAssessmentExt, exceptionHandler: this.LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ExpandSectionCommand = new BaseCommandHandler<object>(ExpandSectionCommandExecute, exceptionHandler: this.LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ViewAllResultCommand = new BaseCommandHandler<object>(ViewAllResultCommandExecute, exceptionHandler: this.LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            SelectArticleCommand = new BaseCommandHandler<object>(SelectArticleCommandExecute, exceptionHandler: this.LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            TapSpecialityCommand = new BaseCommandHandler<object>(TapSpecialityCommandExecute, exceptionHandler: this.LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            RecommendedDocCommand = new BaseCommandHandler<object>(RecommendedDocCommandExceute, exceptionHandler: this.LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateToDoctorProfileCommand = new BaseCommandHandler<object>(NavigateToDoctorProfileCommandExceute, exceptionHandler: this.LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            BackCommand = new BaseCommandHandler<object>(BackCommandExceute, exceptionHandler: this.LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
        }

        /// <summary>
        /// Toggles a section in the loaded result, not the tapped object: it finds the section with
        /// the same id and sets IsExpand to the opposite of the tapped item's value. FirstOrDefault
        /// gives null when no id matches.
        /// </summary>
        void ExpandSectionCommandExecute(object obj)
        {
            if (obj == null)
            {
                return;
            }
            UIMRModel.SectionsUIModel section = (UIMRModel.SectionsUIModel)obj;
            var sectionToexpand = AssessmentResult.risk.sections.FirstOrDefault(x => x.id == section.id);
            sectionToexpand.IsExpand = !section.IsExpand;
        }
        /// <summary>
        /// Reopens the questions of the chosen assessment. The parameter must be an
        /// AssessmentOfSpecialityUIModel, and the FromResultPage flag tells the target page where
        /// it was opened from.
        /// </summary>
        private async void ToQuestionsOfRiskAssessmentExt(object obj)
        {
            UIMRModel.AssessmentOfSpecialityUIModel Risk = (UIMRModel.AssessmentOfSpecialityUIModel)obj;
            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add("RiskAssessmentId", Risk.id);
            navigationParameters.Add("FromResultPage", true);
            await NavigateToAsync("RiskAssessmentQuestionsPage", navigationParameters);
        }
        /// <summary>
        /// Order matters here: the tapped specialty is mapped first, then the network and busy
        /// checks can end the call early. Only after both pass does it load that specialty's
        /// assessments for the current country and language.
        /// </summary>
        private async void TapSpecialityCommandExecute(object obj)
        {
            if (obj == null) { return; }
            SpecialitiesUIModel = Mapper.Map<UIMRModel.SpecialitiesUIModel>(obj);
            if (!CheckNetworkConnection()) { return; }
            if (IsBusy) { return; }
            try
            {
                IsBusy = true;
                var countryId = LocationHelpers.GetCountryId();
                EventsHelper.TrackEvent("StartNewAssessment_Specialty_Clicked");
                // The specialty id is sent as a string together with a fixed string argument, the
                // app language and the country id.
                ObservableCollection<BusinessMRModel.AssessmentOfSpeciality> assessmentOfSpecialities = await _riskAssessmentContext.GetAssessmentOfSpeciality(SpecialitiesUIModel.SpecialityId.ToString(), "galteria booking", ApplicationProperties.Language, countryId);
                AssessmentOfSpecialityUIModel = Mapper.Map<ObservableCollection<UIMRModel.AssessmentOfSpecialityUIModel>>(assessmentOfSpecialities);
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }
            finally
            {
                // Runs on success and on failure, so a failed fetch cannot leave IsBusy stuck and
                // block later loads.
                IsBusy = false;
            }
        }
        /// <summary>
        /// Back works in two stages: with the result sheet open it only closes the sheet. Otherwise
        /// it goes to the specialty page with FromResultPage set.
        /// </summary>
        private async void BackCommandExceute(object obj)
        {
            if (ResultSheet != null && ResultSheet.IsOpen)
            {
                // Close the result sheet if it's open
                ResultSheet.CloseSheet();
            }
            else
            {
                NavigationParameters navigationParameters = new NavigationParameters
                {
                    { "FromResultPage", true }
                };
                EventsHelper.TrackEvent("ResultScreen_BackButton_Clicked");
                await NavigateToAsync("RiskAssessmentSpeciality", navigationParameters);
            }
        }
    /// <summary>
    /// The command parameter is the sheet itself, and it is kept for BackCommand. The first section
    /// is expanded before opening, so First throws if the result has no sections, and the exception
    /// goes to the command's handler.
    /// </summary>
    private async void ViewAllResultCommandExecute(object obj)
        {
            if (obj == null)
            {
                return;
            }
            ResultSheet = (SheetContainer)obj;
            AssessmentResult.risk.sections.First().IsExpand = true;
            EventsHelper.TrackEvent("ResultCard_ViewAllResults_Clicked");
            await ResultSheet.OpenSheet();
        }
        /// <summary>
        /// Builds the booking parameters for the tapped doctor. The specialty id comes from the
        /// assessment result rather than from the doctor, and the consultation type is always
        /// Online.
        /// </summary>
        private async void NavigateToDoctorProfileCommandExceute(object obj)
        {
             UIModels.RecommendedDoctorListUIModel recommendedDoctor = (UIModels.RecommendedDoctorListUIModel)obj;

            UIReservation.ReservationParameterModel reservationParameterModel = new UIReservation.ReservationParameterModel();

            reservationParameterModel.doctorID = recommendedDoctor.DoctorID;
            reservationParameterModel.specialityName = recommendedDoctor.SpecialtyName;
            reservationParameterModel.specialityID = AssessmentResult.risk.speciality_id;
            reservationParameterModel.consultationType = ConsultationTypeEnum.Online;

            NavigationParameters navigationParameters = new NavigationParameters();
            navigationParameters.Add("reservationParameterModel", reservationParameterModel);
            EventsHelper.TrackEvent("RecommendedDoctors_BookNow_Clicked");
            await NavigateToAsync("DoctorProfile", navigationParameters);
        }
        /// <summary>
        /// Loads the specialty list for a country and rewrites each image path before mapping the
        /// list to UI models. It returns silently when offline or already busy.
        /// </summary>
        private async void GetSpeciality(int countryId)
        {

            if (!CheckNetworkConnection()) { return; }
            if (IsBusy)
            {
                return;
            }
            try
            {
                IsBusy = true;
                ObservableCollection<DTO.SpecialityDTOModel> specialities = await _riskAssessmentContext.GetSpecialities(countryId.ToString(), AppConfiguration.AppType, ApplicationProperties.Language);
                if (specialities != null)
                {
                    specialities.ToList().ForEach((spec) =>
                    {
                        // A non-empty path such as "abc" becomes BaseURLSpiciality + "abc" +
                        // ".png"; an empty or null path becomes the local DefaultSpecialty.png.
                        if (!string.IsNullOrEmpty(spec.ImagePath))
                        {
                            spec.ImagePath = URI.BaseURLSpiciality + spec.ImagePath + ".png";
                        }
                        else
                        {
                            spec.ImagePath = "DefaultSpecialty.png";
                        }
                    });
                    SpecialitiesList = Mapper.Map<ObservableCollection<UIMRModel.SpecialitiesUIModel>>(specialities);
                    // A single specialty gets the full width minus 30. Otherwise each item gets a
                    // third of 70% of the screen width on phones, or 90% on tablets; a 390-wide
                    // phone gives 390 × 0.7 / 3 = 91.
                    SpecialtyCollectionViewSize = SpecialitiesList.Count == 1 ? ApplicationProperties.ScreenWidth - 30 : (ApplicationProperties.ScreenWidth * (Device.Idiom == TargetIdiom.Tablet ? .9 : 0.7)) / 3;
                }
                // There is no finally block, so IsBusy is cleared both here and in the catch.
                IsBusy = false;
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Opens an article only when the parameter is an ArticleUIModel with a non-empty URL. That
        /// URL is relative and is prefixed with the booking UI domain. Any other parameter shows a
        /// retry alert, and being offline returns before either path.
        /// </summary>
        private async void SelectArticleCommandExecute(object obj)
        {
            if (!CheckNetworkConnection()) { return; }
            if (obj is UIModels.ArticleUIModel article && !string.IsNullOrEmpty(article.URL))
            {
                string url = ApplicationProperties.OnlineBookingUIDomain + article.URL;
                NavigationParameters navigationParameters = new NavigationParameters
                                {
                                    { "Title", Resource.HealthyArticles },
                                    { "PageURL", url }
                                };
                await NavigateToAsync("WebViewPage", navigationParameters);
                
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(Resource.Note, Resource.ErrorTryAgain, Resource.Ok);
            }
        }
        /// <summary>
        /// Opens the full doctor list for the assessed specialty with Online consultation, and
        /// reads AssessmentResult, so the result must be loaded first.
        /// </summary>
        private async void RecommendedDocCommandExceute(object obj)
        {
            
            NavigationParameters navigationParameters = new NavigationParameters();

            navigationParameters.Add("specialityID", AssessmentResult.risk.speciality_id);
            navigationParameters.Add("consultationType", ConsultationTypeEnum.Online);
            EventsHelper.TrackEvent("RecommendedDoctors_SeeAll_Clicked");
            await NavigateToAsync("DoctorList", navigationParameters);
            
        }
        /// <summary>
        /// Fetches the result identified by the assessment id and the submission id, then fills
        /// every result-dependent property.
        /// </summary>
        private async void GetResult()
        {
            if (!CheckNetworkConnection()) { return; }
            if (IsBusy)
            {
                return;
            }
            try
            {
                IsBusy = true;
                BusinessMRModel.SingleRiskAssessmentResult result = await _riskAssessmentContext.GetSingleRiskAssessmentResult(RiskAssessmentModel.id.ToString(),
                    ResultofQuestions.id.ToString(), ApplicationProperties.Language);
                AssessmentResult = Mapper.Map<UIMRModel.SingleRiskAssessmentResultUIModel>(result);
                // Must run after AssessmentResult is assigned, because it reads safe_avg from it.
                SetResultTitle();
                // Not awaited: the doctor load runs on its own and does not check IsBusy, so it
                // starts even though this method holds the flag.
                GetRecommendedDocsForAssessment(AssessmentResult.risk.speciality_id, AssessmentResult.risk.country_id);
                // Numbers the advices 1, 2, 3… in list order, writing AdviceId on the same objects
                // that AdvicesCollection then wraps.
                int advicesCounter = 0;
                if (RiskAssessmentModel.advices != null)
                    foreach (UIMRModel.AdviceUI r in RiskAssessmentModel.advices)
                    {
                        advicesCounter++;
                        r.AdviceId = advicesCounter;
                    }
                if (RiskAssessmentModel.advices != null)
                {
                    AdvicesCollection = new ObservableCollection<UIMRModel.AdviceUI>(RiskAssessmentModel.advices);
                }
                // When there are no advices, AdvicesCollection?.Count == 1 is false, so the wide
                // formula applies; a 390-wide phone gets 390 × 0.7 = 273.
                AdviceCollectionViewSize = AdvicesCollection?.Count == 1 ? ApplicationProperties.ScreenWidth - 30 : (ApplicationProperties.ScreenWidth * (Device.Idiom == TargetIdiom.Tablet ? .9 : 0.7));

                // Cleared before GetSpeciality because GetSpeciality returns immediately while
                // IsBusy is set.
                IsBusy = false;
                GetSpeciality(RiskAssessmentModel.country_id);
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
        /// Picks the band from safe_avg: above -1 up to 33 is Risk (red), 33.1 to 66 is Moderate
        /// (yellow), and anything outside both ranges, such as 80 or -1, is Normal (green). For
        /// example, 50 gives Moderate.
        /// </summary>
        private void SetResultTitle()
        {
            if (AssessmentResult.safe_avg > -1 && AssessmentResult.safe_avg <= 33)
            {
                ResultTitle = Resource.Risk;
                // The colour keys must exist in the application resources and hold Color values,
                // or the lookup or cast throws.
                ResultColor = (Color)Xamarin.Forms.Application.Current.Resources["RedChart"];
            }
            else if (AssessmentResult.safe_avg >= 33.1 && AssessmentResult.safe_avg <= 66)
            {
                ResultColor = (Color)Xamarin.Forms.Application.Current.Resources["YellowChart"];
                ResultTitle = Resource.Moderate;
            }
            else
            {
                ResultColor = (Color)Xamarin.Forms.Application.Current.Resources["GreenChart"];
                ResultTitle = Resource.Normal;
            }
        }
        /// <summary>
        /// Fetches doctors for the assessed specialty and country, shows at most five, and sets the
        /// overflow flag, the list width and the has-doctors flag. Failures are only logged.
        /// </summary>
        private async void GetRecommendedDocsForAssessment(int speciality_id, int country_id)
        {
            if (!CheckNetworkConnection()) { return; }
            try
            {
                List<BusinessModels.RecommendedDoctorList> docs = await _BookingContext.GetRecommendedDocs(speciality_id, country_id);
                List<UIModels.RecommendedDoctorListUIModel> result = Mapper.Map<List<UIModels.RecommendedDoctorListUIModel>>(docs);
                // For example, 8 doctors gives 5 shown here, and MoreThan5Doctors becomes true
                // below; 3 doctors gives 3 shown and leaves the flag unchanged.
                RecommendedDoctors = result.ToObservableCollection().Take(5).ToObservableCollection();
                if (docs != null && docs.Count > 5)
                {
                    MoreThan5Doctors = true;
                }
                // Same width rule as the advices: one doctor gets the full width minus 30, more
                // get 70% or 90% of the screen.
                DoctorsollectionViewSize = RecommendedDoctors.Count == 1 ? ApplicationProperties.ScreenWidth - 30 : (ApplicationProperties.ScreenWidth * (Device.Idiom == TargetIdiom.Tablet ? .9 : 0.7));
                HaveRecommendDoctor = RecommendedDoctors.Count > 0;
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }
        }
        /// <summary>
        /// Loads nothing unless both RiskAssessmentModel and ReturnSubmitAnswersModel are present,
        /// since the result request needs ids from each.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters != null && parameters.ContainsKey("RiskAssessmentModel") && parameters.ContainsKey("ReturnSubmitAnswersModel"))
            {
                RiskAssessmentModel = parameters.GetValue<UIMRModel.RiskQuestionsModelUI>("RiskAssessmentModel");
                ResultofQuestions = parameters.GetValue<BusinessModels.RiskAssessment.ReturnSubmitAnswersModel>("ReturnSubmitAnswersModel");
                // GetResult returns at its first await, so the title below is set right away while
                // the result is still loading.
                GetResult();
                SpecialityTitle = String.Format(Resource.AssessmentResult, RiskAssessmentModel.title);
            }
        }
    }
}
