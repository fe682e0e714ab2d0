/*
 * A Xamarin.Forms page whose layout comes from XAML; its constructor then gives the OptionsList
 * bindable layout an item template built in code. The hospital template shows each item's Name
 * inside a white, rounded, borderless-shadow frame, taking its font and colours from shared theme
 * objects.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using PHR_MVVM.Theme;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PHR_MVVM.CustomComponents;

namespace PHR_MVVM.Views.Offer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomerInfoPage : ContentPage
    {
        public CustomerInfoPage()
        {
            // Must run first, because OptionsList is only assigned while the XAML loads.
            InitializeComponent();
            BindableLayout.SetItemTemplate(OptionsList, CreateOptionItemTemplate());
        }

        private static DataTemplate CreateHospitalItemTemplate()
        {
            // The factory runs once per item, so each item gets its own label and frame.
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
                // This binding has no source, so it reads Name from each item's BindingContext.
                nameLabel.SetBinding(Label.TextProperty, "Name");
                nameLabel.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));

                // Clipping keeps the label inside the rounded corners.
                var hospitalFrame = new Frame
                {
                    Padding = new Thickness(12, 6),
                    BackgroundColor = Color.White,
                    CornerRadius = 6,
                    HasShadow = false,
                    IsClippedToBounds = true,
                    Content = nameLabel
                };
                hospitalFrame.SetBinding(Frame.BorderColorProperty, new Binding("App_Light_Main", source: XConfig.Instasnce));

                return hospitalFrame;
            });
        }
    }
}
