/*
 * Builds the navigation bar in code. A background image sits beneath a three-column grid, with two
 * item slots on the left, a title and an initially hidden picker row sharing the centre, and two
 * slots on the right. Each dynamic part binds to this control's own properties, so setting those
 * properties changes the bar.
 */
using System.Collections.Generic;
using PHR_MVVM.Converters;
using PHR_MVVM.CustomComponents.XNavbar;
using PHR_MVVM.Effects;
using PHR_MVVM.Theme;
using Xamarin.Forms;

namespace PHR_MVVM.CustomComponents.XNavBar
{
    public partial class XNavBar : Grid
    {
        private XNavBar root;
        private Grid NavBar;
        private Label CenterTitle;
        private Grid PickerStack;
        private FAControl MapIcon;
        private Picker picker;
        private FAControl DownArrowIcon;

        private void InitializeComponent()
        {
            var iconsConverter = new IconsConverter();

            var navBarContentStack = new Style(typeof(StackLayout));
            navBarContentStack.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.Transparent });
            navBarContentStack.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            navBarContentStack.Setters.Add(new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal });
            navBarContentStack.Setters.Add(new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(10, 5) });

            var navItemsListStyle = new Style(typeof(StackLayout)) { Class = "St_NavItemsList" };
            navItemsListStyle.Setters.Add(new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal });
            navItemsListStyle.Setters.Add(new Setter { Property = StackLayout.SpacingProperty, Value = 2d });
            navItemsListStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Start });
            navItemsListStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });

            var lastListStyle = new Style(typeof(StackLayout)) { Class = "LastList" };
            lastListStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });

            var navBarTitle = new Style(typeof(Label));
            navBarTitle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new Binding("RegularFont", source: XFonts.Instasnce) });
            navBarTitle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            navBarTitle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center });
            navBarTitle.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            navBarTitle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.White });
            navBarTitle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });
            navBarTitle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            navBarTitle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });

            var resources = new ResourceDictionary();
            resources.Add("IconsConverter", iconsConverter);
            resources.Add("NavBar_Content_Stack", navBarContentStack);
            resources.Add(navItemsListStyle);
            resources.Add(lastListStyle);
            resources.Add("NavBarTitle", navBarTitle);

            root = this;
            Padding = new Thickness(0);
            ColumnSpacing = 0;
            RowSpacing = 0;
            Resources = resources;

            var background = new Image
            {
                Margin = new Thickness(-12, 0),
                Aspect = Aspect.Fill,
                HeightRequest = 52,
                Source = "navbarbackground.png"
            };
            Children.Add(background);

            NavBar = new Grid();
            Grid.SetRow(NavBar, 0);
            Grid.SetColumn(NavBar, 0);
            NavBar.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsNavBarVisible", source: this));
            NavBar.Effects.Add(new SafeAreaPaddingEffect());

            var contentStack = new StackLayout { Spacing = 0 };
            Grid.SetRow(contentStack, 0);
            Grid.SetColumn(contentStack, 0);
            contentStack.SetDynamicResource(VisualElement.StyleProperty, "NavBar_Content_Stack");

            var itemsGrid = new Grid
            {
                HeightRequest = 52,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 90 },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 90 }
                }
            };

            var firstItemsStack = new StackLayout { StyleClass = new List<string> { "St_NavItemsList" } };
            Grid.SetRow(firstItemsStack, 0);
            Grid.SetColumn(firstItemsStack, 0);
            firstItemsStack.Children.Add(CreateNavBarItem("FirstItem", iconsConverter));
            firstItemsStack.Children.Add(CreateNavBarItem("SecoundItem", null));
            itemsGrid.Children.Add(firstItemsStack);

            CenterTitle = new Label();
            Grid.SetRow(CenterTitle, 0);
            Grid.SetColumn(CenterTitle, 1);
            CenterTitle.SetDynamicResource(VisualElement.StyleProperty, "NavBarTitle");
            CenterTitle.SetBinding(Label.TextProperty, new Binding("TitleText", source: this));
            itemsGrid.Children.Add(CenterTitle);

            var pickerHolder = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(pickerHolder, 0);
            Grid.SetColumn(pickerHolder, 1);

            PickerStack = new Grid
            {
                HorizontalOptions = LayoutOptions.Start,
                IsVisible = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = 90 },
                    new ColumnDefinition { Width = GridLength.Auto }
                }
            };
            var pickerTap = new TapGestureRecognizer();
            pickerTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("PickedStackCommand", source: this));
            PickerStack.GestureRecognizers.Add(pickerTap);

            MapIcon = new FAControl();
            Grid.SetRow(MapIcon, 0);
            Grid.SetColumn(MapIcon, 0);
            MapIcon.FontSize = Device.GetNamedSize(NamedSize.Large, MapIcon);
            MapIcon.Text = FACodes.MapMarkerAlt;
            MapIcon.TextColor = Color.FromRgb(253, 158, 41);
            MapIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            PickerStack.Children.Add(MapIcon);

            picker = new Picker();
            picker.SetBinding(Picker.TitleProperty, new Binding("TitlePicker", source: this));
            Grid.SetRow(picker, 0);
            Grid.SetColumn(picker, 1);
            picker.Margin = new Thickness(5, 0, 5, 0);
            picker.BackgroundColor = Color.Transparent;
            picker.SetBinding(Picker.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            picker.SetBinding(Picker.FontSizeProperty, new Binding("SmallFontSize", source: XFonts.Instasnce));
            picker.HorizontalOptions = LayoutOptions.FillAndExpand;
            picker.SetBinding(Picker.ItemsSourceProperty, new Binding("PickerItemSource", source: this));
            picker.SetBinding(Picker.SelectedIndexProperty, new Binding("PickerSelectedIndex", source: this));
            picker.TextColor = Color.White;
            picker.TitleColor = Color.White;
            picker.VerticalOptions = LayoutOptions.CenterAndExpand;
            PickerStack.Children.Add(picker);

            DownArrowIcon = new FAControl();
            Grid.SetRow(DownArrowIcon, 0);
            Grid.SetColumn(DownArrowIcon, 2);
            DownArrowIcon.FontSize = Device.GetNamedSize(NamedSize.Large, DownArrowIcon);
            DownArrowIcon.Text = FACodes.ChevronDown;
            DownArrowIcon.TextColor = Color.White;
            DownArrowIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
            PickerStack.Children.Add(DownArrowIcon);

            pickerHolder.Children.Add(PickerStack);
            itemsGrid.Children.Add(pickerHolder);

            var lastItemsStack = new StackLayout
            {
                Spacing = 0,
                StyleClass = new List<string> { "St_NavItemsList", "LastList" }
            };
            Grid.SetRow(lastItemsStack, 0);
            Grid.SetColumn(lastItemsStack, 2);

            var thirdItem = CreateNavBarItem("ThirdItem", null);
            thirdItem.Margin = new Thickness(0);
            lastItemsStack.Children.Add(thirdItem);

            var fourthItem = CreateNavBarItem("FourthItem", null);
            fourthItem.Margin = new Thickness(0);
            lastItemsStack.Children.Add(fourthItem);

            itemsGrid.Children.Add(lastItemsStack);

            contentStack.Children.Add(itemsGrid);
            NavBar.Children.Add(contentStack);
            Children.Add(NavBar);
        }

        /// <summary>
        /// Binds an item's icon, visibility, enabled state, badge and click command to this
        /// control's properties named from the prefix; for example, "ThirdItem" reads
        /// ThirdItem_IsVisible.
        /// </summary>
        private XNavBarItem CreateNavBarItem(string itemName, IValueConverter iconConverter)
        {
            var item = new XNavBarItem();
            item.SetBinding(XNavBarItem.IconProperty, new Binding(itemName + "_Icon", converter: iconConverter, source: this));
            item.SetBinding(VisualElement.IsVisibleProperty, new Binding(itemName + "_IsVisible", source: this));
            item.SetBinding(XNavBarItem.ItemEnabledProperty, new Binding(itemName + "_IsEnabled", BindingMode.OneWay, source: this));
            item.SetBinding(XNavBarItem.ShowBadgeProperty, new Binding(itemName + "_ShowBadge", source: this));
            item.SetBinding(XNavBarItem.onIconClickedCommandProperty, new Binding(itemName + "_ClickCommand", source: this));
            return item;
        }
    }
}
