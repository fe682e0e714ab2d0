/*
 * Builds in code the visual tree for one comment item. The tree is a grid with a 40×40 rounded
 * avatar on the left and a rounded pale box on the right that holds the name, date, content and a
 * "view more" link. LoadDataTemplate creates new controls on each call and binds them to
 * properties of the item's binding context. Fonts come from XFonts.Instasnce and colors from
 * dynamic resources. The view-more tap finds an element named "RootPage" through FindReference,
 * which searches parentValues, so that array must be set before LoadDataTemplate runs.
 */
using CustomActions.Common.Translation;
using FFImageLoading.Forms;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Articles
{
    public partial class ArticleDetailsPage : ContentPage
    {
        private sealed partial class CommentTemplateLoader
        {
            /// <summary>
            /// Objects searched in order for a name scope by FindReference; entries that are not
            /// BindableObject are skipped, and a null array would make the foreach there throw.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var rootGrid = new Grid();
                // Gives each built item its own name scope, so names registered inside one item
                // cannot clash with those of other items.
                NameScope.SetNameScope(rootGrid, new NameScope());
                // The Auto column fits the avatar and the star column takes the remaining width;
                // the rows are Auto then star.
                rootGrid.ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                };
                rootGrid.RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                };

                // With no row or column set, the avatar frame falls in row 0, column 0, the Auto
                // cells.
                var imageFrame = new Frame
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    CornerRadius = 8f,
                    HasShadow = false,
                    HeightRequest = 40,
                    WidthRequest = 40
                };
                // The same default image is shown while loading and when the bound source fails.
                var userImage = new CachedImage
                {
                    Margin = new Thickness(0),
                    Aspect = Aspect.Fill,
                    ErrorPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("DefaultUser.png"),
                    LoadingPlaceholder = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("DefaultUser.png")
                };
                // Path is relative to the comment item set as binding context.
                userImage.SetBinding(CachedImage.SourceProperty, new Binding("UserImage"));
                imageFrame.Content = userImage;
                rootGrid.Children.Add(imageFrame);

                var commentFrame = new Frame();
                Grid.SetRow(commentFrame, 0);
                // Spanning both rows of column 1 lets the comment box grow taller than the avatar
                // without stretching the Auto first row.
                Grid.SetRowSpan(commentFrame, 2);
                Grid.SetColumn(commentFrame, 1);
                commentFrame.Margin = new Thickness(0);
                commentFrame.Padding = new Thickness(0);
                // A dynamic resource, so replacing "PaleGrey" in the resources recolors existing
                // items.
                commentFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "PaleGrey");
                commentFrame.CornerRadius = 8f;
                commentFrame.HasShadow = false;

                // Inner layout: the name takes the star column and the date the Auto column in the
                // header row, the content fills the middle row, and the view-more link sits in the
                // last row.
                var commentGrid = new Grid
                {
                    Padding = new Thickness(5),
                    ColumnDefinitions = new ColumnDefinitionCollection
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                var nameLabel = new Label();
                // Font family and size bind to the shared XFonts.Instasnce object rather than to
                // the comment item.
                nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                nameLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                nameLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                nameLabel.SetBinding(Label.TextProperty, new Binding("name"));
                nameLabel.SetDynamicResource(Label.TextColorProperty, "HeaderTextColor");
                nameLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                nameLabel.VerticalTextAlignment = TextAlignment.Center;
                // The name label is left in row 0, column 0 by default.
                commentGrid.Children.Add(nameLabel);

                var dateLabel = new Label();
                Grid.SetRow(dateLabel, 0);
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                dateLabel.SetBinding(Label.FontSizeProperty, new Binding("XSmallFontSize", source: XFonts.Instasnce));
                dateLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
                dateLabel.SetBinding(Label.TextProperty, new Binding("PublishedAt"));
                dateLabel.SetDynamicResource(Label.TextColorProperty, "DarkNewGray");
                dateLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                dateLabel.VerticalTextAlignment = TextAlignment.Center;
                commentGrid.Children.Add(dateLabel);

                var contentLabel = new Label();
                Grid.SetRow(contentLabel, 1);
                Grid.SetColumn(contentLabel, 0);
                Grid.SetColumnSpan(contentLabel, 2);
                contentLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                contentLabel.SetBinding(Label.FontSizeProperty, new Binding("XSmallFontSize", source: XFonts.Instasnce));
                // While no trigger applies, the text follows the item's "Content" property one
                // way.
                contentLabel.SetBinding(Label.TextProperty, new Binding("Content", BindingMode.OneWay));
                contentLabel.SetDynamicResource(Label.TextColorProperty, "DarkNewGray");
                contentLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                contentLabel.VerticalTextAlignment = TextAlignment.Center;
                // While ViewFullContent matches "true", the setter swaps the text binding to the
                // "content" path. When the condition stops matching, the trigger removes the
                // setter and the "Content" binding applies again.
                var fullContentTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ViewFullContent"),
                    Value = "true"
                };
                fullContentTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = new Binding("content") });
                contentLabel.Triggers.Add(fullContentTrigger);
                commentGrid.Children.Add(contentLabel);

                var viewMoreLabel = new Label();
                Grid.SetRow(viewMoreLabel, 2);
                Grid.SetColumn(viewMoreLabel, 0);
                Grid.SetColumnSpan(viewMoreLabel, 2);
                viewMoreLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                viewMoreLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                viewMoreLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsViewMore"));
                var viewMoreText = new TranslateExtension { Text = "viewMore" };
                // Resolved once at build time with no service provider, so the label holds a plain
                // string rather than a binding.
                viewMoreLabel.Text = (string)((IMarkupExtension)viewMoreText).ProvideValue(null);
                viewMoreLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                // Visibility normally follows IsViewMore. While ViewFullContent matches "true",
                // this trigger forces the link hidden and overrides that binding.
                var hideViewMoreTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("ViewFullContent"),
                    Value = "true"
                };
                hideViewMoreTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
                viewMoreLabel.Triggers.Add(hideViewMoreTrigger);

                var viewMoreTap = new TapGestureRecognizer();
                // The source element is looked up once, when the template is built; the command is
                // read from that element's BindingContext.ViewWholeComment.
                viewMoreTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ViewWholeComment", source: FindReference("RootPage")));
                // "." passes the comment item itself as the command parameter.
                viewMoreTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                viewMoreLabel.GestureRecognizers.Add(viewMoreTap);
                commentGrid.Children.Add(viewMoreLabel);

                commentFrame.Content = commentGrid;
                rootGrid.Children.Add(commentFrame);
                return rootGrid;
            }

            /// <summary>
            /// Returns the first element with that name, checking the name scopes of parentValues
            /// in array order, or null when none has it.
            /// </summary>
            private object FindReference(string name)
            {
                foreach (var parent in parentValues)
                {
                    if (!(parent is BindableObject bindable))
                        continue;
                    // An object may have no name scope attached, hence the null-conditional before
                    // FindByName.
                    var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                    if (found != null)
                        return found;
                }
                return null;
            }
        }
    }
}
