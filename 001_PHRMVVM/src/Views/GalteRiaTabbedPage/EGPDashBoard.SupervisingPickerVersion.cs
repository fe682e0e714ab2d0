using System;
using System.Linq;
using PHR_MVVM.Approuter;
using PHR_MVVM.APPUtility;
using PHR_MVVM.ViewModels.TabbedPage;
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EGPDashBoard : BaseContentPage
    {
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public EGPDashBoard()
        {
            InitializeComponent();
            this.Appearing += EGPDashBoard_Appearing;
            parentValues = new object[] {this.dashBoardNavBuiltInButtonsControl };
            this.dashBoardNavBuiltInButtonsControl.PageType = PHR_MVVM.Infrastructure.PageType.Dashboard;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// This runs every time page appears.
        /// Checks if BMI and BSA are null (rarely happens when user closes the app from 
        /// recent-apps tray while a whole bunch of api calls are simulatneously being made and due to any of the reason
        /// backend data doesnt get loaded proeprly) in this case user is not allowed to reach dashboard page and 
        /// logout is executed automatically.
        /// </summary>
        private async void EGPDashBoard_Appearing(object sender, EventArgs e)
        {
            // Json.NET writes an object with no serialized members as "{}", so each of these
            // checks catches a profile object that was created but never filled from the backend.
            // A null object serializes as "null" and does not trip these checks.
            if (BMI == null || BSA == null
                || Newtonsoft.Json.JsonConvert.SerializeObject(ProfileRaceEthnicity) == "{}"
                || Newtonsoft.Json.JsonConvert.SerializeObject(NextProfileStatus) == "{}"
                || Newtonsoft.Json.JsonConvert.SerializeObject(PatientStatus) == "{}"
                || Newtonsoft.Json.JsonConvert.SerializeObject(PatientProxy) == "{}"
                || Newtonsoft.Json.JsonConvert.SerializeObject(PatientCommGivenBy) == "{}") {
                // The cast with "as" gives null when the binding context is of another type, and
                // awaiting that call would then throw.
                await (BindingContext as EGPDashBoardViewModel).LogOutUser();
            }
            else {
                // Guid.Empty is treated like no pending message, so the inbox is only opened for a
                // real message id.
                if (SendAMessageGuid != null && SendAMessageGuid != Guid.Empty) {
                    await (BindingContext as EGPDashBoardViewModel).NavigateToInboxSendAMessage(SendAMessageGuid);
                }
            }
        }

        /// <summary>
        /// This method is for assigning value to g uid
        /// </summary>
        private void AssignGuValue(Guid? messageInboxGuid) => SendAMessageGuid = (Guid)messageInboxGuid;

        #endregion

        #region Public Methods

        /// <summary>
        /// Called when Supervising MD Picker is Open
        /// </summary>
        public void SupervisingPickerOpen(object sender, EventArgs e)
        {
            // The current selection is synced only on Android. FirstOrDefault leaves SelectedItem
            // null when no doctor in the collection matches the saved supervisor Guid.
            if (Device.RuntimePlatform == Device.Android)
                sfPickerSupervisingMD.SelectedItem = PickerStack.SupervisingMDDataCollection.Where(
                    item => item.Guid.Equals(((EGPDashBoardViewModel)BindingContext).PreviousProviderDetails.Model.GuidBeingSupervisedBy)).Select(item => item.Name).FirstOrDefault();
        }

        /// <summary>
        /// Called when canceled any of the picker
        /// </summary>
        public void OnCancel(object sender, EventArgs e)
        {
            SfPicker sfPicker = sender as SfPicker;
            // One handler serves every picker on the page, so the sender's Id decides which open
            // flag is cleared.
            if (sfPicker.Id.Equals(PickerIds.sfPickerSupervisingMD))
                ((EGPDashBoardViewModel)BindingContext).IsSupervisingPickerOpen = false;
        }

        /// <summary>
        /// Called when accepted any of the picker
        /// </summary>
        public void OnAccept(object sender, PickerPanelEventArgs e)
        {
            // A null value means nothing was chosen, so the selection and the open flag are both
            // left unchanged.
            if (e.Value != null)
            {
                SfPicker sfPicker = sender as SfPicker;
                if ((EGPDashBoardViewModel)BindingContext != null)
                {
                    // The selection is applied before the open flag is cleared.
                    if (sfPicker.Id.Equals(PickerIds.sfPickerSupervisingMD)) {
                        ((EGPDashBoardViewModel)BindingContext).OnSfPickerSupervisingMDSelectionChanged(e.Value);
                        ((EGPDashBoardViewModel)BindingContext).IsSupervisingPickerOpen = false;
                    }
                }
            }
        }

        #endregion
    }
}
