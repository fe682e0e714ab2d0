/*
 * Code-behind for a rating page that lets the submit button work only while the star rating is
 * above zero, and blanks the notes placeholder on iOS when the app language is Arabic.
 */
using Xamarin.Forms;

namespace PHR_MVVM.Views.Rating
{
    public partial class RatingActions : ContentPage
    {
        public RatingActions()
        {
            InitializeComponent();
        }

        private void NotesText_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar" && Device.RuntimePlatform == "iOS")
                NotesText.Placeholder = "";
        }

        private void rating_ValueChanged(object sender, Syncfusion.SfRating.XForms.ValueEventArgs e)
        {
            // A rating of zero, such as after the stars are cleared, disables the button again.
            if (e.Value > 0)
            {
                SubmitRatingBtn.IsEnabled = true;
            }
            else
            {
                SubmitRatingBtn.IsEnabled = false; ;
            }
        }
    }
}
