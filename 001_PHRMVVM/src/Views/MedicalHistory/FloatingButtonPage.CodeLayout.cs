/*
 * Builds the page's visual tree in code: it registers three styles in Resources, then nests a
 * header and a three-row, two-column tile grid in a scroll view hosted by a BaseContentPage bound
 * to BackBtnCommand and PageTitle. CreateMedicalRecordTile looks styles up by key, so they must be
 * added before any tile is built.
 */
using CustomActions.Common.Translation;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MedicalHistory
{
    public partial class FloatingButtonPage : ContentPage
    {
        private void InitializeComponent()
        {
            NavigationPage.SetHasNavigationBar(this, false);

            var labelStyle = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Grid.RowProperty, Value = 1 },
                    new Setter { Property = Label.FontFamilyProperty, Value = new Binding("MediumFont", source: XFonts.Instasnce) },
                    new Setter { Property = Label.FontSizeProperty, Value = Device.GetNamedSize(NamedSize.Default, typeof(Label)) },
                    new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                    new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.TextColorProperty, Value = Color.Black },
                    new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
                    new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap },
                }
            };
            Resources.Add("MedicalRecordLabelStyle", labelStyle);

            var imageStyle = new Style(typeof(Image))
            {
                Setters =
                {
                    new Setter { Property = Grid.RowProperty, Value = 0 },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 75d },
                    new Setter { Property = VisualElement.WidthRequestProperty, Value = 75d },
                    new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFit },
                }
            };
            Resources.Add("MedicalRecordImage", imageStyle);

            var frameStyle = new Style(typeof(Frame))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White },
                    new Setter { Property = Frame.CornerRadiusProperty, Value = 10f },
                    new Setter { Property = Frame.HasShadowProperty, Value = false },
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = 110d },
                    new Setter { Property = Xamarin.Forms.Layout.IsClippedToBoundsProperty, Value = true },
                }
            };
            Resources.Add("MedicalRecordFrame", frameStyle);

            var navigationBar = new BaseContentPage();
            navigationBar.SetBinding(BaseContentPage.FirstItem_ClickCommand_BaseProperty, "BackBtnCommand");
            navigationBar.SetValue(BaseContentPage.FirstItem_Icon_BaseProperty, FACodes.ChevronLeft);
            navigationBar.SetBinding(BaseContentPage.NavBarText_BaseProperty, "PageTitle");

            var scrollView = new ScrollView
            {
                Padding = new Thickness(40, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };

            var mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var headerLabel = new Label
            {
                Margin = new Thickness(16),
                Padding = new Thickness(0),
                FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = (string)TranslateText("medicalrecordHeaderTxt"),
                TextColor = Color.FromRgb(165, 181, 192),
            };
            Grid.SetRow(headerLabel, 0);
            headerLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            mainGrid.Children.Add(headerLabel);

            var tilesGrid = new Grid
            {
                Padding = new Thickness(0),
                ColumnSpacing = 10,
                RowSpacing = 10,
                VerticalOptions = LayoutOptions.Start,
            };
            Grid.SetRow(tilesGrid, 1);
            tilesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tilesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tilesGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tilesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            tilesGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            tilesGrid.Children.Add(CreateMedicalRecordTile(0, 0, "NavigateToProblemPageCommand", "Floating_Problem", "diagnose.png"));
            tilesGrid.Children.Add(CreateMedicalRecordTile(0, 1, "NavigateToInnerPageCommand", "Floating_Rad", "rad.png"));
            tilesGrid.Children.Add(CreateMedicalRecordTile(1, 0, "NavigateToInnerPageCommand", "Floating_Lab", "lab.png"));
            tilesGrid.Children.Add(CreateMedicalRecordTile(1, 1, "NavigateToInnerPageCommand", "Floating_Operation", "operation.png"));
            tilesGrid.Children.Add(CreateMedicalRecordTile(2, 0, "NavigateToInnerPageCommand", "Floating_Procedure", "procedure.png"));
            tilesGrid.Children.Add(CreateMedicalRecordTile(2, 1, "NavigateToMedicationPageCommand", "Floating_Medication", "medication.png"));

            mainGrid.Children.Add(tilesGrid);
            scrollView.Content = mainGrid;
            navigationBar.ContentView = scrollView;
            Content = navigationBar;
        }

        private Frame CreateMedicalRecordTile(int row, int column, string commandPath, string textKey, string imageFile)
        {
            var frame = new Frame();
            Grid.SetRow(frame, row);
            Grid.SetColumn(frame, column);
            frame.Style = (Style)Resources["MedicalRecordFrame"];

            var tapGesture = new TapGestureRecognizer();
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            // Four tiles share NavigateToInnerPageCommand, so this translated title, also shown on
            // the label, is what tells them apart.
            tapGesture.CommandParameter = TranslateText(textKey);
            frame.GestureRecognizers.Add(tapGesture);

            var tileGrid = new Grid
            {
                RowSpacing = 10,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            tileGrid.RowDefinitions.Add(new RowDefinition());
            tileGrid.RowDefinitions.Add(new RowDefinition());

            var image = new Image
            {
                Source = ImageSource.FromFile(imageFile),
                Style = (Style)Resources["MedicalRecordImage"],
            };
            // No row is set here; the image gets row 0 and the label row 1 from their styles.
            tileGrid.Children.Add(image);

            var label = new Label
            {
                Style = (Style)Resources["MedicalRecordLabelStyle"],
                Text = (string)TranslateText(textKey),
            };
            tileGrid.Children.Add(label);

            frame.Content = tileGrid;
            return frame;
        }

        private static object TranslateText(string key)
        {
            // The translation comes from ProvideValue, called with no service provider.
            return ((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
