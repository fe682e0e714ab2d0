/*
 * Sets the page's shared title each time the page appears and builds a template for name items,
 * drawn as a white, rounded, borderless-shadow frame around a wrapping label whose font and colors
 * come from shared theme objects.
 */
using CustomActions.Common.Translation;
using Plugin.Media;
using Plugin.Media.Abstractions;
using PHR_MVVM.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XConfig = PHR_MVVM.Theme.XConfig;
using XFonts = PHR_MVVM.Theme.XFonts;

namespace PHR_MVVM.Views.Offer
{
    public partial class OfferDetailsPage : ContentPage
    {
        /// <summary>
        /// The cast assumes the binding context is a BaseViewModel, and throws if it is some other
        /// type.
        /// </summary>
        protected override void OnAppearing()
        {
            ((BaseViewModel)base.BindingContext).PageTitle = TranslateExtension.GetText("OfferDetails");
            base.OnAppearing();
        }

        private DataTemplate CreateNameItemTemplate()
        {
            // The factory runs once for each item the template realizes, so every item gets its
            // own label and frame.
            return new DataTemplate(() =>
            {
                var nameLabel = new Label
                {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                // Unlike the font and color bindings, this one has no explicit source, so it reads
                // Name from each item's binding context.
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                nameLabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));

                var itemFrame = new Frame
                {
                    Padding = new Thickness(12, 6),
                    BackgroundColor = Color.White,
                    CornerRadius = 6,
                    HasShadow = false,
                    IsClippedToBounds = true,
                    Content = nameLabel
                };
                itemFrame.SetBinding(Frame.BorderColorProperty, new Binding("App_Light_Main", source: XConfig.Instasnce));

                return itemFrame;
            });
        }
    }
}
