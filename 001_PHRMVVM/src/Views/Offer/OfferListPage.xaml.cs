/*
 * Shows a list of offers and filters it from a search entry. The layout for each list item is
 * built in code rather than in XAML. The constructor loads the XAML and then sets the template
 * from CreateOfferTemplate on OffersList. Each generated card binds to its offer for the name,
 * image, hospitals, prices, discount and end date, and to the shared XFonts and XConfig instances
 * for fonts and colors. Text typed in the entry goes to the view model taken from BindingContext,
 * which either searches or reloads the current category. FindStaticResource and Translate support
 * the template with the price converter and the translated captions.
 */
using CustomActions.Common.Translation;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.Offer;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Offer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferListPage : CentralizedContentPage
    {
        /// <summary>
        /// Cached view model, reassigned from BindingContext on every text change so it always
        /// matches the page's current context.
        /// </summary>
        OfferListPageViewModel vm;

        public OfferListPage()
        {
            InitializeComponent();
            // InitializeComponent must run first because it assigns the OffersList field from the
            // XAML; setting the template before it would dereference null.
            OffersList.ItemTemplate = CreateOfferTemplate();
        }

        /// <summary>
        /// Runs on every text change in the search entry. Example: typing "c" changes nothing, "ca"
        /// calls GetSearchResult("ca"), and erasing everything reloads the offers for
        /// vm.OfferCategory. Any text of one character leaves the list as it was.
        /// </summary>
        private async void BorderlessEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The cast throws InvalidCastException if BindingContext is some other type, and
            // yields null if no context is set yet.
            vm = (OfferListPageViewModel)BindingContext;
            // This is a lifted comparison: a null NewTextValue gives a null length, which compares
            // false, so null text falls through to the reload branch below.
            if (e.NewTextValue?.Length >= 2)
            {
                vm.GetSearchResult(e.NewTextValue);
            }
            else if (string.IsNullOrEmpty(e.NewTextValue))
            {
                // Awaited, so this async void handler stays running until the category reload
                // finishes.
                await vm.LoadOffersCommandExceute(vm.OfferCategory);
            }
        }

        /// <summary>
        /// The returned template's factory runs once for each card the list creates. Every control,
        /// binding, converter lookup and translation inside is therefore built again for each item.
        /// The lambda captures the page, which the resource lookup and the details command binding
        /// both rely on.
        /// </summary>
        private DataTemplate CreateOfferTemplate()
        {
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.White,
                    BorderColor = Color.Transparent,
                    CornerRadius = 6f,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                // Bound on the item, not the page, so each card takes AppFlowDirection from its
                // own offer object.
                frame.SetBinding(VisualElement.FlowDirectionProperty, new Binding("AppFlowDirection"));

                var grid = new Grid
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("220,Auto"),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // Placeholder in the same cell as the bound image. It is added first, so it sits
                // underneath and stays visible wherever the offer's Image is null or has not
                // loaded.
                var defaultImage = new Image
                {
                    Aspect = Aspect.Fill,
                    Source = ImageSource.FromFile("ArticleDefault.jpg")
                };
                Grid.SetRow(defaultImage, 0);
                grid.Children.Add(defaultImage);

                // Added after the placeholder, so it is drawn on top and covers the placeholder
                // once Image resolves.
                var offerImage = new Image { Aspect = Aspect.Fill };
                offerImage.SetBinding(Image.SourceProperty, new Binding("Image"));
                Grid.SetRow(offerImage, 0);
                grid.Children.Add(offerImage);

                var content = new StackLayout
                {
                    Padding = new Thickness(12, 6),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(content, 1);

                var nameLabel = new Label
                {
                    Padding = new Thickness(2, 0),
                    FontAttributes = FontAttributes.None,
                    FontSize = 16,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Fonts and colors come from the XFonts and XConfig instances given as explicit
                // sources. These bindings therefore do not depend on which offer is the card's
                // context.
                nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                nameLabel.SetBinding(Label.TextColorProperty, new Binding("App_Black", source: XConfig.Instasnce));
                content.Children.Add(nameLabel);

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
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = FACodes.MapMarkerAlt,
                    TextColor = Color.FromHex("#88C3F6"),
                    VerticalOptions = LayoutOptions.Center
                };
                hospitalsRow.Children.Add(markerIcon);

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
                // The inner template produces one chip for each entry in the offer's Hospitals
                // collection. The surrounding horizontal ScrollView lets a long list scroll
                // instead of widening the card.
                hospitalsList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Hospitals"));
                BindableLayout.SetItemTemplate(hospitalsList, new DataTemplate(() =>
                {
                    var hospitalFrame = new Frame
                    {
                        Padding = new Thickness(12, 6),
                        BackgroundColor = Color.White,
                        CornerRadius = 6f,
                        HasShadow = false,
                        IsClippedToBounds = true
                    };
                    hospitalFrame.SetBinding(Frame.BorderColorProperty, new Binding("App_Light_Main", source: XConfig.Instasnce));

                    var hospitalLabel = new Label
                    {
                        FontSize = 12,
                        HorizontalTextAlignment = TextAlignment.Start,
                        LineBreakMode = LineBreakMode.WordWrap,
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    hospitalLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                    // Inside a chip the binding context is the hospital entry, so Name here is the
                    // hospital's name, not the offer's.
                    hospitalLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                    hospitalLabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));

                    hospitalFrame.Content = hospitalLabel;
                    return hospitalFrame;
                }));
                hospitalsScroll.Content = hospitalsList;
                hospitalsRow.Children.Add(hospitalsScroll);
                content.Children.Add(hospitalsRow);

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

                var newPriceLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                newPriceLabel.SetBinding(Label.FontFamilyProperty, new Binding("BoldFont", source: XFonts.Instasnce));
                // The converter is fetched from resources each time a card is built. See
                // FindStaticResource for the lookup order and what happens when the key is absent.
                newPriceLabel.SetBinding(Label.TextProperty, new Binding("NewPrice", converter: (IValueConverter)FindStaticResource("ZeroPriceConverter")));
                newPriceLabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
                newPriceRow.Children.Add(newPriceLabel);

                var newCurrencyLabel = new Label
                {
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                newCurrencyLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                newCurrencyLabel.SetBinding(Label.TextProperty, new Binding("Currency"));
                newCurrencyLabel.SetBinding(Label.TextColorProperty, new Binding("App_Black", source: XConfig.Instasnce));
                // Hides the currency next to the new price when NewPrice matches "0", so a zero
                // price shows only the converter's output without a currency.
                var zeroPriceTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("NewPrice"),
                    Value = "0"
                };
                zeroPriceTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                newCurrencyLabel.Triggers.Add(zeroPriceTrigger);
                newPriceRow.Children.Add(newCurrencyLabel);
                pricesRow.Children.Add(newPriceRow);

                // Created with IsVisible set to false, and nothing in this template changes that,
                // so the struck-through old price and its currency stay out of view.
                var oldPriceRow = new StackLayout
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    IsVisible = false,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var oldPriceLabel = new Label
                {
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextDecorations = TextDecorations.Strikethrough,
                    VerticalTextAlignment = TextAlignment.Center
                };
                oldPriceLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                oldPriceLabel.SetBinding(Label.TextProperty, new Binding("OldPrice", converter: (IValueConverter)FindStaticResource("ZeroPriceConverter")));
                oldPriceLabel.SetBinding(Label.TextColorProperty, new Binding("App_Border_Color", source: XConfig.Instasnce));
                oldPriceRow.Children.Add(oldPriceLabel);

                // A struck-through single space between the old price and its currency, so the
                // strike line runs across the gap between the two labels.
                var spaceLabel = new Label
                {
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = " ",
                    TextDecorations = TextDecorations.Strikethrough,
                    VerticalTextAlignment = TextAlignment.Center
                };
                spaceLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                spaceLabel.SetBinding(Label.TextColorProperty, new Binding("App_Border_Color", source: XConfig.Instasnce));
                oldPriceRow.Children.Add(spaceLabel);

                var oldCurrencyLabel = new Label
                {
                    FontSize = 14,
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextDecorations = TextDecorations.Strikethrough,
                    VerticalTextAlignment = TextAlignment.Center
                };
                oldCurrencyLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                oldCurrencyLabel.SetBinding(Label.TextProperty, new Binding("Currency"));
                oldCurrencyLabel.SetBinding(Label.TextColorProperty, new Binding("App_Border_Color", source: XConfig.Instasnce));
                oldPriceRow.Children.Add(oldCurrencyLabel);
                pricesRow.Children.Add(oldPriceRow);
                content.Children.Add(pricesRow);

                // Created hidden like oldPriceRow, and no binding or trigger here sets its
                // visibility.
                var discountRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 10,
                    IsVisible = false
                };

                var discountLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                discountLabel.SetBinding(Label.FontFamilyProperty, new Binding("BoldFont", source: XFonts.Instasnce));
                discountLabel.SetBinding(Label.TextProperty, new Binding("Discount"));
                discountLabel.SetBinding(Label.TextColorProperty, new Binding("App_mango", source: XConfig.Instasnce));
                discountRow.Children.Add(discountLabel);

                // The caption is a fixed string from Translate rather than a binding, so a card
                // keeps the text it was built with.
                var offLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = Translate("Off"),
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                offLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                discountRow.Children.Add(offLabel);
                content.Children.Add(discountRow);

                var endDateRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var endsLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Text = Translate("Ends"),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                endsLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                endsLabel.SetBinding(Label.TextColorProperty, new Binding("App_Border_Color", source: XConfig.Instasnce));
                endDateRow.Children.Add(endsLabel);

                var endDateLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                endDateLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                endDateLabel.SetBinding(Label.TextProperty, new Binding("EndDate"));
                endDateLabel.SetBinding(Label.TextColorProperty, new Binding("App_Warning", source: XConfig.Instasnce));
                endDateRow.Children.Add(endDateLabel);
                content.Children.Add(endDateRow);

                var detailsButton = new Button
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(10, 5),
                    HeightRequest = 38,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Text = Translate("OfferDetails"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The card's BindingContext is the offer, so the command is reached through the
                // page instead. With this as the source, the path
                // BindingContext.GoToOffersDetailsCommand resolves against the page's view model
                // and rebinds if the page's context is replaced.
                detailsButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.GoToOffersDetailsCommand", source: this));
                // The "." path passes the offer object itself as the command parameter, telling
                // the command which offer's details to open.
                detailsButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                // A dynamic resource, so the style is looked up by the btnStyle key and updates if
                // that resource entry is replaced.
                detailsButton.SetDynamicResource(VisualElement.StyleProperty, "btnStyle");
                content.Children.Add(detailsButton);

                grid.Children.Add(content);
                frame.Content = grid;

                return new ContentView { Content = frame };
            });
        }

        /// <summary>
        /// Looks first in the page's own Resources and falls back to the application's dictionary.
        /// The fallback uses the indexer, which throws KeyNotFoundException when the key is in
        /// neither dictionary. It also needs Application.Current to be set, which holds once the
        /// app is running.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Produces a translated caption by calling TranslateExtension.ProvideValue directly with a
        /// null service provider, outside any XAML. The cast assumes the extension returns a string
        /// for the given key, so any other return type throws InvalidCastException.
        /// </summary>
        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
