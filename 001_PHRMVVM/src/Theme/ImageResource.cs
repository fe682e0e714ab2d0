using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Theme
{
    /// <summary>An image embedded in the app's assembly, written in XAML as {theme:ImageResource PHR_MVVM.Images.x.png}.</summary>
    [ContentProperty(nameof(Source))]
    public class ImageResourceExtension : IMarkupExtension<ImageSource>
    {
        public string Source { get; set; }

        public ImageSource ProvideValue(IServiceProvider serviceProvider) =>
            Source == null ? null : ImageSource.FromResource(Source, typeof(ImageResourceExtension).Assembly);

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
