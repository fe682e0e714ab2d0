/*
 * Runs a three-slide onboarding carousel and keeps a page indicator, a skip button and a
 * next/finish button in step with the selected slide. The next button moves the carousel forward,
 * and past the last slide it runs the view model's navigation command, which skip also runs.
 * Swiping raises a selection change that sets button text, skip visibility and indicator position
 * again from the new index. The back button is swallowed and a "Close" message is sent instead.
 */
using Syncfusion.SfCarousel.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using PHR_MVVM.ViewModels.Onboarding;

using CustomActions.Common.Translation.Resx;

namespace PHR_MVVM.Views.Onboarding
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingPage : ContentPage
    {

        public OnboardingPage()
        {
            InitializeComponent();

            onboardingindicator.Position = 0;
        }

        #region Events
        /// <summary>
        /// Index 0 goes to 1 and index 1 goes to 2; any other index, such as 2 or a negative one,
        /// navigates to the welcome page.
        /// </summary>
        private void nextfinishBTN_Clicked(object sender, System.EventArgs e)
        {
            if (carouselXAML.SelectedIndex == 0)
            {
                carouselXAML.SelectedIndex = 1;
            }
            else if (carouselXAML.SelectedIndex == 1)
            {
                carouselXAML.SelectedIndex = 2;
                skipBTN.IsVisible = false;
                nextfinishBTN.Text = Resource.finishTxt;
            }
            else
            {
                (this.BindingContext as OnboardingPageViewModel)?.NavigatToWelcomePageCommand?.Execute();
            }
        }

        private void skipBTN_Clicked(object sender, System.EventArgs e)
        {
            (this.BindingContext as OnboardingPageViewModel)?.NavigatToWelcomePageCommand?.Execute();
        }

        protected override bool OnBackButtonPressed()
        {
            MessagingCenter.Send(this, "Close");
            // Returning true cancels the default back navigation, so what happens next is left to
            // "Close" subscribers.
            return true;
        }

        private void carouselXAML_SelectionChanged(object sender, Syncfusion.SfCarousel.XForms.SelectionChangedEventArgs e)
        {
            if (sender == null)
            {
                return;
            }

            var selectedindex = sender as SfCarousel;

            // A negative index, meaning no selection, leaves the controls as they are.
            if (selectedindex == null || selectedindex.SelectedIndex < 0)
            {
                return;
            }

            if (selectedindex.SelectedIndex == 2)
            {
                skipBTN.IsVisible = false;
                nextfinishBTN.Text = Resource.finishTxt;
                onboardingindicator.Position = 2;
            }
            else
            {
                skipBTN.IsVisible = true;
                nextfinishBTN.Text = Resource.Next;

                // Index 1 sets the indicator to 1, and 0 or any index above 2 falls back to 0.
                if (selectedindex.SelectedIndex == 1)
                {
                    onboardingindicator.Position = 1;
                }
                else
                {
                    onboardingindicator.Position = 0;
                }
            }
        }
        #endregion
    }
}
