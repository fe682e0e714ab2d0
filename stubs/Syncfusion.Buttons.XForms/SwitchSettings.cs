// Stands in for Syncfusion's switch look settings (DefaultSwitchSettings<OnState|OffState>): values held, nothing drawn.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public class OnState
    {
    }

    public class OffState
    {
    }

    public abstract class SwitchSettings : BindableObject
    {
    }

    /// <summary>
    /// These thumb and track values are only stored and no view reads them here, while Syncfusion's
    /// SfSwitch draws its thumb and track from the settings of the matching state.
    /// </summary>
    public class DefaultSwitchSettings<T> : SwitchSettings
    {
        public static readonly BindableProperty ThumbBorderColorProperty = Create<Color>(nameof(ThumbBorderColor), Color.Default);
        public static readonly BindableProperty ThumbColorProperty = Create<Color>(nameof(ThumbColor), Color.Default);
        public static readonly BindableProperty ThumbHeightRequestProperty = Create<double>(nameof(ThumbHeightRequest), -1d);
        public static readonly BindableProperty ThumbWidthRequestProperty = Create<double>(nameof(ThumbWidthRequest), -1d);
        public static readonly BindableProperty TrackBorderColorProperty = Create<Color>(nameof(TrackBorderColor), Color.Default);
        public static readonly BindableProperty TrackColorProperty = Create<Color>(nameof(TrackColor), Color.Default);
        public static readonly BindableProperty TrackCornerRadiusProperty = Create<double>(nameof(TrackCornerRadius), -1d);
        public static readonly BindableProperty TrackHeightRequestProperty = Create<double>(nameof(TrackHeightRequest), -1d);
        public static readonly BindableProperty TrackWidthRequestProperty = Create<double>(nameof(TrackWidthRequest), -1d);

        static BindableProperty Create<TValue>(string name, TValue defaultValue) =>
            BindableProperty.Create(name, typeof(TValue), typeof(DefaultSwitchSettings<T>), defaultValue);

        public Color ThumbBorderColor { get => (Color)GetValue(ThumbBorderColorProperty); set => SetValue(ThumbBorderColorProperty, value); }
        public Color ThumbColor { get => (Color)GetValue(ThumbColorProperty); set => SetValue(ThumbColorProperty, value); }
        public double ThumbHeightRequest { get => (double)GetValue(ThumbHeightRequestProperty); set => SetValue(ThumbHeightRequestProperty, value); }
        public double ThumbWidthRequest { get => (double)GetValue(ThumbWidthRequestProperty); set => SetValue(ThumbWidthRequestProperty, value); }
        public Color TrackBorderColor { get => (Color)GetValue(TrackBorderColorProperty); set => SetValue(TrackBorderColorProperty, value); }
        public Color TrackColor { get => (Color)GetValue(TrackColorProperty); set => SetValue(TrackColorProperty, value); }
        public double TrackCornerRadius { get => (double)GetValue(TrackCornerRadiusProperty); set => SetValue(TrackCornerRadiusProperty, value); }
        public double TrackHeightRequest { get => (double)GetValue(TrackHeightRequestProperty); set => SetValue(TrackHeightRequestProperty, value); }
        public double TrackWidthRequest { get => (double)GetValue(TrackWidthRequestProperty); set => SetValue(TrackWidthRequestProperty, value); }
    }
}
