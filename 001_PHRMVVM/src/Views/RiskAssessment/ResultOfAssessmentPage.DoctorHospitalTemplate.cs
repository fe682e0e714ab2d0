/*
 * Builds the item template for a hospital entry on the assessment result page. It is a two-column
 * grid with a small logo bound to the item's Hospitallogo and a one-line name bound to
 * HospitalName. Fonts come from the shared XFonts.Instasnce, and the text colour comes from a
 * resource.
 */
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels;
using PHR_MVVM.ViewModels.RiskAssessment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.RiskAssessment
{
    public partial class ResultOfAssessmentPage : ContentPage
    {
        private static DataTemplate CreateHospitalTemplate()
        {
            // The factory runs once per displayed item, so each item gets its own grid and
            // controls, whose plain bindings resolve against that item.
            return new DataTemplate(() =>
            {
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
                    HeightRequest = 15,
                    WidthRequest = 13
                };
                logo.SetBinding(Image.SourceProperty, "Hospitallogo");
                // With no Grid.SetRow or SetColumn, the logo falls into row 0, column 0, the Auto
                // column sized to its 13-unit width.
                grid.Children.Add(logo);

                var hospitalName = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    MaxLines = 1,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetRow(hospitalName, 0);
                Grid.SetColumn(hospitalName, 1);
                // An explicit source makes the font bindings read from XFonts.Instasnce instead of
                // the item.
                hospitalName.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                hospitalName.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
                hospitalName.SetBinding(Label.TextProperty, "HospitalName");
                // A dynamic resource re-applies the colour whenever the "GreyLight" resource is
                // replaced.
                hospitalName.SetDynamicResource(Label.TextColorProperty, "GreyLight");
                grid.Children.Add(hospitalName);

                return grid;
            });
        }
    }
}
