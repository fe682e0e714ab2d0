
/*
 * Builds the two DataTemplates used by this page's list: one yields a TodayActionTemplate view,
 * the other builds a month header cell in code. Both factories run once per templated item, so
 * each row gets its own controls and name scope. The header shows the item's YearMonth month and
 * year, takes its fonts from XFonts.Instasnce, and passes the tapped item to the
 * ExpandReminderCommand of the element named "RootPage".
 */
using PHR_MVVM.DataTemplates;
using PHR_MVVM.Theme;
using PHR_MVVM.Views.GalteRiaTabbedPage;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class UserMedicalRecord : BaseContentPage
    {
        private DataTemplate CreateTodayActionTemplate()
        {
            return new DataTemplate(() =>
            {
                var item = new TodayActionTemplate();
                // A fresh name scope per item keeps names declared inside the template from
                // clashing with the page's own names.
                NameScope.SetNameScope(item, new NameScope());
                return item;
            });
        }

        private DataTemplate CreateMonthHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();
                INameScope nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                var rootLayout = new StackLayout
                {
                    Padding = new Thickness(10.0, 0.0, 10.0, 10.0),
                    BackgroundColor = new Color(0.9372549057006836, 0.9607843160629272, 0.9764705896377563, 1.0),
                    Orientation = StackOrientation.Vertical
                };

                var tapGesture = new TapGestureRecognizer();
                // The command comes from the RootPage element's BindingContext, not from the row,
                // because the row's BindingContext is the list item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ExpandReminderCommand", source: FindByName("RootPage")));
                // Binding "." passes the row's own item as the command parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                rootLayout.GestureRecognizers.Add(tapGesture);

                var monthLabel = new Label
                {
                    Margin = new Thickness(0.0, 0.0, 0.0, -3.0),
                    FontSize = 22,
                    TextColor = new Color(0.0117647061124444, 0.3607843220233917, 0.6745098233222961, 1.0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                monthLabel.SetBinding(Label.FontFamilyProperty, new Binding("ExtraBoldFont", source: XFonts.Instasnce));
                monthLabel.SetBinding(Label.TextProperty, new Binding("YearMonth.Month"));
                rootLayout.Children.Add(monthLabel);

                var yearLabel = new Label
                {
                    FontSize = 12,
                    HorizontalOptions = LayoutOptions.Start,
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    VerticalTextAlignment = TextAlignment.End
                };
                yearLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                // The year text goes through the static resource keyed
                // "EnglishNumbersToArabicConverter" before display.
                yearLabel.SetBinding(Label.TextProperty,
                    new Binding("YearMonth.Year", converter: (IValueConverter)FindStaticResource("EnglishNumbersToArabicConverter")));
                rootLayout.Children.Add(yearLabel);

                // The labels are registered under "number" and "weeks" in the cell's scope, and
                // StyleId is filled only when it is still unset.
                nameScope.RegisterName("number", monthLabel);
                if (monthLabel.StyleId == null)
                    monthLabel.StyleId = "number";
                nameScope.RegisterName("weeks", yearLabel);
                if (yearLabel.StyleId == null)
                    yearLabel.StyleId = "weeks";

                // The layout becomes the cell's View only after both labels are added.
                cell.View = rootLayout;
                return cell;
            });
        }

    }
}
