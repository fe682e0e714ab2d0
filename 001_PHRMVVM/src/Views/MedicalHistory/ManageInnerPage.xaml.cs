/*
 * Opens a media picker sheet when an upload target is tapped, after setting the view model's media
 * helper to images or documents, and closes it when the view model sends "CloseSheet". The date
 * picker's maximum is capped at the current time.
 */
using PHR_MVVM.ViewModels.MedicalHistory;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageInnerPage : CentralizedContentPage
    {
        public ManageInnerPage()
        {
            InitializeComponent();
            MessagingCenter.Subscribe<ManageInnerViewModel>(this, "CloseSheet", (s) =>
            {
                MediaPickerSheet.CloseSheet();
            });
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Reset on every appearance so the cap tracks the current time.
            XamDatePicker.DatePickerMaximumDate = System.DateTime.Now;
        }
        async void PickerItemTapped(object sender, EventArgs e)
        {
            var context = (ManageInnerViewModel)BindingContext;
            // Any sender other than this container selects documents.
            if (sender == uploadbuttonCoontainer)
                context._MediaHelper.AddMediaOptions("image");
            else
                context._MediaHelper.AddMediaOptions("Doc");
            await MediaPickerSheet.OpenSheet();
        }
    }
}
