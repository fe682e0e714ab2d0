// Stands in for Syncfusion's SfCarousel: shows the selected item of ItemsSource through ItemTemplate.
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.SfCarousel.XForms
{
    public enum ViewMode
    {
        Default,
        Linear
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public object SelectedItem { get; set; }
    }

    public class SfCarousel : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfCarousel), propertyChanged: (b, o, n) => ((SfCarousel)b).ShowSelected());

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfCarousel), propertyChanged: (b, o, n) => ((SfCarousel)b).ShowSelected());

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfCarousel), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) =>
            {
                var carousel = (SfCarousel)b;
                carousel.ShowSelected();
                carousel.SelectionChanged?.Invoke(carousel, new SelectionChangedEventArgs { SelectedItem = carousel.SelectedItem() });
            });

        /// <summary>
        /// ItemHeight, RotationAngle and ViewMode are only held here. One item fills the view
        /// whatever their values, and there is no swipe. Syncfusion's carousel lays out the
        /// neighbouring items beside the selected one according to these values.
        /// </summary>
        public static readonly BindableProperty ItemHeightProperty =
            BindableProperty.Create(nameof(ItemHeight), typeof(int), typeof(SfCarousel), 0);

        public static readonly BindableProperty RotationAngleProperty =
            BindableProperty.Create(nameof(RotationAngle), typeof(int), typeof(SfCarousel), 0);

        public static readonly BindableProperty ViewModeProperty =
            BindableProperty.Create(nameof(ViewMode), typeof(ViewMode), typeof(SfCarousel), ViewMode.Default);

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public int ItemHeight
        {
            get => (int)GetValue(ItemHeightProperty);
            set => SetValue(ItemHeightProperty, value);
        }

        public int RotationAngle
        {
            get => (int)GetValue(RotationAngleProperty);
            set => SetValue(RotationAngleProperty, value);
        }

        public ViewMode ViewMode
        {
            get => (ViewMode)GetValue(ViewModeProperty);
            set => SetValue(ViewModeProperty, value);
        }

        object SelectedItem() => ItemsSource?.Cast<object>().ElementAtOrDefault(SelectedIndex);

        void ShowSelected()
        {
            var item = SelectedItem();
            if (item == null || ItemTemplate == null)
            {
                Content = null;
                return;
            }
            var view = (View)ItemTemplate.CreateContent();
            view.BindingContext = item;
            Content = view;
        }
    }
}
