/*
 * Builds the tile shown for each index item on this dashboard page: a white rounded frame around a
 * wrapping label with the item's name, whose border colour, text colour and font come from shared
 * theme objects.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.Theme;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class KSADashBoard : BaseContentPage
    {
        /// <summary>
        /// The factory lambda runs once for each rendered item, so every tile gets its own Frame
        /// and Label.
        /// </summary>
        private readonly DataTemplate indexContentTemplate = new DataTemplate(() =>
        {
            var frame = new Frame
            {
                CornerRadius = 6,
                HasShadow = false,
                IsClippedToBounds = true,
                Padding = new Thickness(6),
                BackgroundColor = Color.White
            };
            // The source is the shared theme instance, not the item, so all tiles take the same
            // border colour.
            frame.SetBinding(Frame.BorderColorProperty, new Binding("App_Light_Main", source: XConfig.Instasnce));
            var itemlabel = new Label
            {
                HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Start,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center,
            };
            itemlabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            itemlabel.SetBinding(Label.FontSizeProperty, new Binding("XSmallFontSize", source: XFonts.Instasnce));
            // No source is given here, so "Name" is read from each item's own BindingContext.
            itemlabel.SetBinding(Label.TextProperty, new Binding("Name"));
            itemlabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            frame.Content = itemlabel;
            return frame;
        }
        );
    }
}
