// Stands in for ImageCircle's CircleImage: a Xamarin.Forms Image (the app only declares the namespace).
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
    }
}
