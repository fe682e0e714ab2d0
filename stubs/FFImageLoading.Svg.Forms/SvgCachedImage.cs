// Stands in for FFImageLoading's SvgCachedImage: a CachedImage (SVG drawing is not rebuilt).
using FFImageLoading.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }
}
