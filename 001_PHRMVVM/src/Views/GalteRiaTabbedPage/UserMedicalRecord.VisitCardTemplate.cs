/*
 * Builds the visit-card item template in code: a white rounded frame holding a grid of five rows
 * and three columns. Each card binds to its item for records count, date, visit type, physician,
 * hospital and patient, takes fonts from the shared XFonts.Instasnce and takes colours from
 * dynamic resources. Tapping a card runs the page's NavigateToVisitDetailsCommand with that card's
 * item. Static helpers place the icon and detail rows, and FindResource looks in page resources
 * before application resources.
 */
using CustomActions.Common.Translation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.CustomControls;
using PHR_MVVM.Theme;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class UserMedicalRecord : BaseContentPage
    {
        private DataTemplate CreateVisitCardTemplate()
        {
            // The factory delegate runs CreateVisitCard for each realized item, so no two cards
            // share controls; bindings without a source resolve against that item as
            // BindingContext.
            return new DataTemplate(CreateVisitCard);
        }

        private object CreateVisitCard()
        {
            var card = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(15, 10),
                CornerRadius = 8f,
                HasShadow = false
            };
            // A dynamic resource, unlike a fixed colour, follows the "White" key if the resource
            // is replaced at runtime.
            card.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

            var tapGesture = new TapGestureRecognizer();
            // With source set to the page, the path reads the command from the page's
            // BindingContext rather than from the visit item the card is bound to.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.NavigateToVisitDetailsCommand", source: this));
            // The "." path passes the whole bound item as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            card.GestureRecognizers.Add(tapGesture);

            // Column 0 holds icons, column 1 stretches for text and column 2 sizes to the date.
            // Row 0 holds the count and date, row 1 the visit type, and rows 2 to 4 the physician,
            // hospital and patient lines.
            var grid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 6,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var recordsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 2
            };
            Grid.SetRow(recordsLayout, 0);
            Grid.SetColumn(recordsLayout, 0);
            // Spanning two columns lets the count and title sit over the icon and text columns,
            // leaving column 2 to the date.
            Grid.SetColumnSpan(recordsLayout, 2);

            var recordsCountLabel = new Label();
            BindFont(recordsCountLabel, "RegularFont");
            recordsCountLabel.SetBinding(Label.FontSizeProperty, new Binding("XSmallFontSize", source: XFonts.Instasnce));
            recordsCountLabel.SetBinding(Label.TextProperty,
                new Binding("noRecords", converter: (IValueConverter)FindResource("EnglishNumbersToArabicConverter")));
            recordsCountLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            recordsLayout.Children.Add(recordsCountLabel);

            var recordsTitleLabel = new Label();
            BindFont(recordsTitleLabel, "RegularFont");
            recordsTitleLabel.SetBinding(Label.FontSizeProperty, new Binding("XSmallFontSize", source: XFonts.Instasnce));
            // The translated text is assigned once when the card is built, not bound, so a card
            // keeps the text it was created with.
            recordsTitleLabel.Text = (string)new TranslateExtension { Text = "Records" }.ProvideValue(null);
            recordsTitleLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            recordsLayout.Children.Add(recordsTitleLabel);

            grid.Children.Add(recordsLayout);

            var dateLabel = new Label();
            Grid.SetRow(dateLabel, 0);
            Grid.SetColumn(dateLabel, 2);
            BindFont(dateLabel, "RegularFont");
            dateLabel.SetBinding(Label.FontSizeProperty, new Binding("XSmallFontSize", source: XFonts.Instasnce));
            dateLabel.SetBinding(Label.TextProperty, new Binding("MonthAndDay"));
            dateLabel.SetDynamicResource(Label.TextColorProperty, "TextGrayColor");
            grid.Children.Add(dateLabel);

            var visitTypeLabel = new Label();
            Grid.SetRow(visitTypeLabel, 1);
            Grid.SetColumn(visitTypeLabel, 0);
            Grid.SetColumnSpan(visitTypeLabel, 3);
            BindFont(visitTypeLabel, "MediumFont");
            // Unlike the row 0 labels, this size is fixed at 13 and not bound to XFonts.
            visitTypeLabel.FontSize = 13;
            visitTypeLabel.SetBinding(Label.TextProperty, new Binding("VisitTypeName"));
            visitTypeLabel.SetDynamicResource(Label.TextColorProperty, "DarkNewGray");
            visitTypeLabel.VerticalOptions = LayoutOptions.Start;
            grid.Children.Add(visitTypeLabel);

            // Only the doctor icon is centred in its row; the other icons rely on
            // VerticalTextAlignment from CreateIcon.
            var doctorIcon = CreateIcon(FACodes.user_doctor, 2);
            doctorIcon.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(doctorIcon);
            grid.Children.Add(CreateDetailLabel("PhysicianName", 2));

            grid.Children.Add(CreateIcon(FACodes.MapMarkerAlt, 3));
            grid.Children.Add(CreateDetailLabel("HospitalName", 3));

            grid.Children.Add(CreateIcon(FACodes.User, 4));
            grid.Children.Add(CreateDetailLabel("PatientName", 4));

            card.Content = grid;
            return card;
        }

        private static void BindFont(Label label, string fontPath)
        {
            // The font family comes from the named property on XFonts.Instasnce, not from the
            // card's item.
            label.SetBinding(Label.FontFamilyProperty, new Binding(fontPath, source: XFonts.Instasnce));
        }

        private static FAControl CreateIcon(string icon, int row)
        {
            var iconControl = new FAControl();
            Grid.SetRow(iconControl, row);
            Grid.SetColumn(iconControl, 0);
            iconControl.FontSize = 11;
            iconControl.Text = icon;
            iconControl.SetDynamicResource(Label.TextColorProperty, "DarkNewGray");
            iconControl.VerticalTextAlignment = TextAlignment.Center;
            return iconControl;
        }

        private static Label CreateDetailLabel(string textPath, int row)
        {
            var label = new Label();
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            // The span of two lets long detail text run under the date column as well.
            Grid.SetColumnSpan(label, 2);
            BindFont(label, "RegularFont");
            label.FontSize = 11;
            label.SetBinding(Label.TextProperty, new Binding(textPath));
            label.SetDynamicResource(Label.TextColorProperty, "DarkNewGray");
            return label;
        }

        private object FindResource(string key)
        {
            // A page-level key hides an application-level key with the same name; if neither holds
            // the key, the application dictionary indexer throws KeyNotFoundException.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
