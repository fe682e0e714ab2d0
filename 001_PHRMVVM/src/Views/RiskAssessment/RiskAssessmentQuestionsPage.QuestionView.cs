/*
 * Builds the on-screen layout for one risk-assessment question: a rounded section badge, the
 * question text, a note and a stacked list of answers. All text and the answer list use relative
 * binding paths, so they show data only once a BindingContext with "section_name", "text", "Note"
 * and "answers" reaches the returned view. Font families are bound to XFonts.Instasnce rather than
 * to that context.
 */
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.RiskAssessment
{
    public partial class RiskAssessmentQuestionsPage : ContentPage
    {
        /// <summary>
        /// Each call returns a new, separate control tree, typed as object and wrapped in a
        /// ScrollView so that long answer lists can scroll.
        /// </summary>
        private object CreateQuestionView()
        {
            var sectionLabel = new Label
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The explicit source makes this path resolve on XFonts.Instasnce, not on the question
            // data.
            sectionLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            sectionLabel.SetBinding(Label.TextProperty, "section_name");
            // A dynamic resource is looked up by key at runtime and follows later replacement of
            // that resource.
            sectionLabel.SetDynamicResource(Label.TextColorProperty, "White");

            var sectionFrame = new Frame
            {
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0, 10, 0, 0) : new Thickness(0),
                Padding = new Thickness(10, 3),
                BackgroundColor = (Color)Application.Current.Resources["OceanBlueColor"],
                CornerRadius = 12,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Content = sectionLabel
            };

            var questionLabel = new Label
            {
                Margin = new Thickness(0, 10, 0, 5),
                FontSize = 20,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            questionLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            questionLabel.SetBinding(Label.TextProperty, "text");
            questionLabel.SetDynamicResource(Label.TextColorProperty, "DarkGray");

            var noteLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 10),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            noteLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            noteLabel.SetBinding(Label.TextProperty, "Note");
            noteLabel.SetDynamicResource(Label.TextColorProperty, "Primary700");

            var answersLayout = new StackLayout
            {
                Padding = new Thickness(0),
                Spacing = 5
            };
            // BindableLayout adds one child per item in "answers", and a null or empty source
            // leaves no children.
            answersLayout.SetBinding(BindableLayout.ItemsSourceProperty, "answers");
            // CreateAnswerItem runs once for each answer, and that answer becomes the
            // BindingContext of the row it returns.
            BindableLayout.SetItemTemplate(answersLayout, new DataTemplate(CreateAnswerItem));

            var questionLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The order in which children are added sets the top-to-bottom order: badge, question,
            // note, then answers.
            questionLayout.Children.Add(sectionFrame);
            questionLayout.Children.Add(questionLabel);
            questionLayout.Children.Add(noteLabel);
            questionLayout.Children.Add(answersLayout);

            return new ScrollView
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = questionLayout
            };
        }
    }
}
