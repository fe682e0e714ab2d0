/*
 * Builds in code the item template for the page's related-articles list: each item is a
 * fixed-height card with an image area, title, date, category and duration tags, and a
 * like/comment/share row. Content bindings resolve against the item, meaning the related article.
 * Commands, guest checks and card width instead bind through the page's own BindingContext, so the
 * page view model receives each tap with the tapped article as its parameter. Icons use the
 * regular FontAwesome family and switch to solid through DataTriggers. Fonts come from
 * XFonts.Instasnce, and colours come from dynamic resources, so theme changes reach existing
 * cards.
 */
using FFImageLoading;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.Articles;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Articles
{
    public partial class ArticleDetailsPage : ContentPage
    {
        private DataTemplate CreateRelatedArticleTemplate()
        {
            // The factory-delegate form calls CreateRelatedArticleView for each realized item, so
            // every card gets its own controls, bindings and gesture recognizers; nothing is
            // shared between cards.
            return new DataTemplate(CreateRelatedArticleView);
        }

        private View CreateRelatedArticleView()
        {
            // Image area
            var defaultImage = new Image
            {
                Margin = 0,
                Aspect = Aspect.AspectFill,
                Source = "ArticleDefault.jpg"
            };
            // The default image is added to the grid first, and grid children without row or
            // column settings overlap in insertion order, so the bound article image draws over it
            // and the default shows through wherever "image" is empty or has not loaded.
            defaultImage.GestureRecognizers.Add(CreatePageCommandTap("GoToArticleDetails"));

            var articleImage = new Image
            {
                Margin = 0,
                Aspect = Aspect.AspectFill
            };
            articleImage.SetBinding(Image.SourceProperty, new Binding("image"));
            articleImage.GestureRecognizers.Add(CreatePageCommandTap("GoToArticleDetails"));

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
            // FontFamily is bound to FA_Regular on the shared FAControl.Instasnce; the trigger
            // built below replaces that binding with FA_Solid while user_favorite matches "true".
            favoriteIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
            favoriteIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            favoriteIcon.GestureRecognizers.Add(CreatePageCommandTap("AddRelatedArticleToFavoriteCommand"));
            var favoriteTrigger = CreateSolidIconTrigger("user_favorite");
            // This extra setter makes a favourited heart red as well as solid; when the trigger
            // condition stops matching, both setters are undone and the icon returns to regular
            // and OceanBlueColor.
            favoriteTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("RedBtn") });
            favoriteIcon.Triggers.Add(favoriteTrigger);

            // Added last to the grid, this frame sits above both images; End and Start alignment
            // plus the -3 top margin pin it to the top-right corner of the image.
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
            // The favourite button is hidden entirely for guests: IsGuest true is inverted to
            // false.
            favoriteFrame.SetBinding(VisualElement.IsVisibleProperty, CreateNotGuestBinding());

            var imageGrid = new Grid();
            imageGrid.Children.Add(defaultImage);
            imageGrid.Children.Add(articleImage);
            imageGrid.Children.Add(favoriteFrame);

            // The image area is 200 high on tablets and 150 elsewhere; IsClippedToBounds together
            // with CornerRadius trims the images to the rounded corners.
            var imageFrame = new Frame
            {
                HeightRequest = Device.Idiom == TargetIdiom.Tablet ? 200 : 150,
                Padding = 0,
                CornerRadius = 6,
                HasShadow = false,
                IsClippedToBounds = true,
                Content = imageGrid
            };

            // Title and date
            var titleLabel = new Label
            {
                Margin = new Thickness(10, 0),
                FlowDirection = FlowDirection.RightToLeft,
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The title is kept to one line with RightToLeft flow, so longer titles are cut at
            // their tail instead of wrapping and pushing the card layout down.
            ApplyFont(titleLabel, "SemiBoldFont", "MedFontSize");
            titleLabel.SetBinding(Label.TextProperty, new Binding("title"));
            titleLabel.SetDynamicResource(Label.TextColorProperty, "BoxViewSheet");
            titleLabel.GestureRecognizers.Add(CreatePageCommandTap("GoToArticleDetails"));

            var dateLabel = new Label
            {
                Margin = new Thickness(10, 0),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1,
                VerticalTextAlignment = TextAlignment.Center
            };
            ApplyFont(dateLabel, "RegularFont", "SmallFontSize");
            // Unlike the image and title, the date has no tap recognizer, so taps here do not open
            // the article.
            dateLabel.SetBinding(Label.TextProperty, new Binding("PublishDate"));
            dateLabel.SetDynamicResource(Label.TextColorProperty, "GreyLight");

            // Category and duration tags
            var categoryLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            ApplyFont(categoryLabel, "RegularFont", "SmallFontSize");
            // This is a nested path; if category is null, the binding cannot resolve and the label
            // falls back to its default empty text.
            categoryLabel.SetBinding(Label.TextProperty, new Binding("category.name"));
            categoryLabel.SetDynamicResource(Label.TextColorProperty, "DarkThinColor");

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
            ApplyFont(durationLabel, "RegularFont", "SmallFontSize");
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

            var tagsStack = new StackLayout
            {
                Margin = new Thickness(10, 0),
                Orientation = StackOrientation.Horizontal
            };
            tagsStack.Children.Add(categoryFrame);
            tagsStack.Children.Add(durationFrame);

            var separator = new BoxView
            {
                Margin = new Thickness(10, 0),
                HeightRequest = 1,
                Opacity = 0.1
            };
            // A one-unit line at 10% opacity of DarkBlue separates the tags from the action row.
            separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "DarkBlue");

            // Actions: like, comment, share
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
            // Unlike the favourite trigger, this one only swaps the font to solid; the colour
            // stays OceanBlueColor.
            likeIcon.Triggers.Add(CreateSolidIconTrigger("user_like"));

            var likesLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center
            };
            ApplyFont(likesLabel, "RegularFont", "SmallFontSize");
            likesLabel.SetBinding(Label.TextProperty, new Binding("LikesCount"));
            likesLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");

            var likeStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                FlowDirection = FlowDirection.LeftToRight
            };
            // For guests the like area stays visible with its count but is disabled, whereas the
            // favourite frame is hidden.
            likeStack.SetBinding(VisualElement.IsEnabledProperty, CreateNotGuestBinding());
            likeStack.GestureRecognizers.Add(CreatePageCommandTap("LikeRelatedArticleCommand"));
            likeStack.Children.Add(likeIcon);
            likeStack.Children.Add(likesLabel);

            var commentIcon = new FAControl
            {
                FontSize = 18,
                WidthRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                Text = FACodes.comment,
                HorizontalTextAlignment = TextAlignment.Center
            };
            commentIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
            commentIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            // The comment icon turns solid when the item reports HasComments; the comment area has
            // no guest binding.
            commentIcon.Triggers.Add(CreateSolidIconTrigger("HasComments"));

            var commentsLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalTextAlignment = TextAlignment.Center
            };
            ApplyFont(commentsLabel, "RegularFont", "SmallFontSize");
            commentsLabel.SetBinding(Label.TextProperty, new Binding("CommentsCount"));
            commentsLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");

            var commentStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5,
                FlowDirection = FlowDirection.LeftToRight
            };
            // likeStack keeps the default column 0, commentStack goes to column 1 and shareIcon to
            // column 2.
            Grid.SetColumn(commentStack, 1);
            commentStack.GestureRecognizers.Add(CreatePageCommandTap("CommentRelatedArticleCommand"));
            commentStack.Children.Add(commentIcon);
            commentStack.Children.Add(commentsLabel);

            var shareIcon = new FAControl
            {
                FontSize = 18,
                WidthRequest = 25,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = FACodes.Share_nodes
            };
            Grid.SetColumn(shareIcon, 2);
            shareIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
            shareIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            shareIcon.GestureRecognizers.Add(CreatePageCommandTap("ShareRelatedArticleURLCommand"));

            // Two fixed 40-wide columns hold like and comment; the star column takes the remaining
            // width, where EndAndExpand pushes the share icon to the right edge.
            var actionsGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 40 },
                    new ColumnDefinition { Width = 40 },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                Padding = 0,
                Margin = new Thickness(10, 0),
                ColumnSpacing = 20
            };
            actionsGrid.Children.Add(likeStack);
            actionsGrid.Children.Add(commentStack);
            actionsGrid.Children.Add(shareIcon);

            // Children stack top to bottom in the order added, 10 apart, inside a card that is
            // fixed at 300 high.
            var contentStack = new StackLayout { Spacing = 10 };
            contentStack.Children.Add(imageFrame);
            contentStack.Children.Add(titleLabel);
            contentStack.Children.Add(dateLabel);
            contentStack.Children.Add(tagsStack);
            contentStack.Children.Add(separator);
            contentStack.Children.Add(actionsGrid);

            var cardFrame = new Frame
            {
                Margin = new Thickness(5, 0),
                Padding = 0,
                HeightRequest = 300,
                BorderColor = Color.FromHex("#1F045DAD"),
                CornerRadius = 6,
                HasShadow = false,
                IsClippedToBounds = true,
                Content = contentStack
            };
            cardFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");
            // Card and root both take WidthOfRelatedArticles from the page view model; because the
            // source is the page itself, the width follows any later change of the page's
            // BindingContext.
            cardFrame.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.WidthOfRelatedArticles", source: this));

            var root = new ContentView
            {
                Padding = 0,
                Margin = 0,
                Content = cardFrame
            };
            root.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.WidthOfRelatedArticles", source: this));
            return root;
        }

        private TapGestureRecognizer CreatePageCommandTap(string commandName)
        {
            var tap = new TapGestureRecognizer();
            // The command path is resolved on the page, not on the item. For example,
            // "LikeRelatedArticleCommand" binds to page.BindingContext.LikeRelatedArticleCommand.
            // The recognizer inherits the item as its BindingContext, so "." passes the tapped
            // related article as the parameter.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext." + commandName, source: this));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            // Each call returns a new recognizer, so every view gets its own instance.
            return tap;
        }

        private Binding CreateNotGuestBinding()
        {
            // The converter is fetched when the card is built. If Application.Current is null,
            // FindResource returns null and the binding carries no converter. A resource under
            // that key that is not an IValueConverter makes the cast throw.
            return new Binding("BindingContext.IsGuest",
                converter: (IValueConverter)FindResource("InverseBooleanConverterKey"),
                source: this);
        }

        private DataTrigger CreateSolidIconTrigger(string path)
        {
            // The binding path is relative to the item, for example "user_like", and the trigger
            // fires while the bound value matches "true".
            var trigger = new DataTrigger(typeof(FAControl))
            {
                Binding = new Binding(path),
                Value = "true"
            };
            // A Setter whose Value is a Binding is applied as a binding, so the solid family still
            // follows later changes to FA_Solid on FAControl.Instasnce.
            trigger.Setters.Add(new Setter
            {
                Property = Label.FontFamilyProperty,
                Value = new Binding("FA_Solid", source: FAControl.Instasnce)
            });
            return trigger;
        }

        private static void ApplyFont(Label label, string fontPath, string sizePath)
        {
            // Both family and size are bindings by property name on XFonts.Instasnce, so
            // ApplyFont(dateLabel, "RegularFont", "SmallFontSize") ties the label to whatever
            // those two properties hold.
            label.SetBinding(Label.FontFamilyProperty, new Binding(fontPath, source: XFonts.Instasnce));
            label.SetBinding(Label.FontSizeProperty, new Binding(sizePath, source: XFonts.Instasnce));
        }

        private object FindResource(string key)
        {
            // The page's own Resources are checked first; only on a miss is the application
            // dictionary used, and its indexer throws for a key it does not contain.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current?.Resources[key];
        }
    }
}
