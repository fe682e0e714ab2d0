/*
 * Export popup offering two choices, each started by tapping a Frame. The PDF choice opens a
 * viewer page modally. The XML choice asks the shared view model for a file path, hands that file
 * to the platform share sheet and then shows a completion page. Both handlers play the same press
 * animation and show a loading indicator. They push the next page before closing this popup and
 * hide the indicator last. The binding context is set before InitializeComponent so the XAML
 * bindings resolve against App.ViewModel.
 */
using PHR_MVVM.Utils;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.PatientRecordArchive
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExportOptionsPage : PopupPage
    {
        public ExportOptionsPage()
        {
            BindingContext = App.ViewModel;
            InitializeComponent();
        }

        private async void PdfEx_Tapped(object sender, EventArgs e)
        {
            #region Animation
           // The cast assumes the tapped sender is a Frame. The shrink and restore take 500 ms
           // each, plus a 200 ms pause, so about 1.2 seconds pass before any work starts.
           await ((Frame)sender).ScaleTo(0.8, length: 500, easing: Easing.Linear);

            await ((Frame)sender).ScaleTo(1, length: 500, easing: Easing.Linear);
            await Task.Delay(200);
            #endregion
            LoadingHelper.Show("جاري معالجة الطلب ..");


            // The modal page is pushed first and then this popup is removed without animation.
            await this.Navigation.PushModalAsync(new PDFViewerPage(), true);
            await PopupNavigation.Instance.PopAsync(false);
            LoadingHelper.Hide();
        }
        private async void XmlEx_Tapped(object sender, EventArgs e)
        {
            #region Animation
            await ((Frame)sender).ScaleTo(0.8, length: 500, easing: Easing.Linear);

            await ((Frame)sender).ScaleTo(1, length: 500, easing: Easing.Linear);
            await Task.Delay(200);
            #endregion
            LoadingHelper.Show("جاري معالجة الطلب ..");
            // The returned path is passed straight to ShareFile.
            string path=App.ViewModel.ExportXMLFile();
            await Share.RequestAsync(new ShareFileRequest
            {
                Title = "تصدير الاستبيانات",
                File=new ShareFile(path),

            });
            // This waits for the share request to complete before showing the completion page.
            await this.Navigation.PushModalAsync(new DoneResultPage("تم تصدير جميع بياناتك", true), true);

            await PopupNavigation.Instance.PopAsync(false);
            LoadingHelper.Hide();
        }
    }
}
