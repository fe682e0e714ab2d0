/*
 * Builds, in code, the visual tree for one article card in the dashboard's article list. The card
 * holds an image with a favourite badge, a title, a publish date, category and duration tags, a
 * separator, and like, comment and share actions. LoadDataTemplate first resolves two values
 * through ProvideValue: the root page reference and a converter from resources. That step needs
 * parentValues to be set beforehand. Text, images and triggers bind to the article item that
 * becomes the card's binding context, while width, guest-dependent state and every tap command
 * bind through the root page's BindingContext. CreateTapGesture wires each tap to a command path
 * on that page and passes the tapped article as the parameter.
 */
using System;
using System.Reflection;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;


namespace PHR_MVVM.Views.GalteRiaTabbedPage {
    public partial class KSADashBoard : PHR_MVVM.Views.BaseContentPage {
        private sealed partial class ArticleItemTemplate {
            /// <summary>
            /// Ancestors of the card, nearest first, used only by ProvideValue to build the lookup
            /// chain for RootPage and the static resource. It must be assigned before
            /// LoadDataTemplate runs, because ProvideValue reads its Length at once and a null
            /// array would throw there.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Returns a new ContentView on each call, so each item gets its own tree, recognizers
            /// and triggers. Order matters: the name scope is attached before the two ProvideValue
            /// calls, and rootPage and the converter exist before any binding that uses them is
            /// created.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var rootView = new ContentView
                {
                    VerticalOptions = LayoutOptions.Start
                };
                // A fresh, empty name scope on the card root, so a lookup of RootPage finds
                // nothing here and has to continue outward through the parent chain that
                // ProvideValue supplies.
                var nameScope = new NameScope();
                NameScope.SetNameScope(rootView, nameScope);

                // The target property passed is Binding.Source, matching where the result is used.
                // The returned page is reused as the source of each BindingContext.* binding and
                // tap command below.
                object rootPage = ProvideValue(
                    new ReferenceExtension { Name = "RootPage" },
                    typeof(BindingExtension).GetRuntimeProperty("Source"),
                    nameScope,
                    rootView);
                // Resolved once and shared by both IsGuest bindings further down. The cast throws
                // if the resource under this key is not an IValueConverter.
                var inverseBooleanConverter = (IValueConverter)ProvideValue(
                    new StaticResourceExtension { Key = "InverseBooleanConverterKey" },
                    typeof(BindingExtension).GetRuntimeProperty("Converter"),
                    nameScope,
                    rootView);

                // The card width follows a size property on the page's view model, so every card
                // built here takes the same width, and it changes whenever that property raises a
                // change.
                rootView.SetBinding(VisualElement.WidthRequestProperty,
                    new Binding("BindingContext.ProperArticleCollectionViewSize", source: rootPage));

