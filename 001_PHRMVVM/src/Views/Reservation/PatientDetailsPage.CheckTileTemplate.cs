/*
 * Builds a shared control template for a square selectable tile: a light gray frame holding the
 * templated content and a radio-style indicator in its top-right corner. Two visual states,
 * Checked and Unchecked, switch the border color and show or hide the indicator's inner dot, which
 * is found through a name scope set on the frame.
 */
using PHR_MVVM.CustomComponents;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Reservation
{
    public partial class PatientDetailsPage : ContentPage
    {
        /// <summary>
        /// The factory runs each time the template is applied, so every tile gets its own visual
        /// tree even though the template object is static.
        /// </summary>
        private static readonly ControlTemplate CheckTileTemplate = new ControlTemplate(CreateCheckTile);

        private static View CreateCheckTile()
        {
            var tileColor = Color.FromHex("#F3F2F1");

            var outerCircle = new Ellipse
            {
                Fill = new SolidColorBrush(Color.White),
                Stroke = new SolidColorBrush(Color.Blue),
                HeightRequest = 16,
                WidthRequest = 16,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var check = new Ellipse
            {
                Fill = new SolidColorBrush(Color.Blue),
                HeightRequest = 8,
                WidthRequest = 8,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                StyleId = "check"
            };

            var indicator = new Grid
            {
                HeightRequest = 18,
                WidthRequest = 18,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start
            };
            indicator.Children.Add(outerCircle);
            // Added after the ring, the 8-unit dot draws on top of it, centered in the 18-unit
            // grid.
            indicator.Children.Add(check);

            var content = new Grid
            {
                Margin = new Thickness(4),
                WidthRequest = 100
            };
            content.Children.Add(indicator);
            // Both children share the grid's single cell; the presenter comes last, so templated
            // content draws over the indicator.
            content.Children.Add(new ContentPresenter());

            var frame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = tileColor,
                BorderColor = tileColor,
                HasShadow = false,
                HeightRequest = 100,
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Content = content
            };

            var nameScope = new NameScope();
            // Setters with a TargetName look the name up in this scope, so without registering the
            // dot here the opacity setters would find no target.
            NameScope.SetNameScope(frame, nameScope);
            ((INameScope)nameScope).RegisterName("check", check);

            var checkedState = new VisualState { Name = "Checked" };
            checkedState.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = Color.FromHex("#FF3300") });
            checkedState.Setters.Add(new Setter { TargetName = "check", Property = VisualElement.OpacityProperty, Value = 1d });

            var uncheckedState = new VisualState { Name = "Unchecked" };
            // Unchecked resets background and border to the tile color and hides the dot at
            // opacity 0; Checked sets only the border and opacity.
            uncheckedState.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = tileColor });
            uncheckedState.Setters.Add(new Setter { Property = Frame.BorderColorProperty, Value = tileColor });
            uncheckedState.Setters.Add(new Setter { TargetName = "check", Property = VisualElement.OpacityProperty, Value = 0d });

            var checkedStates = new VisualStateGroup { Name = "CheckedStates" };
            checkedStates.States.Add(checkedState);
            checkedStates.States.Add(uncheckedState);

            var groups = new VisualStateGroupList();
            groups.Add(checkedStates);
            // Attached to the frame, the template's root, so setters without a TargetName act on
            // the frame itself.
            VisualStateManager.SetVisualStateGroups(frame, groups);

            return frame;
        }
    }
}
