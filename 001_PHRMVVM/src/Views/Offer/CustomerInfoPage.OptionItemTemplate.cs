/*
 * Builds the row template for a list of options. Each row shows a radio button and a title, both
 * bound to the row's item. An empty layer covers the same grid cell and sends taps to the page's
 * view model command, passing the item's ParmValue. The radio button's checked state follows the
 * item's IsChecked.
 */
using PHR_MVVM.Theme;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;

namespace PHR_MVVM.Views.Offer
{
    public partial class CustomerInfoPage : ContentPage
    {
        private DataTemplate CreateOptionItemTemplate()
        {
            // The factory runs for each row it builds, so every row gets its own controls bound to
            // that row's BindingContext.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(0, 0, 30, 0),
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var optionLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(optionLayout, 0);

                var radioButton = new SfRadioButton
                {
                    Margin = new Thickness(0),
                    WidthRequest = 35
                };
                radioButton.SetValue(ToggleButton.BorderWidthProperty, 2d);
                // Checked and unchecked colours both bind to the same App_Dark_Main value, so the
                // button keeps one colour in both states.
                radioButton.SetBinding(ToggleButton.CheckedColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
                radioButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsChecked"));
                radioButton.SetBinding(ToggleButton.UncheckedColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
                optionLayout.Children.Add(radioButton);

                var titleLabel = new Label
                {
                    Margin = new Thickness(0),
                    FontSize = 13,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("LightFont", source: XFonts.Instasnce));
                titleLabel.SetBinding(Label.TextProperty, new Binding("LabelTitle"));
                optionLayout.Children.Add(titleLabel);

                grid.Children.Add(optionLayout);

                var tapLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // tapLayout shares row 0 with optionLayout, so the two layouts overlap. It is
                // added later, so it sits on top and takes taps anywhere on the row.
                Grid.SetRow(tapLayout, 0);

                var tapGesture = new TapGestureRecognizer();
                // The source is the page, not the item, because the row's BindingContext is the
                // item. The path reaches the command on the page's view model.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ChangeForSomeoneCommand", source: this));
                // This binding has no source, so it resolves against the row's item and tells the
                // command which option was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ParmValue"));
                tapLayout.GestureRecognizers.Add(tapGesture);

                grid.Children.Add(tapLayout);

                return grid;
            });
        }
    }
}
