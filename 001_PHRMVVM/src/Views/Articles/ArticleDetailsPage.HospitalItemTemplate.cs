/*
 * Defines a list-item template that shows a small logo beside a single-line name, taken from the
 * item's Hospitallogo and HospitalName values, in a one-row, two-column grid.
 */
using PHR_MVVM.CustomComponents.ContentViews;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PHR_MVVM.Views.Articles
{
    public partial class ArticleDetailsPage : ContentPage
    {
        private static DataTemplate CreateHospitalItemTemplate()
        {
            // The factory lambda runs once for each displayed item, so no two items share view
            // instances.
            return new DataTemplate(() =>
            {
                // The Auto column sizes itself to the 13-unit-wide logo, and the Star column gives
                // the name all the remaining width.
                var grid = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = GridLength.Star }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Star }
                    }
                };

                var logo = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HeightRequest = 15d,
                    WidthRequest = 13d
                };
                logo.SetBinding(Image.SourceProperty, new Binding("Hospitallogo"));
                // With no row or column set, the logo goes to row 0, column 0.
                grid.Children.Add(logo);

                var name = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    MaxLines = 1,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(name, 0);
                Grid.SetColumn(name, 1);
                // Font values come from XFonts.Instasnce, not from the item's data context.
                name.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                name.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
                name.SetBinding(Label.TextProperty, new Binding("HospitalName"));
                // Because this is a dynamic resource, the text colour changes if the GreyLight
                // entry is replaced at run time.
                name.SetDynamicResource(Label.TextColorProperty, "GreyLight");
                grid.Children.Add(name);

                return grid;
            });
        }
    }
}