                var cardFrame = new Frame
                {
                    Margin = new Thickness(5, 0, 5, 0),
                    Padding = new Thickness(0, 0, 0, 10),
                    CornerRadius = 6,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                // Dynamic resources, here and below, are looked up by key and reapplied when the
                // resource under that key is replaced, unlike the fixed colours set directly on
                // the tag frames.
                cardFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

                var cardContent = new StackLayout
                {
                    Spacing = 10
                };

                // Picture with the favourite badge
                var imageFrame = new Frame
                {
                    Padding = 0,
                    HeightRequest = Device.Idiom == TargetIdiom.Phone ? 150d : Device.Idiom == TargetIdiom.Tablet ? 200d : -1d,
                    CornerRadius = 6,
                    HasShadow = false,
                    IsClippedToBounds = true
                };

                // A grid with no row or column definitions, so all three children share one cell
                // and are drawn in add order: default image at the bottom, article image over it,
                // favourite badge on top.
                var imageGrid = new Grid
                {
                    Padding = 0,
                    Margin = 0
                };

                // Placeholder under the article image; it shows through wherever the bound image
                // has no source or hasn't loaded. It carries its own tap recognizer so a tap still
                // opens the article details when the bound image draws nothing over it.
                var defaultImage = new Image
                {
                    Margin = 0,
                    Aspect = Xamarin.Forms.Aspect.AspectFill,
                    Source = "ArticleDefault.jpg"
                };
                defaultImage.GestureRecognizers.Add(CreateTapGesture(rootPage, "BindingContext.GoToArticleDetails"));
                imageGrid.Children.Add(defaultImage);

                var articleImage = new Image
                {
                    Margin = 0,
                    Aspect = Xamarin.Forms.Aspect.AspectFill
                };
                // Binds to the item's image property. AspectFill fills the frame and crops the
                // overflow, which the parent frame's IsClippedToBounds keeps inside the rounded
                // corners.
                articleImage.SetBinding(Image.SourceProperty, new Binding("image"));
                articleImage.GestureRecognizers.Add(CreateTapGesture(rootPage, "BindingContext.GoToArticleDetails"));
                imageGrid.Children.Add(articleImage);

                // The -3 top margin lifts the badge 3 units past the top edge of the image, and
                // End pins it to the trailing side of the cell.
                var favoriteFrame = new Frame
                {
                    Margin = new Thickness(10, -3, 10, 0),
                    Padding = 2,
                    HeightRequest = 42,
                    WidthRequest = 28,
                    HasShadow = false,
                    HorizontalOptions = LayoutOptions.End,
                    CornerRadius = 8,
                    VerticalOptions = LayoutOptions.Start
                };
                // Visible only while the page's IsGuest, passed through the converter resolved
                // above, yields true.
                favoriteFrame.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("BindingContext.IsGuest", BindingMode.Default, inverseBooleanConverter, null, null, rootPage));
                // Tapping the badge runs the page's favourite command with the article as the
                // parameter.
                favoriteFrame.GestureRecognizers.Add(CreateTapGesture(rootPage, "BindingContext.AddArticleToFavoriteCommand"));

