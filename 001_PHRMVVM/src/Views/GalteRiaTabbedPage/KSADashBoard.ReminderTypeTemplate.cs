/*
 * Builds one reminder-type tile: a white rounded frame holding an image above a name label,
 * wrapped in a margin-free container. The image and text bind to the item's BindingContext
 * properties, while fonts and text colour come from shared XFonts and XConfig instances. Tapping
 * the frame sends the item to a command on the root page's view model.
 */
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.GalteRiaTabbedPage;
using Xamarin.Forms;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class KSADashBoard : BaseContentPage
    {

        /// <summary>
        /// Each call builds a fresh view tree, so every tile gets its own controls and gesture
        /// recognizer.
        /// </summary>
        private View CreateReminderTypeItemView()
        {
            var container = new ContentView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            // With a 70-unit height and 6 padding per side, the grid gets 58 units; the 35-unit
            // image plus 10 row spacing leaves about 13 for the label.
            var frame = new Frame
            {
                Margin = new Thickness(3),
                Padding = new Thickness(6),
                CornerRadius = 6f,
                HasShadow = false,
                HeightRequest = 70,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Dynamic resource lookup lets the background follow later changes to the "White"
            // resource entry.
            frame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

            var tapGesture = new TapGestureRecognizer();
            // The command is read through RootPage's BindingContext, not the item's, because the
            // item has no such command.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.SelectedReminderTypeCommand", source: RootPage));
            // The "." path passes the tile's whole BindingContext, the tapped item, as the command
            // parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            frame.GestureRecognizers.Add(tapGesture);

            var grid = new Grid
            {
                BackgroundColor = Color.Transparent,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.Center,
                RowDefinitions =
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
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.Center
            };
            image.SetBinding(Image.SourceProperty, new Binding("Image"));
            grid.Children.Add(image);

            var nameLabel = new Label
            {
                BackgroundColor = Color.Transparent,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // Row 1 puts the label under the image, which stays in the default row 0.
            Grid.SetRow(nameLabel, 1);
            nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            nameLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
            nameLabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            grid.Children.Add(nameLabel);

            frame.Content = grid;
            container.Content = frame;
            return container;
        }
    }
}
