/*
 * Shows one allergy record and lets the user delete it. OnNavigatedTo reads AllergyId and awaits
 * the details fetch, which needs a network connection. The fetch maps the server model to the UI
 * model with AutoMapper and then formats the onset date. Only after that does it read VisitId.
 * Deleting goes through a confirmation popup. On a confirmed server delete, the popup closes, the
 * cached records are marked stale and the page navigates back with "Category" set to "Allergy".
 */
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.MedicalHistory;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models.MedicalHistory;
using PHR_MVVM.Singletons;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;

using CustomActions.Common;
using Infrastructure.Responses;
using PHR_MVVM.Business.Models.InnerPage;

namespace PHR_MVVM.ViewModels.MedicalHistory
{
    public class AllergyDetailsPageViewModel : BaseViewModel
    {
        #region Private members
        private readonly MedicalRecordContext MedicalRecordContext;
        /// <summary>
        /// Reused holder for the entity name and ID passed to the server delete call.
        /// </summary>
        private TimelineCategoryReturnModel timelineCategoryReturnModel = new TimelineCategoryReturnModel();
        private DetailsOfAllergyUIModel detailsOfAllergyUIModel = new DetailsOfAllergyUIModel();
        /// <summary>
        /// Set in OnNavigatedTo and read when the delete is confirmed.
        /// </summary>
        long AllergyId;
        #endregion

        #region Commands

        /// <summary>
        /// Command used to delete the Medical Record card
        /// </summary>
        public DelegateCommand<object> DeleteCardCommand { get; }
        #endregion

        #region Public members
        public DetailsOfAllergyUIModel DetailsOfAllergyUIModel
        {
            get
            {
                return detailsOfAllergyUIModel;
            }
            set
            {
                SetProperty(ref detailsOfAllergyUIModel, value);
            }
        }

        /// <summary>
        /// Used to track the Visit Id of the group that currently open by the user
        /// </summary>
        public int VisitId { get; set; }
        #endregion
        #region Constructor
        public AllergyDetailsPageViewModel(IMapper mapper, MedicalRecordContext medicalRecordContext, INavigationService navigationService) : base(mapper, navigationService)
        {
            MedicalRecordContext = medicalRecordContext;
            // Prism's ObservesCanExecute re-evaluates the command whenever IsNotNavigating raises
            // a change, so deletion is disabled while that property is false.
            DeleteCardCommand = new BaseCommandHandler<object>(action => DeleteCardCommandExt(action), null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
        }
        #endregion

        #region Private Methods

        #region Commands Excuite
        /// <summary>
        /// Get the details of the current Allergy with respect to (AllergyId)
        /// </summary>
        /// <param name="allergyId"></param>
        /// <returns></returns>
        private async Task GetDetailsOfAllergy(long allergyId)
        {
            // When offline, the method returns without changing IsBusy or the current details.
            if (!CheckNetworkConnection())
                return;
            try
            {
                IsBusy = true;
                var DetailsOfAllergyModel = await MedicalRecordContext.GetAllergiesById(allergyId);
                DetailsOfAllergyUIModel = Mapper.Map<DetailsOfAllergyUIModel>(DetailsOfAllergyModel);
                // DateOfOnSet is overwritten after mapping, so the formatted onsetDate replaces
                // whatever AutoMapper assigned.
                DetailsOfAllergyUIModel.DateOfOnSet = DateHelper.ConvertDateToString(DetailsOfAllergyModel.onsetDate);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Raises delete card popup
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private async Task DeleteCardCommandExt(object obj)
        {

            // The cancel button only closes the popup, and the delete runs only from the action
            // button.
            EventsHelper.TrackEvent("AllergyDetails_Delete_Clicked");
            await PopupNavigation.Instance.PushAsync(new PopupDialog
            {
                PopupDialogTitle = Resource.ConfirmationMsgTitle,
                MsgBody = Resource.confirmationMsg,
                ActionButtonText = Resource.Delete,
                CancelButtonText = Resource.No,
                CancelButtonCommand = new DelegateCommand(async () => { await PopupNavigation.Instance.PopAsync(); }),
                ActionButtonCommand = new DelegateCommand(async () =>
                {
                    // When offline, the confirmation popup stays open and nothing is sent.
                    if (!CheckNetworkConnection())
                        return;
                    try
                    {
                        IsBusy = true;
                        EventsHelper.TrackEvent("Allergy_DeletePopUp_Delete_Clicked");
                        timelineCategoryReturnModel.EntityName = "Allergy";
                        timelineCategoryReturnModel.Id = AllergyId;

                        BaseResponse<DeleteInnerPageDTOReturnModel> DeleteReturn = await MedicalRecordContext.DeleteRecordFromServer(timelineCategoryReturnModel.EntityName,timelineCategoryReturnModel.Id);
                        // Success requires a non-null Result with Deleted true; otherwise the
                        // popup stays open and only IsBusy is cleared.
                        if (DeleteReturn.Result != null && DeleteReturn.Result.Deleted)
                        {
                            IsBusy = false;
                            await PopupNavigation.Instance.PopAsync();
                            // Marks the cache stale so the next LoadCurrentUserMedicalData call
                            // syncs again, because it checks IsRecordsNeedUpdate.
                            SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(true);
                            NavigationParameters parameters = new NavigationParameters();
                            parameters.Add("Category", "Allergy");
                            parameters.Add("VisitId", VisitId);

                            // The "Allergy" category matches the list page's switch case, so that
                            // page rebuilds the allergy list.
                            await GoBackAsync(false, true, parameters);
                        }
                        // Reached on both the success and the failure paths.
                        IsBusy = false;

                    }
                    catch (Exception ex)
                    {
                        // IsBusy is reset on this path too.
                        IsBusy = false;
                        LogUnhandledException(ex);

                    }
                })
            }, true);
        }
        #endregion

        #endregion
        #region Overrides
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The parameter must hold a boxed long; the direct unboxing cast throws for an int or
            // any other type. VisitId is read only after the awaited fetch completes.
            if (parameters != null && parameters.ContainsKey("AllergyId"))
            {
                AllergyId = (long)parameters["AllergyId"];
                await GetDetailsOfAllergy(AllergyId);
            }
            if (parameters != null && parameters.ContainsKey("VisitId"))
            {
                // Prism's GetValue converts the stored value to int.
                VisitId = parameters.GetValue<int>("VisitId");
            }
        }

        #endregion
    }
}
