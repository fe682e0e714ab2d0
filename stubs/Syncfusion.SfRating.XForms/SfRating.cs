// Stands in for Syncfusion's SfRating: unless read-only, a row of ItemCount buttons ("1★" ... "5★"); a tap sets Value.
using System;
using Xamarin.Forms;

namespace Syncfusion.SfRating.XForms
{
    public enum Precision
    {
        Standard,
        Half,
        Exact
    }

    public class ValueEventArgs : EventArgs
    {
        public double Value { get; set; }
    }

    public class SfRating : ContentView
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(SfRating), 0d, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfRating)b).ValueChanged?.Invoke(b, new ValueEventArgs { Value = (double)n }));

        public static readonly BindableProperty ItemCountProperty =
            BindableProperty.Create(nameof(ItemCount), typeof(int), typeof(SfRating), 5, propertyChanged: (b, o, n) => ((SfRating)b).Build());

        public static readonly BindableProperty ReadOnlyProperty =
            BindableProperty.Create(nameof(ReadOnly), typeof(bool), typeof(SfRating), false, propertyChanged: (b, o, n) => ((SfRating)b).Build());

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfRating), 50d);

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(SfRating), 0d);

        /// <summary>
        /// Precision, ItemSize, ItemSpacing and RatingSettings are only held here. A tap always
        /// gives a whole value from 1 to ItemCount, while Syncfusion's Half and Exact precision
        /// allow fractional values.
        /// </summary>
        public static readonly BindableProperty PrecisionProperty =
            BindableProperty.Create(nameof(Precision), typeof(Precision), typeof(SfRating), Precision.Standard);

        public static readonly BindableProperty RatingSettingsProperty =
            BindableProperty.Create(nameof(RatingSettings), typeof(SfRatingSettings), typeof(SfRating));

        public event EventHandler<ValueEventArgs> ValueChanged;

        public SfRating()
        {
            Build();
        }

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public int ItemCount
        {
            get => (int)GetValue(ItemCountProperty);
            set => SetValue(ItemCountProperty, value);
        }

        public bool ReadOnly
        {
            get => (bool)GetValue(ReadOnlyProperty);
            set => SetValue(ReadOnlyProperty, value);
        }

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public double ItemSpacing
        {
            get => (double)GetValue(ItemSpacingProperty);
            set => SetValue(ItemSpacingProperty, value);
        }

        public Precision Precision
        {
            get => (Precision)GetValue(PrecisionProperty);
            set => SetValue(PrecisionProperty, value);
        }

        public SfRatingSettings RatingSettings
        {
            get => (SfRatingSettings)GetValue(RatingSettingsProperty);
            set => SetValue(RatingSettingsProperty, value);
        }

        void Build()
        {
            // Read-only leaves the view empty here, whereas Syncfusion's rating still shows its
            // stars and only ignores taps.
            if (ReadOnly)
            {
                Content = null;
                return;
            }
            var row = new StackLayout { Orientation = StackOrientation.Horizontal };
            for (int i = 1; i <= ItemCount; i++)
            {
                int value = i;
                var star = new Button { Text = value + "★" };
                star.Clicked += (s, e) => Value = value;
                row.Children.Add(star);
            }
            Content = row;
        }
    }
}
