/*
 * Code-behind for a XAML-compiled page. Its only code is the constructor that loads the layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Gamifications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthScorePage : ContentPage
    {
        public HealthScorePage()
        {
            InitializeComponent();
        }
    }
}
