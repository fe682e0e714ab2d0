// Stands in for Xamarin.KeyboardHelper's KeyboardEffect (the app only declares the namespace); there is no keyboard to show.
using Xamarin.Forms;

namespace Xamarin.KeyboardHelper
{
    public class KeyboardEffect : RoutingEffect
    {
        public KeyboardEffect() : base("KeyboardHelper.KeyboardEffect")
        {
        }
    }
}
