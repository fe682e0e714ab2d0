/*
 * Builds the list-cell layout for manual-entry medical records. Each entry becomes a four-row
 * grid: a category icon and label, a one-line title, image and PDF attachment icons, and a
 * separator. Data bindings read the item's own properties, while fonts come from the shared
 * XFonts.Instasnce object and colours from dynamic resources. Tapping a cell passes the entry to a
 * navigation command on the root page's binding context.
 */
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class UserMedicalRecord : BaseContentPage
    {


        /// <summary>
        /// The DataTemplate stores the lambda and runs it each time the list needs a new cell. So
        /// every cell gets its own controls, gesture recognizer and converter lookups.
        /// </summary>
        private DataTemplate CreateManualEntryItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(10, 0, 10, 10),
                    ColumnSpacing = 5,
                    RowSpacing = 6,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };
                // A dynamic resource lets the background follow later changes to the "White"
                // resource entry instead of a fixed colour.
                grid.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

                var tapGesture = new TapGestureRecognizer();
                // The cell's binding context is the entry, not the page's view model. So the
                // command is reached through RootPage, reading NavigateToManualEntryDetails from
                // that page's BindingContext.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.NavigateToManualEntryDetails", source: RootPage));
                // The "." path binds the parameter to the entry itself, so the command receives
                // the tapped record.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tapGesture);

                var categoryImage = new Image
                {
                    Margin = new Thickness(5, 5, 10, 5),
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 26,
                    WidthRequest = 26
                };
                Grid.SetRow(categoryImage, 0);
                // The icon spans rows 0 and 1 of the auto-sized first column, so the category and
                // title stack beside it in the star column.
                Grid.SetRowSpan(categoryImage, 2);
                Grid.SetColumn(categoryImage, 0);
                // The explicit cast throws if the resource found is not an IValueConverter. A null
                // result leaves the binding without a converter.
                categoryImage.SetBinding(Image.SourceProperty, new Binding("ImageOfCategory", converter: (IValueConverter)FindStaticResource("TimeLineImagesConverter")));
                grid.Children.Add(categoryImage);

                var categoryLabel = new Label();
                Grid.SetRow(categoryLabel, 0);
                Grid.SetColumn(categoryLabel, 1);
                categoryLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                categoryLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                // Category text passes through a converter, while Title on the next row is bound
                // raw.
                categoryLabel.SetBinding(Label.TextProperty, new Binding("Category", converter: (IValueConverter)FindStaticResource("CardTitleTextConverter")));
                categoryLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                grid.Children.Add(categoryLabel);

                // One line with tail truncation keeps long titles from growing the row's height.
                var titleLabel = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 1,
                    VerticalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(titleLabel, 1);
                Grid.SetColumn(titleLabel, 1);
                titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                titleLabel.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
                titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
                titleLabel.SetDynamicResource(Label.TextColorProperty, "BlackColor");
                grid.Children.Add(titleLabel);

                // A StackLayout skips invisible children when laying out. An entry with only a PDF
                // shows that icon at the start of the row with no gap.
                var attachmentsLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 10
                };
                Grid.SetRow(attachmentsLayout, 2);
                Grid.SetColumn(attachmentsLayout, 1);

                var imageAttachmentIcon = new Image
                {
                    Margin = new Thickness(0),
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 17,
                    WidthRequest = 17,
                    Source = "uploadPicture.png"
                };
                // The icon image is fixed; only its visibility follows the entry's
                // hasImageAttachment flag, and hasPDFAttachment below works the same way.
                imageAttachmentIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("hasImageAttachment"));
                attachmentsLayout.Children.Add(imageAttachmentIcon);

                var pdfAttachmentIcon = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 17,
                    WidthRequest = 17,
                    Source = "pdf.png"
                };
                pdfAttachmentIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("hasPDFAttachment"));
                attachmentsLayout.Children.Add(pdfAttachmentIcon);

                grid.Children.Add(attachmentsLayout);

                var separator = new BoxView
                {
                    Margin = new Thickness(6),
                    BackgroundColor = Color.FromRgba(4, 93, 173, 41),
                    HeightRequest = 2
                };
                Grid.SetRow(separator, 3);
                Grid.SetColumn(separator, 0);
                // Spanning all three columns makes the separator run under the icon as well as the
                // text.
                Grid.SetColumnSpan(separator, 3);
                // Because the binding is TwoWay, any change to IsVisible on this view is also
                // written back to the entry's BoxViewVisible property.
                separator.SetBinding(VisualElement.IsVisibleProperty, new Binding("BoxViewVisible", BindingMode.TwoWay));
                grid.Children.Add(separator);

                return grid;
            });
        }
    }
}
