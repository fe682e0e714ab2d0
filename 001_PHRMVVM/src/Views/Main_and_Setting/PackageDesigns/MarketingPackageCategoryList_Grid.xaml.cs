

/*
 * A partial ContentView code-behind for the package category grid, with an empty constructor.
 */
using Xamarin.Forms;

namespace PHR_MVVM.Views.Main_and_Setting.PackageDesigns
{
    public partial class MarketingPackageCategoryList_Grid : ContentView
    {
        public MarketingPackageCategoryList_Grid()
        {
        }
    }
}
