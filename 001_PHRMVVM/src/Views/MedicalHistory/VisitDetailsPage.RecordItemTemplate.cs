/*
 * Builds, in code, the visual row for one medical record in the visit details list, plus two
 * helpers it relies on. LoadDataTemplate nests an outer four-column grid holding a round category
 * icon, a white card of text rows and a narrow vertical status strip. Most values come from
 * bindings against the row's record, or against the XFonts and XConfig singletons. Colours either
 * follow dynamic resources or are resolved once through FindResource, and fixed captions come from
 * Translate. A tap anywhere on the row sends that row's record to a command taken from the list's
 * own binding context.
 */
using CustomActions.Common.Translation;
using PHR_MVVM.Theme;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    public partial class VisitDetailsPage : ContentPage
    {
        /// <summary>
        /// Returns a new ViewCell on each call, so every row gets its own control tree. All
        /// bindings without an explicit source resolve against the record that becomes the cell's
        /// BindingContext.
        /// </summary>
        private object LoadDataTemplate()
        {
            // Column 0 sizes to the icon and column 1 takes the remaining width. The two fixed
            // 12.5 columns let the card (columns 1–2) and the status strip (columns 2–3) overlap
            // by one column.
            var recordGrid = new Grid
            {
                Margin = new Thickness(7, 0, 7, 0),
                Padding = new Thickness(0, 5, 0, 5),
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(12.5) },
                    new ColumnDefinition { Width = new GridLength(12.5) }
                }
            };
            Grid.SetRow(recordGrid, 5);
            recordGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "PaleGrey");

            // The record's BindingContext has no tap command, so the command is read from
            // ListOfRecords' own BindingContext. The "." parameter binding passes the tapped
            // record itself to that command.
            var openRecordGesture = new TapGestureRecognizer();
            openRecordGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.OpenDetailsOfRecord", source: ListOfRecords));
            openRecordGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            recordGrid.GestureRecognizers.Add(openRecordGesture);

            // Category icon
            var iconStack = new StackLayout
            {
                Padding = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(iconStack, 0);
            Grid.SetColumn(iconStack, 0);

            // Padding 10 inside a 40 by 40 frame leaves a 20 by 20 area for the image, and corner
            // radius 30 is large enough to draw the frame as a circle.
            var iconFrame = new Frame
            {
                Padding = new Thickness(10),
                CornerRadius = 30,
                HasShadow = false,
                HeightRequest = 40,
                WidthRequest = 40
            };
            iconFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

            var categoryImage = new Image
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            categoryImage.SetBinding(Image.SourceProperty, new Binding("ImageOfCategory"));
            iconFrame.Content = categoryImage;
            iconStack.Children.Add(iconFrame);
            recordGrid.Children.Add(iconStack);

            // Record card
            var cardFrame = new Frame
            {
                Padding = new Thickness(15),
                CornerRadius = 6,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The card spans columns 1 and 2, so its right edge runs under the status strip. The
            // strip is added to recordGrid later, so it is drawn on top of the card.
            Grid.SetRow(cardFrame, 0);
            Grid.SetColumn(cardFrame, 1);
            Grid.SetColumnSpan(cardFrame, 2);
            cardFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

            // Six auto rows are declared, but the children below use rows 1 through 5, and row 0
            // holds nothing.
            var cardGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                RowSpacing = 2,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var categoryLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(categoryLabel, 1);
            // Font family and size follow the shared XFonts.Instasnce object instead of the
            // record, so every row uses the same font settings.
            categoryLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            categoryLabel.SetBinding(Label.FontSizeProperty, new Binding("LargeSFontSize", source: XFonts.Instasnce));
            // The displayed text and colour are both derived from the record's category through
            // converters looked up by key. FindResource fails if either key is missing from both
            // the page and the application resources.
            categoryLabel.SetBinding(Label.TextProperty, new Binding("Category", converter: (IValueConverter)FindResource("CardTitleTextConverter")));
            categoryLabel.SetBinding(Label.TextColorProperty, new Binding("category", converter: (IValueConverter)FindResource("CardTitleColorConverter")));
            cardGrid.Children.Add(categoryLabel);

            var titleGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                RowSpacing = 2
            };
            Grid.SetRow(titleGrid, 2);

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(titleLabel, 0);
            // The font family is produced by a converter from the Title value, with "Light" passed
            // as the converter parameter.
            titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("Title", converter: (IValueConverter)FindResource("FontFamilyConverter"), converterParameter: "Light"));
            titleLabel.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
            titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
            titleLabel.SetDynamicResource(Label.TextColorProperty, "BlackColor");
            titleGrid.Children.Add(titleLabel);

            var doctorLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(doctorLabel, 1);
            doctorLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            doctorLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            doctorLabel.SetDynamicResource(Label.TextColorProperty, "DarkNewGray");
            // Only the name span is bound. The translated prefix and the separating space are
            // fixed text set once when the cell is built.
            var doctorNameSpan = new Span();
            doctorNameSpan.SetBinding(Span.TextProperty, new Binding("DoctorName"));
            doctorLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span { Text = Translate("Dr") },
                    new Span { Text = " " },
                    doctorNameSpan
                }
            };
            titleGrid.Children.Add(doctorLabel);
            cardGrid.Children.Add(titleGrid);

            // Attachments
            var attachmentStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(attachmentStack, 3);

            var imageAttachmentIcon = new Image
            {
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFit,
                HeightRequest = 20,
                Source = "uploadPicture.png",
                WidthRequest = 20
            };
            imageAttachmentIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("hasImageAttachment"));
            attachmentStack.Children.Add(imageAttachmentIcon);

            var pdfAttachmentIcon = new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 20,
                Source = "pdf.png",
                WidthRequest = 20
            };
            pdfAttachmentIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("hasPDFAttachment"));
            attachmentStack.Children.Add(pdfAttachmentIcon);
            cardGrid.Children.Add(attachmentStack);

            // Synced source
            var syncedStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(syncedStack, 4);
            // The "synced from" line appears only for records whose isManualAdd is false, because
            // InverseBooleanConverter flips the flag.
            syncedStack.SetBinding(VisualElement.IsVisibleProperty, new Binding("isManualAdd", converter: (IValueConverter)FindResource("InverseBooleanConverter")));

            syncedStack.Children.Add(new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 15,
                Source = "inclinicHomeIcon.png",
                WidthRequest = 15
            });

            var hospitalLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                VerticalOptions = LayoutOptions.Start
            };
            hospitalLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            hospitalLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            hospitalLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            var hospitalNameSpan = new Span();
            hospitalNameSpan.SetBinding(Span.TextProperty, new Binding("HospitalName"));
            // Same composition as the doctor line: a translated caption, a space and a bound
            // HospitalName span.
            hospitalLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span { Text = Translate("SyncedFrom") },
                    new Span { Text = " " },
                    hospitalNameSpan
                }
            };
            syncedStack.Children.Add(hospitalLabel);
            cardGrid.Children.Add(syncedStack);

            // Patient
            var patientStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(patientStack, 5);

            patientStack.Children.Add(new Image
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 15,
                Source = "inviteIcon.png",
                WidthRequest = 15
            });

            var patientLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                VerticalOptions = LayoutOptions.Start
            };
            patientLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            patientLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            patientLabel.SetBinding(Label.TextProperty, new Binding("PatientName"));
            patientLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            patientStack.Children.Add(patientLabel);
            cardGrid.Children.Add(patientStack);

            cardFrame.Content = cardGrid;
            recordGrid.Children.Add(cardFrame);

            // Chronic / active marker
            var flagLayout = new AbsoluteLayout
            {
                Margin = new Thickness(0, 8, 0, 8),
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 25
            };
            Grid.SetRow(flagLayout, 0);
            Grid.SetColumn(flagLayout, 2);
            Grid.SetColumnSpan(flagLayout, 2);

            var chronicActiveFlag = new Frame
            {
                StyleId = "ChronicActiveflag",
                BackgroundColor = Color.Transparent,
                CornerRadius = 6,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 25
            };
            // Proportional bounds of (0, 0, 1, 1) with AbsoluteLayoutFlags.All make the frame fill
            // the whole strip.
            AbsoluteLayout.SetLayoutBounds(chronicActiveFlag, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(chronicActiveFlag, AbsoluteLayoutFlags.All);
            // With ActiveChronicFlag "1" the frame turns BrightOrange, and with "2" it uses
            // ToggleColor. Any other value leaves the transparent background. Each colour is
            // resolved once here, so a later change to that resource is not picked up, unlike the
            // SetDynamicResource calls above.
            chronicActiveFlag.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("ActiveChronicFlag"),
                Value = "1",
                Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("BrightOrange") } }
            });
            chronicActiveFlag.Triggers.Add(new DataTrigger(typeof(Frame))
            {
                Binding = new Binding("ActiveChronicFlag"),
                Value = "2",
                Setters = { new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("ToggleColor") } }
            });
            flagLayout.Children.Add(chronicActiveFlag);

            // The label is laid out at its natural size and then rotated -90 degrees, so its text
            // reads vertically along the strip. The negative horizontal margins give the unrotated
            // text 20 more units on each side than the strip's width.
            var status = new Label
            {
                StyleId = "status",
                Margin = new Thickness(-20, 0, -20, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Rotation = -90,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Start
            };
            // Position (0.5, 0.5) with PositionProportional and AutoSize centres the label in the
            // strip at its measured size.
            AbsoluteLayout.SetLayoutBounds(status, new Rectangle(0.5, 0.5, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(status, AbsoluteLayoutFlags.PositionProportional);
            status.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            status.SetBinding(Label.FontSizeProperty, new Binding("XSmallFontSize", source: XFonts.Instasnce));
            status.SetBinding(Label.TextProperty, new Binding("activeChronicText"));
            // The setter's value is a Binding, so the text colour tracks App_Black on
            // XConfig.Instasnce rather than a fixed colour.
            status.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("ActiveChronicFlag"),
                Value = "1",
                Setters = { new Setter { Property = Label.TextColorProperty, Value = new Binding("App_Black", source: XConfig.Instasnce) } }
            });
            status.Triggers.Add(new DataTrigger(typeof(Label))
            {
                Binding = new Binding("ActiveChronicFlag"),
                Value = "2",
                Setters = { new Setter { Property = Label.TextColorProperty, Value = new Binding("App_Black", source: XConfig.Instasnce) } }
            });
            flagLayout.Children.Add(status);
            recordGrid.Children.Add(flagLayout);

            // Wrapping the grid in a ViewCell makes the returned object usable as a list row.
            return new ViewCell { View = recordGrid };
        }

        /// <summary>
        /// Looks up the page's own resources first and falls back to the application dictionary. A
        /// page-level entry therefore overrides an application-level one with the same key. A key
        /// found in neither place is not handled here, so the application dictionary's indexer
        /// raises the error.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Uses the translation markup extension from code by setting Text and calling ProvideValue
        /// directly, with no service provider. The result is cast to string, so any other returned
        /// type raises InvalidCastException.
        /// </summary>
        private static string Translate(string text)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = text }).ProvideValue(null);
        }
	}
}
