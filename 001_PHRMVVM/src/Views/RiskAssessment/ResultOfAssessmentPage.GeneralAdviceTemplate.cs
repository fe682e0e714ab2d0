/*
 * Builds, in code, the view for one advice entry on the assessment results page. A filled circle
 * with the advice id drawn over it sits in an auto-width column, and the advice text sits in a
 * star column beside it. The grid is wrapped in a rounded, bordered frame, and then in a content
 * view whose width comes from the page's view model. Text comes from the entry's own
 * BindingContext, fonts from the shared XFonts.Instasnce source, and colours from dynamic resource
 * keys.
 */
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.RiskAssessment
{
    public partial class ResultOfAssessmentPage : ContentPage
    {
        private View CreateAdviceItemView()
        {
            var adviceCircle = new Path
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Data = new EllipseGeometry
                {
                    Center = new Point(25, 25),
                    RadiusX = 25,
                    RadiusY = 25
                }
            };
            // The circle and the id label both sit in row 0, column 0 (the default column), so the
            // label overlays the circle.
            Grid.SetRow(adviceCircle, 0);
            // A dynamic resource keeps the fill tied to the "Primary100" key, so a later change to
            // the resources recolours existing items.
            adviceCircle.SetDynamicResource(Shape.FillProperty, "Primary100");

            var adviceIdLabel = new Label
            {
                Margin = new Thickness(20, 0, 20, 0),
                FontSize = 22,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(adviceIdLabel, 0);
            adviceIdLabel.SetBinding(Label.FontFamilyProperty, new Binding("BoldFont", source: XFonts.Instasnce));
            // This binding has no source, so "AdviceId" resolves against the BindingContext of the
            // advice item this view is given.
            adviceIdLabel.SetBinding(Label.TextProperty, new Binding("AdviceId"));
            adviceIdLabel.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");

            var adviceTextLabel = new Label
            {
                Margin = new Thickness(5, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(adviceTextLabel, 0);
            Grid.SetColumn(adviceTextLabel, 1);
            adviceTextLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            adviceTextLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            // This binding also resolves against the item's BindingContext, like the id label.
            adviceTextLabel.SetBinding(Label.TextProperty, new Binding("advice"));
            adviceTextLabel.SetDynamicResource(Label.TextColorProperty, "GreyLight");

            var adviceGrid = new Grid
            {
                Padding = new Thickness(20),
                Margin = new Thickness(0),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto }
                },
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Children added later are drawn on top, so the id label added after the circle
            // appears above it.
            adviceGrid.Children.Add(adviceCircle);
            adviceGrid.Children.Add(adviceIdLabel);
            adviceGrid.Children.Add(adviceTextLabel);

            var adviceFrame = new Frame
            {
                Margin = new Thickness(5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                CornerRadius = 8,
                HasShadow = false,
                Content = adviceGrid
            };
            adviceFrame.SetDynamicResource(Frame.BorderColorProperty, "FrameBorder");

            var adviceItem = new ContentView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Content = adviceFrame
            };
            // Width is taken from the BindingContext of the element named "RootPage", not from the
            // item's own context. This way every item follows the single AdviceCollectionViewSize
            // value on the page's view model.
            adviceItem.SetBinding(VisualElement.WidthRequestProperty,
                new Binding("BindingContext.AdviceCollectionViewSize", source: this.FindByName("RootPage")));

            return adviceItem;
        }
    }
}
