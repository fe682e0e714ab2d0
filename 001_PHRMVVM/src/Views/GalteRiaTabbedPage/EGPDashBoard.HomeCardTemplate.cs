/*
 * Builds the data template for the home dashboard cards. Each item becomes a rounded frame around
 * a two-column grid. The left column stacks a loading spinner under an image, and the right column
 * shows the item's text. Content, colors and visibility bind to the item. The tap command, flow
 * direction and width bind to the page's own BindingContext through `source: this`.
 */
using FFImageLoading.Forms;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class EGPDashBoard : BaseContentPage
    {

        /// <summary>
        /// The template's factory runs once per realized item, so every card gets its own views and
        /// bindings.
        /// </summary>
        private DataTemplate CreateHomeCardTemplate()
        {
            return new DataTemplate(() =>
            {
                object indicatorColor;
                // The page's resources are checked first, and the application's resources are
                // searched only if the page lacks the key.
                if (!Resources.TryGetValue("OceanBlueColor", out indicatorColor))
                    Application.Current.Resources.TryGetValue("OceanBlueColor", out indicatorColor);

                var indicator = new ActivityIndicator
                {
                    IsRunning = true,
                    Scale = 0.5,
                    Color = (Color)indicatorColor
                };
                // The spinner and the image share column 0. The image is added to the grid later,
                // so it is drawn on top of the spinner.
                Grid.SetColumn(indicator, 0);

                var image = new CachedImage
                {
                    Margin = new Thickness(0),
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(image, 0);
                image.SetBinding(CachedImage.SourceProperty, new Binding("BackGroundImage"));

                var body = new Label
                {
                    FontAttributes = FontAttributes.None,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 4,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(body, 1);
                // The font family and size come from the shared `XFonts.Instasnce` object rather
                // than from the item.
                body.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                body.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                body.SetBinding(Label.TextProperty, new Binding("Body"));
                body.SetBinding(Label.TextColorProperty, new Binding("TextColor"));

                var grid = new Grid
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                    },
                    ColumnSpacing = 10,
                    HeightRequest = 80
                };

                var tap = new TapGestureRecognizer();
                // The item's context has no command, so the path is resolved from the page's
                // BindingContext. The "." parameter passes the whole item to the command.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.HomeCardsActionCommand", source: this));
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tap);

                grid.Children.Add(indicator);
                grid.Children.Add(image);
                grid.Children.Add(body);

                var frame = new Frame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    CornerRadius = 6,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsClippedToBounds = true,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Content = grid
                };
                // The color is set on the frame, which clips its content to the corner radius.
                frame.SetBinding(VisualElement.BackgroundColorProperty, new Binding("BackGroundColor"));

                var card = new ContentView
                {
                    Margin = new Thickness(0, 5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = frame
                };
                card.SetBinding(VisualElement.FlowDirectionProperty, new Binding("BindingContext.AppFlowDirection", source: this));
                card.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsVisible"));
                // All cards take their width from one page-level value.
                card.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.ProperVisitingCollectionViewSize", source: this));

                return card;
            });
        }
    }
}
