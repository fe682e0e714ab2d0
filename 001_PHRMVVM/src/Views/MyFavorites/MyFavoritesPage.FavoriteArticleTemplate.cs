/*
 * Builds in code the card for one favorite article: an image area with a favorite heart, then the
 * title, publish date, category and duration tags, and a row of like, comment and share actions.
 * Content values such as image, title, user_favorite and the counts bind to the binding context
 * the card receives. Every tap instead goes through CreatePageCommandTap, which binds to a command
 * on the page's own BindingContext and passes the tapped element's context as the parameter. Fonts
 * come from the XFonts and FAControl singletons, and colors come from dynamic resources so theme
 * changes reach live cards.
 */
using Prism.Ioc;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.MyFavorites;
using Prism.Commands;
using PHR_MVVM.Views.MyFavorites;


namespace PHR_MVVM.Views.MyFavorites
{
    public partial class MyFavoritesPage : ContentPage
    {

        /// <summary>
        /// Returns a fresh view tree on each call and keeps no state of its own, so every card gets
        /// its own controls and gesture recognizers. The order in which children are added below
        /// sets both stacking and vertical order.
        /// </summary>
        private View CreateFavoriteArticleView()
        {
            // Added to imageGrid before articleImage, so it sits underneath and shows through
            // whenever articleImage has no source from the "image" binding.
            var defaultImage = new Image
            {
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFill,
                Source = "ArticleDefault.jpg"
            };
            // Each tappable part of the card gets its own recognizer, because a
            // TapGestureRecognizer instance belongs to the single view it is added to.
            defaultImage.GestureRecognizers.Add(CreatePageCommandTap("BindingContext.GoToArticleDetails"));

            var articleImage = new Image
            {
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFill
            };
            articleImage.SetBinding(Image.SourceProperty, new Binding("image"));
            articleImage.GestureRecognizers.Add(CreatePageCommandTap("BindingContext.GoToArticleDetails"));

            var favoriteIcon = new FAControl
            {
                FontSize = 20,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = FACodes.Heart,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.Start,
                WidthRequest = 25
            };
            // The regular (outline) icon font is the resting state; favoriteTrigger swaps it for
            // the solid font.
            favoriteIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
            favoriteIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            // Tapping the heart calls the page view model's RemoveArticleFromFavoriteCommand with
            // the card's item as parameter.
            favoriteIcon.GestureRecognizers.Add(CreatePageCommandTap("BindingContext.RemoveArticleFromFavoriteCommand"));
            // While user_favorite matches "true", the setters apply the solid font and the RedBtn
            // color. When it stops matching, the trigger restores the regular font and
            // OceanBlueColor set above.
            var favoriteTrigger = new DataTrigger(typeof(FAControl))
            {
                Binding = new Binding("user_favorite"),
                Value = "true"
            };
            favoriteTrigger.Setters.Add(new Setter
            {
                Property = Label.FontFamilyProperty,
                Value = new Binding("FA_Solid", source: FAControl.Instasnce)
            });
            favoriteTrigger.Setters.Add(new Setter
            {
                Property = Label.TextColorProperty,
                Value = new DynamicResource("RedBtn")
            });
            favoriteIcon.Triggers.Add(favoriteTrigger);

            // End and Start options place the heart frame in the top end-side corner of the image
            // cell. The -3 top margin lifts it slightly past the cell's top edge.
            var favoriteFrame = new Frame
            {
                Margin = new Thickness(10, -3, 10, 0),
                Padding = new Thickness(2),
                CornerRadius = 8,
                HasShadow = false,
                HeightRequest = 42,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 28,
                Content = favoriteIcon
            };
            // The binding uses source: this because the card's own context is the item, and
            // IsGuest lives on the page's view model. The inverse converter hides the heart for
            // guests. The converter is looked up once here, when the card is built.
            favoriteFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsGuest", converter: (IValueConverter)FindStaticResource("InverseBooleanConverterKey"), source: this));

            // The grid has no row or column definitions, so all three children share one cell and
            // are drawn in the order they are added: default image, then article image, then the
            // heart on top.
            var imageGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            imageGrid.Children.Add(defaultImage);
            imageGrid.Children.Add(articleImage);
            imageGrid.Children.Add(favoriteFrame);

            // The height is 200 on tablets and 150 otherwise. Clipping keeps the AspectFill
            // overflow of the images inside the rounded corners.
            var imageFrame = new Frame
            {
                Padding = new Thickness(0),
                CornerRadius = 6,
                HasShadow = false,
                HeightRequest = Device.Idiom == TargetIdiom.Tablet ? 200 : 150,
                IsClippedToBounds = true,
                Content = imageGrid
            };

            // Right-to-left flow aligns the title to the right. Tail truncation with MaxLines 1
            // keeps every card's title to a single line, so cards in the list stay the same
            // height.
            var titleLabel = new Label
            {
                Margin = new Thickness(10, 0),
                FlowDirection = FlowDirection.RightToLeft,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                VerticalTextAlignment = TextAlignment.Center
            };
            titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            titleLabel.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
            titleLabel.SetBinding(Label.TextProperty, new Binding("title"));
            titleLabel.SetDynamicResource(Label.TextColorProperty, "BoxViewSheet");
            titleLabel.GestureRecognizers.Add(CreatePageCommandTap("BindingContext.GoToArticleDetails"));

            var publishDateLabel = new Label
            {
                Margin = new Thickness(10, 0),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                VerticalTextAlignment = TextAlignment.Center
            };
            publishDateLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            publishDateLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            publishDateLabel.SetBinding(Label.TextProperty, new Binding("PublishDate"));
            publishDateLabel.SetDynamicResource(Label.TextColorProperty, "GreyLight");

            var categoryLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            categoryLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            categoryLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            // The nested path reads the title of the item's category. If category is null, the
            // binding yields no text instead of failing.
            categoryLabel.SetBinding(Label.TextProperty, new Binding("category.title"));
            categoryLabel.SetDynamicResource(Label.TextColorProperty, "DarkThinColor");

            var categoryFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(5),
                BackgroundColor = Color.FromRgba(141, 185, 61, 61),
                CornerRadius = 6,
                HasShadow = false,
                Content = categoryLabel
            };

