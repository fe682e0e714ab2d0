/*
 * Builds in code the item view for a list of visiting doctors on this dashboard page.
 * CreateVisitingDoctorTemplate wraps LoadVisitingDoctorItem in a DataTemplate, and each built item
 * binds to its own data object (Logo, DoctorName, TitleRelatedToGender, HospitalName). Theme
 * colors and fonts bind to XConfig.Instasnce and XFonts.Instasnce. The book command and the item
 * width bind through the page's BindingContext, so they follow the page view model rather than the
 * item.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Media;
using Plugin.Media.Abstractions;
using FFImageLoading.Forms;
using PHR_MVVM.Theme;
using CustomActions.Common.Translation;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class EGPDashBoard : BaseContentPage
    {

        private DataTemplate CreateVisitingDoctorTemplate()
        {
            // The method group is passed rather than a built view, so each item gets its own view
            // tree, since a single view can have only one parent.
            return new DataTemplate(LoadVisitingDoctorItem);
        }

        private View LoadVisitingDoctorItem()
        {
            // The spinner and the image share column 0, and the image is added later, so it draws
            // over the spinner once it renders.
            var loadingIndicator = new ActivityIndicator
            {
                IsRunning = true,
                Scale = 0.5
            };
            Grid.SetColumn(loadingIndicator, 0);
            loadingIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "OceanBlueColor");

            // The image waits 1000 ms before loading, stays cached for 30 days, and shows the
            // named placeholder if Logo fails to load.
            var doctorImage = new CachedImage
            {
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFill,
                CacheDuration = TimeSpan.FromDays(30),
                ErrorPlaceholder = "VisitingDoctorDefaultImg",
                HeightRequest = 110,
                LoadingDelay = 1000,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 90
            };
            Grid.SetColumn(doctorImage, 0);
            doctorImage.SetBinding(CachedImage.SourceProperty, "Logo");

            var doctorNameLabel = new Label();
            doctorNameLabel.SetDynamicResource(VisualElement.StyleProperty, "VisitingDoctorStyle");
            doctorNameLabel.SetBinding(Label.TextProperty, "DoctorName");
            // This local binding takes precedence over any text color the style sets.
            doctorNameLabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));

            var titleLabel = new Label
            {
                FontSize = 11
            };
            // A local binding outranks the style even though the style is applied afterwards, so
            // this font family wins.
            titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("LightFont", source: XFonts.Instasnce));
            titleLabel.SetDynamicResource(VisualElement.StyleProperty, "VisitingDoctorStyle");
            titleLabel.SetBinding(Label.TextProperty, "TitleRelatedToGender");

            var hospitalLabel = new Label
            {
                FontSize = 11,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.Black
            };
            hospitalLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            hospitalLabel.SetDynamicResource(VisualElement.StyleProperty, "VisitingDoctorStyle");
            hospitalLabel.SetBinding(Label.TextProperty, "HospitalName");

            var infoLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(infoLayout, 0);
            infoLayout.Children.Add(doctorNameLabel);
            infoLayout.Children.Add(titleLabel);
            infoLayout.Children.Add(hospitalLabel);

            // The gradient runs left to right from (0,0) to (1,0). The dark color is held solid
            // for the first 10% of the width, then blends into the light color at the right edge.
            var darkStop = new GradientStop { Offset = 0.1f };
            darkStop.SetBinding(GradientStop.ColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            var lightStop = new GradientStop { Offset = 1f };
            lightStop.SetBinding(GradientStop.ColorProperty, new Binding("App_Light_Main", source: XConfig.Instasnce));

            var bookButtonBackground = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 0)
            };
            bookButtonBackground.GradientStops.Add(darkStop);
            bookButtonBackground.GradientStops.Add(lightStop);

            // Thickness(5, -2) gives 5 units horizontally and pulls the button 2 units into the
            // space above and below. The translated text is read once here as a plain string, so
            // it is not rebound later.
            var bookButton = new Button
            {
                Margin = new Thickness(5, -2),
                Padding = new Thickness(24, 5),
                CornerRadius = 6,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "bookNowTxt" }).ProvideValue(null),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Background = bookButtonBackground
            };
            Grid.SetRow(bookButton, 1);
            // The source is the page itself, so the path reaches the command on the page's view
            // model rather than on the item.
            bookButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NavigateToDoctorProfileCommand", source: this));
            // The path "." passes the item's own data object, which tells the command which doctor
            // was chosen.
            bookButton.SetBinding(Button.CommandParameterProperty, ".");
            bookButton.SetBinding(Button.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            bookButton.SetBinding(Button.FontSizeProperty, new Binding("XSmallFontSize", source: XFonts.Instasnce));
            bookButton.SetBinding(Button.TextColorProperty, new Binding("App_White", source: XConfig.Instasnce));

            // The star row takes the height left after the Auto row has been sized to the button,
            // so the button sits at the bottom.
            var detailsGrid = new Grid
            {
                Padding = new Thickness(12, 10),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetColumn(detailsGrid, 1);
            detailsGrid.Children.Add(infoLayout);
            detailsGrid.Children.Add(bookButton);

            // The Auto column is sized to the 90-wide image, and the star column gives the rest to
            // the details.
            var itemGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            itemGrid.Children.Add(loadingIndicator);
            itemGrid.Children.Add(doctorImage);
            itemGrid.Children.Add(detailsGrid);

            // IsClippedToBounds with CornerRadius 6 cuts the image's corners to the frame's
            // rounded shape.
            var itemFrame = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                Padding = new Thickness(0),
                CornerRadius = 6,
                HasShadow = false,
                IsClippedToBounds = true,
                Content = itemGrid
            };

            var root = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = itemFrame
            };
            // Every item takes its width from one page view model value, so all cards share the
            // size the view model computes.
            root.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.ProperVisitingCollectionViewSize", source: this));

            return root;
        }
    }
}