                var favoriteIcon = new FAControl
                {
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("20"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    HeightRequest = 25,
                    HorizontalOptions = LayoutOptions.Center,
                    Text = FACodes.Heart,
                    VerticalOptions = LayoutOptions.End,
                    WidthRequest = 25
                };
                // Regular glyph style is the default; the trigger below swaps it while the item is
                // a favourite.
                favoriteIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
                favoriteIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                // While the item's user_favorite matches "true", the icon takes the solid font and
                // the RedBtn colour. When it stops matching, the setters are undone and the
                // regular font and OceanBlueColor come back.
                favoriteIcon.Triggers.Add(new DataTrigger(typeof(FAControl))
                {
                    Binding = new Binding("user_favorite"),
                    Value = "true",
                    Setters =
                    {
                        new Setter
                        {
                            // The setter value is a Binding, so the font family follows FA_Solid
                            // on the shared instance rather than holding a fixed string.
                            Property = Label.FontFamilyProperty,
                            Value = new Binding("FA_Solid", source: FAControl.Instasnce)
                        },
                        new Setter
                        {
                            Property = Label.TextColorProperty,
                            Value = new DynamicResource("RedBtn")
                        }
                    }
                });
                favoriteFrame.Content = favoriteIcon;
                imageGrid.Children.Add(favoriteFrame);

                // The image area asks for height 150 on phones and 200 on tablets; on other idioms
                // -1 makes no request and leaves the height to the layout.
                imageFrame.Content = imageGrid;
                cardContent.Children.Add(imageFrame);

                // Title
                var titleLabel = new Label
                {
                    Margin = new Thickness(10, 0),
                    FlowDirection = FlowDirection.RightToLeft,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Font family and size bind to the shared XFonts instance, so a change to its
                // properties restyles every card built from this template.
                titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
                titleLabel.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
                // The title is laid out right to left and cut to one line, with the ellipsis
                // placed at the end of the text.
                titleLabel.SetBinding(Label.TextProperty, new Binding("title"));
                titleLabel.SetDynamicResource(Label.TextColorProperty, "BoxViewSheet");
                // The title has its own tap to the details command, like both images.
                titleLabel.GestureRecognizers.Add(CreateTapGesture(rootPage, "BindingContext.GoToArticleDetails"));
                cardContent.Children.Add(titleLabel);

                // Publish date
                var publishDateLabel = new Label
                {
                    Margin = new Thickness(10, 0),
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1,
                    VerticalTextAlignment = TextAlignment.Center
                };
                publishDateLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                publishDateLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                // Shows the item's PublishDate as the item provides it; no format string is
                // applied here.
                publishDateLabel.SetBinding(Label.TextProperty, new Binding("PublishDate"));
                publishDateLabel.SetDynamicResource(Label.TextColorProperty, "GreyLight");
                cardContent.Children.Add(publishDateLabel);

                // Category and duration tags
                var tagsLayout = new StackLayout
                {
                    Margin = new Thickness(10, 0),
                    Orientation = StackOrientation.Horizontal
                };

                // Fixed translucent background colours rather than theme resources, so these two
                // tags don't follow dynamic resource changes.
                var categoryFrame = new Frame
                {
                    Margin = 0,
                    Padding = 5,
                    BackgroundColor = new Color(0.5529412031173706, 0.7254902124404907, 0.239215686917305, 0.239215686917305),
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
                // Nested path: if category is null, the binding resolves nothing and the label
                // stays empty rather than throwing.
                categoryLabel.SetBinding(Label.TextProperty, new Binding("category.name"));
                categoryLabel.SetDynamicResource(Label.TextColorProperty, "DarkThinColor");
                categoryFrame.Content = categoryLabel;
                tagsLayout.Children.Add(categoryFrame);

                var durationFrame = new Frame
                {
                    Margin = 0,
                    Padding = 5,
                    BackgroundColor = new Color(0.01568627543747425, 0.364705890417099, 0.6784313917160034, 0.239215686917305),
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
                durationLabel.SetBinding(Label.TextProperty, new Binding("Duration"));
                durationLabel.SetDynamicResource(Label.TextColorProperty, "DarkThinColor");
                durationFrame.Content = durationLabel;
                tagsLayout.Children.Add(durationFrame);

                cardContent.Children.Add(tagsLayout);

                // Separator
                var separator = new BoxView
                {
                    Margin = new Thickness(10, 0),
                    HeightRequest = 1,
                    Opacity = 0.1
                };
                // Opacity 0.1 on the whole BoxView fades the DarkBlue colour into a faint line one
                // unit high.
                separator.SetDynamicResource(VisualElement.BackgroundColorProperty, "DarkBlue");
                cardContent.Children.Add(separator);

                // Like, comment and share actions
                var actionsGrid = new Grid
                {
                    Margin = new Thickness(10, 0),
                    Padding = 0,
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("40,40,*"),
                    ColumnSpacing = 20
                };

                // Like row, placed in column 0 by default. With columns "40,40,*" and
                // ColumnSpacing 20, a grid 300 wide gives 40 each to columns 0 and 1, and 300 - 80
                // - 2×20 = 180 to the star column.
                var likeLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    FlowDirection = FlowDirection.LeftToRight
                };
                // Guests get the like row disabled through the same converter; unlike the
                // favourite badge, the row stays visible.
                likeLayout.SetBinding(VisualElement.IsEnabledProperty,
                    new Binding("BindingContext.IsGuest", BindingMode.Default, inverseBooleanConverter, null, null, rootPage));
                // The recognizer sits on the whole row, so a tap on the icon or the count runs
                // LikeArticleCommand with the article.
                likeLayout.GestureRecognizers.Add(CreateTapGesture(rootPage, "BindingContext.LikeArticleCommand"));

                var likeIcon = new FAControl
                {
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 25,
                    Text = FACodes.thumbs_up,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                likeIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
                likeIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                // Only the font changes while user_like matches "true"; the colour stays
                // OceanBlueColor.
                likeIcon.Triggers.Add(new DataTrigger(typeof(FAControl))
                {
                    Binding = new Binding("user_like"),
                    Value = "true",
                    Setters =
                    {
                        new Setter
                        {
                            Property = Label.FontFamilyProperty,
                            Value = new Binding("FA_Solid", source: FAControl.Instasnce)
                        }
                    }
                });
                likeLayout.Children.Add(likeIcon);

                var likesCountLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalTextAlignment = TextAlignment.Center
                };
                likesCountLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                likesCountLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                likesCountLabel.SetBinding(Label.TextProperty, new Binding("LikesCount"));
                likesCountLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                likeLayout.Children.Add(likesCountLabel);

                actionsGrid.Children.Add(likeLayout);

                // Explicit LeftToRight keeps the icon before the count even though the title above
                // is right to left.
                var commentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5,
                    FlowDirection = FlowDirection.LeftToRight
                };
                // Column 1 of the only row, beside the like row.
                Grid.SetColumn(commentLayout, 1);
                commentLayout.GestureRecognizers.Add(CreateTapGesture(rootPage, "BindingContext.CommentIconClickedCommand"));

                var commentIcon = new FAControl
                {
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                    VerticalOptions = LayoutOptions.Center,
                    Text = FACodes.comment,
                    WidthRequest = 25,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                commentIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
                commentIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                // The comment icon switches to the solid font while the item's HasComments matches
                // "true".
                commentIcon.Triggers.Add(new DataTrigger(typeof(FAControl))
                {
                    Binding = new Binding("HasComments"),
                    Value = "true",
                    Setters =
                    {
                        new Setter
                        {
                            Property = Label.FontFamilyProperty,
                            Value = new Binding("FA_Solid", source: FAControl.Instasnce)
                        }
                    }
                });
                commentLayout.Children.Add(commentIcon);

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
                commentLayout.Children.Add(commentsCountLabel);

                actionsGrid.Children.Add(commentLayout);

                // Share has no count. EndAndExpand pushes it to the far end of the star column.
                var shareIcon = new FAControl
                {
                    FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("18"),
                    HorizontalTextAlignment = TextAlignment.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    WidthRequest = 25,
                    Text = FACodes.Share_nodes
                };
                Grid.SetColumn(shareIcon, 2);
                shareIcon.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: FAControl.Instasnce));
                shareIcon.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                shareIcon.GestureRecognizers.Add(CreateTapGesture(rootPage, "BindingContext.ShareArticleURLCommand"));
                actionsGrid.Children.Add(shareIcon);

                // The actions grid is the last child, so the card reads top to bottom: image,
                // title, date, tags, separator, actions.
                cardContent.Children.Add(actionsGrid);

                cardFrame.Content = cardContent;
                rootView.Content = cardFrame;
                return rootView;
            }

