/*
 * Code-behind for a Xamarin.Forms page that edits a related account. Tap gestures focus the hidden
 * pickers, and picker selections are copied into display labels. Selections and name edits make
 * the bound RelatedAccountInfoViewModel revalidate. The media picker sheet is opened here and
 * closed when that view model sends a "CloseSheet" message.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Authentication
{
   [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RelatedAccountInfo : ContentPage
    {
        
        public RelatedAccountInfo()
        {
            InitializeComponent();

            // Closes the media sheet when a RelatedAccountInfoViewModel sends "CloseSheet", so the
            // view model never touches the sheet directly.
            MessagingCenter.Subscribe<ViewModels.RelatedAccountInfoViewModel>(this, "CloseSheet", (s) =>
            {
                MediaPickerSheet.CloseSheet();
            });
            // Only the value "en" gives left-to-right; any other language value, including null,
            // gives right-to-left.
            FlowDirection = CustomActions.Common.Cache.ApplicationProperties.Language == "en" ? FlowDirection.LeftToRight : FlowDirection.RightToLeft;
        }
 
        private async void ChangeImgItemTapped(object sender, EventArgs e)
        {
            // Without a bound context, the member access below would throw a
            // NullReferenceException.
            if (BindingContext == null)
                return;

            (BindingContext as ViewModels.RelatedAccountInfoViewModel)._MediaHelper.AddMediaOptions();
            // Options are added before the sheet opens so that it shows them.
            await MediaPickerSheet.OpenSheet();
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            RelationShipPicker.Focus();
        }
        
        private void TapGestureRecognizer_Tapped_1(object sender, EventArgs e)
        {
            GenderPicker.Focus();
        }

        private void RelationShipPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (RelationShipPicker?.SelectedItem != null && BindingContext != null)
            {
                (BindingContext as ViewModels.RelatedAccountInfoViewModel)?.IsValidRelatedDTO();
                var pickerData = RelationShipPicker?.SelectedItem as Business.Models.DTOs.RelatedAccounts.RelationShipLookUp;
                // A selected item that is not a RelationShipLookUp leaves the label text null.
                RelationShiplbl.Text = pickerData?.DisplayName;

                RelationShipErrorlbl.IsVisible = false;
            }
        }
        private void GenderPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (GenderPicker?.SelectedItem != null)
                Genderlbl.Text = GenderPicker?.SelectedItem.ToString();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so it never pops this page.
            return true;
        }

        private void UserFirstName_EntryTextChanged(object sender, EventArgs e)
        {
            (BindingContext as ViewModels.RelatedAccountInfoViewModel)?.IsValidRelatedDTO();
        }
    }

}
