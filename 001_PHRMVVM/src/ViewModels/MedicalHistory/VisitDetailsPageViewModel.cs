/*
 * Shows the details of one visit. OnNavigatedTo reads "VisitId", and GetVisitDetails then fetches
 * the visit through MedicalRecordContext, maps it into VisitDetailsUIModel, formats its date, and
 * titles the page with the visit type. Each timeline record missing a patient or doctor name gets
 * the visit's names, and vital sign records get a localized title. Tapping a record routes by its
 * Category to a BMI, vital sign or allergy details page, or to the generic CardResult page, always
 * forwarding VisitId.
 */
using AutoMapper;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models.InnerPage;
using PHR_MVVM.Models.MedicalHistory;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;

using CustomActions.Common;
using CustomActions.Common.Translation.Resx;

namespace PHR_MVVM.ViewModels.MedicalHistory
{
    public class VisitDetailsPageViewModel : BaseViewModel
    {
        private readonly MedicalRecordContext _medicalRecordContext;
        public VisitDetailsPageViewModel(IMapper mapper, MedicalRecordContext medicalRecordContext, INavigationService navigationService) : base(mapper, navigationService)
        {
            // The handler logs exceptions through LogUnhandledException and runs only while
            // IsNotNavigating.
            OpenDetailsOfRecord = new BaseCommandHandler<object>(
                     (obj) => { OpenDetailsOfRecordExecute(obj); },
                exceptionHandler: ex => LogUnhandledException(ex)).ObservesCanExecute(() => IsNotNavigating);

            _medicalRecordContext = medicalRecordContext;
        }

        #region Variables
        #region private Vars
        private VisitDetailsUIModel visitDetails;
        private bool showHeaderOfMedicalRecords;
        #endregion

        #region public Vars
        public VisitDetailsUIModel VisitDetails
        {
            get { return visitDetails; }
            set { SetProperty(ref visitDetails, value); }
        }
        public bool ShowHeaderOfMedicalRecords
        {
            get { return showHeaderOfMedicalRecords; }
            set { SetProperty(ref showHeaderOfMedicalRecords, value); }
        }
        /// <summary>
        /// Set from the "VisitId" parameter and forwarded on every record navigation so the detail
        /// pages can refer back to this visit.
        /// </summary>
        public int VisitId { get; set; }
        #endregion
        #endregion

        #region Commands
        public DelegateCommand<object> OpenDetailsOfRecord { get; }
        #endregion

        #region Command Executions

        /// <summary>
        /// Casts the tapped item to MedicalHistoryUIModel and dispatches on Category, passing
        /// tableID under a key that depends on the category. The allergy branch tracks no analytics
        /// event.
        /// </summary>
        private async void OpenDetailsOfRecordExecute(object obj)
        {
            MedicalHistoryUIModel medical = (MedicalHistoryUIModel)obj;
            if (medical.Category == "BMI")
            {
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("BMIId", medical.tableID);
                navigationParameters.Add("VisitId", VisitId);
                EventsHelper.TrackEvent("VisitDetails_BMI_Clicked");
                await NavigateToAsync("BMIDetailsPage", navigationParameters);
            }
            else if (medical.Category == "VitalSign")
            {
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("VitalSignId", medical.tableID);
                navigationParameters.Add("VisitId", VisitId);
                EventsHelper.TrackEvent("VisitDetails_VitalSigns_Clicked");
                await NavigateToAsync("VitalSignDetailsPage", navigationParameters);
            }
            else if (medical.Category == "Allergy")
            {
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("AllergyId", medical.tableID);
                navigationParameters.Add("VisitId", VisitId);
                await NavigateToAsync("AllergyDetailsPage", navigationParameters);
            }
            else
            {
                // Any other category opens CardResult on the Timeline tab, with the category as
                // CardType and a flag marking that it came from visit records.
                var pageName = "CardResult";
                var navigationParameters = new NavigationParameters();
                navigationParameters.Add("selectedTab", "Timeline");
                navigationParameters.Add("CardType", medical.Category);
                navigationParameters.Add("ID", medical.tableID);
                navigationParameters.Add("FromVisitDetailsRecords", true);
                navigationParameters.Add("VisitId", VisitId);
                await NavigateToAsync(pageName, navigationParameters);
            }
        }
        #endregion

        /// <summary>
        /// Nothing is loaded unless a "VisitId" parameter is present.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            if (parameters != null)
            {
                if (parameters.ContainsKey("VisitId"))
                {
                    VisitId = parameters.GetValue<int>("VisitId");
                    await GetVisitDetails(VisitId);
                }
            }
        }

        private async Task GetVisitDetails(int visitId)
        {
            // Returns before IsBusy is raised when offline, so no busy indicator is shown.
            if (!CheckNetworkConnection())
                return;
            try
            {
                IsBusy = true;
                var VisitDeailsModel = await _medicalRecordContext.GetVisitDetails(visitId);
                VisitDetails = Mapper.Map<VisitDetailsUIModel>(VisitDeailsModel);
                // Replaces the mapped date with the string produced by DateHelper from the raw
                // visitDate.
                VisitDetails.VisitDate = CustomActions.Common.DateHelper.ConvertDateToString(VisitDeailsModel.visitDate);
                PageTitle = VisitDetails.VisitTypeName;
                // The records header is shown only when the visit has at least one timeline
                // record.
                if (VisitDetails.timelineModelList.Count > 0)
                {
                    ShowHeaderOfMedicalRecords = true;
                    foreach (var item in VisitDetails.timelineModelList)
                    {
                        // Fallback names: the visit's patient names are copied only when the
                        // record has none of its own, and the same applies to doctor names below.
                        if (string.IsNullOrEmpty(item.PatientName))
                        {
                            item.patientNameAr = VisitDetails.patientNameAr;
                            item.patientNameEn = VisitDetails.patientNameEn;
                        }
                        if (item.Category == "VitalSign")
                        {
                            // Vital sign records get the localized VitalSigns title in both
                            // language fields.
                            item.titleAr = Resource.VitalSigns;
                            item.titleEn = Resource.VitalSigns;
                        }
                        if (string.IsNullOrEmpty(item.DoctorName))
                        {
                            item.doctorNameAr = VisitDetails.physicianNameAr;
                            item.doctorNameEn = VisitDetails.physicianNameEn;
                        }
                    }
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                // On any failure the exception is logged and the busy flag cleared, and whatever
                // was assigned before the failure stays bound.
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
    }
}
