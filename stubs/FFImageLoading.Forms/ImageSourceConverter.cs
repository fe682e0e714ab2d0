// Stands in for FFImageLoading's ImageSourceConverter: a string to an ImageSource, as Xamarin.Forms reads it.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) =>
            new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString(value);
    }
}
