/*
 * Code-behind for a settings page whose layout comes from compiled XAML.
 */
using PHR_MVVM.CustomComponents;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public SettingsPage()
        {
            // Loads the XAML layout; named controls are null until this runs.
            InitializeComponent();
        }
    }
}
