/*
 * Xamarin.Forms page built from its XAML, leaving back presses to default handling.
 */
using Xamarin.Forms;

namespace PHR_MVVM.Views.General
{
    public partial class NewUpdateAvalaiblePage : ContentPage
    {
        public NewUpdateAvalaiblePage() => InitializeComponent();

        /// <summary>
        /// Returning false marks the back press unhandled, so the platform's default back behavior
        /// runs.
        /// </summary>
        protected override bool OnBackButtonPressed() => false;
    }
}
