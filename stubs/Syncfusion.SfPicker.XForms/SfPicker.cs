// Stands in for Syncfusion's SfPicker: a plain view holding ItemsSource and SelectedItem; a new SelectedItem raises SelectionChanged.
// With columns (ItemsSource a list of lists), SelectedIndex holds an index per column and SelectedItem the items at them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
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

        /// <summary>An index, or with columns a list of indexes (one per column); it selects the items at them.</summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfPicker)b).SelectIndex());

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public object SelectedIndex
        {
            get => GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        void SelectIndex()
        {
            var items = (ItemsSource as IEnumerable)?.Cast<object>().ToList();
            if (items == null)
                return;
            if (SelectedIndex is IEnumerable indexes)
            {
                var columns = items.OfType<IEnumerable>().Select(c => c.Cast<object>().ToList()).ToList();
                SelectedItem = new ObservableCollection<object>(indexes.Cast<int>().Zip(columns, (i, c) => i >= 0 && i < c.Count ? c[i] : null));
            }
            else if (SelectedIndex is int i && i >= 0 && i < items.Count)
                SelectedItem = items[i];
        }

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
