/*
 * Builds the visual card for one article in a dashboard list entirely in code, as a ContentView
 * wrapping a rounded Frame and a vertical stack of image area, title, publish date, category and
 * duration chips, a separator and a like/comment/share row. Bindings with no explicit source read
 * from the card's binding context, the article item, while sizing, guest state and every command
 * are read from the page's view model through the element named "RootPage". CreateTap connects
 * each tappable element to one of those page commands and passes the article item as the
 * parameter. FindByName and FindStaticResource search the parentValues field, so LoadDataTemplate
 * only finds the page and the converter when that field holds elements with a name scope or
 * resources.
 */
using CustomActions.Common.Language;
using PHR_MVVM.Models.Base;
using PHR_MVVM.Models.GalteRia;
using PHR_MVVM.Services;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.BaseViewModel;
using PHR_MVVM.ViewModels.BaseViewModel.EGPViewModels;
using PHR_MVVM.Views;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EGPDashBoard : BaseContentPage
    {
		#region - Constructor -

		/// <summary>
		/// Loads the XAML before the binding context is set, so the named elements exist when
		/// bindings first resolve.
		/// </summary>
		public EGPDashBoard()
        {
            InitializeComponent();
            // The cast throws InvalidCastException if the inherited phrVM is not an
            // EGPDashBoardViewModel, so the page cannot start with a different view model type.
            BindingContext = (EGPDashBoardViewModel)phrVM;
        }

        #endregion

        #region - Article Template -

        private sealed partial class ArticleCardTemplate
        {
            /// <summary>
            /// Returns a new, unparented card on each call, so each article gets its own element
            /// tree. Item bindings such as "title" or "image" resolve once the list assigns the
            /// article as the card's binding context.
            /// </summary>
            internal object LoadDataTemplate()
            {
                // Resolved once per card and shared by every page-level binding below. If no
                // element named RootPage is found, it is null and those bindings get no explicit
                // source.
                var rootPage = FindByName("RootPage");

                var card = new ContentView
                {
                    VerticalOptions = LayoutOptions.Start
                };
                // The width comes from the view model property ProperArticleCollectionViewSize, so
                // every card in the list takes the width that property computes.
                card.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.ProperArticleCollectionViewSize", source: rootPage));

                var cardFrame = new Frame
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    Padding = new Thickness(0, 0, 0, 10),
                    CornerRadius = 6,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                // SetDynamicResource keeps the background linked to the "White" resource, so
                // replacing that resource at runtime recolours existing cards.
                cardFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

                var cardStack = new StackLayout
                {
                    Spacing = 10
                };

                // Article picture with favourite button
                var imageFrame = new Frame
                {
                    Padding = new Thickness(0),
                    HeightRequest = new OnIdiom<double> { Phone = 150, Tablet = 200 },
                    CornerRadius = 6,
                    HasShadow = false,
                    IsClippedToBounds = true
                };

                // A Grid with no rows or columns puts every child in the same cell, so the two
                // images and the favourite button stack on top of one another in the order they
                // are added.
                var imageGrid = new Grid
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0)
                };

                // Placeholder image added first, so it sits underneath. Wherever the article image
                // above it draws nothing, this placeholder stays visible.
                var defaultImage = new Image
                {
                    Margin = new Thickness(0),
                    Aspect = Aspect.AspectFill,
                    Source = "ArticleDefault.jpg"
                };
                defaultImage.GestureRecognizers.Add(CreateTap(rootPage, "BindingContext.GoToArticleDetails"));
                imageGrid.Children.Add(defaultImage);

                // Added after the placeholder, so when the article's "image" source loads it
                // covers the placeholder. Both images carry the same tap, so a tap opens details
                // whichever one receives it.
                var articleImage = new Image
                {
                    Margin = new Thickness(0),
                    Aspect = Aspect.AspectFill
                };
                articleImage.SetBinding(Image.SourceProperty, new Binding("image"));
                articleImage.GestureRecognizers.Add(CreateTap(rootPage, "BindingContext.GoToArticleDetails"));
                imageGrid.Children.Add(articleImage);

                // Overlays the end side of the image's top edge. The -3 top margin pulls it 3
                // units above the cell's top edge, and its 28 by 42 size leaves the rest of the
                // picture tappable.
                var favoriteFrame = new Frame
                {
                    Margin = new Thickness(10, -3, 10, 0),
                    Padding = new Thickness(2),
                    HeightRequest = 42,
                    WidthRequest = 28,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.End,
                    CornerRadius = 8,
                    VerticalOptions = LayoutOptions.Start
                };
                // The inverse converter hides the favourite button for guests. If the converter
                // key is not found, FindStaticResource returns null, the converter is null and
                // visibility follows IsGuest uninverted.
                favoriteFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("BindingContext.IsGuest", source: rootPage)
                {
                    Converter = (IValueConverter)FindStaticResource("InverseBooleanConverterKey")
                });
                // The tap is on the frame rather than the icon, so the whole 28 by 42 area adds
                // the article to favourites.
                favoriteFrame.GestureRecognizers.Add(CreateTap(rootPage, "BindingContext.AddArticleToFavoriteCommand"));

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
                // The regular (outline) icon font is the default state. The trigger below swaps it
                // while the article is a favourite.
                favoriteIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
                favoriteIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                // While the item's user_favorite value matches "true", the heart uses the solid
                // font and the "RedBtn" colour. When it stops matching, the trigger's setters are
                // undone and the outline blue heart returns.
                var favoriteTrigger = new DataTrigger(typeof(FAControl))
                {
                    Binding = new Binding("user_favorite"),
                    Value = "true"
                };
                // The setter's value is a Binding, so the solid font family is taken from
                // FAControl.Instasnce when the trigger applies rather than copied now.
                favoriteTrigger.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new Binding("FA_Solid", source: FAControl.Instasnce) });
                favoriteTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new DynamicResource("RedBtn") });
                favoriteIcon.Triggers.Add(favoriteTrigger);

                favoriteFrame.Content = favoriteIcon;
                imageGrid.Children.Add(favoriteFrame);
                imageFrame.Content = imageGrid;
                cardStack.Children.Add(imageFrame);

                // Title
                var titleLabel = new Label
                {
                    Margin = new Thickness(10, 0),
                    FlowDirection = FlowDirection.RightToLeft,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Font family and size are bound to the shared XFonts.Instasnce object, so each
                // label follows that object's values instead of fixed numbers.
                titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
                titleLabel.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
                // A RightToLeft flow direction and a one-line tail truncation mean long titles are
                // laid out right to left and cut at the end of that line.
                titleLabel.SetBinding(Label.TextProperty, new Binding("title"));
                titleLabel.SetDynamicResource(Label.TextColorProperty, "BoxViewSheet");
                titleLabel.GestureRecognizers.Add(CreateTap(rootPage, "BindingContext.GoToArticleDetails"));
                cardStack.Children.Add(titleLabel);

                // Publish date
                var dateLabel = new Label
                {
                    Margin = new Thickness(10, 0),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1,
                    VerticalTextAlignment = TextAlignment.Center
                };
                dateLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                dateLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                // PublishDate is bound as it stands, with no converter or format string, so the
                // item must expose the exact text to show.
                dateLabel.SetBinding(Label.TextProperty, new Binding("PublishDate"));
                dateLabel.SetDynamicResource(Label.TextColorProperty, "GreyLight");
                cardStack.Children.Add(dateLabel);

                // Category and duration
                var tagsStack = new StackLayout
                {
                    Margin = new Thickness(10, 0),
                    Orientation = StackOrientation.Horizontal
                };

                // Each chip sets a fixed hex background colour instead of a dynamic resource, so
                // theme changes do not reach these two backgrounds.
                var categoryFrame = new Frame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(5),
                    BackgroundColor = Color.FromHex("#3D8DB93D"),
                    CornerRadius = 6,
                    HasShadow = false
                };
                var categoryLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                categoryLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                categoryLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                // The nested path reads name from the item's category object. If category is null,
                // the binding yields no value.
                categoryLabel.SetBinding(Label.TextProperty, new Binding("category.name"));
                categoryLabel.SetDynamicResource(Label.TextColorProperty, "DarkThinColor");
                categoryFrame.Content = categoryLabel;
                tagsStack.Children.Add(categoryFrame);

                var durationFrame = new Frame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(5),
                    BackgroundColor = Color.FromHex("#3D045DAD"),
                    CornerRadius = 6,
                    HasShadow = false
                };
                var durationLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                durationLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                durationLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                // Duration is shown as the item gives it, inside a second chip placed beside the
                // category chip in the horizontal stack.
                durationLabel.SetBinding(Label.TextProperty, new Binding("Duration"));
                durationLabel.SetDynamicResource(Label.TextColorProperty, "DarkThinColor");
                durationFrame.Content = durationLabel;
                tagsStack.Children.Add(durationFrame);

                cardStack.Children.Add(tagsStack);

                // Separator
                var separator = new BoxView
                {
                    Margin = new Thickness(10, 0),
                    HeightRequest = 1,
                    Opacity = 0.1
                };
                // A 1-unit BoxView at 10% opacity draws a faint line in the "DarkBlue" resource
                // colour between the tags and the actions.
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "DarkBlue");
                cardStack.Children.Add(separator);

                // Like, comment and share actions
                var actionsGrid = new Grid
                {
                    Margin = new Thickness(10, 0),
                    Padding = new Thickness(0),
                    ColumnSpacing = 20
                };
                // Two fixed 40-unit columns hold the like and comment groups, and the star column
                // takes all remaining width for the share icon. ColumnSpacing adds 20 units
                // between the columns.
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
                actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var likeStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    FlowDirection = FlowDirection.LeftToRight
                };
                // Guests see the like group but cannot use it, because IsEnabled gets the inverted
                // IsGuest. The comment and share taps carry no such check.
                likeStack.SetBinding(VisualElement.IsEnabledProperty, new Binding("BindingContext.IsGuest", source: rootPage)
                {
                    Converter = (IValueConverter)FindStaticResource("InverseBooleanConverterKey")
                });
                // likeStack sets no column, so it sits in column 0. Its flow direction is fixed
                // LeftToRight so the icon stays before the count.
                likeStack.GestureRecognizers.Add(CreateTap(rootPage, "BindingContext.LikeArticleCommand"));

                var likeIcon = new FAControl
                {
                    FontSize = 18,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 25,
                    Text = FACodes.thumbs_up,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                likeIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
                likeIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                // Only the font changes when user_like matches "true". Unlike the heart, the thumb
                // keeps its blue colour in both states.
                var likeTrigger = new DataTrigger(typeof(FAControl))
                {
                    Binding = new Binding("user_like"),
                    Value = "true"
                };
                likeTrigger.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new Binding("FA_Solid", source: FAControl.Instasnce) });
                likeIcon.Triggers.Add(likeTrigger);
                likeStack.Children.Add(likeIcon);

                var likesCountLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                likesCountLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                likesCountLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                likesCountLabel.SetBinding(Label.TextProperty, new Binding("LikesCount"));
                likesCountLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                likeStack.Children.Add(likesCountLabel);

                actionsGrid.Children.Add(likeStack);

                var commentStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    FlowDirection = FlowDirection.LeftToRight
                };
                // Column 1 places the comment group next to the like group in the second 40-unit
                // column.
                Grid.SetColumn(commentStack, 1);
                // The tap passes the article item to CommentIconClickedCommand.
                commentStack.GestureRecognizers.Add(CreateTap(rootPage, "BindingContext.CommentIconClickedCommand"));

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
                // The comment icon turns solid while HasComments matches "true", independent of
                // the CommentsCount text beside it.
                var commentTrigger = new DataTrigger(typeof(FAControl))
                {
                    Binding = new Binding("HasComments"),
                    Value = "true"
                };
                commentTrigger.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new Binding("FA_Solid", source: FAControl.Instasnce) });
                commentIcon.Triggers.Add(commentTrigger);
                commentStack.Children.Add(commentIcon);

                var commentsCountLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    HorizontalOptions = LayoutOptions.Start,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center
                };
                commentsCountLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                commentsCountLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                commentsCountLabel.SetBinding(Label.TextProperty, new Binding("CommentsCount"));
                commentsCountLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                commentStack.Children.Add(commentsCountLabel);

                actionsGrid.Children.Add(commentStack);

                var shareIcon = new FAControl
                {
                    FontSize = 18,
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    WidthRequest = 25,
                    Text = FACodes.Share_nodes
                };
                // In the star column, EndAndExpand pushes the share icon to the end side of the
                // row.
                Grid.SetColumn(shareIcon, 2);
                shareIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
                shareIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                // The tap is attached to the icon itself, so only the 25-unit-wide glyph responds,
                // not the whole column.
                shareIcon.GestureRecognizers.Add(CreateTap(rootPage, "BindingContext.ShareArticleURLCommand"));
                actionsGrid.Children.Add(shareIcon);

                cardStack.Children.Add(actionsGrid);

                cardFrame.Content = cardStack;
                card.Content = cardFrame;
                // Returned as object, so callers get the ContentView without its static type.
                return card;
            }

            /// <summary>
            /// Command is bound by path from the page, for example
            /// "BindingContext.LikeArticleCommand", so the recogniser follows later view model
            /// changes and finds nothing if rootPage is null.
            /// </summary>
            private static TapGestureRecognizer CreateTap(object rootPage, string commandPath)
            {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: rootPage));
                // The "." path binds to the recogniser's own binding context, which is the card's
                // article item, so each command receives the tapped article.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tap;
            }

            /// <summary>
            /// Returns the first match found among parentValues in enumeration order, or null when
            /// none has that name.
            /// </summary>
            private object FindByName(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        // Elements with no name scope return null from GetNameScope, and the ?.
                        // skips them instead of throwing.
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }

            private object FindStaticResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // Only VisualElement entries are checked, and the first one whose dictionary
                    // holds the key wins, so a nearer definition in parentValues order hides a
                    // later one.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // Application-level resources are only a fallback, used when no parent defines the
                // key.
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                // Callers cast this result directly, so a null here becomes a null converter
                // rather than an exception.
                return null;
            }
        }

        #endregion
    }
}
