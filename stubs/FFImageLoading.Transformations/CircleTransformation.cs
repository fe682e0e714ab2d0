// Stands in for FFImageLoading's CircleTransformation: named in a CachedImage's Transformations; no image is cropped.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
    }
}
