/*
 * Code-behind for the HTML-style package category view; its constructor only calls
 * InitializeComponent, which builds the layout defined in markup.
 */
using PHR_MVVM.Models.Client.Payment;
using PHR_MVVM.ViewModels.Client.Payment;
using PHR_MVVM.ViewModels.Main;


using Xamarin.Forms;

namespace PHR_MVVM.Views.Main_and_Setting.PackageDesigns
{
    public partial class MarketingPackageCategoryList_Html : ContentView
    {
        public MarketingPackageCategoryList_Html()
        {
            InitializeComponent();
        }
    }
}
