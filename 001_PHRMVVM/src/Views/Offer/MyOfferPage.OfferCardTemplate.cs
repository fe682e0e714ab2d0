/*
 * Builds, in code, the visual tree for one offer card and returns it as a ContentView that wraps a
 * named Frame. The Frame holds a two-row Grid with the offer image on top and a stack of detail
 * rows underneath. Most values come from bindings: item paths such as OfferData.Name and NewPrice,
 * paths read through the frame's own BindingContext, and font and colour properties on the
 * XFonts.Instasnce and XConfig.Instasnce singletons. LoadDataTemplate uses FindResource to get the
 * price converter and FindByName to get the object that supplies the button commands. Both helpers
 * search parentValues in order, so that array must be set before LoadDataTemplate runs.
 */
using Prism;
using Prism.Ioc;
using CustomActions.Common.Translation;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Offer
{
    public partial class MyOfferPage : ContentPage
    {
        /// <summary>
        /// The command bindings below do not read this field; they look up the name "RootPage"
        /// through the name scopes in parentValues.
        /// </summary>
        private MyOfferPage RootPage;
        private BaseContentPage BaseView;

        private sealed partial class OfferTemplateLoader
        {
            /// <summary>
            /// Ancestor objects searched front to back by FindByName and FindResource, and the
            /// first match wins. The helpers loop over it with foreach, so it must not be null when
            /// LoadDataTemplate is called.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// Inside LoadDataTemplate, the local variable named root hides this field and refers
            /// to the new ContentView.
            /// </summary>
            internal MyOfferPage root;

            /// <summary>
            /// Creates a fresh tree on every call, so each card gets its own controls and its own
            /// name scope. Children are filled in before each container is attached to its parent,
            /// and the finished tree is returned as object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var root = new ContentView();
                var contentFrame = new Frame();
                // A new scope per card lets every card register "ContentFrame" without the names
                // clashing.
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(root, nameScope);
                nameScope.RegisterName("ContentFrame", contentFrame);
                // Gives the frame a StyleId equal to its registered name, but only when none is
                // set yet.
                if (contentFrame.StyleId == null)
                {
                    contentFrame.StyleId = "ContentFrame";
                }

                contentFrame.Margin = new Thickness(0);
                contentFrame.Padding = new Thickness(2);
                // A dynamic resource rather than a fixed colour, so the background follows any
                // later change to the "White" resource.
                contentFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");
                contentFrame.CornerRadius = 8f;
                // Reads AppFlowDirection from the card's binding context, so right-to-left or
                // left-to-right layout is decided per item.
                contentFrame.SetBinding(VisualElement.FlowDirectionProperty, "AppFlowDirection");
                contentFrame.HasShadow = false;
                contentFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
                contentFrame.IsClippedToBounds = true;
                contentFrame.VerticalOptions = LayoutOptions.StartAndExpand;

                var grid = new Grid
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Row 0 is a fixed 170 units tall and holds the images; row 1 sizes itself to the
                // detail stack.
                grid.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("170,Auto");

                // Both images sit in row 0, and this one is added first, so it is drawn
                // underneath. When the bound offer image has nothing to show, this default picture
                // stays visible.
                var defaultImage = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Source = ImageSource.FromFile("ArticleDefault.jpg"),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(defaultImage, 0);
                grid.Children.Add(defaultImage);

                var offerImage = new Image
                {
                    Margin = new Thickness(0),
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The path is relative to the card item, so the item must expose OfferData with an
                // Image property.
                offerImage.SetBinding(Image.SourceProperty, "OfferData.Image");
                Grid.SetRow(offerImage, 0);
                grid.Children.Add(offerImage);

                var details = new StackLayout
                {
                    Padding = new Thickness(15, 0, 15, 5),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 3,
                    VerticalOptions = LayoutOptions.Start
                };
                // Only the row is set here; details joins the grid near the end, after all its
                // rows are built.
                Grid.SetRow(details, 1);

                var nameLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // The binding source is the singleton itself, not the card item, so every card
                // reads the same font settings.
                nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
                nameLabel.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
                nameLabel.SetBinding(Label.TextProperty, "OfferData.Name");
                nameLabel.SetBinding(Label.TextColorProperty, new Binding("App_Black", source: XConfig.Instasnce));
                details.Children.Add(nameLabel);

                var hospitalRow = new StackLayout
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    VerticalOptions = LayoutOptions.End
                };

                // The icon colour is a fixed hex value, unlike most colours in this card, which
                // are bound.
                var markerIcon = new FAControl
                {
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = FACodes.MapMarkerAlt,
                    TextColor = Color.FromHex("#88C3F6"),
                    VerticalOptions = LayoutOptions.Center
                };
                hospitalRow.Children.Add(markerIcon);

                var hospitalFrame = new Frame
                {
                    Padding = new Thickness(4),
                    CornerRadius = 6f,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                hospitalFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");
                // The border colour is bound to the shared config object while the background uses
                // a dynamic resource, so the two update through different mechanisms.
                hospitalFrame.SetBinding(Frame.BorderColorProperty, new Binding("App_Light_Main", source: XConfig.Instasnce));

                var hospitalLabel = new Label
                {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                hospitalLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                // HospitalName and PatientName are read directly from the item, while the name,
                // image and end date go through OfferData. The item therefore has to carry both
                // kinds of path.
                hospitalLabel.SetBinding(Label.TextProperty, "HospitalName");
                hospitalLabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
                hospitalFrame.Content = hospitalLabel;
                hospitalRow.Children.Add(hospitalFrame);
                details.Children.Add(hospitalRow);

                var patientRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                var userIcon = new FAControl
                {
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = FACodes.User,
                    VerticalOptions = LayoutOptions.Center
                };
                // Icon colour comes from a dynamic resource; the patient name below uses a
                // different resource key.
                userIcon.SetDynamicResource(Label.TextColorProperty, "App_Light_MainOp60");
                patientRow.Children.Add(userIcon);

                var patientLabel = new Label
                {
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                patientLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                patientLabel.SetBinding(Label.TextProperty, "PatientName");
                patientLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                patientRow.Children.Add(patientLabel);
                details.Children.Add(patientRow);

                // Looked up once per card and shared by both price labels. If no ancestor and no
                // application resource has the key, the cast yields null and the two price
                // bindings run without a converter.
                var zeroPriceConverter = (IValueConverter)FindResource("ZeroPriceConverter");

                // Spacing 20 separates the new-price group from the old-price group.
                var priceRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 20
                };

                var newPriceLayout = new StackLayout
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                var newPriceLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                newPriceLabel.SetBinding(Label.FontFamilyProperty, new Binding("BoldFont", source: XFonts.Instasnce));
                newPriceLabel.SetBinding(Label.FontSizeProperty, new Binding("LargeSFontSize", source: XFonts.Instasnce));
                // The price text goes through the converter; the DataTrigger below tests the raw
                // NewPrice value, not the converted text.
                newPriceLabel.SetBinding(Label.TextProperty, new Binding("NewPrice", converter: zeroPriceConverter));
                newPriceLabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
                newPriceLayout.Children.Add(newPriceLabel);

                var newCurrencyLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                newCurrencyLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                newCurrencyLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                // The frame inherits the card item as its BindingContext, so
                // "BindingContext.Currency" on contentFrame resolves to the item's Currency.
                newCurrencyLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.Currency", source: contentFrame));
                newCurrencyLabel.SetBinding(Label.TextColorProperty, new Binding("App_Black", source: XConfig.Instasnce));
                // Hides only the currency label when NewPrice matches "0". For example, with
                // NewPrice 0 the price label still shows whatever the converter gives for zero,
                // and no currency appears beside it.
                var newPriceTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("NewPrice"),
                    Value = "0"
                };
                newPriceTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                newCurrencyLabel.Triggers.Add(newPriceTrigger);
                newPriceLayout.Children.Add(newCurrencyLabel);
                priceRow.Children.Add(newPriceLayout);

                // Hidden from the start. Its price, spacer and currency labels are still created
                // and bound for every card.
                var oldPriceLayout = new StackLayout
                {
                    Padding = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    IsVisible = false,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // Struck through and drawn in the border colour, which sets it apart from the bold
                // new price.
                var oldPriceLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextDecorations = TextDecorations.Strikethrough,
                    VerticalTextAlignment = TextAlignment.Center
                };
                oldPriceLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                oldPriceLabel.SetBinding(Label.FontSizeProperty, new Binding("LargeSFontSize", source: XFonts.Instasnce));
                oldPriceLabel.SetBinding(Label.TextProperty, new Binding("OldPrice", converter: zeroPriceConverter));
                oldPriceLabel.SetBinding(Label.TextColorProperty, new Binding("App_Border_Color", source: XConfig.Instasnce));
                oldPriceLayout.Children.Add(oldPriceLabel);

                // A single space with strikethrough, so the strike line also runs across the gap
                // between the old amount and its currency.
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
                oldPriceLayout.Children.Add(spaceLabel);

                var oldCurrencyLabel = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextDecorations = TextDecorations.Strikethrough,
                    VerticalTextAlignment = TextAlignment.Center
                };
                oldCurrencyLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                oldCurrencyLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                oldCurrencyLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.Currency", source: contentFrame));
                oldCurrencyLabel.SetBinding(Label.TextColorProperty, new Binding("App_Border_Color", source: XConfig.Instasnce));
                // Same rule as for the new price: an OldPrice matching "0" hides the old currency
                // label.
                var oldPriceTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("OldPrice"),
                    Value = "0"
                };
                oldPriceTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                oldCurrencyLabel.Triggers.Add(oldPriceTrigger);
                oldPriceLayout.Children.Add(oldCurrencyLabel);
                priceRow.Children.Add(oldPriceLayout);
                details.Children.Add(priceRow);

                // Starts hidden. The discount value and the "Off" caption inside it are bound
                // regardless.
                var discountRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 10,
                    IsVisible = false
                };

                var discountLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                discountLabel.SetBinding(Label.FontFamilyProperty, new Binding("BoldFont", source: XFonts.Instasnce));
                discountLabel.SetBinding(Label.FontSizeProperty, new Binding("LargeSFontSize", source: XFonts.Instasnce));
                // Read through contentFrame's BindingContext, which is the same card item.
                discountLabel.SetBinding(Label.TextProperty, new Binding("BindingContext.Discount", source: contentFrame));
                discountLabel.SetBinding(Label.TextColorProperty, new Binding("App_mango", source: XConfig.Instasnce));
                discountRow.Children.Add(discountLabel);

                var offLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    HorizontalOptions = LayoutOptions.Start,
                    Text = (string)new TranslateExtension { Text = "Off" }.ProvideValue(null),
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                offLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                offLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                discountRow.Children.Add(offLabel);
                details.Children.Add(discountRow);

                var endDateRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                // Translated "Ends" caption in front of the end date, fixed at creation like the
                // other translated captions.
                var endsLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    Text = (string)new TranslateExtension { Text = "Ends" }.ProvideValue(null),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                endsLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                endsLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                endsLabel.SetBinding(Label.TextColorProperty, new Binding("App_Border_Color", source: XConfig.Instasnce));
                endDateRow.Children.Add(endsLabel);

                var endDateLabel = new Label
                {
                    FontAttributes = FontAttributes.None,
                    HorizontalOptions = LayoutOptions.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                endDateLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                endDateLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                // No converter or format is set, so the label shows the end date's default string
                // form.
                endDateLabel.SetBinding(Label.TextProperty, "OfferData.EndDate");
                endDateLabel.SetBinding(Label.TextColorProperty, new Binding("App_Warning", source: XConfig.Instasnce));
                endDateRow.Children.Add(endDateLabel);
                details.Children.Add(endDateRow);

                var buttonRow = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };

                // Fixed 100-wide, 32-high button. StartAndExpand takes the spare row width, which
                // pushes the pay button toward the far end.
                var deleteButton = new Button
                {
                    Padding = new Thickness(0),
                    HeightRequest = 32,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    WidthRequest = 100
                };
                // The command comes from the BindingContext of the object registered as "RootPage"
                // in a scope within parentValues, not from the card item. That object is resolved
                // when the card is built.
                deleteButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DeleteOfferCommand", source: FindByName("RootPage")));
                // Passes the card's own item as the parameter, so the page-level command knows
                // which offer it acts on.
                deleteButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: contentFrame));
                // Both buttons bind IsVisible to the same CanPay value, so they appear and
                // disappear together.
                deleteButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.CanPay", source: contentFrame));
                deleteButton.SetDynamicResource(VisualElement.StyleProperty, "StopbtnStyle");
                // Text is set after the dynamic Style resource, so this local value wins over any
                // Text the style might set.
                deleteButton.Text = (string)new TranslateExtension { Text = "DeleteOffer" }.ProvideValue(null);
                buttonRow.Children.Add(deleteButton);

                var payButton = new Button { Padding = new Thickness(0), HeightRequest = 32, VerticalOptions = LayoutOptions.EndAndExpand };
                // Same source lookup as the delete button, but for PayCommand; a separate
                // FindByName call searches parentValues again.
                payButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.PayCommand", source: FindByName("RootPage")));
                payButton.SetBinding(Button.CommandParameterProperty, new Binding("BindingContext", source: contentFrame));
                payButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.CanPay", source: contentFrame));
                payButton.SetDynamicResource(VisualElement.StyleProperty, "btnStyle");
                payButton.Text = (string)new TranslateExtension { Text = "PayWithCredit" }.ProvideValue(null);
                buttonRow.Children.Add(payButton);
                details.Children.Add(buttonRow);

                // Adding details last puts the detail stack into row 1, the row set earlier.
                grid.Children.Add(details);
                contentFrame.Content = grid;
                // The frame becomes the view's content, so it inherits the card item as
                // BindingContext through root.
                root.Content = contentFrame;
                return root;
            }

            /// <summary>
            /// Goes through parentValues in order and skips any entry that is not a BindableObject
            /// or has no name scope. The first scope that knows the name wins. For example, if the
            /// first entry has no scope and the second registers "RootPage", the second entry's
            /// object is returned. Returns null when no scope has the name.
            /// </summary>
            private object FindByName(string name)
            {
                foreach (var value in parentValues)
                {
                    if (value is BindableObject bindable)
                    {
                        var scope = NameScope.GetNameScope(bindable);
                        var found = scope?.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Checks each VisualElement in parentValues in order, using its own Resources
            /// dictionary, and falls back to the application resources only after all of them.
            /// Earlier entries therefore take precedence over later ones and over app-wide keys.
            /// Returns null when the key is found nowhere.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var value in parentValues)
                {
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                    {
                        return resource;
                    }
                }
                // Application.Current can be null, for example before an application object
                // exists, so it is null-checked before its resources are read.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                {
                    return appResource;
                }
                return null;
            }
        }
    }
}
