/*
 * Code-behind for a compiled XAML resource dictionary; the constructor loads its XAML-defined
 * resources.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents.Popups.XStatePopUp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Res_XStatePopUp : ResourceDictionary
    {
        public Res_XStatePopUp()
        {
            InitializeComponent();
        }
    }
}
