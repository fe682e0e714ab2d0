// Stands in for Rg.Plugins.Popup's animations: plain holders of the settings XAML gives them; nothing is animated.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>
    /// Unset values stay zero or null here; the plugin's animations come with non-zero default
    /// durations.
    /// </summary>
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }

    public abstract class BaseAnimation
    {
        public uint DurationIn { get; set; }
        public uint DurationOut { get; set; }
        public Easing EasingIn { get; set; }
        public Easing EasingOut { get; set; }
        public bool HasBackgroundAnimation { get; set; }
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
    }

    public class MoveAnimation : BaseAnimation
    {
    }

    public class ScaleAnimation : BaseAnimation
    {
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
    }
}
