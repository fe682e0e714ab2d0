/*
 * Code-behind for a reservation payment step that closes the media picker sheet on a view-model
 * message, rebuilds a three-tab wizard on each appearance, opens the sheet on a tap and passes the
 * insurance switch state to the view model.
 */
using CustomActions.Common.Translation.Resx;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.CustomComponents.XWizard;
using PHR_MVVM.ViewModels.Reservation;

using Syncfusion.XForms.Buttons;
using System.Collections.Generic;


namespace PHR_MVVM.Views.Reservation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentDetailsPage : ContentPage
    {
        public PaymentDetailsPage()
        {
            InitializeComponent();
            // Only a "CloseSheet" message sent by a PaymentDetailsViewModel reaches this handler.
            MessagingCenter.Subscribe<PaymentDetailsViewModel>(this, "CloseSheet", (s) => { 
                MediaPickerSheet.CloseSheet();
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Assigned on every appearance, so the tabs are rebuilt each time.
            Wizard.ItemsSource = new List<XWizardItemModel>
            {
                new XWizardItemModel(){XWizar_ItemImgSrc = "PatientInformationTab.png", XWizar_ItemLabel= CustomActions.Common.Translation.Resx.Resource.PatientInformation},
                new XWizardItemModel(){XWizar_ItemImgSrc = "PaymentInformationTab.png", XWizar_ItemLabel = Resource.PaymentInfo },
                new XWizardItemModel(){XWizar_ItemImgSrc = "ConfirmationTab.png", XWizar_ItemLabel = Resource.ConfirmReservation}
            };
        }

        private async void PickerItemTapped(object sender, System.EventArgs e)
        {
            ((PaymentDetailsViewModel)BindingContext)._MediaHelper.AddMediaOptions();
            // Media options are added before the sheet opens.
            await MediaPickerSheet.OpenSheet();

        }

        /// <summary>
        /// A null NewValue (the indeterminate state) is passed as false, and nothing runs if the
        /// binding context is not a PaymentDetailsViewModel.
        /// </summary>
        private void IsInsuredSwitch_StateChanged(object sender, SwitchStateChangedEventArgs e)
        {
            (BindingContext as PaymentDetailsViewModel)?.ChangePaymentTypeCommand?.Execute(e.NewValue.GetValueOrDefault());
        }
    }
}
