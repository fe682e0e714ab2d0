/*
 * Builds in code the row view for each advice item on the assessment result page: a two-column
 * grid with a small dot in a 10-unit column and a label bound to the item's "advice" text. Colours
 * are looked up like static resources, first in the elements in parentValues and then in the
 * application's resources.
 */
using System.Collections.Generic;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace PHR_MVVM.Views.RiskAssessment
{
    public partial class ResultOfAssessmentPage
    {
        private sealed partial class Templates
        {
            internal sealed class AdviceTemplate
            {
                /// <summary>
                /// Searched in array order, so the first VisualElement holding a key wins; may be
                /// null, in which case only application resources are used.
                /// </summary>
                internal object[] parentValues;
                internal ResultOfAssessmentPage root;

                internal object LoadDataTemplate()
                {
                    var grid = new Grid
                    {
                        ColumnDefinitions = new ColumnDefinitionCollection
                        {
                            new ColumnDefinition { Width = new GridLength(10) },
                            new ColumnDefinition { Width = GridLength.Star }
                        }
                    };

                    // The resource may be a Color or a Brush; a Color is wrapped in a
                    // SolidColorBrush because Fill takes a Brush.
                    var fill = FindResource("OceanBlueColor");
                    var dot = new Ellipse
                    {
                        Fill = fill is Color color ? new SolidColorBrush(color) : (Brush)fill,
                        HeightRequest = 7d,
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        WidthRequest = 7d
                    };
                    // With no column set, the dot sits in column 0.
                    grid.Children.Add(dot);

                    var adviceLabel = new Label();
                    Grid.SetColumn(adviceLabel, 1);
                    adviceLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                    adviceLabel.FontSize = 12d;
                    // This binding has no source, so it resolves against the BindingContext of
                    // each item the template is applied to.
                    adviceLabel.SetBinding(Label.TextProperty, new Binding("advice"));
                    adviceLabel.TextColor = (Color)FindResource("GreyLight");
                    grid.Children.Add(adviceLabel);

                    return grid;
                }

                private object FindResource(string key)
                {
                    if (parentValues != null)
                    {
                        foreach (var parent in parentValues)
                        {
                            if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                                return value;
                        }
                    }

                    var application = Application.Current;
                    if (application?.Resources != null && application.Resources.TryGetValue(key, out var appValue))
                        return appValue;

                    // Neither the parents nor the application define the key.
                    throw new KeyNotFoundException($"StaticResource not found for key {key}");
                }
            }
        }
    }
}
