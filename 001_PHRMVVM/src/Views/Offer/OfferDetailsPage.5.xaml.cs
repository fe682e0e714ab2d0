#pragma warning disable RECS0108 // Warns about static fields in generic types
#pragma warning disable CA1801 // Review unused parameters


using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Offer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferDetailsPage : ContentPage
    {
        public OfferDetailsPage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateOfferNameTemplate()
        {
            // The factory runs once per item, so every card gets its own Frame and Label.
            return new DataTemplate(() =>
            {
                var frame = new Frame
                {
                    Padding = new Thickness(12, 6),
                    BackgroundColor = Color.White,
                    CornerRadius = 6,
                    HasShadow = false,
                    IsClippedToBounds = true
                };
                // Bound to the shared theme instance rather than set once, so the border follows
                // App_Light_Main if that property raises change notifications.
                frame.SetBinding(Frame.BorderColorProperty, new Binding("App_Light_Main", source: XConfig.Instasnce));

                var nameLabel = new Label
                {
                    FontSize = 12,
                    HorizontalTextAlignment = TextAlignment.Start,
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalTextAlignment = TextAlignment.Center
                };
                // Font comes from XFonts so the card uses the theme's medium font.
                nameLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                // Binds against the item's BindingContext, so each bound item needs a Name
                // property; without one the label stays empty.
                nameLabel.SetBinding(Label.TextProperty, new Binding("Name"));
                nameLabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));

                frame.Content = nameLabel;
                return frame;
            });
        }
    }
}
