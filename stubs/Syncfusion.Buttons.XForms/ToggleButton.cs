// Stands in for Syncfusion's ToggleButton (Syncfusion.XForms.Buttons): a Xamarin.Forms Button that holds a checked state.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class StateChangedEventArgs : RadioButtonStateChangedEventArgs
    {
    }

    public class RadioButtonStateChangedEventArgs : EventArgs
    {
        public bool? IsChecked { get; set; }
    }

    /// <summary>
    /// CheckedColor, UncheckedColor and ControlSize below are only held in this stub and draw
    /// nothing, unlike Syncfusion, which colours and sizes the check mark with them.
    /// </summary>
    public class ToggleButton : Button
    {
        public static readonly BindableProperty IsCheckedProperty =
            BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(ToggleButton), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((ToggleButton)b).StateChanged?.Invoke(b, new StateChangedEventArgs { IsChecked = (bool?)n }));

        public static readonly BindableProperty CheckedColorProperty =
            BindableProperty.Create(nameof(CheckedColor), typeof(Color), typeof(ToggleButton), Color.Default);

        public static readonly BindableProperty UncheckedColorProperty =
            BindableProperty.Create(nameof(UncheckedColor), typeof(Color), typeof(ToggleButton), Color.Default);

        public static readonly BindableProperty ControlSizeProperty =
            BindableProperty.Create(nameof(ControlSize), typeof(double), typeof(ToggleButton), 0d);

        public event EventHandler<StateChangedEventArgs> StateChanged;

        public ToggleButton()
        {
            Clicked += (s, e) => OnTapped();
        }

        public bool? IsChecked
        {
            get => (bool?)GetValue(IsCheckedProperty);
            set => SetValue(IsCheckedProperty, value);
        }

        public Color CheckedColor
        {
            get => (Color)GetValue(CheckedColorProperty);
            set => SetValue(CheckedColorProperty, value);
        }

        public Color UncheckedColor
        {
            get => (Color)GetValue(UncheckedColorProperty);
            set => SetValue(UncheckedColorProperty, value);
        }

        public double ControlSize
        {
            get => (double)GetValue(ControlSizeProperty);
            set => SetValue(ControlSizeProperty, value);
        }

        /// <summary>A tap flips the state.</summary>
        protected virtual void OnTapped() => IsChecked = IsChecked != true;
    }
}
