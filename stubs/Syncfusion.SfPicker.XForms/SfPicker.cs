// Stands in for Syncfusion's SfPicker: a plain view holding ItemsSource and SelectedItem; a new SelectedItem raises SelectionChanged.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public object NewValue { get; set; }
        public object OldValue { get; set; }
    }

    public class SfPicker : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfPicker));

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfPicker)b).SelectionChanged?.Invoke(b, new SelectionChangedEventArgs { NewValue = n, OldValue = o }));

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public object ItemsSource
        {
            get => GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }
    }
}
