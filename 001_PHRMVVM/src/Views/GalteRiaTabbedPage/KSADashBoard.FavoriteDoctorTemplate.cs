/*
 * Builds, in code, a card view for one favorite-doctor item: a rounded frame holding a grid with
 * the logo on the left and the name, title and a book button stacked on the right. Bindings with
 * no source read the card's own binding context. Bindings with source set to this page read the
 * page's BindingContext instead.
 */
using CustomActions.Common.Translation;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage {
    public partial class KSADashBoard : BaseContentPage {

        /// <summary>
        /// Each call builds and returns a new, separate view tree.
        /// </summary>
        private object LoadDataTemplate() {
            Frame frame = new Frame() {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                CornerRadius = 8F,
                HasShadow = false
            };
            frame.SetDynamicResource(Frame.BorderColorProperty, "White");
            // Binding to the page with a "BindingContext." path makes the card width follow a
            // property of the page's context rather than the item's.
            frame.SetBinding(VisualElement.WidthRequestProperty, new Binding("BindingContext.FavoriteDoctorCollectionViewSize", source: this));

            // The first column is fixed at 80 units for the logo, and the star column takes
            // whatever width is left for the details.
            Grid grid = new Grid() {
                ColumnDefinitions = new ColumnDefinitionCollection() {
                    new ColumnDefinition() { Width = new GridLength(80, GridUnitType.Absolute) },
                    new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) }
                },
                Padding = new Thickness(5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            Image logoImage = new Image() {
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(logoImage, 0);
            // With no source, this binding resolves against the card's inherited binding context.
            logoImage.SetBinding(Image.SourceProperty, new Binding("Logo"));
            grid.Children.Add(logoImage);

            StackLayout detailsLayout = new StackLayout() {
                Margin = new Thickness(3)
            };
            Grid.SetColumn(detailsLayout, 1);

            Label doctorNameLabel = new Label();
            // Font family and size come from properties on the XFonts.Instasnce object, not from
            // the item.
            doctorNameLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            doctorNameLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            doctorNameLabel.SetBinding(Label.TextProperty, new Binding("DoctorName"));
            doctorNameLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
            detailsLayout.Children.Add(doctorNameLabel);

            // This size is a fixed 11, unlike the name label, whose size is bound.
            Label titleLabel = new Label() {
                FontSize = 11
            };
            titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            titleLabel.SetBinding(Label.TextProperty, new Binding("TitleRelatedToGender"));
            titleLabel.SetDynamicResource(Label.TextColorProperty, "BlackColorOp60");
            detailsLayout.Children.Add(titleLabel);

            Button bookButton = new Button() {
                Padding = new Thickness(3),
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                IsEnabled = true
            };
            // The command lives on the page's context, so every card shares one command.
            bookButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NavigateToDoctorProfileCommand", source: this));
            // The "." path passes the card's whole binding context to the command as its
            // parameter.
            bookButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            bookButton.SetBinding(Button.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            bookButton.SetDynamicResource(VisualElement.StyleProperty, "btnStyle");
            TranslateExtension translateExtension = new TranslateExtension() {
                Text = "BookNow"
            };
            // The translation is resolved once, as the button is built, and stored as a plain
            // string.
            bookButton.Text = (string)((IMarkupExtension)translateExtension).ProvideValue(null);
            // EndAndExpand pushes the button to the bottom of the details stack.
            bookButton.VerticalOptions = LayoutOptions.EndAndExpand;
            bookButton.WidthRequest = 100;
            detailsLayout.Children.Add(bookButton);

            grid.Children.Add(detailsLayout);
            frame.Content = grid;
            return frame;
        }
    }
}
