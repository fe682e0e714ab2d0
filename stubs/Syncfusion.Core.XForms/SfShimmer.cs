// Stands in for Syncfusion's SfShimmer: a ContentView that holds the loading placeholder settings; nothing shimmers.
using Xamarin.Forms;

namespace Syncfusion.XForms.Shimmer
{
    public enum WaveDirection
    {
        Default,
        RightToLeft
    }

    public class SfShimmer : ContentView
    {
        public static readonly BindableProperty AnimationDurationProperty =
            BindableProperty.Create(nameof(AnimationDuration), typeof(double), typeof(SfShimmer), 1000d);

        /// <summary>
        /// Changing IsActive swaps nothing in this stub, which always shows its Content, while
        /// Syncfusion's SfShimmer shows the shimmer view while it is true and its Content once it
        /// is false.
        /// </summary>
        public static readonly BindableProperty IsActiveProperty =
            BindableProperty.Create(nameof(IsActive), typeof(bool), typeof(SfShimmer), true);

        public static readonly BindableProperty WaveDirectionProperty =
            BindableProperty.Create(nameof(WaveDirection), typeof(WaveDirection), typeof(SfShimmer), WaveDirection.Default);

        public static readonly BindableProperty CustomViewProperty =
            BindableProperty.Create(nameof(CustomView), typeof(View), typeof(SfShimmer));

        public static readonly BindableProperty WaveColorProperty =
            BindableProperty.Create(nameof(WaveColor), typeof(Color), typeof(SfShimmer), Color.Default);

        public double AnimationDuration
        {
            get => (double)GetValue(AnimationDurationProperty);
            set => SetValue(AnimationDurationProperty, value);
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }

        public WaveDirection WaveDirection
        {
            get => (WaveDirection)GetValue(WaveDirectionProperty);
            set => SetValue(WaveDirectionProperty, value);
        }

        public View CustomView
        {
            get => (View)GetValue(CustomViewProperty);
            set => SetValue(CustomViewProperty, value);
        }

        public Color WaveColor
        {
            get => (Color)GetValue(WaveColorProperty);
            set => SetValue(WaveColorProperty, value);
        }
    }
}
