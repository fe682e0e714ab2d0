/*
 * Code-behind for a Xamarin.Forms page that, each time the page appears, fills its Wizard control
 * with two steps, each an icon image plus a label taken from the translated resource strings.
 */
using PHR_MVVM.CustomComponents.XWizard;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Sync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HospitalFilesPage : ContentPage
    {
        public HospitalFilesPage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // A new list replaces the old one every time the page is shown, and its order sets the
            // step order: hospital files first, then sync.
            Wizard.ItemsSource = new List<XWizardItemModel>
            {
                new XWizardItemModel()
                {
                    XWizar_ItemImgSrc = "synchospitalsicon.png",
                    XWizar_ItemLabel = CustomActions.Common.Translation.Resx.Resource.HospitalFile,
                },
                 new XWizardItemModel()
                {
                    XWizar_ItemImgSrc = "SyncIcon.png",
                    XWizar_ItemLabel = CustomActions.Common.Translation.Resx.Resource.SyncFile,
                }
            };
        }
    }
}
