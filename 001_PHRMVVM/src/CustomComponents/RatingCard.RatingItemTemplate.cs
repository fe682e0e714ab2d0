/*
 * Builds, in code, the visual tree for one appointment rating card and returns it as a ContentView
 * from LoadDataTemplate. Item fields such as patient, doctor, speciality, date and visit type bind
 * to the card's own BindingContext. Width, visibility and the dismiss, rate and did-not-attend
 * commands bind through the element named MainView to that element's BindingContext, and each
 * command gets the item itself as its parameter. Colors, styles and converters come from
 * FindResource, which searches parentValues before the application resources. parentValues must be
 * filled before LoadDataTemplate runs, because both lookups iterate it.
 */
using CustomActions.Common.Translation;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PHR_MVVM.Theme;
using Syncfusion.SfRating.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.CustomComponents
{
    public partial class RatingCard : ContentView
    {
        private sealed partial class RatingItemTemplate
        {
            /// <summary>
            /// Set from outside the template. LoadDataTemplate declares a local with the same name,
            /// so inside that method root means the new ContentView, not this field.
            /// </summary>
            internal RatingCard root;
            /// <summary>
            /// Objects searched in array order by FindByName and FindResource, where earlier
            /// entries win over later ones. If the array is null, both lookups throw when their
            /// foreach starts.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Builds a fresh card each time it is called: frame, then a five-row grid, then the
            /// sections in row order, then name registration. The new ContentView is returned as
            /// object.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Can be null when no scope in parentValues defines MainView. Every binding below
                // that uses source: mainView depends on this one lookup.
                object mainView = FindByName("MainView");

                // Each card gets its own NameScope attached to its root. Because RegisterName
                // throws on a duplicate name within one scope, a shared scope would fail on the
                // second card.
                var root = new ContentView { Margin = new Thickness(0) };
                var nameScope = new NameScope();
                NameScope.SetNameScope(root, nameScope);

                var outerGrid = new Grid { Margin = new Thickness(3, 0, 3, 0) };
                // Card width follows the view model's ProperRatingItemsCollectionViewSize, so
                // every card built here resizes together when that value changes.
                outerGrid.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.ProperRatingItemsCollectionViewSize", source: mainView));

                var cardFrame = new Frame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0, 0, 0, 5),
                    CornerRadius = 6f,
                    HasShadow = false,
                    IsClippedToBounds = true
                };

                var cardGrid = new Grid
                {
                    Padding = new Thickness(0),
                    RowSpacing = 10
                };
                // Rows from top to bottom: 0 header, 1 doctor, 2 speciality, 3 date and visit
                // type, 4 rating section, each sized to its content.
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Columns are auto, star, auto, auto. The star column takes the leftover width,
                // which keeps column 3 against the right edge.
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // Close icon
                var closeIcon = new FAControl
                {
                    Margin = new Thickness(15, 10),
                    FontSize = 20,
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = FACodes.Times,
                    TextColor = (Color)FindResource("TextGrayColor"),
                    VerticalOptions = LayoutOptions.Center
                };
                // The close icon and the consultation badge share row 0, column 3.
                Grid.SetRow(closeIcon, 0);
                Grid.SetColumn(closeIcon, 3);
                // Shown only while IsHeaderTextVisible is true. The badge uses the inverse of this
                // value, so only one of the two is visible in the shared cell at a time.
                closeIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsHeaderTextVisible", source: mainView));
                var dismissTap = new TapGestureRecognizer();
                // Tapping the icon runs DismissCommand from MainView's BindingContext.
                dismissTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.DismissCommand", source: mainView));
                // A path of "." binds to the card's own BindingContext, so the command receives
                // the item being dismissed.
                dismissTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                closeIcon.GestureRecognizers.Add(dismissTap);
                cardGrid.Children.Add(closeIcon);

                // Consultation type badge
                var consultationFrame = new Frame
                {
                    Margin = new Thickness(-6),
                    Padding = new Thickness(0, 6, 6, 0),
                    BackgroundColor = (Color)FindResource("WaterBlue"),
                    CornerRadius = 6f,
                    HasShadow = false,
                    HeightRequest = 38,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsClippedToBounds = true,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 38
                };
                // The margin of -6 makes the badge reach 6 units past its cell on every side, out
                // toward the card edges, and the clipping card frame trims the overflow.
                Grid.SetRow(consultationFrame, 0);
                Grid.SetColumn(consultationFrame, 3);
                // InverseBooleanConverterKey turns true into hidden, the reverse of the close
                // icon's binding.
                consultationFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsHeaderTextVisible", converter: (IValueConverter)FindResource("InverseBooleanConverterKey"), source: mainView));
                var consultationImage = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 17,
                    HorizontalOptions = LayoutOptions.Center,
                    WidthRequest = 17
                };
                // Image source comes from the item's Consulationtypetxt property.
                consultationImage.SetBinding(Image.SourceProperty, new Binding("Consulationtypetxt"));
                consultationFrame.Content = consultationImage;
                cardGrid.Children.Add(consultationFrame);

                // Patient name header
                var patientFrame = new Frame
                {
                    Margin = new Thickness(-6),
                    Padding = new Thickness(18, 12, 12, 6),
                    BackgroundColor = (Color)FindResource("WaterBlue"),
                    BorderColor = Color.Transparent,
                    CornerRadius = 6f,
                    HasShadow = false,
                    HeightRequest = 18,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    IsClippedToBounds = true,
                    VerticalOptions = LayoutOptions.Start
                };
                // The header spans columns 0 and 1. With StartAndExpand it is only as wide as its
                // content and sits at the left.
                Grid.SetRow(patientFrame, 0);
                Grid.SetColumn(patientFrame, 0);
                Grid.SetColumnSpan(patientFrame, 2);
                var patientGrid = new Grid();
                var patientLabel = new Label
                {
                    Margin = new Thickness(0),
                    HorizontalOptions = LayoutOptions.Center,
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Font family and size are bound to XFonts.Instasnce instead of set directly, so
                // they follow any change on that object.
                patientLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
                patientLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                patientLabel.SetBinding(Label.TextProperty, new Binding("PatientName"));
                patientGrid.Children.Add(patientLabel);
                patientFrame.Content = patientGrid;
                cardGrid.Children.Add(patientFrame);

                // Doctor
                var doctorGrid = new Grid
                {
                    Margin = new Thickness(12, 0),
                    Padding = new Thickness(0),
                    ColumnSpacing = 10,
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.Center
                };
                // The doctor row spans all four columns, so the name has the full card width
                // before tail truncation cuts it to one line.
                Grid.SetRow(doctorGrid, 1);
                Grid.SetColumn(doctorGrid, 0);
                Grid.SetColumnSpan(doctorGrid, 4);
                // The auto column holds the 40x40 photo and the star column gives the name the
                // rest of the width.
                doctorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                doctorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star });

                var doctorImage = new CachedImage
                {
                    Margin = new Thickness(0),
                    Aspect = Aspect.AspectFill,
                    HeightRequest = 40,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 40
                };
                Grid.SetColumn(doctorImage, 0);
                doctorImage.SetBinding(CachedImage.SourceProperty, new Binding("DoctorPhoto"));
                // CircleTransformation crops the AspectFill photo to a circle. AspectFill first
                // fills the whole square, so the circle has no empty edges.
                doctorImage.Transformations.Add(new CircleTransformation());
                doctorGrid.Children.Add(doctorImage);

                var doctorNameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1,
                    TextColor = (Color)FindResource("OceanBlueColor"),
                    VerticalOptions = LayoutOptions.Center
                };
                // With MaxLines 1 and TailTruncation set on this label, a long name ends in an
                // ellipsis instead of wrapping past the 40-unit row height.
                Grid.SetColumn(doctorNameLabel, 1);
                doctorNameLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
                doctorNameLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                doctorNameLabel.SetBinding(Label.TextProperty, new Binding("DoctorName"));
                doctorGrid.Children.Add(doctorNameLabel);
                cardGrid.Children.Add(doctorGrid);

                // Speciality
                var specialityGrid = new Grid
                {
                    Margin = new Thickness(12, 0),
                    HeightRequest = 20,
                    VerticalOptions = LayoutOptions.Center
                };
                // Speciality takes columns 0 and 1 and leaves the right-hand columns empty in this
                // row.
                Grid.SetRow(specialityGrid, 2);
                Grid.SetColumn(specialityGrid, 0);
                Grid.SetColumnSpan(specialityGrid, 2);
                specialityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                specialityGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star });

                // A fixed bundled image, not bound to the item.
                var visitTypeIcon = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 15,
                    Source = ImageSource.FromFile("VisitType.png"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 20
                };
                Grid.SetRow(visitTypeIcon, 0);
                Grid.SetColumn(visitTypeIcon, 0);
                specialityGrid.Children.Add(visitTypeIcon);

                var specialityLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    TextColor = (Color)FindResource("OceanBlueColor"),
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(specialityLabel, 0);
                Grid.SetColumn(specialityLabel, 1);
                specialityLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                specialityLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                specialityLabel.SetBinding(Label.TextProperty, new Binding("SpecialityName"));
                specialityGrid.Children.Add(specialityLabel);
                cardGrid.Children.Add(specialityGrid);

                // Date and visit type
                var dateGrid = new Grid
                {
                    Margin = new Thickness(12, 0),
                    HeightRequest = 20,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // Date and visit type share row 3, across columns 0 and 1.
                Grid.SetRow(dateGrid, 3);
                Grid.SetColumn(dateGrid, 0);
                Grid.SetColumnSpan(dateGrid, 2);
                // Columns are icon (auto), date (auto), then visit type (star). The visit type
                // therefore starts right after the date text, and any extra width falls to its
                // right.
                dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                dateGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star });

                var dateIcon = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 15,
                    Source = ImageSource.FromFile("Date.png"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 20
                };
                Grid.SetRow(dateIcon, 0);
                Grid.SetColumn(dateIcon, 0);
                dateGrid.Children.Add(dateIcon);

                var dateLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = (Color)FindResource("OceanBlueColor"),
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(dateLabel, 0);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                dateLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                dateLabel.SetBinding(Label.TextProperty, new Binding("AppointementDate"));
                dateGrid.Children.Add(dateLabel);

                // The stack holds a thin separator followed by the visit type name.
                var visitTypeStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Start,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 1,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetRow(visitTypeStack, 0);
                Grid.SetColumn(visitTypeStack, 2);
                // A 1-unit-wide, 18-unit-high vertical line at 30% opacity that divides the date
                // from the visit type.
                var separator = new BoxView
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    BackgroundColor = (Color)FindResource("OceanBlueColor"),
                    HeightRequest = 18,
                    Opacity = 0.3,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 1
                };
                visitTypeStack.Children.Add(separator);
                var visitTypeLabel = new Label
                {
                    TextColor = (Color)FindResource("TextGrayColor"),
                    VerticalOptions = LayoutOptions.Center
                };
                visitTypeLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                visitTypeLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                visitTypeLabel.SetBinding(Label.TextProperty, new Binding("VisitTypeName"));
                visitTypeStack.Children.Add(visitTypeLabel);
                dateGrid.Children.Add(visitTypeStack);
                cardGrid.Children.Add(dateGrid);

                // Rating section
                var ratingSection = new Grid
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    RowSpacing = 3
                };
                // Row 4 spans all four columns and is shown only while IsHeaderTextVisible is
                // true, the same condition that shows the close icon.
                Grid.SetRow(ratingSection, 4);
                Grid.SetColumnSpan(ratingSection, 4);
                ratingSection.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsHeaderTextVisible", BindingMode.TwoWay, source: mainView));
                // Three auto rows: 0 divider line, 1 header text, 2 stars and button.
                ratingSection.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                ratingSection.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                ratingSection.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var ratingLine = new BoxView
                {
                    Margin = new Thickness(12, 0),
                    HeightRequest = 1,
                    Color = (Color)FindResource("OceanBlueColor")
                };
                // Each part of the rating section gets its own collapse trigger, so the same
                // IsHeaderTextVisible value drives HeightRequest on the line, the header and the
                // row.
                ratingLine.Triggers.Add(CreateCollapseTrigger(typeof(BoxView), mainView));
                ratingSection.Children.Add(ratingLine);

                // Text is set once from the translated string and is not bound, so it keeps the
                // text it got when the card was built.
                var ratingHeader = new Label
                {
                    Margin = new Thickness(12, 0),
                    HeightRequest = 25,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Text = Translate("AppointmentBarHeader"),
                    TextColor = (Color)FindResource("WarmGrey"),
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                Grid.SetRow(ratingHeader, 1);
                ratingHeader.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                ratingHeader.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                ratingHeader.Triggers.Add(CreateCollapseTrigger(typeof(Label), mainView));
                ratingSection.Children.Add(ratingHeader);

                var ratingRow = new Grid
                {
                    Margin = new Thickness(12, 0),
                    HeightRequest = 40,
                    VerticalOptions = LayoutOptions.StartAndExpand
                };
                // Column 0 is auto for the stars and column 1 is star for the button, which
                // EndAndExpand pushes to the right edge.
                Grid.SetRow(ratingRow, 2);
                ratingRow.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                ratingRow.ColumnDefinitions.Add(new ColumnDefinition { Width = Star });
                ratingRow.Triggers.Add(CreateCollapseTrigger(typeof(Grid), mainView));

                var ratingHost = new Grid
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    HeightRequest = 40
                };
                // The stars and their tap overlay share this 40-high host in column 0.
                Grid.SetColumn(ratingHost, 0);

                // ReadOnly, so the user cannot change the stars directly. Taps are handled by the
                // transparent overlay added after it.
                var rating = new SfRating
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    ItemSize = 20,
                    Precision = Precision.Standard,
                    ReadOnly = true,
                    VerticalOptions = LayoutOptions.Center,
                    RatingSettings = new SfRatingSettings
                    {
                        RatedStroke = Color.Transparent,
                        UnRatedFill = (Color)FindResource("ShimmerColor"),
                        UnRatedStroke = Color.Transparent
                    }
                };
                ratingHost.Children.Add(rating);

                var ratingTapArea = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 30,
                    IsEnabled = true
                };
                // The overlay sits in the same cell as the stars. Because it is added later, it
                // lies on top of them and receives the taps.
                Grid.SetRow(ratingTapArea, 0);
                var rateTap = new TapGestureRecognizer();
                // RateBarCommand from MainView's BindingContext gets the item as its parameter
                // through the "." binding.
                rateTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RateBarCommand", source: mainView));
                rateTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                ratingTapArea.GestureRecognizers.Add(rateTap);
                ratingHost.Children.Add(ratingTapArea);
                ratingRow.Children.Add(ratingHost);

                var didNotAttendButton = new Button
                {
                    Padding = new Thickness(5),
                    BorderWidth = 1,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    Style = (Style)FindResource("BlueBorderBtn"),
                    Text = Translate("DidNotAttend"),
                    VerticalOptions = LayoutOptions.Start
                };
                Grid.SetColumn(didNotAttendButton, 1);
                // DidNotAttendCommand also comes from MainView's BindingContext and receives the
                // item itself.
                didNotAttendButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.DidNotAttendCommand", source: mainView));
                didNotAttendButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                didNotAttendButton.SetBinding(Button.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                // The button's visibility follows IsHeaderTextVisible, the same value that
                // controls the whole rating section.
                didNotAttendButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsHeaderTextVisible", BindingMode.TwoWay, source: mainView));
                ratingRow.Children.Add(didNotAttendButton);
                ratingSection.Children.Add(ratingRow);
                cardGrid.Children.Add(ratingSection);

                // The tree is put together from the inside out: card grid into frame, frame into
                // outer grid, outer grid into the root.
                cardFrame.Content = cardGrid;
                outerGrid.Children.Add(cardFrame);
                root.Content = outerGrid;

                ((INameScope)nameScope).RegisterName("Doctor", doctorImage);
                // StyleId is set to the registered name only when no StyleId exists yet, so an
                // existing value is kept.
                if (doctorImage.StyleId == null)
                {
                    doctorImage.StyleId = "Doctor";
                }
                ((INameScope)nameScope).RegisterName("rating", rating);
                if (rating.StyleId == null)
                {
                    rating.StyleId = "rating";
                }

                // Returned as object; the caller receives the ContentView with its name scope
                // attached.
                return root;
            }

            /// <summary>
            /// A new 1* length on every access. Each star column gets one share of the width that
            /// is left.
            /// </summary>
            private static GridLength Star => new GridLength(1, GridUnitType.Star);

            /// <summary>
            /// Makes a DataTrigger for the given element type that watches IsHeaderTextVisible on
            /// mainView. When the bound value matches Value, it sets HeightRequest to 0 to collapse
            /// the element. When the match ends, the trigger removes its setter and the element's
            /// own HeightRequest comes back.
            /// </summary>
            private static DataTrigger CreateCollapseTrigger(System.Type targetType, object mainView)
            {
                var trigger = new DataTrigger(targetType)
                {
                    Binding = new Binding("IsHeaderTextVisible", source: mainView),
                    Value = "false"
                };
                // The setter value is written as 0d, a double.
                trigger.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 0d });
                return trigger;
            }

            /// <summary>
            /// Looks up the key once through TranslateExtension.ProvideValue with no service
            /// provider and casts the result to string.
            /// </summary>
            private static string Translate(string key)
            {
                return (string)new TranslateExtension { Text = key }.ProvideValue(null);
            }

            /// <summary>
            /// Asks the name scope attached to each BindableObject in parentValues, in array order,
            /// for the name. Objects that are not BindableObjects, or that have no scope, are
            /// skipped. The first non-null hit is returned; if none matches, the result is null.
            /// </summary>
            private object FindByName(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                        {
                            return found;
                        }
                    }
                }
                return null;
            }

            /// <summary>
            /// Returns the value from the first VisualElement in parentValues whose Resources
            /// contain the key, then falls back to Application.Current.Resources. If the key is
            /// found nowhere it returns null: a (Color) cast then throws when it unboxes null,
            /// while (Style) and (IValueConverter) casts simply pass null on.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
                // Application.Current is checked for null first, so the method also works when no
                // Application instance exists.
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
                {
                    return applicationValue;
                }
                return null;
            }
        }
    }
}
