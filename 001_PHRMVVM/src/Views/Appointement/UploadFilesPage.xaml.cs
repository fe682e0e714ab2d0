/*
 * Shows the upload page's media picker sheet: a tap prepares the view model's media options and
 * opens the sheet, and a "CloseSheet" message from the view model closes it.
 */
using System;
using PHR_MVVM.ViewModels.Appointement;
using PHR_MVVM.ViewModels;
using PHR_MVVM.Theme;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Appointement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UploadFilesPage : ContentPage
	{
		public UploadFilesPage ()
		{
			InitializeComponent ();

            // Any UploadFilesPageViewModel sending "CloseSheet" closes this page's sheet.
            MessagingCenter.Subscribe<UploadFilesPageViewModel>(this, "CloseSheet", (s) =>
            {
                MediaPickerSheet.CloseSheet();
            });
		}

        async void TapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
        {
            var height = DeviceDisplay.MainDisplayInfo;
            var factor = MediaPicker;
            ((UploadFilesPageViewModel)this.BindingContext)._MediaHelper.AddMediaOptions(null);
            await MediaPickerSheet.OpenSheet();
        }
    }
}
