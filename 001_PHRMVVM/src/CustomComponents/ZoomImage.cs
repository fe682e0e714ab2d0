using FFImageLoading.Forms;

namespace PHR_MVVM.CustomComponents
{
    /// <summary>The full-screen image: a cached image (pinch zoom is the platform's part).</summary>
    public class ZoomImage : CachedImage
    {
    }
}
