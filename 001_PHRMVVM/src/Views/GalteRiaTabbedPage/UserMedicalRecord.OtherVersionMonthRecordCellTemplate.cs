/*
 * Builds, in code, the list cell for one month of medical records. The cell has a header with the
 * month name and the converted year, a stack of visits, and a collapsible white frame of manual
 * entries. Text and visibility bind to the cell's binding context, which is the month item; fonts
 * bind to XFonts.Instasnce, and colors come from dynamic resources. Visits and manual entries are
 * built by VisitItemTemplate and ManualEntryItemTemplate, and each gets the same root. Tapping the
 * manual header sends the month item to a command on root's binding context, and IsExpanded
 * decides whether the entries list shows and which chevron icon appears.
 */
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserMedicalRecord : BaseContentPage
    {
        public UserMedicalRecord()
        {
            InitializeComponent();
        }

        private sealed partial class MonthRecordCellTemplate
        {
            /// <summary>
            /// Returns a new ViewCell on each call. The object return type fits the
            /// Func&lt;object&gt; that DataTemplate takes, the same way the nested templates below
            /// are passed in.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                // Three auto-height rows hold the header (row 0, the default since it gets no
                // SetRow), the visits (row 1) and the manual frame (row 2). A hidden element in an
                // auto row takes no height.
                var grid = new Grid
                {
                    RowSpacing = 5,
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto }
                    }
                };

                var header = new StackLayout
                {
                    Margin = new Thickness(0, 5),
                    Padding = new Thickness(0),
                    Orientation = StackOrientation.Horizontal
                };

                // The bottom margin of -3 shrinks the month label's layout space at the bottom by
                // 3 units inside the horizontal header.
                var monthLabel = new Label
                {
                    Margin = new Thickness(0, 0, 0, -3),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                monthLabel.SetBinding(Label.FontFamilyProperty, new Binding("ExtraBoldFont", source: XFonts.Instasnce));
                monthLabel.SetBinding(Label.FontSizeProperty, new Binding("XLargFontSize", source: XFonts.Instasnce));
                // Bindings with no source resolve against the cell's BindingContext, so
                // FormattedMonth, year, visits and the other paths must exist on the month item.
                monthLabel.SetBinding(Label.TextProperty, new Binding("FormattedMonth"));
                monthLabel.SetDynamicResource(Label.TextColorProperty, "HeaderBlueColor");
                header.Children.Add(monthLabel);

                var yearLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    VerticalTextAlignment = TextAlignment.End
                };
                yearLabel.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
                yearLabel.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
                // The converter is looked up once, when the cell is built. If the key is in
                // neither the root resources nor the application resources, building the cell
                // throws.
                yearLabel.SetBinding(Label.TextProperty, new Binding("year", converter: FindConverter("EnglishNumbersToArabicConverter")));
                yearLabel.SetDynamicResource(Label.TextColorProperty, "BlackColor");
                header.Children.Add(yearLabel);

                grid.Children.Add(header);

                var visitsList = new StackLayout { StyleId = "ListOfVisits" };
                Grid.SetRow(visitsList, 1);
                visitsList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("visits"));
                // The visit template gets the same root, so its items can bind through the page as
                // this cell does.
                var visitTemplate = new VisitItemTemplate { root = root };
                BindableLayout.SetItemTemplate(visitsList, new DataTemplate(visitTemplate.LoadDataTemplate));
                grid.Children.Add(visitsList);

                var manualFrame = new Frame
                {
                    Padding = new Thickness(0),
                    CornerRadius = 8,
                    HasShadow = false
                };
                Grid.SetRow(manualFrame, 2);
                manualFrame.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");
                // The whole manual section, header included, is hidden when HaveManual is false.
                manualFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("HaveManual"));

                var manualContent = new StackLayout();

                var manualHeader = new Grid
                {
                    Padding = new Thickness(10, 0),
                    HeightRequest = 40,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Star },
                        new ColumnDefinition { Width = GridLength.Auto }
                    }
                };

                var headerTap = new TapGestureRecognizer();
                // The command is reached through root's BindingContext because this cell's own
                // context is the month item. The "." parameter passes that month item itself, so
                // the command knows which month to toggle.
                headerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.handleManualExpanderCommand", source: root));
                headerTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                manualHeader.GestureRecognizers.Add(headerTap);

                var countLabel = new Label { VerticalOptions = LayoutOptions.CenterAndExpand };
                Grid.SetColumn(countLabel, 0);
                countLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
                countLabel.SetBinding(Label.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
                countLabel.SetBinding(Label.TextProperty, new Binding("CountOfManualEntries"));
                countLabel.SetDynamicResource(Label.TextColorProperty, "BlackColor");
                manualHeader.Children.Add(countLabel);

                var chevron = new FAControl
                {
                    Text = FACodes.chevron_circle_down,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(chevron, 1);
                chevron.SetDynamicResource(Label.TextColorProperty, "OceanBlueColor");
                // By default the chevron shows the down icon. The trigger swaps it to the up icon
                // while the bound IsExpanded matches the trigger's Value.
                var expandedTrigger = new DataTrigger(typeof(FAControl))
                {
                    Binding = new Binding("IsExpanded"),
                    Value = "true"
                };
                expandedTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = FACodes.chevron_circle_up });
                chevron.Triggers.Add(expandedTrigger);
                manualHeader.Children.Add(chevron);

                manualContent.Children.Add(manualHeader);

                var manualList = new StackLayout { Spacing = 0 };
                manualList.SetDynamicResource(VisualElement.BackgroundColorProperty, "PaleGrey");
                manualList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("manualMedicalHistoryList"));
                // The same IsExpanded flag drives the trigger above, so the list visibility and
                // the chevron icon change together.
                manualList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsExpanded"));
                var manualEntryTemplate = new ManualEntryItemTemplate { root = root };
                BindableLayout.SetItemTemplate(manualList, new DataTemplate(manualEntryTemplate.LoadDataTemplate));
                manualContent.Children.Add(manualList);

                manualFrame.Content = manualContent;
                grid.Children.Add(manualFrame);

                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Resolves a converter by key. It tries root's own resources first and falls back to
            /// the application-wide dictionary. In both cases a value that is not an
            /// IValueConverter throws on the cast.
            /// </summary>
            private IValueConverter FindConverter(string key)
            {
                // If root is not a VisualElement, has null Resources, or lacks the key, the lookup
                // falls through to Application.Current.Resources.
                if (root is VisualElement page && page.Resources != null && page.Resources.TryGetValue(key, out var pageValue))
                {
                    return (IValueConverter)pageValue;
                }

                return (IValueConverter)Application.Current.Resources[key];
            }
        }
    }
}
