// Stands in for Syncfusion's SfSwitch: a Xamarin.Forms Switch whose IsOn (bool?) follows IsToggled, with its look settings.
using System;
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    /// <summary>
    /// Syncfusion's VisualType also offers Cupertino, Material and Fluent looks; this stub has only
    /// these two.
    /// </summary>
    public enum VisualType
    {
        Default,
        Custom
    }

    public class SwitchStateChangedEventArgs : EventArgs
    {
        public bool? NewValue { get; set; }
    }

    public class SfSwitch : Switch
    {
        public static readonly BindableProperty IsOnProperty =
            BindableProperty.Create(nameof(IsOn), typeof(bool?), typeof(SfSwitch), false, BindingMode.TwoWay, propertyChanged: (b, o, n) =>
            {
                var sw = (SfSwitch)b;
                // A null IsOn gives IsToggled false in this stub, while Syncfusion's SfSwitch
                // shows null as its indeterminate state.
                sw.IsToggled = (bool?)n == true;
                sw.StateChanged?.Invoke(sw, new SwitchStateChangedEventArgs { NewValue = (bool?)n });
            });

        public static readonly BindableProperty VisualTypeProperty =
            BindableProperty.Create(nameof(VisualType), typeof(VisualType), typeof(SfSwitch), VisualType.Default);

        public static readonly BindableProperty SwitchSettingsProperty =
            BindableProperty.Create(nameof(SwitchSettings), typeof(SwitchSettings), typeof(SfSwitch));

        public event EventHandler<SwitchStateChangedEventArgs> StateChanged;

        public SfSwitch()
        {
            Toggled += (s, e) => IsOn = e.Value;
        }

        public bool? IsOn
        {
            get => (bool?)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }

        public VisualType VisualType
        {
            get => (VisualType)GetValue(VisualTypeProperty);
            set => SetValue(VisualTypeProperty, value);
        }

        public SwitchSettings SwitchSettings
        {
            get => (SwitchSettings)GetValue(SwitchSettingsProperty);
            set => SetValue(SwitchSettingsProperty, value);
        }
    }
}
