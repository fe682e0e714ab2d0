/*
 * Builds in code the item views for two lists on the offer details page: a bordered chip showing a
 * hospital's name and a card for each recommended offer. Each nested loader holds the page in
 * root, which must be set before LoadDataTemplate runs, since the card reaches the page's
 * BindingContext through it. Item controls bind Image, Name and NewPrice from their own item,
 * while colours and fonts come from XConfig.Instasnce and XFonts.Instasnce.
 */
#pragma warning disable RECS0108 // Warns about static fields in generic types
#pragma warning disable CA1801 // Review unused parameters


using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Offer
{
    public partial class OfferDetailsPage : ContentPage
    {
        private OfferDetailsPage RootPage;
        private BaseContentPage BaseView;

        /// <summary>
        /// Item template loader of the offer's hospitals (InitializeComponent): a name chip.
        /// </summary>
        private sealed class HospitalItemTemplate
        {
            internal OfferDetailsPage root;

            internal object LoadDataTemplate()
            {
                // A new DataTemplate is built on each call, and CreateContent runs its factory
                // once, so every item gets its own frame and label.
                return root.CreateOfferNameTemplate().CreateContent();
            }
        }

        /// <summary>
        /// Item template loader of the recommended offers (InitializeComponent): an offer card.
        /// </summary>
        private sealed class RecommendedOfferItemTemplate
        {
            internal OfferDetailsPage root;

            internal object LoadDataTemplate()
            {
                var image = new Image { Aspect = Aspect.Fill, HeightRequest = 185 };
                image.SetBinding(Image.SourceProperty, new Binding("Image"));
                var name = new Label { FontSize = 16, LineBreakMode = LineBreakMode.TailTruncation };
                name.SetBinding(Label.TextProperty, new Binding("Name"));
                var price = new Label { FontSize = 14 };
                // NewPrice passes through ZeroPriceConverter before it is shown, rather than being
                // displayed raw.
                price.SetBinding(Label.TextProperty, new Binding("NewPrice", converter: new Converters.ZeroPriceConverter()));
                var details = new Button { Margin = 10, HeightRequest = 38, HorizontalOptions = LayoutOptions.Start };
                // The translated caption is read once when the card is built; it is assigned, not
                // bound.
                details.Text = (string)new CustomActions.Common.Translation.TranslateExtension { Text = "OfferDetails" }.ProvideValue(null);
                // The binding source is the page, so the command comes from the page's view model
                // rather than from the offer item.
                details.SetBinding(Button.CommandProperty, new Binding("BindingContext.GoToOffersDetailsCommand", source: root));
                // The path "." passes the whole offer item as the parameter of that page-level
                // command.
                details.SetBinding(Button.CommandParameterProperty, new Binding("."));
                details.SetDynamicResource(StyleProperty, "btnStyle");
                var card = new Frame
                {
                    Padding = 0,
                    CornerRadius = 6,
                    HasShadow = false,
                    IsClippedToBounds = true,
                    Content = new StackLayout { Children = { image, name, price, details } }
                };
                // Every card binds its width to the same page view model property, so all
                // recommended cards share one size.
                card.SetBinding(WidthRequestProperty, new Binding("BindingContext.ProperRecommandedCollectionViewSize", source: root));
                return card;
            }
        }

        /// <summary>
        /// The factory runs each time content is created from this template, so no views are shared
        /// between items.
        /// </summary>
        private DataTemplate CreateOfferNameTemplate()
        {
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    Padding = new Thickness(12, 6),
                    BackgroundColor = Color.White,
                    CornerRadius = 6,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                frame.SetBinding(Frame.BorderColorProperty, new Binding("App_Light_Main", source: XConfig.Instasnce));

                var nameLabel = new Label
                {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                nameLabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));

                frame.Content = nameLabel;
                return frame;
            });
        }
    }
}
