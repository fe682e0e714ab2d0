/*
 * Builds in code the visual for one visit-type option: a radio button and a label side by side,
 * with a separate tap layer in the same grid cell. LoadDataTemplate creates new controls on each
 * call. Checked state, title and command parameter bind to the item's BindingContext, and colors
 * and font bind to shared singletons. The tap command binds to the view model of the element named
 * "RootPage", which FindByName finds through parentValues, so that array must be set before
 * loading.
 */
using PHR_MVVM.Theme;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PHR_MVVM.Views.Reservation
{
    public partial class PatientDetailsPage : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class VisitTypeOptionTemplateLoader
        {
            /// <summary>
            /// Candidates searched in order for the "RootPage" name scope; while null, FindByName
            /// finds nothing.
            /// </summary>
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                var radioButton = new SfRadioButton
                {
                    Margin = new Thickness(0),
                    WidthRequest = 35
                };
                radioButton.SetValue(ToggleButton.BorderWidthProperty, 2d);
                // Checked and unchecked colors both bind to the same theme property, so the ring
                // color stays the same whatever the state.
                radioButton.SetBinding(ToggleButton.CheckedColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
                radioButton.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsChecked"));
                radioButton.SetBinding(ToggleButton.UncheckedColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));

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

                var selectionLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(selectionLayout, 0);
                selectionLayout.Children.Add(radioButton);
                selectionLayout.Children.Add(titleLabel);

                var tapGesture = new TapGestureRecognizer();
                // The source is looked up once, at load time, so parentValues must already hold
                // the page by then.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ChangeVisitTypeCommand", source: FindByName("RootPage")));
                // The item's own ParmValue goes to ChangeVisitTypeCommand, which tells the command
                // which option was tapped.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("ParmValue"));

                var tapLayout = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(tapLayout, 0);
                tapLayout.GestureRecognizers.Add(tapGesture);

                var grid = new Grid
                {
                    Margin = new Thickness(0, 0, 30, 0)
                };
                grid.Children.Add(selectionLayout);
                // Added after selectionLayout in the same row, so it sits over it and takes the
                // taps on the option.
                grid.Children.Add(tapLayout);

                return grid;
            }

            private object FindByName(string name)
            {
                if (parentValues == null)
                    return null;

                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        // Elements without a name scope are skipped, and the first match wins.
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }

                return null;
            }
        }
    }
}
