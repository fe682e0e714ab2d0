/*
 * Builds, in code, the views for one hospital entry and its schedule patterns on the doctor list
 * page. CreateHospitalItem stacks four parts: a logo-and-name row, an address row, a list of
 * patterns and a separator line. Each part is bound to properties of whatever item becomes its
 * binding context. CreatePatternItem is the factory that BindableLayout calls to make one button
 * for each entry in Patterns. The address row's triggers read ConsultationType from the page's own
 * binding context rather than from the item, so every hospital entry switches its address display
 * together when that value is "2".
 */
using CustomActions.Common.Translation;
using FFImageLoading.Forms;
using PHR_MVVM.Models;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Booking
{
    public partial class DoctorListPage : ContentPage
    {
        /// <summary>
        /// Nothing here reads an item directly: every value arrives through bindings, so the
        /// returned tree shows data only once a binding context is assigned to it.
        /// </summary>
        private View CreateHospitalItem()
        {
            var root = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 10,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Hospital logo and name
            var hospitalGrid = new Grid
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The Auto column takes the width of the 25-unit logo and the Star column gives the
            // name all the remaining width.
            hospitalGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            hospitalGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var hospitalImage = new CachedImage
            {
                StyleId = "hospitalImage",
                Aspect = Aspect.AspectFit,
                HeightRequest = 25,
                WidthRequest = 25,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            // Row 0 is also the default row, so these calls only make the placement explicit next
            // to the column.
            Grid.SetRow(hospitalImage, 0);
            Grid.SetColumn(hospitalImage, 0);
            hospitalImage.SetBinding(CachedImage.SourceProperty, "HospitalLogo");
            hospitalGrid.Children.Add(hospitalImage);

            var hospitalName = new Label
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#545454"),
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(hospitalName, 0);
            Grid.SetColumn(hospitalName, 1);
            // Font family and size bind to the shared XFonts.Instasnce object instead of the item,
            // so they resolve the same way whatever the binding context is.
            hospitalName.SetBinding(Label.FontFamilyProperty, new Binding("LightFont", source: XFonts.Instasnce));
            hospitalName.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            hospitalName.SetBinding(Label.TextProperty, "HospitalName");
            hospitalGrid.Children.Add(hospitalName);

            root.Children.Add(hospitalGrid);

            // Hospital address or e-consultation marker
            var addressGrid = new Grid
            {
                Padding = new Thickness(0)
            };
            addressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            addressGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var iconLayout = new StackLayout
            {
                HeightRequest = 25,
                WidthRequest = 25
            };
            Grid.SetRow(iconLayout, 0);
            Grid.SetColumn(iconLayout, 0);

            var markerIcon = new FAControl
            {
                FontSize = 20,
                HorizontalOptions = LayoutOptions.Center,
                Text = FACodes.MapMarkerAlt,
                TextColor = Color.FromHex("#88C3F6"),
                VerticalOptions = LayoutOptions.Center
            };
            // The binding source is the page itself, so the path walks to the page's
            // BindingContext rather than this item's. The trigger's setter applies while that
            // ConsultationType equals "2".
            var markerTrigger = new DataTrigger(typeof(FAControl))
            {
                Binding = new Binding("BindingContext.ConsultationType", source: this),
                Value = "2"
            };
            markerTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = FACodes.MapMarkerAlt });
            markerIcon.Triggers.Add(markerTrigger);
            iconLayout.Children.Add(markerIcon);

            // Starts hidden. Its trigger changes only the image source, to Econsultation.png,
            // while the page's ConsultationType is "2".
            var location = new CachedImage
            {
                StyleId = "Location",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false,
                Source = ImageSource.FromFile("Address.png"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 19
            };
            var locationTrigger = new DataTrigger(typeof(CachedImage))
            {
                Binding = new Binding("BindingContext.ConsultationType", source: this),
                Value = "2"
            };
            locationTrigger.Setters.Add(new Setter { Property = CachedImage.SourceProperty, Value = ImageSource.FromFile("Econsultation.png") });
            location.Triggers.Add(locationTrigger);
            iconLayout.Children.Add(location);

            addressGrid.Children.Add(iconLayout);

            // Shows the item's HospitalStreet unless the trigger below replaces the text.
            var hospitalStreet = new Label
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.FromHex("#545454"),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(hospitalStreet, 0);
            Grid.SetColumn(hospitalStreet, 1);
            hospitalStreet.SetBinding(Label.FontFamilyProperty, new Binding("LightFont", source: XFonts.Instasnce));
            hospitalStreet.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            hospitalStreet.SetBinding(Label.TextProperty, "HospitalStreet");
            // Uses the same page-level condition as the two icon triggers, so the icon and the
            // text switch together for every entry.
            var streetTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("BindingContext.ConsultationType", source: this),
                Value = "2"
            };
            streetTrigger.Setters.Add(new Setter
            {
                Property = Label.TextProperty,
                Value = new TranslateExtension { Text = "ECounsultation" }.ProvideValue(null)
            });
            hospitalStreet.Triggers.Add(streetTrigger);
            addressGrid.Children.Add(hospitalStreet);

            root.Children.Add(addressGrid);

            // Schedule patterns
            var patternDTO = new StackLayout
            {
                StyleId = "patternDTO",
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 5,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // BindableLayout makes one child for each entry of the item's Patterns collection by
            // calling CreatePatternItem. It gives each child that entry as its binding context,
            // and the children stack 5 units apart.
            patternDTO.SetBinding(BindableLayout.ItemsSourceProperty, "Patterns");
            BindableLayout.SetItemTemplate(patternDTO, new DataTemplate(CreatePatternItem));
            root.Children.Add(patternDTO);

            var separator = new BoxView
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.FromHex("#69B2F4"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            // The item's ShowSeparator decides whether this 1-unit line under the patterns is
            // shown for that entry.
            separator.SetBinding(VisualElement.IsVisibleProperty, "ShowSeparator");
            root.Children.Add(separator);

            return root;
        }

        /// <summary>
        /// One pattern of a hospital: its nearest appointment, which books through the page's
        /// HospitalPatternTappedCommand.
        /// </summary>
        private View CreatePatternItem()
        {
            // The button's binding context is a single pattern entry supplied by the parent
            // BindableLayout, so its text comes from that pattern's NearestAppoiment.
            var patternButton = new Button();
            patternButton.SetBinding(Button.TextProperty, "NearestAppoiment");
            // The command is looked up on the page's BindingContext because the pattern has no
            // such command. The "." path passes the pattern object itself as CommandParameter, so
            // the command receives the exact pattern that was tapped.
            patternButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.HospitalPatternTappedCommand", source: this));
            patternButton.SetBinding(Button.CommandParameterProperty, ".");
            return patternButton;
        }
    }
}
