/*
 * Builds one offer card entirely in code: a 140-unit image area above a details stack with title,
 * hospital names, new and old prices, discount, end date and a get-offer button. Most bindings
 * have no source and resolve against the card's own binding context, an offer item with Name,
 * Image, Hospitals, NewPrice, OldPrice, Currency, Discount and EndDate. The width and the button
 * command use source: this and read the page's BindingContext instead. CreateOfferLabel gives
 * every label its font and colour bindings, CreateHospitalView builds each hospital entry,
 * HideWhenZero hides currency text for a zero price, and FindConverter resolves the price
 * converter by resource key.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CustomActions.Common.Translation;
using PHR_MVVM.Theme;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
	public partial class KSADashBoard : BaseContentPage
	{

        #region Hot Offer Template

        /// <summary>
        /// Each call returns a new, unattached view tree, so every card gets its own elements and
        /// triggers.
        /// </summary>
        private View CreateHotOfferView()
        {
            var card = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                BorderColor = Color.Transparent,
                CornerRadius = 6,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The path has no source, so the direction comes from the card's inherited binding
            // context rather than from the page.
            card.SetBinding(VisualElement.FlowDirectionProperty, "AppFlowDirection");
            // Binding to the page itself with the path
            // BindingContext.ProperHotOfferCollectionViewSize makes every card take its width from
            // the page's view model, whatever item the card shows.
            card.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.ProperHotOfferCollectionViewSize", source: this));

            var grid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Row 0 is fixed at 140 units for the picture. Row 1 is Auto, so the card's height
            // grows with the details stack.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(140) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // The placeholder is added to row 0 before the bound image, so it sits underneath and
            // stays visible while Image is empty or not yet loaded.
            var defaultImage = new Image
            {
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = "ArticleDefault.jpg",
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(defaultImage, 0);
            grid.Children.Add(defaultImage);

            var offerImage = new Image
            {
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            offerImage.SetBinding(Image.SourceProperty, "Image");
            Grid.SetRow(offerImage, 0);
            // Shares cell row 0 with the placeholder and, being added later, draws over it.
            grid.Children.Add(offerImage);

            var details = new StackLayout
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 3,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The row is assigned here, but the stack joins the grid only after all its children
            // are built.
            Grid.SetRow(details, 1);

            // Title
            var nameLabel = CreateOfferLabel("SemiBoldFont", "App_Black");
            nameLabel.FontAttributes = FontAttributes.None;
            nameLabel.HorizontalOptions = LayoutOptions.Start;
            // Tail truncation keeps a long title on one line, ending in an ellipsis, instead of
            // pushing the other rows down.
            nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
            nameLabel.VerticalOptions = LayoutOptions.Center;
            nameLabel.VerticalTextAlignment = TextAlignment.Center;
            nameLabel.SetBinding(Label.TextProperty, "Name");
            details.Children.Add(nameLabel);

            // Hospitals
            var hospitalsRow = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                VerticalOptions = LayoutOptions.End
            };
            var markerIcon = new FAControl
            {
                FontSize = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = FACodes.MapMarkerAlt,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15
            };
            // This icon colour comes from a dynamic resource, unlike the labels, which bind their
            // colour to XConfig.Instasnce.
            markerIcon.SetDynamicResource(Label.TextColorProperty, "App_Light_MainOp60");
            hospitalsRow.Children.Add(markerIcon);

            // Scrolling lets a long hospital list run sideways inside the card instead of widening
            // it.
            var hospitalsScroll = new ScrollView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Horizontal
            };
            var hospitalsList = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 6
            };
            hospitalsList.SetBinding(BindableLayout.ItemsSourceProperty, "Hospitals");
            // BindableLayout calls CreateHospitalView once per element of Hospitals, and each
            // resulting label binds to that element.
            BindableLayout.SetItemTemplate(hospitalsList, new DataTemplate(CreateHospitalView));
            hospitalsScroll.Content = hospitalsList;
            hospitalsRow.Children.Add(hospitalsScroll);
            details.Children.Add(hospitalsRow);

            // Prices
            var pricesRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 20
            };

            var newPriceRow = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var newPriceLabel = CreateOfferLabel("BoldFont", "App_Dark_Main");
            newPriceLabel.HorizontalTextAlignment = TextAlignment.Center;
            newPriceLabel.VerticalTextAlignment = TextAlignment.Center;
            // If FindConverter finds nothing and returns null, the binding has no converter and
            // shows NewPrice unconverted.
            newPriceLabel.SetBinding(Label.TextProperty, new Binding("NewPrice", converter: FindConverter("ZeroPriceConverter")));
            newPriceRow.Children.Add(newPriceLabel);

            var newCurrencyLabel = CreateOfferLabel("MediumFont", "App_Black");
            newCurrencyLabel.HorizontalTextAlignment = TextAlignment.Center;
            newCurrencyLabel.VerticalTextAlignment = TextAlignment.Center;
            newCurrencyLabel.SetBinding(Label.TextProperty, "Currency");
            // The currency label is hidden only while NewPrice matches the trigger value "0", so a
            // zero price shows no currency beside it.
            newCurrencyLabel.Triggers.Add(HideWhenZero("NewPrice"));
            newPriceRow.Children.Add(newCurrencyLabel);
            pricesRow.Children.Add(newPriceRow);

            // IsVisible is false and nothing here binds it, so the old price row and its children
            // take no space in the card.
            var oldPriceRow = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var oldPriceLabel = CreateOfferLabel("RegularFont", "App_Border_Color");
            oldPriceLabel.HorizontalTextAlignment = TextAlignment.Center;
            oldPriceLabel.TextDecorations = TextDecorations.Strikethrough;
            oldPriceLabel.VerticalTextAlignment = TextAlignment.Center;
            oldPriceLabel.SetBinding(Label.TextProperty, new Binding("OldPrice", converter: FindConverter("ZeroPriceConverter")));
            oldPriceRow.Children.Add(oldPriceLabel);

            // A struck-through single space joins the old price and its currency into one unbroken
            // strike line, because the row's Spacing is 0.
            var spaceLabel = CreateOfferLabel("RegularFont", "App_Border_Color");
            spaceLabel.HorizontalTextAlignment = TextAlignment.Center;
            spaceLabel.Text = " ";
            spaceLabel.TextDecorations = TextDecorations.Strikethrough;
            spaceLabel.VerticalTextAlignment = TextAlignment.Center;
            oldPriceRow.Children.Add(spaceLabel);

            var oldCurrencyLabel = CreateOfferLabel("RegularFont", "App_Border_Color");
            oldCurrencyLabel.HorizontalTextAlignment = TextAlignment.Center;
            oldCurrencyLabel.TextDecorations = TextDecorations.Strikethrough;
            oldCurrencyLabel.VerticalTextAlignment = TextAlignment.Center;
            oldCurrencyLabel.SetBinding(Label.TextProperty, "Currency");
            // This is a separate trigger instance keyed on OldPrice, so each currency label reacts
            // only to its own price.
            oldCurrencyLabel.Triggers.Add(HideWhenZero("OldPrice"));
            oldPriceRow.Children.Add(oldCurrencyLabel);
            pricesRow.Children.Add(oldPriceRow);
            details.Children.Add(pricesRow);

            // Discount
            var discountRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                IsVisible = false
            };
            var discountLabel = CreateOfferLabel("BoldFont", "App_mango");
            discountLabel.FontAttributes = FontAttributes.None;
            discountLabel.HorizontalOptions = LayoutOptions.Start;
            discountLabel.VerticalOptions = LayoutOptions.Center;
            discountLabel.VerticalTextAlignment = TextAlignment.Center;
            discountLabel.SetBinding(Label.TextProperty, "Discount");
            discountRow.Children.Add(discountLabel);

            // A null colour path skips the XConfig colour binding, which leaves room for the
            // dynamic resource set just below.
            var offLabel = CreateOfferLabel("MediumFont", null);
            offLabel.FontAttributes = FontAttributes.None;
            offLabel.HorizontalOptions = LayoutOptions.Start;
            // Translate runs once, when the card is built, so this is a fixed string, not a
            // binding.
            offLabel.Text = Translate("Off");
            offLabel.SetDynamicResource(Label.TextColorProperty, "Black");
            offLabel.VerticalOptions = LayoutOptions.Center;
            offLabel.VerticalTextAlignment = TextAlignment.Center;
            discountRow.Children.Add(offLabel);
            details.Children.Add(discountRow);

            // End date
            var endsRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            var endsLabel = CreateOfferLabel("RegularFont", "App_Border_Color");
            endsLabel.FontAttributes = FontAttributes.None;
            endsLabel.HorizontalOptions = LayoutOptions.Start;
            endsLabel.LineBreakMode = LineBreakMode.WordWrap;
            endsLabel.Text = Translate("Ends");
            endsLabel.VerticalOptions = LayoutOptions.Center;
            endsLabel.VerticalTextAlignment = TextAlignment.Center;
            endsRow.Children.Add(endsLabel);

            var endDateLabel = CreateOfferLabel("RegularFont", "App_Warning");
            endDateLabel.FontAttributes = FontAttributes.None;
            endDateLabel.HorizontalOptions = LayoutOptions.Start;
            endDateLabel.LineBreakMode = LineBreakMode.WordWrap;
            endDateLabel.VerticalOptions = LayoutOptions.Center;
            endDateLabel.VerticalTextAlignment = TextAlignment.Center;
            endDateLabel.SetBinding(Label.TextProperty, "EndDate");
            endsRow.Children.Add(endDateLabel);
            details.Children.Add(endsRow);

            // Get offer
            var getOfferButton = new Button
            {
                Margin = new Thickness(0),
                Padding = new Thickness(22, 3),
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = Translate("GetOffer"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The command lives on the page's view model. The "." parameter passes the card's own
            // binding context, the offer item, to that command.
            getOfferButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.GoToCustomerinfoCommand", source: this));
            getOfferButton.SetBinding(Button.CommandParameterProperty, ".");
            getOfferButton.SetBinding(Button.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            // The style is applied as a dynamic resource. Values set locally on the button, such
            // as Padding and HeightRequest, take precedence over the style's setters.
            getOfferButton.SetDynamicResource(VisualElement.StyleProperty, "btnStyle");
            details.Children.Add(getOfferButton);

            // Details are added last and placed in row 1, below the two stacked images.
            grid.Children.Add(details);
            card.Content = grid;
            return card;
        }

        /// <summary>
        /// Each label's font family is bound to the XFonts.Instasnce property named by fontPath,
        /// and its size to SmallFontSize. For example, ("BoldFont", "App_mango") binds FontFamily
        /// to XFonts.Instasnce.BoldFont and TextColor to XConfig.Instasnce.App_mango. Passing null
        /// for colorPath leaves the colour for the caller to set.
        /// </summary>
        private static Label CreateOfferLabel(string fontPath, string colorPath)
        {
            var label = new Label();
            label.SetBinding(Label.FontFamilyProperty, new Binding(fontPath, source: XFonts.Instasnce));
            label.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            if (colorPath != null)
                label.SetBinding(Label.TextColorProperty, new Binding(colorPath, source: XConfig.Instasnce));
            return label;
        }

        /// <summary>
        /// The method is static and takes no parameters, so it fits the
        /// DataTemplate(Func&lt;object&gt;) constructor. Its Name binding resolves against each
        /// hospital element, not against the offer.
        /// </summary>
        private static View CreateHospitalView()
        {
            var hospitalLabel = CreateOfferLabel("MediumFont", "App_Dark_Main");
            hospitalLabel.SetBinding(Label.TextProperty, "Name");
            return hospitalLabel;
        }

        /// <summary>
        /// The binding has no source, so it resolves against the label's context, the offer item.
        /// The setter applies only while the bound value matches "0". When it stops matching,
        /// IsVisible returns to its earlier value.
        /// </summary>
        private static DataTrigger HideWhenZero(string path)
        {
            var trigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(path),
                Value = "0"
            };
            trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            return trigger;
        }

        /// <summary>
        /// Page resources are searched first, so a page-level key hides an application-level one.
        /// If the key is found but holds something other than an IValueConverter, as gives null and
        /// the application resources are not searched. A key found in neither place also returns
        /// null.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }

        #endregion
    }
}
