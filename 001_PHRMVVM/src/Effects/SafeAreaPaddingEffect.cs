/*
 * Routing effect that binds shared XAML to the platform effect registered under this id.
 */
using Xamarin.Forms;

namespace PHR_MVVM.Effects
{
    public class SafeAreaPaddingEffect : RoutingEffect
    {
        public SafeAreaPaddingEffect () : base("BRAVOTRO.SafeAreaPaddingEffect")
        {

        }
     }
}
