/*
 * A XAML markup extension that returns the number written in the markup as the font size.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Theme
{
    /// <summary>A font size written in XAML as {theme:XFontSize 11}.</summary>
    [ContentProperty(nameof(Size))]
    public class XFontSizeExtension : IMarkupExtension<double>
    {
        public double Size { get; set; }

        public double ProvideValue(IServiceProvider serviceProvider) => Size;

        /// <summary>
        /// The non-generic interface member forwards to the typed one, so either call gives the
        /// same value.
        /// </summary>
        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
