/*
 * Lays out a collection as a fixed-column grid of views built from a template. Setting ItemsSource
 * or ItemTemplate runs ItemsChanged, which clears the grid, adds row definitions, creates one view
 * per item through ViewFor and places the items left to right, wrapping after ItemsOnRow. Column
 * width comes from the main page width, and row height comes from ItemHeight. ItemsOnRow,
 * MainMargin and ItemHeight are read only during a rebuild, so changing just one of them does not
 * redo the layout. When there is at least one row, the rebuild writes rows × 50 into
 * ContainerHeight.
 */
using System;
using System.Collections;
using System.Linq;
using Xamarin.Forms;

namespace PHR_MVVM.CustomControls
{
    public class GridView : Grid
    {
        public GridView()
        {
        }
        private static void ContainerHeightChanged(BindableObject bindable, object oldValue, object newValue)
        {

        }

        /// <summary>
        /// A template change rebuilds from the current ItemsSource, so existing items get fresh
        /// views.
        /// </summary>
        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(GridView), null, BindingMode.OneWay, null,
                (bindable, oldValue, newValue) => ItemsChanged(bindable, null, ((GridView)bindable).ItemsSource));
        
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(GridView), null, BindingMode.OneWay, null, ItemsChanged);

        public static readonly BindableProperty ItemsOnRowProperty =
            BindableProperty.Create(nameof(ItemsOnRow), typeof(int), typeof(GridView), 1, BindingMode.OneWay, null);
        
        public static readonly BindableProperty MainMarginProperty =
            BindableProperty.Create(nameof(MainMargin), typeof(double), typeof(GridView), 0d, BindingMode.OneWay, null);
        /// <summary>
        /// -1 means rows use star sizing and share the available height equally; any other value is
        /// an absolute row height.
        /// </summary>
        public static readonly BindableProperty ItemHeightProperty =
            BindableProperty.Create(nameof(ItemHeight), typeof(double), typeof(GridView), -1d, BindingMode.OneWay, null);

        /// <summary>
        /// Two-way, so the height that ItemsChanged computes can flow back to a bound source.
        /// </summary>
        public static readonly BindableProperty ContainerHeightProperty =
            BindableProperty.Create(nameof(ContainerHeight), typeof(double), typeof(GridView), 0d, BindingMode.TwoWay, null, ContainerHeightChanged);

        public double ContainerHeight
        {
            get { return (double)GetValue(ContainerHeightProperty); }
            set { SetValue(ContainerHeightProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }
        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public double MainMargin
        {
            get { return (double)GetValue(MainMarginProperty); }
            set { SetValue(MainMarginProperty, value); }
        }

        public int ItemsOnRow
        {
            get { return (int)GetValue(ItemsOnRowProperty); }
            set { SetValue(ItemsOnRowProperty, value); }
        }

        /// <summary>
        /// Returns null when there is no template, which leaves that cell empty while placement
        /// still advances. A ViewCell template yields its inner View. The method is virtual so a
        /// subclass can supply views another way.
        /// </summary>
        protected virtual View ViewFor(object item)
        {
            View view = null;
            if (ItemTemplate != null)
            {
                var viewOrCell = ItemTemplate.CreateContent();
                view = viewOrCell is View ? viewOrCell as View : ((ViewCell)viewOrCell).View;
                view.BindingContext = item;
            }

            return view;
        }

        private static void ItemsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            int r = 0;
            int c = 0;
            RowDefinition row;
            double w = 0.0;
            var grid = bindable as GridView;
            if (grid == null)
            {
                return;
            }

            // Clearing first keeps a rebuild from stacking onto the earlier layout.
            grid.Children.Clear();
            grid.RowDefinitions.Clear();
            grid.ColumnDefinitions.Clear();

            // ItemsSource はインターフェイスであるため、
            // 2回出すことができないため、配列化しておく。
            ICollection itemsSource = (ICollection)newValue;
            // ItemsSource must be an ICollection such as a List or an array, because of the direct
            // cast. A null source leaves the grid empty.
            if (itemsSource == null)
            {
                return;
            }
            int items = itemsSource.Count;
            float maxColumn = grid.ItemsOnRow;
            float rw = itemsSource.Count;
            object[] arrayRows = new object[items];
            itemsSource.CopyTo(arrayRows, 0);

            // Example: page width 360, MainMargin 20 and 3 per row give (360 − 20) / 3 ≈ 113.3. If
            // there is no main page or its width is not yet measured (-1), w stays 0.
            if (Application.Current.MainPage != null && Application.Current.MainPage.Width != -1)
            {
                w = (((Application.Current.MainPage.Width) - grid.MainMargin) / grid.ItemsOnRow);
            }
            // Float division keeps the fraction, so 7 items at 3 per row give ceil(7/3) = 3 rows.
            int rows = (int)Math.Ceiling((double)(rw / maxColumn));
            for (int i = 0; i < rows; i++)
            {
                row = new RowDefinition();
                if (grid.ItemHeight == -1)
                    row.Height = GridLength.Star;
                else
                    row.Height = new GridLength(grid.ItemHeight, GridUnitType.Absolute);
                grid.RowDefinitions.Add(row);
            }
            
            // Each item also adds a column definition of width w. After ItemsOnRow items the
            // column counter wraps, so with 3 per row item 6 lands at column 0, row 2.
            for (int i = 0; i < items; i++)
            {
                var column = new ColumnDefinition();
                column.Width = new GridLength(w, GridUnitType.Absolute);
                grid.ColumnDefinitions.Add(column);
                var view = grid.ViewFor(arrayRows.ElementAt(i));
                if (view != null)
                    grid.Children.Add(view, c, r);
                //With next row
                if (c + 1 >= grid.ItemsOnRow)
                {
                    r++;

                    //Restart Column counter
                    c = 0;
                }
                else
                {
                    //Next Column
                    c++;
                }
            }
            // An empty collection keeps the previous ContainerHeight. Otherwise each row counts as
            // 50 whatever ItemHeight is, so 3 rows give 150.
            if (rows > 0)
            {
                grid.ContainerHeight = rows * 50;
            }
        }
    }
}
