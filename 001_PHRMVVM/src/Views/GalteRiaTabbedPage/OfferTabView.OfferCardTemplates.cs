/*
 * Builds the offer card views in code for the page's two offer lists. Each nested loader's
 * LoadDataTemplate returns one card per item. The category loader delegates to
 * CreateOfferItemTemplate, while the hot offer loader builds its Frame inline. Item fields bind
 * against the item itself, but commands and the hot card width bind through the page's
 * BindingContext, so root must be set before LoadDataTemplate runs.
 */
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class OffersTabView : BaseContentPage
    {
        /// <summary>
        /// Item template loader of the offer categories (InitializeComponent): a category card.
        /// </summary>
        private sealed class OfferCategoryTemplateLoader
        {
            internal object[] parentValues;
            internal OffersTabView root;

            /// <summary>
            /// Builds a new DataTemplate and calls CreateContent on each call, so every category
            /// item gets its own view tree; a null root throws here.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return root.CreateOfferItemTemplate().CreateContent();
            }
        }

        /// <summary>
        /// Item template loader of the hot offers (InitializeComponent): a hot offer card.
        /// </summary>
        private sealed class HotOfferTemplateLoader
        {
            internal object[] parentValues;
            internal OffersTabView root;

            internal object LoadDataTemplate()
            {
                // The fixed 140 height keeps every hot card's picture the same height, and Fill
                // stretches the bound image to it whatever its proportions.
                var image = new Image { Aspect = Aspect.Fill, HeightRequest = 140 };
                image.SetBinding(Image.SourceProperty, new Binding("Image"));
                var name = new Label { FontSize = 14, LineBreakMode = LineBreakMode.TailTruncation };
                name.SetBinding(Label.TextProperty, new Binding("Name"));
                var price = new Label { FontSize = 12 };
                price.SetBinding(Label.TextProperty, new Binding("NewPrice", converter: new Converters.ZeroPriceConverter()));
                var ends = new Label { FontSize = 12 };
                // The format is built once per card, so the translated text comes first and the
                // item's EndDate value fills {0}.
                ends.SetBinding(Label.TextProperty, new Binding("EndDate", stringFormat: Translate("Ends") + " {0}"));
                var details = new Button { HeightRequest = 38, HorizontalOptions = LayoutOptions.Start, Text = Translate("OfferDetails") };
                // The button's own context is the offer, so the command is read from the page's
                // BindingContext through root instead; the path goes through BindingContext, so it
                // follows when the page's view model is replaced.
                details.SetBinding(Button.CommandProperty, new Binding("BindingContext.GoToOffersDetailsCommand", source: root));
                // Passes the whole offer item as the command parameter.
                details.SetBinding(Button.CommandParameterProperty, new Binding("."));
                details.SetDynamicResource(VisualElement.StyleProperty, "btnStyle");
                var card = new Frame
                {
                    Margin = new Thickness(4, 0, 4, 0),
                    Padding = 0,
                    CornerRadius = 6,
                    HasShadow = false,
                    IsClippedToBounds = true,
                    Content = new StackLayout { Spacing = 3, Children = { image, name, price, ends, details } }
                };
                // All hot cards take their width from the same page view model property, unlike
                // the fixed 120 width of category cards.
                card.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.ProperHotOfferCollectionViewSize", source: root));
                return card;
            }
        }

        private DataTemplate CreateOfferItemTemplate()
        {
            // The factory runs once per realized item, so the gesture and views below are never
            // shared between cards.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                // Like the hot offer button, the command comes from the page's view model via
                // RootPage, and the tapped item is passed as the parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.GoToOffersListCommand", source: RootPage));
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));

                var defaultImage = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Source = "ArticleDefault.jpg",
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(defaultImage, 0);

                // It sits in row 0 with the default image and is added after it, so it draws on
                // top; while its bound source is null or not yet loaded, the default picture shows
                // through.
                var offerImage = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(offerImage, 0);
                offerImage.SetBinding(Image.SourceProperty, new Binding("Image"));

                var nameLabel = new Label
                {
                    Margin = new Thickness(3),
                    HorizontalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(nameLabel, 1);
                // Font family and size come from XFonts.Instasnce rather than from the item.
                nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
                nameLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                nameLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");

                // Row 0 fixes the image area at 80 units, and the Auto row grows to fit the
                // word-wrapped name.
                var contentGrid = new Grid
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(80) },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    RowSpacing = 0,
                    VerticalOptions = LayoutOptions.Start
                };
                // Child order sets drawing order: the default image first, then the offer image
                // over it, then the label in its own row.
                contentGrid.Children.Add(defaultImage);
                contentGrid.Children.Add(offerImage);
                contentGrid.Children.Add(nameLabel);

                var cardFrame = new Frame
                {
                    Margin = new Thickness(4, 0, 4, 0),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    BorderColor = Color.Transparent,
                    CornerRadius = 6f,
                    HasShadow = false,
                    IsClippedToBounds = true,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 120,
                    Content = contentGrid
                };
                // Binds against the item's own context, so the item must expose AppFlowDirection
                // for the card to follow it.
                cardFrame.SetBinding(VisualElement.FlowDirectionProperty, new Binding("AppFlowDirection"));
                cardFrame.GestureRecognizers.Add(tapGesture);

                // The frame becomes the root of each category item's view by being wrapped in a
                // ContentView.
                return new ContentView
                {
                    Content = cardFrame
                };
            });
        }
    }
}
