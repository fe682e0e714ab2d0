/*
 * Builds one doctor card in code for the doctor list and returns it as a plain object. The card is
 * a bordered Frame holding a StackLayout with two parts: a gradient header Grid and a list of
 * hospitals. The header shows the photo, name, title, a rating bar, a favorite heart and a
 * chevron. Values without a source come from the doctor item that becomes the card's
 * BindingContext, such as Logo, DoctorName, IsFavorite and Hospitals. Commands and the logged-in
 * flag come from the page's view model through source: this. Colors and fonts come from the
 * XConfig, XFonts and FAControl singletons, and converters are fetched through GetStaticResource.
 */
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Microsoft.AppCenter.Crashes;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Helpers;
using PHR_MVVM.Theme;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Booking
{
    public partial class DoctorListPage : ContentPage
    {
        /// <summary>
        /// Looks in the page's own Resources first and falls back to Application.Current.Resources,
        /// so a page-level entry with the same key takes precedence over the app-wide one.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Each call creates a new, unshared view tree, so every generated card gets its own
        /// controls and bindings.
        /// </summary>
        private object LoadDoctorItemTemplate()
        {
            var card = new Frame
            {
                Margin = 0,
                Padding = 0,
                CornerRadius = 6,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.Start
            };
            // The border color is bound rather than assigned, so it follows later changes to
            // App_Dark_Main on the shared XConfig instance.
            card.SetBinding(Frame.BorderColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));

            var cardContent = new StackLayout
            {
                Padding = 5,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 6,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The -6 margin cancels the parent's 5-unit padding and reaches 1 unit further, so the
            // gradient touches the card edges. IsClippedToBounds on the Frame trims the overhang
            // to the rounded corners.
            var header = new Grid
            {
                Margin = -6,
                Padding = 12,
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var headerTap = new TapGestureRecognizer();
            // The card's BindingContext is the doctor item, so the command path goes through the
            // page's BindingContext to reach the view model. The "." parameter passes the tapped
            // doctor item itself.
            headerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NavigateToDoctorProfileCommand", source: this));
            headerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            header.GestureRecognizers.Add(headerTap);

            // StartPoint and EndPoint are relative coordinates, so (0,0) to (1,0) runs the
            // gradient left to right across the header's full width.
            var background = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 0)
            };
            // With offset 0.1, the leftmost 10% of the header is solid App_Dark_Main, and the
            // color then blends toward App_Light_Main at the right edge.
            var darkStop = new GradientStop { Offset = 0.1f };
            darkStop.SetBinding(GradientStop.ColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            background.GradientStops.Add(darkStop);
            var lightStop = new GradientStop { Offset = 1f };
            lightStop.SetBinding(GradientStop.ColorProperty, new Binding("App_Light_Main", source: XConfig.Instasnce));
            background.GradientStops.Add(lightStop);
            header.Background = background;

            // The three Auto rows hold name, title and rating. The columns are the photo (Auto),
            // the text (Star, taking the leftover width) and the actions (Auto).
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            header.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var doctorImage = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 50
            };
            Grid.SetRow(doctorImage, 0);
            // The photo spans rows 0 and 1, beside the name and title, and leaves the rating row
            // under it empty in column 0.
            Grid.SetRowSpan(doctorImage, 2);
            Grid.SetColumn(doctorImage, 0);
            doctorImage.SetBinding(CachedImage.SourceProperty, new Binding("Logo"));
            doctorImage.Transformations.Add(new CircleTransformation());
            header.Children.Add(doctorImage);

            var nameGrid = new Grid
            {
                Margin = 0,
                Padding = 0
            };
            Grid.SetRow(nameGrid, 0);
            Grid.SetColumn(nameGrid, 1);
            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            nameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var nameLabel = new Label
            {
                FontSize = 14,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 0);
            nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            // Visibility is derived from DoctorName through the converter fetched at build time,
            // so EmptyStringOrNullConverter must exist in page or app resources before the first
            // card is created.
            nameLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("DoctorName", converter: (IValueConverter)GetStaticResource("EmptyStringOrNullConverter")));
            nameLabel.SetBinding(Label.TextProperty, new Binding("DoctorName"));
            nameLabel.SetBinding(Label.TextColorProperty, new Binding("App_White", source: XConfig.Instasnce));
            nameGrid.Children.Add(nameLabel);
            header.Children.Add(nameGrid);

            var titleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(titleLabel, 1);
            Grid.SetColumn(titleLabel, 1);
            titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("LightFont", source: XFonts.Instasnce));
            titleLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            titleLabel.SetBinding(Label.TextProperty, new Binding("TitleRelatedToGender"));
            header.Children.Add(titleLabel);

            // The rating bar sits in the third row, in the name and title column.
            var ratingBar = new RatingBar();
            Grid.SetRow(ratingBar, 2);
            Grid.SetColumn(ratingBar, 1);
            header.Children.Add(ratingBar);

            var actions = new StackLayout
            {
                Margin = 0,
                Padding = 0,
                Orientation = StackOrientation.Vertical,
                Spacing = 6,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(actions, 0);
            Grid.SetRowSpan(actions, 2);
            Grid.SetColumn(actions, 2);

            var favoriteFrame = new Frame
            {
                Margin = 0,
                Padding = 0,
                BackgroundColor = Color.Transparent,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(favoriteFrame, 0);
            // The heart frame's visibility follows the view model's IsLoggedUser, not the doctor
            // item.
            favoriteFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsLoggedUser", source: this));

            var favoriteTap = new TapGestureRecognizer();
            // Like the header tap, this resolves the command on the page's view model and passes
            // the doctor item as the parameter.
            favoriteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AddFavoriteDoctorCommand", source: this));
            favoriteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            favoriteFrame.GestureRecognizers.Add(favoriteTap);

            // The cast to Color throws if the "White" resource exists but holds a value of another
            // type.
            var favoriteIcon = new FAControl
            {
                FontSize = 18,
                HeightRequest = 25,
                Text = FACodes.Heart,
                TextColor = (Color)GetStaticResource("White"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            favoriteIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));

            // While the item's IsFavorite matches Value, the setter swaps the icon font from the
            // FA_Regular family to FA_Solid. When the match ends, the trigger reverts it to the
            // regular binding.
            var favoriteTrigger = new DataTrigger(typeof(FAControl))
            {
                Binding = new Binding("IsFavorite"),
                Value = "true"
            };
            favoriteTrigger.Setters.Add(new Setter
            {
                Property = Label.FontFamilyProperty,
                Value = new Binding("FA_Solid", source: FAControl.Instasnce)
            });
            favoriteIcon.Triggers.Add(favoriteTrigger);

            favoriteFrame.Content = favoriteIcon;
            actions.Children.Add(favoriteFrame);

            var chevronIcon = new FAControl
            {
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(FAControl)),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = new Color(0.9960784316062927, 0.8078431487083435, 0.5803921818733215, 1d),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(chevronIcon, 1);
            // The binding source is the ChevronRight constant itself, so path "." hands that code
            // to IconsConverter once to produce the displayed text.
            chevronIcon.SetBinding(Label.TextProperty, new Binding(".", converter: (IValueConverter)GetStaticResource("IconsConverter"), source: FACodes.ChevronRight));
            actions.Children.Add(chevronIcon);

            // The actions stack occupies column 2 across rows 0 and 1, vertically centered beside
            // the name and title.
            header.Children.Add(actions);
            cardContent.Children.Add(header);

            var doctorHospital = new StackLayout
            {
                Margin = 0,
                Padding = 9,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 10,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            doctorHospital.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("Hospitals"));

            var hospitalTap = new TapGestureRecognizer();
            hospitalTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NavigateToDoctorProfileCommand", source: this));
            // The layout inherits the doctor item as its BindingContext, so tapping the hospital
            // area sends the same parameter, and opens the same profile, as the header tap.
            hospitalTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: doctorHospital));
            doctorHospital.GestureRecognizers.Add(hospitalTap);

            BindableLayout.SetItemTemplate(doctorHospital, new DataTemplate(CreateHospitalItem));
            cardContent.Children.Add(doctorHospital);

            card.Content = cardContent;
            return card;
        }
    }
}
