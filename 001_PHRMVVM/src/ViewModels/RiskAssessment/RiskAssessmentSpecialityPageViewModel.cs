/*
 * Drives a page that lists medical specialities and, for a chosen one, the risk assessments
 * available under it. The constructor loads the speciality list through the risk assessment
 * context at once. Choosing a speciality loads its assessments into a collection shown in a bottom
 * sheet. Choosing an assessment closes the sheet and navigates to the questions page with that
 * assessment's id. The shared IsBusy flag keeps the two loads from overlapping, and
 * IsFromResultPage, set from navigation parameters, changes where the back action leads.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Prism.Commands;
using Prism.Navigation;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models.RiskAssessment;
using SpecialitiesDTO = PHR_MVVM.Business.Models.DTOs.SpecialityDTOModel;
using AssessmentDTO = PHR_MVVM.Business.Models.RiskAssessment.AssessmentOfSpeciality;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;

namespace PHR_MVVM.ViewModels.RiskAssessment
{
    public class RiskAssessmentSpecialityPageViewModel : BaseViewModel
    {
        #region variables

        RiskAssessmentContext _riskAssessmentContext;
        /// <summary>
        /// Country id taken once in the constructor as a string; the speciality load uses it, while
        /// the assessment load reads the country id again at call time.
        /// </summary>
        string countryId;
        /// <summary>
        /// Holds the sheet passed to OpenSheetCommand; the back and assessment commands close this
        /// same instance.
        /// </summary>
        SheetContainer riskAssessmentSheet;
        ObservableCollection<SpecialitiesUIModel> _specialitiesList;
        bool isFromResultPage;
        SpecialitiesUIModel specialitiesUIModel;
        ObservableCollection<AssessmentOfSpecialityUIModel> assessmentOfSpecialityUIModel;

        #endregion

        #region ctors

        /// <summary>
        /// Wires the commands before starting the speciality load, because GetSpeciality is async
        /// void and not awaited, so the constructor returns while the request may still be running.
        /// </summary>
        public RiskAssessmentSpecialityPageViewModel(IMapper mapper, INavigationService navigationService, RiskAssessmentContext riskAssessmentContext)
                                                                                                 : base(mapper, navigationService)
        {
            _riskAssessmentContext = riskAssessmentContext;
            PageTitle = CustomActions.Common.Translation.Resx.Resource.RiskAssessment;
            countryId = LocationHelpers.GetCountryId().ToString();
            InitCommands();
            GetSpeciality();


        }

        #endregion

        #region Public Properties
        public SheetContainer RiskAssessmentSheet
        {
            get { return riskAssessmentSheet; }
            set
            {
                SetProperty(ref riskAssessmentSheet, value);
            }
        }

        /// <summary>
        /// Starts as an empty model rather than null, so a binding reads a non-null value before
        /// any selection is made.
        /// </summary>
        private SpecialitiesUIModel selectedSpecialty = new SpecialitiesUIModel();

        public SpecialitiesUIModel SelectedSpecialty
        {
            get { return selectedSpecialty; }
            set
            {
                SetProperty(ref selectedSpecialty, value);
                // Setting the selection immediately runs the tap command with the selected
                // speciality as the argument.
                TapSpecialityCommand.Execute(value);
            }
        }


        /// <summary>
        /// Replaced as a whole collection by GetSpeciality after mapping, not filled item by item.
        /// </summary>
        public ObservableCollection<SpecialitiesUIModel> SpecialitiesList
        {
            get { return _specialitiesList; }
            set
            {
                SetProperty(ref _specialitiesList, value);
            }
        }
        #endregion

        public bool IsFromResultPage
        {
            get
            {
                return isFromResultPage;
            }
            set
            {
                SetProperty(ref isFromResultPage, value);
            }
        }
        public SpecialitiesUIModel SpecialitiesUIModel
        {
            get
            {
                return specialitiesUIModel;
            }
            set
            {
                SetProperty(ref specialitiesUIModel, value);
            }
        }
        public ObservableCollection<AssessmentOfSpecialityUIModel> AssessmentOfSpecialityUIModel
        {
            get
            {
                return assessmentOfSpecialityUIModel;
            }
            set
            {
                SetProperty(ref assessmentOfSpecialityUIModel, value);
            }
        }

        #region Commands 

        /// <summary>
        /// Each command is built in InitCommands, routes exceptions to LogUnhandledException and
        /// reports itself as executable only while IsNotNavigating is true.
        /// </summary>
        public DelegateCommand<object> TapSpecialityCommand { get; set; }
        public DelegateCommand<object> BackCommand { get; set; }
        public DelegateCommand<object> ToQuestionsOfRiskAssessment { get; set; }
        public DelegateCommand<object> OpenSheetCommand { get; set; }

        #endregion

        #region InitCommands
        private void InitCommands()
        {
            TapSpecialityCommand = new BaseCommandHandler<object>(TapSpecialityCommandExt, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            BackCommand = new BaseCommandHandler<object>(BackCommandExt, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            ToQuestionsOfRiskAssessment = new BaseCommandHandler<object>(ToQuestionsOfRiskAssessmentExt, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            OpenSheetCommand = new BaseCommandHandler<object>(OpenSheetCommandExt, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

        }

        /// <summary>
        /// Returns early on a null parameter. Otherwise it stores the sheet before opening it, so
        /// later back presses can check whether it is open.
        /// </summary>
        public async void OpenSheetCommandExt(object obj)
        {
            if (obj == null) return;
            try
            {
                RiskAssessmentSheet = (SheetContainer)obj;
                await RiskAssessmentSheet.OpenSheet();
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }
        }

        #endregion

        #region Commands Functionality
        /// <summary>
        /// Checks in a fixed order: coming from the result page always leads home, even with the
        /// sheet open. Otherwise an open sheet is closed first, and only with no open sheet does
        /// the page go back.
        /// </summary>
        private async void BackCommandExt(object obj)
        {
            if (IsFromResultPage)
            {
                EventsHelper.TrackEvent("Titlebar_BackButton_Clicked", null);
                await NavigateToHomePage();
            }
            else if (RiskAssessmentSheet != null && RiskAssessmentSheet.IsOpen)
            {
                EventsHelper.TrackEvent("AssessmentSheet_BackSoftKey_Clicked", null);
                RiskAssessmentSheet.CloseSheet();
            }
            else
            {
                EventsHelper.TrackEvent("Titlebar_BackButton_Clicked", null);
                await GoBackAsync();
            }
        }

        /// <summary>
        /// Expects an AssessmentOfSpecialityUIModel as the parameter and passes its id as
        /// "RiskAssessmentId". Closes the sheet before navigating, so the sheet is not left open
        /// when the user returns.
        /// </summary>
        private async void ToQuestionsOfRiskAssessmentExt(object obj)
        {
            EventsHelper.TrackEvent("AssessmentSheet_Assessment_Clicked", null);
            AssessmentOfSpecialityUIModel assessmentOfSpeciality = (AssessmentOfSpecialityUIModel)obj;
            var _parameters = new NavigationParameters();
            _parameters.Add("RiskAssessmentId", assessmentOfSpeciality.id);
            RiskAssessmentSheet.CloseSheet();
            await NavigateToAsync("RiskAssessmentQuestionsPage", _parameters , isAnimated: true);

        }

        #region getting Specialities
        /// <summary>
        /// Returns silently on a null argument, on no network, or while another load holds IsBusy.
        /// This means a tap made during the constructor's speciality load is dropped.
        /// </summary>
        public async Task TapSpecialityCommandExt(object obj)
        {
            if (obj == null)
                return;

            if (!CheckNetworkConnection())
                return;

            if (IsBusy)
                return;
            try
            {
                IsBusy = true;

                // Stores the tapped speciality so the view can show which one the assessments
                // belong to; the request below reads its SpecialityId.
                SpecialitiesUIModel = (SpecialitiesUIModel)obj;
                ObservableCollection<AssessmentDTO> assessmentOfSpeciality = await _riskAssessmentContext.GetAssessmentOfSpeciality(specialitiesUIModel.SpecialityId.ToString(), "galteria booking", ApplicationProperties.Language, LocationHelpers.GetCountryId());

                // On a null result the previous assessment collection is left in place, not
                // cleared.
                if (assessmentOfSpeciality != null)
                {
                    AssessmentOfSpecialityUIModel = Mapper.Map<ObservableCollection<AssessmentOfSpecialityUIModel>>(assessmentOfSpeciality);
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                IsBusy = false;
            }
            // Recorded after the try block, so the event is sent even when the request threw, but
            // not after one of the early returns.
            EventsHelper.TrackEvent("Specialties_Specialty_Clicked", null);
        }
        /// <summary>
        /// Applies the same network and IsBusy guards as the tap handler. If the network check
        /// fails here, nothing retries the load, and the list stays null.
        /// </summary>
        private async void GetSpeciality()
        {
            if (!CheckNetworkConnection())
                return;

            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                ObservableCollection<SpecialitiesDTO> specialitiesDTOModels = await _riskAssessmentContext.GetSpecialities(countryId, AppConfiguration.AppType, ApplicationProperties.Language);

                if (specialitiesDTOModels != null)
                {
                    // Rewrites each image path before mapping, so the UI models receive complete
                    // paths. For example, "cardio" becomes URI.BaseURLSpiciality + "cardio.png",
                    // while a null or empty path becomes the bundled "DefaultSpecialty.png".
                    specialitiesDTOModels.ToList().ForEach(spec =>
                    {
                        if (!string.IsNullOrEmpty(spec.ImagePath))
                            spec.ImagePath = URI.BaseURLSpiciality + spec.ImagePath + ".png";
                        else
                            spec.ImagePath = "DefaultSpecialty.png";
                    });

                    SpecialitiesList = Mapper.Map<ObservableCollection<SpecialitiesUIModel>>(specialitiesDTOModels);
                }
                else
                {
                    // Only a null response shows the empty view; an empty collection is mapped and
                    // shown as an empty list instead.
                    ShowEmptyView = true;
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                IsBusy = false;
            }
        }
        #endregion



        #endregion

        #region Navigation Functions
        /// <summary>
        /// Only the presence of the "FromResultPage" key matters, not its value. The flag is never
        /// set back to false here, so it stays true for the rest of this view model's life.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters != null && parameters.ContainsKey("FromResultPage"))
            {
                IsFromResultPage = true;
            }
        }

        #endregion

    }




}
