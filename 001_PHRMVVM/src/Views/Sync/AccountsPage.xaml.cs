/*
 * Fills the step list of the Wizard control declared in this page's XAML each time the page
 * appears, with three items (accounts, hospital file, sync file), each an icon file name and a
 * label read from the resource strings.
 */
using System.Collections.Generic;
using PHR_MVVM.CustomComponents.XWizard;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Sync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountsPage : ContentPage
    {
        public AccountsPage()
        {
            // Creates the XAML-named elements, including Wizard, which OnAppearing dereferences
            // later.
            InitializeComponent();
        }
        
        protected override void OnAppearing()
        {
            base.OnAppearing();
                // A new list is assigned on every appearance, replacing the previous one, so
                // labels are re-read from the resources each time.
                Wizard.ItemsSource = new List<XWizardItemModel>()
                {
                    new XWizardItemModel
                    {
                        XWizar_ItemImgSrc = "syncaccountsicon.png", 
                        XWizar_ItemLabel = CustomActions.Common.Translation.Resx.Resource.Accounts
                    },
                    new XWizardItemModel
                    {
                        XWizar_ItemImgSrc = "synchospitalsicon.png",
                        XWizar_ItemLabel = CustomActions.Common.Translation.Resx.Resource.HospitalFile
                    },
                    new XWizardItemModel
                    {
                        XWizar_ItemImgSrc = "SyncIcon.png",
                        XWizar_ItemLabel = CustomActions.Common.Translation.Resx.Resource.SyncFile
                    },
                };
        }
    }
}
