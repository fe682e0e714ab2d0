/*
 * Shows one vital-sign record and lets the user delete it, with the same flow as the BMI details
 * page. OnNavigatedTo reads the "VitalSignId" and "VisitId" parameters and loads the record
 * through MedicalRecordContext into DetailsOfVitalSignUIModel. DeleteCardCommand shows a
 * confirmation popup, and its delete button removes the record on the server by the stored
 * VitalSignId. After a confirmed delete it closes the popup, flags the shared records and visits
 * for update and goes back with VisitId.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.MedicalHistory;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Models.InnerPage;
using PHR_MVVM.Models.MedicalHistory;
using PHR_MVVM.Singletons;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels
{
    public class VitalSignDetailsPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Empty until the fetch completes; GetDetailsOfVitalSigns replaces the whole object
        /// instead of editing it.
        /// </summary>
        private DetailsOfVitalSignUIModel detailsOfVitalSignUIModel = new DetailsOfVitalSignUIModel();
        public DetailsOfVitalSignUIModel DetailsOfVitalSignUIModel
        {
            get
            {
                return detailsOfVitalSignUIModel;
            }

            set
            {
                SetProperty(ref detailsOfVitalSignUIModel, value);

            }
        }
        /// <summary>
        /// Set from navigation and read later by the delete action; until OnNavigatedTo sets it, it
        /// holds the int default 0.
        /// </summary>
        public int VitalSignId;
        public int VisitId { get; set; }

        private readonly MedicalRecordContext MedicalRecordContext;

        #region Commands Definition
        public DelegateCommand<object> EditCardCommand { get; }
        public DelegateCommand<object> DeleteCardCommand { get; }


        #endregion
        /// <summary>
        /// Holds the entity name and id sent to DeleteRecordFromServer and is refilled on each
        /// confirmed delete.
        /// </summary>
        private TimelineCategoryReturnModel timelineCategoryReturnModel = new TimelineCategoryReturnModel();
        #region Constructor
        public VitalSignDetailsPageViewModel(MedicalRecordContext medicalRecordContext, IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            MedicalRecordContext = medicalRecordContext;
            #region Commands Initialization
            // Disabled while IsNotNavigating is false; exceptions from the delete handler are
            // passed to LogUnhandledException.
            DeleteCardCommand = new BaseCommandHandler<object>((obj) => DeleteCardCommandExt(obj), null, (ex) => LogUnhandledException(ex)).ObservesCanExecute(() => IsNotNavigating);
            #endregion
        }
        #endregion

        #region Command Handlers
        private async Task DeleteCardCommandExt(object obj)
        {
            // Returns once the dialog is shown, and the delete runs only if the user presses the
            // action button.
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PopupDialog
            {
                PopupDialogTitle = Resource.ConfirmationMsgTitle,
                MsgBody = Resource.confirmationMsg,
                ActionButtonText = Resource.Delete,
                CancelButtonText = Resource.No,
                CancelButtonCommand = new DelegateCommand(async () =>
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }),
                ActionButtonCommand = new DelegateCommand(async () =>
                {
                    // Without a network connection the dialog stays open and no request is made.
                    if (!CheckNetworkConnection())
                        return;

                    try
                    {
                        IsBusy = true;

                        // Entity name passed with the id to DeleteRecordFromServer; the BMI page
                        // sends "BMI" through the same call.
                        timelineCategoryReturnModel.EntityName = "VitalSign";

                        timelineCategoryReturnModel.Id = VitalSignId;

                        var response = await MedicalRecordContext.DeleteRecordFromServer(timelineCategoryReturnModel.EntityName, timelineCategoryReturnModel.Id);

                        // The popup is closed and the page left only when the server returns a
                        // result with Deleted true; otherwise only the busy flag is cleared.
                        if (response.Result != null && response.Result.Deleted == true)
                        {
                            IsBusy = false;
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                            // Marks the shared medical-record and visit singletons for update,
                            // since a record was removed on the server.
                            SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(true);
                            SingletonVisits.CurrentInstance.SetRecordsNeedUpdateValue(true);
                            NavigationParameters navParams = new NavigationParameters();
                            navParams.Add("VisitId", VisitId);
                            await GoBackAsync(false, false, navParams);
                        }
                        IsBusy = false;
                    }
                    catch (Exception err)
                    {
                        IsBusy = false;
                        LogUnhandledException(err);
                    }
                }),
            }, true);
        }

        private async Task GetDetailsOfVitalSigns(int vitalSignsId)
        {
            if (!CheckNetworkConnection())
                return;

            try
            {
                IsBusy = true;

                var detailsOfVitalSignModel = await MedicalRecordContext.GetDetailsOfVitalSigns(vitalSignsId);

                // The mapped model is assigned first, then VisitDate is overwritten with the
                // DateHelper string, so this order must be kept.
                DetailsOfVitalSignUIModel = Mapper.Map<DetailsOfVitalSignUIModel>(detailsOfVitalSignModel);
                DetailsOfVitalSignUIModel.VisitDate = DateHelper.ConvertDateToString(detailsOfVitalSignModel.visitDate);

                IsBusy = false;
            }
            catch (Exception err)
            {
                IsBusy = false;
                LogUnhandledException(err);
            }
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Async void, so exceptions escape to no caller; the fetch catches its own. VisitId is
        /// read only after the vital-sign fetch has finished.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters != null && parameters.ContainsKey("VitalSignId"))
            {
                // Read with GetValue<int>, unlike the BMI page, which unboxes a long.
                VitalSignId = parameters.GetValue<int>("VitalSignId");
                await GetDetailsOfVitalSigns(VitalSignId);
            }
            if (parameters != null && parameters.ContainsKey("VisitId"))
            {
                VisitId = parameters.GetValue<int>("VisitId");
            }
        }

        #endregion
    }


   
}
