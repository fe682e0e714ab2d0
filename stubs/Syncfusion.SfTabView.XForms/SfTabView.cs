// Stands in for Syncfusion's SfTabView: shows the selected item's content and a row of header buttons (one per
// item, its Title) that select it; the other items stay in the tree, hidden.
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    public enum TabDisplayMode
    {
        Text,
        Image,
        ImageWithText,
        NoHeader
    }

    public enum OverflowMode
    {
        Scroll,
        DropDown
    }

    public enum TabHeaderPosition
    {
        Top,
        Bottom
    }

    public enum TabWidthMode
    {
        Default,
        BasedOnText
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public int Index { get; set; }
    }

    public class TabItemTappedEventArgs : EventArgs
    {
        public SfTabItem TabItem { get; set; }
    }

    public class TabItemCollection : ObservableCollection<SfTabItem>
    {
    }

    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay, propertyChanged: (b, o, n) =>
            {
                var tabView = (SfTabView)b;
                tabView.ShowSelected();
                tabView.SelectionChanged?.Invoke(tabView, new SelectionChangedEventArgs { Index = (int)n });
            });

        /// <summary>
        /// DisplayMode, EnableSwiping, OverflowMode, TabWidthMode, VisibleHeaderCount, TabHeight
        /// and SelectionIndicatorSettings are only held here. The header row is built the same for
        /// every value, even NoHeader, and there is no swipe between items. Syncfusion's tab view
        /// hides its header in NoHeader mode and switches tabs on a swipe when EnableSwiping is
        /// true.
        /// </summary>
        public static readonly BindableProperty DisplayModeProperty =
            BindableProperty.Create(nameof(DisplayMode), typeof(TabDisplayMode), typeof(SfTabView), TabDisplayMode.Text);

        public static readonly BindableProperty EnableSwipingProperty =
            BindableProperty.Create(nameof(EnableSwiping), typeof(bool), typeof(SfTabView), true);

        public static readonly BindableProperty OverflowModeProperty =
            BindableProperty.Create(nameof(OverflowMode), typeof(OverflowMode), typeof(SfTabView), OverflowMode.Scroll);

        public static readonly BindableProperty TabHeaderPositionProperty =
            BindableProperty.Create(nameof(TabHeaderPosition), typeof(TabHeaderPosition), typeof(SfTabView), TabHeaderPosition.Top,
                propertyChanged: (b, o, n) => ((SfTabView)b).PlaceHeader());

        public static readonly BindableProperty TabWidthModeProperty =
            BindableProperty.Create(nameof(TabWidthMode), typeof(TabWidthMode), typeof(SfTabView), TabWidthMode.Default);

        public static readonly BindableProperty VisibleHeaderCountProperty =
            BindableProperty.Create(nameof(VisibleHeaderCount), typeof(int), typeof(SfTabView), -1);

        public static readonly BindableProperty TabHeightProperty =
            BindableProperty.Create(nameof(TabHeight), typeof(double), typeof(SfTabView), -1d);

        public static readonly BindableProperty SelectionIndicatorSettingsProperty =
            BindableProperty.Create(nameof(SelectionIndicatorSettings), typeof(SelectionIndicatorSettings), typeof(SfTabView));

        readonly StackLayout root = new StackLayout { Spacing = 0 };
        readonly Grid body = new Grid { VerticalOptions = LayoutOptions.FillAndExpand };
        readonly StackLayout header = new StackLayout { Orientation = StackOrientation.Horizontal };

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public event EventHandler<TabItemTappedEventArgs> TabItemTapped;

        public SfTabView()
        {
            Items.CollectionChanged += (s, e) => Rebuild();
            PlaceHeader();
            Content = root;
        }

        public TabItemCollection Items { get; } = new TabItemCollection();

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        public TabDisplayMode DisplayMode
        {
            get => (TabDisplayMode)GetValue(DisplayModeProperty);
            set => SetValue(DisplayModeProperty, value);
        }

        public bool EnableSwiping
        {
            get => (bool)GetValue(EnableSwipingProperty);
            set => SetValue(EnableSwipingProperty, value);
        }

        public OverflowMode OverflowMode
        {
            get => (OverflowMode)GetValue(OverflowModeProperty);
            set => SetValue(OverflowModeProperty, value);
        }

        public TabHeaderPosition TabHeaderPosition
        {
            get => (TabHeaderPosition)GetValue(TabHeaderPositionProperty);
            set => SetValue(TabHeaderPositionProperty, value);
        }

        public TabWidthMode TabWidthMode
        {
            get => (TabWidthMode)GetValue(TabWidthModeProperty);
            set => SetValue(TabWidthModeProperty, value);
        }

        public int VisibleHeaderCount
        {
            get => (int)GetValue(VisibleHeaderCountProperty);
            set => SetValue(VisibleHeaderCountProperty, value);
        }

        public double TabHeight
        {
            get => (double)GetValue(TabHeightProperty);
            set => SetValue(TabHeightProperty, value);
        }

        public SelectionIndicatorSettings SelectionIndicatorSettings
        {
            get => (SelectionIndicatorSettings)GetValue(SelectionIndicatorSettingsProperty);
            set => SetValue(SelectionIndicatorSettingsProperty, value);
        }

        void PlaceHeader()
        {
            root.Children.Clear();
            if (TabHeaderPosition == TabHeaderPosition.Top)
                root.Children.Add(header);
            root.Children.Add(body);
            if (TabHeaderPosition == TabHeaderPosition.Bottom)
                root.Children.Add(header);
        }

        void Rebuild()
        {
            body.Children.Clear();
            header.Children.Clear();
            foreach (var item in Items)
            {
                body.Children.Add(item);
                var button = new Button();
                button.SetBinding(Button.TextProperty, new Binding(nameof(SfTabItem.Title), source: item));
                button.Clicked += (s, e) =>
                {
                    TabItemTapped?.Invoke(this, new TabItemTappedEventArgs { TabItem = item });
                    SelectedIndex = Items.IndexOf(item);
                };
                header.Children.Add(button);
            }
            ShowSelected();
        }

        void ShowSelected()
        {
            for (int i = 0; i < Items.Count; i++)
                Items[i].IsVisible = i == SelectedIndex;
        }
    }
}
