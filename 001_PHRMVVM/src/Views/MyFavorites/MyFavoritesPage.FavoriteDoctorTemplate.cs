/*
 * Builds in code the card for one favorited doctor and looks up styling resources on the page
 * before falling back to the application. The visual elements bind to properties of the doctor
 * item that becomes their binding context. The two tap commands are read from the binding context
 * of FavDoctorsList, and each receives the item itself as its parameter. The card is a horizontal
 * stack holding a circular photo and a details grid with name, title, rating, a heart that removes
 * the favorite, and a banner shown when the doctor is unavailable.
 */
using CustomActions.Common.Translation;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using PHR_MVVM.Theme;
using Syncfusion.SfRating.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MyFavorites
{
    public partial class MyFavoritesPage : ContentPage
    {
        /// <summary>
        /// Each call creates a new, independent visual tree with no doctor data set directly; every
        /// value arrives through bindings once the returned card gets an item as its binding
        /// context.
        /// </summary>
        private object LoadFavoriteDoctorTemplate()
        {
            var card = new Frame
            {
                BackgroundColor = (Color)FindResource("White"),
                CornerRadius = 6f,
                BorderColor = Color.FromHex("#1F045DAD"),
                HasShadow = false,
                IsClippedToBounds = true
            };
            // Binding Opacity to the item lets the view model dim a card without rebuilding it.
            card.SetBinding(VisualElement.OpacityProperty, new Binding("Opacity"));

            var openProfileTap = new TapGestureRecognizer();
            // The item has no navigation command, so the binding reaches the list's own
            // BindingContext, which holds the page-level command.
            openProfileTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NavigateToDoctorProfileCommand", source: FavDoctorsList));
            // The "." path passes the whole item, so the command knows which doctor was tapped.
            openProfileTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            card.GestureRecognizers.Add(openProfileTap);

            var cardContent = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 9d
            };

            var photo = new CachedImage
            {
                ErrorPlaceholder = ImageSource.FromFile("DefaultUser.png"),
                HeightRequest = 70d,
                LoadingPlaceholder = ImageSource.FromFile("GDefault.png"),
                WidthRequest = 70d
            };
            // If Logo fails to load, the image shows DefaultUser.png; GDefault.png is shown while
            // loading.
            photo.SetBinding(CachedImage.SourceProperty, new Binding("Logo"));
            // The circle crop is applied to the decoded image, so the 70x70 photo appears round
            // even inside the square clipping frame.
            photo.Transformations.Add(new CircleTransformation());

            var photoFrame = new Frame
            {
                Margin = new Thickness(0d),
                Padding = new Thickness(0d),
                BackgroundColor = Color.Transparent,
                BorderColor = Color.Transparent,
                CornerRadius = 6f,
                HasShadow = false,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Content = photo
            };
            cardContent.Children.Add(photoFrame);

            var details = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The four auto-height rows hold the name, the title, the rating, and the unavailable
            // banner in that order; an auto row takes no height while its content is hidden.
            details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            details.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The first column takes the remaining width for text, and the second is a fixed
            // 50-unit column reserved for the heart.
            details.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            details.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50d) });

            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = (Color)FindResource("OceanBlueColor")
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 0);
            // The font family comes from the shared XFonts.Instasnce object rather than a literal,
            // so all labels follow the same font setting.
            nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            nameLabel.SetBinding(Label.TextProperty, new Binding("DoctorName"));
            details.Children.Add(nameLabel);

            var titleLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = (Color)FindResource("OceanBlueColor")
            };
            Grid.SetRow(titleLabel, 1);
            Grid.SetColumn(titleLabel, 0);
            titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            titleLabel.SetBinding(Label.TextProperty, new Binding("TitleRelatedToGender"));
            details.Children.Add(titleLabel);

            var ratingGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(ratingGrid, 2);
            Grid.SetColumn(ratingGrid, 0);
            ratingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            ratingGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // A single read-only star sized 15 works as an icon: with one item and a value of 5,
            // the star is drawn fully filled, and the actual number is shown by rateLabel.
            var rating = new SfRating
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                ItemCount = 1,
                ItemSize = 15,
                Precision = Precision.Standard,
                ReadOnly = true,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Value = 5d,
                RatingSettings = new SfRatingSettings
                {
                    RatedFill = (Color)FindResource("sunflowerYellow"),
                    RatedStroke = Color.Transparent
                }
            };
            Grid.SetColumn(rating, 0);
            ratingGrid.Children.Add(rating);

            var rateLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                TextColor = (Color)FindResource("OceanBlueColor")
            };
            Grid.SetColumn(rateLabel, 1);
            rateLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            // The rate is formatted with one decimal place, so a DoctorRate of 4 shows as "4.0"
            // and 3.8 stays "3.8".
            rateLabel.SetBinding(Label.TextProperty, new Binding("DoctorRate", stringFormat: "{0:0.0}"));
            ratingGrid.Children.Add(rateLabel);
            details.Children.Add(ratingGrid);

            var removeArea = new Grid
            {
                Margin = new Thickness(0d),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(removeArea, 0);
            // The tap area spans rows 0 and 1 of the 50-unit column, so the heart target runs the
            // height of the name and title beside it, not that of the rating row.
            Grid.SetRowSpan(removeArea, 2);
            Grid.SetColumn(removeArea, 1);

            var removeTap = new TapGestureRecognizer();
            // Like the profile tap, this takes the remove command from the list's context and
            // passes the item, so the view model decides which favorite to drop.
            removeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.RemoveDoctorFromFavoritesCommand", source: FavDoctorsList));
            removeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            removeArea.GestureRecognizers.Add(removeTap);

            var heartIcon = new FAControl
            {
                FontSize = 18d,
                HeightRequest = 25d,
                HorizontalOptions = LayoutOptions.Center,
                Text = FACodes.Heart,
                TextColor = (Color)FindResource("Red"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25d
            };
            removeArea.Children.Add(heartIcon);
            details.Children.Add(removeArea);

            var unavailableFrame = new Frame
            {
                Margin = new Thickness(0d),
                Padding = new Thickness(8d),
                BackgroundColor = Color.FromHex("#FFB3B3"),
                CornerRadius = 6f,
                HasShadow = false,
                Opacity = 1d
            };
            Grid.SetRow(unavailableFrame, 3);
            Grid.SetColumn(unavailableFrame, 0);
            Grid.SetColumnSpan(unavailableFrame, 2);
            // The inverse converter from resources shows the banner only when IsAvailable is
            // false. The banner spans both columns in the last row.
            unavailableFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsAvailable", converter: (IValueConverter)FindResource("InverseBooleanConverterKey")));

            var unavailableContent = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };

            var unavailableLabel = new Label
            {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "DoctorIsNotAvaiable" }).ProvideValue(null),
                TextColor = Color.FromHex("#D60000")
            };
            unavailableLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            unavailableContent.Children.Add(unavailableLabel);
            unavailableFrame.Content = unavailableContent;
            details.Children.Add(unavailableFrame);

            cardContent.Children.Add(details);
            card.Content = cardContent;
            return card;
        }

        /// <summary>
        /// Page-level keys win over application-level keys with the same name; when the page has no
        /// resource dictionary, or it lacks the key, the lookup goes to
        /// Application.Current.Resources.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
