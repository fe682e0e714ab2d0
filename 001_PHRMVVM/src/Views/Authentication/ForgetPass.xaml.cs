/*
 * Code-behind for a XAML-compiled page. The constructor only loads the layout and adds no logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Authentication
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForgetPass : ContentPage
    {
        public ForgetPass()
        {
            InitializeComponent();
        }
    }
}