            var durationLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            durationLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            durationLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            durationLabel.SetBinding(Label.TextProperty, new Binding("Duration"));
            durationLabel.SetDynamicResource(Label.TextColorProperty, "DarkThinColor");

            var durationFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(5),
                BackgroundColor = Color.FromRgba(4, 93, 173, 61),
                CornerRadius = 6,
                HasShadow = false,
                Content = durationLabel
            };

            // The category and duration pills sit side by side and size to their text.
            var tagsLayout = new StackLayout
            {
                Margin = new Thickness(10, 0),
                Orientation = StackOrientation.Horizontal
            };
            tagsLayout.Children.Add(categoryFrame);
            tagsLayout.Children.Add(durationFrame);

            // The separator is one unit high, with its theme color drawn at 10% opacity.
            var separator = new BoxView
            {
                Margin = new Thickness(10, 0),
                HeightRequest = 1,
                Opacity = 0.1
            };
            separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "DarkBlue");

            var likeIcon = new FAControl
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = FACodes.thumbs_up,
                WidthRequest = 25
            };
            likeIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
            likeIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            // Unlike the heart trigger, this one only switches the font to solid; the color stays
            // OceanBlueColor.
            var likeTrigger = new DataTrigger(typeof(FAControl))
            {
                Binding = new Binding("user_like"),
                Value = "true"
            };
            likeTrigger.Setters.Add(new Setter
            {
                Property = Label.FontFamilyProperty,
                Value = new Binding("FA_Solid", source: FAControl.Instasnce)
            });
            likeIcon.Triggers.Add(likeTrigger);

            var likesCountLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            likesCountLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            likesCountLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            likesCountLabel.SetBinding(Label.TextProperty, new Binding("LikesCount"));
            likesCountLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");

            // Left-to-right flow keeps the icon before the count whatever flow direction is
            // inherited. The tap is attached to the whole layout, so the count is tappable too.
            var likeLayout = new StackLayout
            {
                FlowDirection = FlowDirection.LeftToRight,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };
            // Likes are sent to the page view model's LikeArticleCommand with the item as
            // parameter.
            likeLayout.GestureRecognizers.Add(CreatePageCommandTap("BindingContext.LikeArticleCommand"));
            likeLayout.Children.Add(likeIcon);
            likeLayout.Children.Add(likesCountLabel);

            var commentIcon = new FAControl
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = FACodes.comment,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            commentIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
            commentIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            var commentTrigger = new DataTrigger(typeof(FAControl))
            {
                Binding = new Binding("HasComments"),
                Value = "true"
            };
            commentTrigger.Setters.Add(new Setter
            {
                Property = Label.FontFamilyProperty,
                Value = new Binding("FA_Solid", source: FAControl.Instasnce)
            });
            commentIcon.Triggers.Add(commentTrigger);

            var commentsCountLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            commentsCountLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            commentsCountLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            commentsCountLabel.SetBinding(Label.TextProperty, new Binding("CommentsCount"));
            commentsCountLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");

            var commentLayout = new StackLayout
            {
                FlowDirection = FlowDirection.LeftToRight,
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };
            // likeLayout is left in the default column 0, so commentLayout and shareIcon must be
            // placed in columns 1 and 2 explicitly.
            Grid.SetColumn(commentLayout, 1);
            commentLayout.GestureRecognizers.Add(CreatePageCommandTap("BindingContext.CommentIconClickedCommand"));
            commentLayout.Children.Add(commentIcon);
            commentLayout.Children.Add(commentsCountLabel);

            // In the star column, EndAndExpand pushes the share icon to the far end of the action
            // row.
            var shareIcon = new FAControl
            {
                FontSize = 18,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = FACodes.Share_nodes,
                WidthRequest = 25
            };
            Grid.SetColumn(shareIcon, 2);
            shareIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
            shareIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            shareIcon.GestureRecognizers.Add(CreatePageCommandTap("BindingContext.ShareArticleURLCommand"));

            // Two fixed 40-unit columns hold like and comment, and the star column takes what is
            // left. With a 300-unit card, the 10-unit side margins leave 280; subtracting 40, 40
            // and two 25-unit gaps leaves 150 for the share column.
            var actionsGrid = new Grid
            {
                Margin = new Thickness(10, 0, 10, 10),
                Padding = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(40) },
                    new ColumnDefinition { Width = new GridLength(40) },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 25
            };
            actionsGrid.Children.Add(likeLayout);
            actionsGrid.Children.Add(commentLayout);
            actionsGrid.Children.Add(shareIcon);

            // Builds the card top to bottom: image, title, date, tags, separator, actions.
            var cardLayout = new StackLayout
            {
                Spacing = 10
            };
            cardLayout.Children.Add(imageFrame);
            cardLayout.Children.Add(titleLabel);
            cardLayout.Children.Add(publishDateLabel);
            cardLayout.Children.Add(tagsLayout);
            cardLayout.Children.Add(separator);
            cardLayout.Children.Add(actionsGrid);

            // The border alpha of 31 out of 255 is about 12% opacity. Clipping trims the image
            // frame's corners to the card's rounded edge.
            var cardFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BorderColor = Color.FromRgba(4, 93, 173, 31),
                CornerRadius = 6,
                HasShadow = false,
                IsClippedToBounds = true,
                Content = cardLayout
            };
            // The background is a dynamic resource, so it follows theme changes after the card
            // exists.
            cardFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

            return cardFrame;
        }

        /// <summary>
        /// The command path resolves against the page (source: this). For example,
        /// "BindingContext.LikeArticleCommand" reads page.BindingContext.LikeArticleCommand. The
        /// parameter binding "." has no source, so it takes the recognizer's binding context, which
        /// it inherits from the view it is attached to, meaning the card's item. The command
        /// therefore learns which article was tapped.
        /// </summary>
        private TapGestureRecognizer CreatePageCommandTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return tap;
        }

        /// <summary>
        /// The page's own Resources are checked first, then the application's. If
        /// Application.Current is null, the method returns null. If the key is in neither
        /// dictionary, the application ResourceDictionary indexer throws KeyNotFoundException
        /// instead of returning null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current?.Resources[key];
        }

    }
}
