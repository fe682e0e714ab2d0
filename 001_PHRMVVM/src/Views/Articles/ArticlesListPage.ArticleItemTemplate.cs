/*
 * Builds in code the view tree for one article card: an image area with a favorite toggle, a
 * title, a date, category and duration chips, a separator and a row of like, comment and share
 * actions. Bindings without an explicit source resolve against the article item bound to the card,
 * such as title, image and LikesCount. Taps and guest checks bind to the page itself, with source
 * set to this, so their BindingContext paths reach the page's view model. CreateTap links each tap
 * to a page command and passes the card's item as the parameter. BindFont takes fonts from
 * XFonts.Instasnce, and FindStaticResource supplies the converter used for the IsGuest bindings.
 */
using PHR_MVVM.Behaviors;
using PHR_MVVM.CustomControls;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.Articles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Articles
{
    public partial class ArticlesListPage : ContentPage
    {
        /// <summary>
        /// Each call returns a new, independent tree. Any path with no source, for example
        /// "category.name", is read from whatever object becomes the BindingContext of the returned
        /// view.
        /// </summary>
        private View CreateArticleTemplateView()
        {
            // The result is null if neither dictionary has the key, or if the value is not an
            // IValueConverter. In that case the IsGuest bindings below pass the flag through with
            // no inversion.
            var inverseBoolean = FindStaticResource("InverseBooleanConverterKey") as IValueConverter;

            // This image is added to imageGrid before articleImage, so articleImage is drawn over
            // it. The default picture shows through wherever the article image draws nothing.
            var defaultImage = new Image
            {
                Margin = 0,
                Aspect = Aspect.AspectFill,
                Source = "ArticleDefault.jpg"
            };
            // Both images and the title send their taps to the same GoToArticleDetails command.
            defaultImage.GestureRecognizers.Add(CreateTap("BindingContext.GoToArticleDetails"));

            var articleImage = new Image
            {
                Margin = 0,
                Aspect = Aspect.AspectFill
            };
            articleImage.SetBinding(Image.SourceProperty, new Binding("image"));
            articleImage.GestureRecognizers.Add(CreateTap("BindingContext.GoToArticleDetails"));

            var favoriteIcon = new FAControl
            {
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Start,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                Text = FACodes.Heart,
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 25
            };
            // The heart starts in the regular (outline) family. The trigger below swaps it for the
            // solid family.
            favoriteIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
            favoriteIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            // The setters apply while the item's user_favorite matches "true". When the match
            // ends, the icon goes back to the regular font and OceanBlueColor.
            var favoriteTrigger = new DataTrigger(typeof(FAControl))
            {
                Binding = new Binding("user_favorite"),
                Value = "true"
            };
            favoriteTrigger.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new Binding("FA_Solid", source: FAControl.Instasnce) });
            // A DynamicResource setter lets a change to the RedBtn resource update hearts that are
            // already filled.
            favoriteTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new Xamarin.Forms.Internals.DynamicResource("RedBtn") });
            favoriteIcon.Triggers.Add(favoriteTrigger);

            // The negative top margin lifts the 28 by 42 frame 3 units above the top of the image.
            // HorizontalOptions End pins it to the right edge of the grid cell.
            var favoriteFrame = new Frame
            {
                Margin = new Thickness(10, -3, 10, 0),
                Padding = 2,
                HeightRequest = 42,
                WidthRequest = 28,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.End,
                CornerRadius = 8,
                VerticalOptions = LayoutOptions.Start,
                Content = favoriteIcon
            };
            // IsGuest comes from the page's BindingContext, not from the item. After inversion,
            // guests get false, so the favorite frame is hidden for them.
            favoriteFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsGuest", converter: inverseBoolean, source: this));
            favoriteFrame.GestureRecognizers.Add(CreateTap("BindingContext.AddArticleToFavoriteCommand"));

            // No rows or columns are defined, so all three children share one cell. Later children
            // are drawn on top: the default image, then the article image, then the favorite
            // frame.
            var imageGrid = new Grid
            {
                Padding = 0,
                Margin = 0,
                Children = { defaultImage, articleImage, favoriteFrame }
            };

            // The image area is 200 high on tablets and 150 otherwise. IsClippedToBounds together
            // with CornerRadius crops the AspectFill image to the rounded corners.
            var imageFrame = new Frame
            {
                Padding = 0,
                HeightRequest = Device.Idiom == TargetIdiom.Tablet ? 200 : 150,
                CornerRadius = 6,
                HasShadow = false,
                IsClippedToBounds = true,
                Content = imageGrid
            };
            Grid.SetRow(imageFrame, 0);

            // Right-to-left flow lays the title out from the right. MaxLines 1 with TailTruncation
            // cuts long titles to a single line ending in an ellipsis.
            var titleLabel = new Label
            {
                Margin = new Thickness(10, 0),
                FlowDirection = FlowDirection.RightToLeft,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Font family and size come from named properties on XFonts.Instasnce rather than
            // fixed values.
            BindFont(titleLabel, "SemiBoldFont", "MedFontSize");
            titleLabel.SetBinding(Label.TextProperty, new Binding("title"));
            titleLabel.SetDynamicResource(Label.TextColorProperty, "BoxViewSheet");
            titleLabel.GestureRecognizers.Add(CreateTap("BindingContext.GoToArticleDetails"));

            var dateLabel = new Label
            {
                Margin = new Thickness(10, 0),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                VerticalTextAlignment = TextAlignment.Center
            };
            BindFont(dateLabel, "RegularFont", "SmallFontSize");
            // PublishDate is shown exactly as the item exposes it. Any formatting has to happen on
            // the item.
            dateLabel.SetBinding(Label.TextProperty, new Binding("PublishDate"));
            dateLabel.SetDynamicResource(Label.TextColorProperty, "GreyLight");

            var categoryLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            BindFont(categoryLabel, "RegularFont", "SmallFontSize");
            categoryLabel.SetBinding(Label.TextProperty, new Binding("category.name"));
            categoryLabel.SetDynamicResource(Label.TextColorProperty, "DarkThinColor");

            // An eight-digit hex is read with alpha first, so the leading 3D makes the chip
            // background a translucent tint.
            var categoryFrame = new Frame
            {
                Margin = 0,
                Padding = 5,
                BackgroundColor = Color.FromHex("#3D8DB93D"),
                CornerRadius = 6,
                HasShadow = false,
                Content = categoryLabel
            };

            var durationLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            BindFont(durationLabel, "RegularFont", "SmallFontSize");
            durationLabel.SetBinding(Label.TextProperty, new Binding("Duration"));
            durationLabel.SetDynamicResource(Label.TextColorProperty, "DarkThinColor");

            var durationFrame = new Frame
            {
                Margin = 0,
                Padding = 5,
                BackgroundColor = Color.FromHex("#3D045DAD"),
                CornerRadius = 6,
                HasShadow = false,
                Content = durationLabel
            };

            // Horizontal orientation places the category chip and the duration chip side by side,
            // in that order.
            var tagsStack = new StackLayout
            {
                Margin = new Thickness(10, 0),
                Orientation = StackOrientation.Horizontal,
                Children = { categoryFrame, durationFrame }
            };

            // The separator is a 1-unit-high line at 10% opacity, inset 10 units on both sides to
            // match the text.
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
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = FACodes.thumbs_up
            };
            likeIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
            likeIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            // Unlike the heart, the like trigger changes only the font family. The thumb stays
            // OceanBlueColor whether or not it is liked.
            var likeTrigger = new DataTrigger(typeof(FAControl))
            {
                Binding = new Binding("user_like"),
                Value = "true"
            };
            likeTrigger.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new Binding("FA_Solid", source: FAControl.Instasnce) });
            likeIcon.Triggers.Add(likeTrigger);

            var likesLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            BindFont(likesLabel, "RegularFont", "SmallFontSize");
            likesLabel.SetBinding(Label.TextProperty, new Binding("LikesCount"));
            likesLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");

            // FlowDirection is forced to LeftToRight so the icon always comes before the count.
            var likeStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                FlowDirection = FlowDirection.LeftToRight,
                Children = { likeIcon, likesLabel }
            };
            // For guests the like stack stays visible but IsEnabled is false. The favorite frame,
            // by contrast, is hidden.
            likeStack.SetBinding(VisualElement.IsEnabledProperty, new Binding("BindingContext.IsGuest", converter: inverseBoolean, source: this));
            likeStack.GestureRecognizers.Add(CreateTap("BindingContext.LikeArticleCommand"));

            var commentIcon = new FAControl
            {
                FontSize = 18,
                VerticalOptions = LayoutOptions.Center,
                Text = FACodes.comment,
                WidthRequest = 25,
                HorizontalTextAlignment = TextAlignment.Center
            };
            commentIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
            commentIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            // The comment icon switches to solid when the item's HasComments matches "true", the
            // same way the like icon uses user_like.
            var commentTrigger = new DataTrigger(typeof(FAControl))
            {
                Binding = new Binding("HasComments"),
                Value = "true"
            };
            commentTrigger.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new Binding("FA_Solid", source: FAControl.Instasnce) });
            commentIcon.Triggers.Add(commentTrigger);

            var commentsLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            BindFont(commentsLabel, "RegularFont", "SmallFontSize");
            commentsLabel.SetBinding(Label.TextProperty, new Binding("CommentsCount"));
            commentsLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");

            var commentStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                FlowDirection = FlowDirection.LeftToRight,
                Children = { commentIcon, commentsLabel }
            };
            // This puts the comment stack in the second 40-wide column of actionsGrid. The like
            // stack has no column set, so it stays in column 0.
            Grid.SetColumn(commentStack, 1);
            commentStack.GestureRecognizers.Add(CreateTap("BindingContext.CommentIconClickedCommand"));

            var shareIcon = new FAControl
            {
                FontSize = 18,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                WidthRequest = 25,
                Text = FACodes.Share_nodes
            };
            // Column 2 is the star column. EndAndExpand pushes the share icon to the right end of
            // the remaining width.
            Grid.SetColumn(shareIcon, 2);
            shareIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
            shareIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            shareIcon.GestureRecognizers.Add(CreateTap("BindingContext.ShareArticleURLCommand"));

            // Like and comment each get a fixed 40-unit column with 25 units of spacing between
            // columns, and share takes the rest. Without Grid.SetColumn calls, all three would
            // overlap in column 0.
            var actionsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 40 },
                    new ColumnDefinition { Width = 40 },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Margin = new Thickness(10, 0, 0, 10),
                ColumnSpacing = 25,
                Children = { likeStack, commentStack, shareIcon }
            };

            // The order of the children fixes the card's vertical order, from the image at the top
            // to the actions at the bottom.
            var cardStack = new StackLayout
            {
                Spacing = 10,
                Children = { imageFrame, titleLabel, dateLabel, tagsStack, separator, actionsGrid }
            };

            // The border colour has a low alpha value, which gives a faint outline. Clipping keeps
            // the image inside the rounded corners.
            var cardFrame = new Frame
            {
                Margin = 0,
                Padding = 0,
                BorderColor = Color.FromHex("#1F045DAD"),
                CornerRadius = 6,
                HasShadow = false,
                IsClippedToBounds = true,
                Content = cardStack
            };
            cardFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

            // The card frame is returned wrapped in a ContentView.
            return new ContentView { Content = cardFrame };
        }

        /// <summary>
        /// The command path is resolved against the page, so "BindingContext.X" reads command X
        /// from the page's view model. The parameter binding "." has no source, so it resolves
        /// against the recognizer's inherited BindingContext, which is the card's item. The shared
        /// command therefore learns which article was tapped.
        /// </summary>
        private TapGestureRecognizer CreateTap(string commandPath)
        {
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            return tap;
        }

        /// <summary>
        /// Both properties bind to paths on the same XFonts.Instasnce object, and the two path
        /// names are passed in by the caller.
        /// </summary>
        private static void BindFont(Label label, string familyPath, string sizePath)
        {
            label.SetBinding(Label.FontFamilyProperty, new Binding(familyPath, source: XFonts.Instasnce));
            label.SetBinding(Label.FontSizeProperty, new Binding(sizePath, source: XFonts.Instasnce));
        }

        /// <summary>
        /// The page's own resources are searched before the application's, so a page-level entry
        /// wins over an application-level one with the same key. If neither has the key, the result
        /// is null.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
