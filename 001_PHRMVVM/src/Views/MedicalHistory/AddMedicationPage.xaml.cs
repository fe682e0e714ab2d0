/*
 * Code-behind for the add-medication page: it offers three localized medication states, shows the
 * end-date picker only for finished or discontinued ones, and opens a media picker sheet after
 * setting image or document options on the view model's media helper. The view model closes that
 * sheet by sending a "CloseSheet" message.
 */
using CustomActions.Common.Translation.Resx;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddMedicationPage : CentralizedContentPage
    {
        public AddMedicationPage()
        {
            InitializeComponent();
            this.StatePicker.ItemsSource = new List<string> { Resource.Taking, Resource.Finished, Resource.Discontinued };
            MessagingCenter.Subscribe<ViewModels.MedicalHistory.AddMedicationViewModel>(this, "CloseSheet", (s) =>
            {
                this.MediaPickerSheet.CloseSheet();
            });
        }
        private void StatePicker_PickerSelectedIndexChanged(object sender, EventArgs e)
        {
            var picker = (Picker)sender;
            // A cleared selection leaves the end-date picker as it was.
            if (picker.SelectedItem != null)
            {
                if (picker.SelectedItem.ToString() == Resource.Finished || picker.SelectedItem.ToString() == Resource.Discontinued)
                {
                    this.EndDate_Picker.IsVisible = true;
                }
                else
                {
                    this.EndDate_Picker.IsVisible = false;
                }

            }

        }

        private async void PickerItemTapped(object sender, EventArgs e)
        {
            // The cast throws if the binding context is not an AddMedicationViewModel.
            var vm = (ViewModels.MedicalHistory.AddMedicationViewModel)this.BindingContext;
            // Any sender other than the upload container requests document options.
            if (sender == this.uploadbuttonCoontainer)
            {
                vm._MediaHelper.AddMediaOptions("image");


            }
            else
            {
                vm._MediaHelper.AddMediaOptions("Doc");
            }
            await MediaPickerSheet.OpenSheet();
        }
    }
}
