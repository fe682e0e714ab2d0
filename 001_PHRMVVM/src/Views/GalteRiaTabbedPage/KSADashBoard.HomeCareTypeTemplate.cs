/*
 * Builds the item template for home care type tiles: each item becomes a tappable frame holding an
 * image chosen from the item's Id and a label showing its VisitTypeName. Taps run a command on the
 * page's view model with the tapped item as parameter, and fonts and colours come from shared
 * XFonts and XConfig instances.
 */
using CustomActions.Common;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.GalteRiaTabbedPage;
using Syncfusion.XForms.ProgressBar;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class KSADashBoard : BaseContentPage
    {

        private DataTemplate CreateHomeCareTypeTemplate()
        {
            // The factory runs for each realized item, so every tile gets its own frame, gesture
            // and bindings.
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    Margin = new Thickness(3),
                    Padding = new Thickness(6),
                    CornerRadius = 6,
                    HasShadow = false,
                    HeightRequest = 80,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    IsClippedToBounds = true,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // A dynamic resource keeps the background tied to the "White" resource key even if
                // that resource changes at runtime.
                frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

                var tapGesture = new TapGestureRecognizer();
                // The item's BindingContext is the item itself, so the command is reached through
                // RootPage's BindingContext rather than the item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.HomeCareTypeClickedCommand", source: RootPage));
                // Path "." passes the whole tapped item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                frame.GestureRecognizers.Add(tapGesture);

                // The star row takes the image and the auto row fits the label beneath it.
                var grid = new Grid
                {
                    BackgroundColor = Color.Transparent,
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.Center,
                    RowDefinitions = new RowDefinitionCollection
                    {
                        new RowDefinition { Height = GridLength.Star },
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    RowSpacing = 10,
                    VerticalOptions = LayoutOptions.Center
                };

                var image = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 40,
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(image, 0);
                // If the found resource is not an IValueConverter, the as cast yields null and Id
                // binds without conversion.
                image.SetBinding(Image.SourceProperty,
                    new Binding("Id", converter: FindResource("HomeCareTypesImageConverter") as IValueConverter));
                grid.Children.Add(image);

                var label = new Label
                {
                    BackgroundColor = Color.Transparent,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(label, 1);
                label.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                label.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                label.SetBinding(Label.TextProperty, new Binding("VisitTypeName"));
                label.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
                grid.Children.Add(label);

                frame.Content = grid;

                // The frame is wrapped in a zero-margin ContentView, which is the view the
                // template returns.
                return new ContentView
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    Content = frame
                };
            });
        }

    }
}
