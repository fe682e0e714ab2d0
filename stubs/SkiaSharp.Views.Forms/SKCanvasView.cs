// Stands in for SkiaSharp.Views.Forms' SKCanvasView: a plain view with the PaintSurface event; with no screen it is never painted.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        public SKSurface Surface { get; }

        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : View
    {
#pragma warning disable CS0067 // raised only by a platform that draws
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;
#pragma warning restore CS0067
    }
}
