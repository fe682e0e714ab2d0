// Stands in for Syncfusion's SfRatingSettings: the star colours, held only.
using Xamarin.Forms;

namespace Syncfusion.SfRating.XForms
{
    /// <summary>
    /// Syncfusion's rating paints its stars with these colours; the stub SfRating's buttons use
    /// none of them.
    /// </summary>
    public class SfRatingSettings : BindableObject
    {
        public static readonly BindableProperty RatedFillProperty =
            BindableProperty.Create(nameof(RatedFill), typeof(Color), typeof(SfRatingSettings), Color.Default);

        public static readonly BindableProperty UnRatedFillProperty =
            BindableProperty.Create(nameof(UnRatedFill), typeof(Color), typeof(SfRatingSettings), Color.Default);

        public static readonly BindableProperty RatedStrokeProperty =
            BindableProperty.Create(nameof(RatedStroke), typeof(Color), typeof(SfRatingSettings), Color.Default);

        public static readonly BindableProperty UnRatedStrokeProperty =
            BindableProperty.Create(nameof(UnRatedStroke), typeof(Color), typeof(SfRatingSettings), Color.Default);

        public Color RatedFill
        {
            get => (Color)GetValue(RatedFillProperty);
            set => SetValue(RatedFillProperty, value);
        }

        public Color UnRatedFill
        {
            get => (Color)GetValue(UnRatedFillProperty);
            set => SetValue(UnRatedFillProperty, value);
        }

        public Color RatedStroke
        {
            get => (Color)GetValue(RatedStrokeProperty);
            set => SetValue(RatedStrokeProperty, value);
        }

        public Color UnRatedStroke
        {
            get => (Color)GetValue(UnRatedStrokeProperty);
            set => SetValue(UnRatedStrokeProperty, value);
        }
    }
}