            /// <summary>
            /// Builds the service context that a markup extension expects when it is given a value.
            /// For example, with two parent values the array is [target, parent0, parent1]: the
            /// target comes first and the parents are copied after it in their order.
            /// </summary>
            private object ProvideValue(IMarkupExtension extension, object targetProperty, INameScope nameScope, object target)
            {
                var objectAndParents = new object[parentValues.Length + 1];
                objectAndParents[0] = target;
                Array.Copy(parentValues, 0, objectAndParents, 1, parentValues.Length);

                // One object serves as both IProvideValueTarget and IReferenceProvider, so
                // ReferenceExtension can search names along the chain and StaticResourceExtension
                // can walk the same objects for resources.
                var valueTarget = new SimpleValueTargetProvider(objectAndParents, targetProperty, nameScope);
                var serviceProvider = new XamlServiceProvider();
                serviceProvider.Add(typeof(IProvideValueTarget), valueTarget);
                serviceProvider.Add(typeof(IReferenceProvider), valueTarget);
                return extension.ProvideValue(serviceProvider);
            }

            /// <summary>
            /// Creates a new recognizer on each call, so no recognizer instance is shared between
            /// elements.
            /// </summary>
            private static TapGestureRecognizer CreateTapGesture(object rootPage, string commandPath)
            {
                var tapGesture = new TapGestureRecognizer();
                // The command is looked up on the page's binding context, so all cards share the
                // view model's commands instead of each article needing its own.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: rootPage));
                // "." binds to the recognizer's own binding context, which it inherits from the
                // element it is added to. That is the article item, so each command receives the
                // tapped article.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                return tapGesture;
            }
        }
    }
}
