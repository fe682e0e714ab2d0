/*
 * Shows one BMI record and lets the user delete it. On navigation, OnNavigatedTo reads the record
 * id and the visit id from the parameters, then fetches the record through MedicalRecordContext
 * and maps it onto DetailsOfBMIUIModel, which the page binds to. DeleteCardCommand opens a
 * confirmation popup. Its delete button sends the stored BMIId to the server. On success it closes
 * the popup, flags the shared medical-record and visit singletons for update and goes back,
 * passing VisitId along. The delete reads BMIId and VisitId from fields instead of taking
 * arguments, so navigation must set them first.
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
    public class BMIDetailsPageViewModel : BaseViewModel
    {
        #region Private Members
        /// <summary>
        /// Used for both the fetch and the delete; it is set once in the constructor and never
        /// replaced.
        /// </summary>
        private readonly MedicalRecordContext MedicalRecordContext;
        /// <summary>
        /// Reused on every delete to hold the entity name and id that are passed to
        /// DeleteRecordFromServer.
        /// </summary>
        private TimelineCategoryReturnModel timelineCategoryReturnModel = new TimelineCategoryReturnModel();
        public TimelineCategoryUIModel timelineCategoryUIModel = new TimelineCategoryUIModel();

        private bool _deletePopupShow;
        /// <summary>
        /// Starts as an empty model so bindings have an object before the fetch finishes;
        /// GetDetailsOfBMI replaces it as a whole.
        /// </summary>
        private DetailsOfBMIUIModel detailsOfBMIUIModel = new DetailsOfBMIUIModel();
        #endregion

        #region Public Properties
        public bool DeletePopupShow
        {
            get
            {
                return _deletePopupShow;
            }

            set
            {
                SetProperty(ref _deletePopupShow, value);
            }
        }
        /// <summary>
        /// Id of the shown record, set in OnNavigatedTo from the "BMIId" parameter; the delete
        /// action reads it when the user confirms.
        /// </summary>
        public long BMIId;
        public TimelineCategoryUIModel TimelineCategoryUIModel
        {
            get
            {
                return timelineCategoryUIModel;
            }

            set
            {
                SetProperty(ref timelineCategoryUIModel, value);

            }
        }

        public DetailsOfBMIUIModel DetailsOfBMIUIModel
        {
            get
            {
                return detailsOfBMIUIModel;
            }

            set
            {
                SetProperty(ref detailsOfBMIUIModel, value);

            }
        }
        /// <summary>
        /// Sent back as the "VisitId" navigation parameter after a delete, so the previous page
        /// receives the same visit.
        /// </summary>
        public int VisitId { get; set; }
        #endregion

        #region Commands Definition
        public DelegateCommand<object> EditCardCommand { get; }
        public DelegateCommand<object> DeleteCardCommand { get; }


        #endregion

        #region Constructor
        public BMIDetailsPageViewModel(MedicalRecordContext medicalRecordContext, IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            MedicalRecordContext = medicalRecordContext;
            #region Commands Initialization
            // The command is enabled only while IsNotNavigating is true and is re-checked when
            // that property changes; exceptions from the handler go to LogUnhandledException.
            DeleteCardCommand = new BaseCommandHandler<object>((obj) => DeleteCardCommandExt(obj), null, (ex) => LogUnhandledException(ex)).ObservesCanExecute(() => IsNotNavigating);

            #endregion
        }

        #endregion

        #region Command Handlers
        private async Task DeleteCardCommandExt(object obj)
        {
            // This only opens the dialog, and the work runs in the button commands, so the task
            // ends once the popup is shown, not when the user answers.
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
                    // If the network check fails, the popup stays open and nothing is sent.
                    if (!CheckNetworkConnection())
                        return;

                    try
                    {
                        IsBusy = true;

                        timelineCategoryReturnModel.EntityName = "BMI";

                        timelineCategoryReturnModel.Id = BMIId;

                        var response = await MedicalRecordContext.DeleteRecordFromServer(timelineCategoryReturnModel.EntityName, timelineCategoryReturnModel.Id);

                        // Only a confirmed deletion closes the dialog and leaves the page; a null
                        // result or Deleted not true just clears the busy flag and leaves the
                        // popup open.
                        if (response.Result != null && response.Result.Deleted == true)
                        {
                            IsBusy = false;
                            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                            // Both shared singletons are flagged because a record was removed on
                            // the server and their data may now be out of date.
                            SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(true);
                            SingletonVisits.CurrentInstance.SetRecordsNeedUpdateValue(true);
                            NavigationParameters navParams = new NavigationParameters();
                            navParams.Add("VisitId", VisitId);
                            await GoBackAsync(false, false, navParams);
                        }
                        // Reached both after a successful delete and when the server did not
                        // confirm the deletion.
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

        private async Task GetDetailsOfBMI(long bmiId)
        {
            if (!CheckNetworkConnection())
                return;

            try
            {
                IsBusy = true;

                var detailsOfBMIModel = await MedicalRecordContext.GetDetailsOfBMI(bmiId);

                // AutoMapper fills the UI model first, and the three lines below then overwrite
                // fields with display strings, so they must stay after the Map call.
                DetailsOfBMIUIModel = Mapper.Map<DetailsOfBMIUIModel>(detailsOfBMIModel);
                DetailsOfBMIUIModel.VisitDate = DateHelper.ConvertDateToString(detailsOfBMIModel.visitDate);
                // The numeric height goes through ConvertNumberToArabic and is placed into the
                // localised HeightCm format string; weight is handled the same way with WeightKg.
                DetailsOfBMIUIModel.Height = $"{string.Format(Resource.HeightCm, DateHelper.ConvertNumberToArabic(detailsOfBMIModel.height))}";
                DetailsOfBMIUIModel.Weight = $"{string.Format(Resource.WeightKg, DateHelper.ConvertNumberToArabic(detailsOfBMIModel.weight))}";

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
        /// This runs as async void, so callers do not see its exceptions; GetDetailsOfBMI catches
        /// its own. The fetch is awaited before VisitId is read, so VisitId is set only after
        /// loading ends.
        /// </summary>
        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters != null && parameters.ContainsKey("BMIId"))
            {
                // A direct unboxing cast, so the parameter must hold a long, while VisitId is read
                // with GetValue<int>.
                BMIId = (long)parameters["BMIId"];
                await GetDetailsOfBMI(BMIId);
            }
            if (parameters != null && parameters.ContainsKey("VisitId"))
            {
                VisitId = parameters.GetValue<int>("VisitId");
            }
        }

        #endregion


    }
}
