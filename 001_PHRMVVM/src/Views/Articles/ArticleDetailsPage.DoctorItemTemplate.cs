/*
 * Builds in code the view for one doctor card: a picture on the left, and on the right the name,
 * specialty, a nested list of hospitals and a booking button. Item fields bind against whatever
 * binding context the card inherits, which is expected to be a doctor item. Fonts and gradient
 * colors bind to the XFonts and XConfig instances instead. The button command and the card width
 * come from RootPage's binding context. The outermost ContentView is returned as an object.
 */
using CustomActions.Common.Translation;
using FFImageLoading.Forms;
using PHR_MVVM.Theme;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Articles
{
    public partial class ArticleDetailsPage : ContentPage
    {
        private object LoadDoctorItemTemplate()
        {
            // The same placeholder image covers both loading and failure. With
            // DownsampleToViewSize, the decoded bitmap is scaled toward the 100 by 150 request
            // rather than kept at full size.
            var doctorImage = new CachedImage
            {
                Margin = new Thickness(0),
                Aspect = Aspect.Fill,
                CacheDuration = TimeSpan.FromDays(30),
                DownsampleToViewSize = true,
                ErrorPlaceholder = "VisitingDoctorDefaultImg.png",
                HeightRequest = 150,
                LoadingPlaceholder = "VisitingDoctorDefaultImg.png",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 100
            };
            // Column 0 of cardGrid is an Auto column, so this image's WidthRequest of 100 sets
            // that column's width.
            Grid.SetColumn(doctorImage, 0);
            doctorImage.SetBinding(CachedImage.SourceProperty, new Binding("DoctorImage"));

            // WordWrap together with MaxLines 1 keeps the doctor name to a single line.
            var doctorNameLabel = new Label
            {
                LineBreakMode = LineBreakMode.WordWrap,
                MaxLines = 1
            };
            // An explicit source means these paths are looked up on XFonts, not on the doctor
            // item.
            doctorNameLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            doctorNameLabel.SetBinding(Label.FontSizeProperty, new Binding("LargeSFontSize", source: XFonts.Instasnce));
            doctorNameLabel.SetBinding(Label.TextProperty, new Binding("DoctorName"));
            doctorNameLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");

            var specialtyLabel = new Label();
            specialtyLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            specialtyLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            specialtyLabel.SetBinding(Label.TextProperty, new Binding("SpecialtyName"));
            specialtyLabel.SetDynamicResource(Label.TextColorProperty, "BlackColorOp60");

            var hospitalsLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                Spacing = 6
            };
            // BindableLayout creates one child per element of the DoctorHospitalDataDTO
            // collection. Each child gets that element as its binding context.
            hospitalsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("DoctorHospitalDataDTO"));
            BindableLayout.SetItemTemplate(hospitalsLayout, CreateHospitalItemTemplate());

            var doctorInfoLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center
            };
            // Row 0 of detailsGrid is the Star row, so the text block takes whatever height the
            // Auto row holding the button leaves over.
            Grid.SetRow(doctorInfoLayout, 0);
            doctorInfoLayout.Children.Add(doctorNameLabel);
            doctorInfoLayout.Children.Add(specialtyLabel);
            doctorInfoLayout.Children.Add(hospitalsLayout);

            // The points run from (0,0) to (1,0), so the gradient goes left to right across the
            // button.
            var buttonBackground = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 0)
            };
            // With an offset of 0.1, the first tenth of the width is solid dark color, which then
            // blends to the light color at the right edge.
            var darkStop = new GradientStop { Offset = 0.1f };
            darkStop.SetBinding(GradientStop.ColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            buttonBackground.GradientStops.Add(darkStop);
            var lightStop = new GradientStop { Offset = 1f };
            lightStop.SetBinding(GradientStop.ColorProperty, new Binding("App_Light_Main", source: XConfig.Instasnce));
            buttonBackground.GradientStops.Add(lightStop);

            var bookButton = new Button
            {
                Margin = new Thickness(0, 0, 0, 10),
                Padding = new Thickness(0),
                CornerRadius = 6,
                HeightRequest = 32,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "BookNow" }).ProvideValue(null),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 112,
                Background = buttonBackground
            };
            Grid.SetRow(bookButton, 1);
            // The card's own context is the doctor item, so the command is looked up on RootPage's
            // binding context. The "." parameter passes the doctor item itself to that command.
            bookButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NavigateToDoctorProfileCommand", source: RootPage));
            bookButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            bookButton.SetBinding(Button.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            bookButton.SetBinding(Button.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            bookButton.SetDynamicResource(Button.TextColorProperty, "White");

            var detailsGrid = new Grid
            {
                Padding = new Thickness(7, 5),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetColumn(detailsGrid, 1);
            detailsGrid.Children.Add(doctorInfoLayout);
            detailsGrid.Children.Add(bookButton);

            var cardGrid = new Grid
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
            cardGrid.Children.Add(doctorImage);
            cardGrid.Children.Add(detailsGrid);

            // IsClippedToBounds with a CornerRadius of 6 makes the image corners follow the
            // frame's rounding.
            var cardFrame = new Frame
            {
                Margin = new Thickness(5),
                Padding = new Thickness(0),
                CornerRadius = 6,
                HasShadow = false,
                IsClippedToBounds = true,
                Content = cardGrid
            };

            var doctorCard = new ContentView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = cardFrame
            };
            // Every card binds to the same DoctorsollectionViewSize on the page's binding context,
            // so all cards share one width.
            doctorCard.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.DoctorsollectionViewSize", source: RootPage));

            return doctorCard;
        }
    }
}
