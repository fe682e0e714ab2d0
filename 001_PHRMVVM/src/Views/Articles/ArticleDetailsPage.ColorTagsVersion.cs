/*
 * Shows an article's details page, binding it to an ArticleDetailsViewModel resolved from the app
 * container and setting its title, comment placeholder and send-button colour from app resources.
 * The page listens for the view model's SetColors message carrying a list of colour names. A
 * non-empty list is redrawn into MainGrid as horizontal rows of up to two rounded buttons, each
 * tinted by the resource named by its colour and running the view model's
 * ImproveSearchResultCommand with that name. A null or empty list hides RelatedArticles instead.
 */
using CustomActions;
using PHR_MVVM.Custom;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.PatientVM;
using System;
using System.Collections.Generic;
using Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Articles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleDetailsPage : ContentPage
    {
        public ArticleDetailsPage()
        {
            InitializeComponent();


            this.Title = AppResources.Instance.Resources["ArticleDetailsPageTitleText"];
            CommentEditor.Placeholder= AppResources.Instance.Resources["AddCommentEditorText"];
            SendBtn.SetDynamicResource(Frame.BackgroundColorProperty, "OceanBlueColor");
            this.BindingContext = App.Container.Resolve<ArticleDetailsViewModel>();
            // Dropping any earlier subscription first keeps this page instance from holding two
            // handlers for the same message, which would build the buttons twice.
            MessagingCenter.Unsubscribe<ArticleDetailsViewModel, List<string>>(this, Constants.SetColors);
            MessagingCenter.Subscribe<ArticleDetailsViewModel, List<string>>(this, Constants.SetColors,async (sender, arg) =>
            {
                var colors = arg as List<string>;
                // A null or empty list builds no buttons and hides the related-articles area.
                if (colors != null && colors?.Count > 0 )
                {
                    this.CreateColorTags(colors);
                }
                else
                {
                    RelatedArticles.IsVisible = false;
                }
            });
        }
        List<Button> btns = new List<Button>();

        /// <summary>
        /// Builds a label template that shows "#" followed by the item's bound name property, with
        /// fonts bound to XFonts and text in the OceanBlueColor resource.
        /// </summary>
        private DataTemplate CreateTagTemplate()
        {
            return new DataTemplate(() =>
            {
                Label tagLabel = new Label()
                {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                tagLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                tagLabel.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
                tagLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                Span nameSpan = new Span();
                nameSpan.SetBinding(Span.TextProperty, "name");
                FormattedString tagText = new FormattedString();
                tagText.Spans.Add(new Span() { Text = "#" });
                tagText.Spans.Add(nameSpan);
                tagLabel.FormattedText = tagText;
                return tagLabel;
            });
        }

        private void CreateColorTags(List<string> colors)
        {
            // Clearing first makes each new message replace the rows rather than add to them.
            MainGrid.Children.Clear();
            // Steps by two because each row holds a pair; for 5 colours, i takes 0, 2 and 4,
            // giving rows of 2, 2 and 1 buttons.
            for (int i = 0; i < colors.Count; i+=2)
            {
                MainGrid.Children.Add(CreateRowBtns(colors, i));
            }
        }

        private StackLayout CreateRowBtns(List<string> colors, int i)
        {      
            StackLayout rowLayout = new StackLayout() { 
                Orientation = StackOrientation.Horizontal,            
                Padding = new Thickness(8,0,8,0)               
            };
             // j is the last index in this row; when i is the final index, j is pulled back to i,
             // so for 5 colours and i = 4, j goes from 5 to 4 and the row gets one button.
             int j = i + 1;                
            if (i == colors.Count - 1)
                j -= 1;
            // i is a copy of the caller's index, so advancing it here does not change the caller's
            // loop.
            for ( ; i <= j; i++)
            {
                Button b = new Button() {CommandParameter= colors[i], 
                                        Text = colors[i],
                                        TextColor = Color.White,
                                        CornerRadius = 10,
                                        FontFamily = XFonts.Instasnce.RegularFont,
                                        FontSize = XFonts.Instasnce.MedFontSize,
                                        Margin = new Thickness(8, 8, 0, 8) };
                // The colour string serves as a resource key for the background and also as the
                // button text and command parameter.
                b.SetDynamicResource(Button.BackgroundColorProperty, colors[i]);
                // Relies on the constructor having set BindingContext to an
                // ArticleDetailsViewModel.
                b.Command = (BindingContext as ArticleDetailsViewModel).ImproveSearchResultCommand;                   
                rowLayout.Children.Add(b);
            }
            return rowLayout;
        }
    }
}
