/*
 * Builds the item template for a list of patient options, where each row shows a radio button and
 * a title bound to the row's item. A tap layer is placed in the same grid cell over the option and
 * sends the item's ParmValue to ChangeForSomeoneCommand on the page's view model. The radio
 * button's checked state comes from the item's IsChecked.
 */
using PHR_MVVM;
using PHR_MVVM.Theme;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace PHR_MVVM.Views.Reservation
{
    public partial class PatientDetailsPage : ContentPage
    {
        private DataTemplate CreatePatientOptionTemplate()
        {
            // The factory lambda runs each time the list creates a row, so every row gets its own
            // grid, controls and gesture recognizer.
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
                    Margin = new Thickness(0)
                };
                radioButton.SetValue(ToggleButton.BorderWidthProperty, 2d);
                // Checked and unchecked colors both bind to the same XConfig.Instasnce property,
                // so the button's color stays the same in both states.
                radioButton.SetBinding(ToggleButton.CheckedColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
                radioButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsChecked"));
                radioButton.SetBinding(ToggleButton.UncheckedColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
                radioButton.WidthRequest = 35;
                optionLayout.Children.Add(radioButton);

                var titleLabel = new Label
                {
                    Margin = new Thickness(0)
                };
                titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("LightFont", source: XFonts.Instasnce));
                titleLabel.FontSize = 13;
                titleLabel.SetBinding(Label.TextProperty, new Binding("LabelTitle"));
                titleLabel.TextColor = Color.Black;
                titleLabel.VerticalOptions = LayoutOptions.Center;
                titleLabel.VerticalTextAlignment = TextAlignment.Center;
                optionLayout.Children.Add(titleLabel);

                grid.Children.Add(optionLayout);

                // Added after optionLayout and also set to row 0, this layout is drawn on top of
                // the option.
                var tapLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(tapLayout, 0);

                var tapGesture = new TapGestureRecognizer();
                // The source is RootPage, not the row, because a row's BindingContext is the list
                // item; the path goes through the page's BindingContext to reach the view model
                // command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ChangeForSomeoneCommand", source: RootPage));
                // With no source set, ParmValue is read from the tapped row's item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ParmValue"));
                tapLayout.GestureRecognizers.Add(tapGesture);

                grid.Children.Add(tapLayout);

                return grid;
            });
        }
    }
}
