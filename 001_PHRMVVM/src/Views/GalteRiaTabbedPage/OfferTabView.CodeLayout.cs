/*
 * Builds the offers page in code: a header with an emergency button, category and hot-offer lists
 * that each swap with an empty-state frame through a bound flag, a history link, and a hidden
 * sheet.
 */
using System.Collections.Generic;
using CustomActions.Common.Translation;
using PHR_MVVM.Converters;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Effects;
using PHR_MVVM.Theme;
using PHR_MVVM.Views.Emergency_Service;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.GalteRiaTabbedPage
{
    public partial class OffersTabView : BaseContentPage
    {
        private OffersTabView RootPage;
        private Grid MainContainer;
        /// <summary>
        /// Created at the start of InitializeComponent, because both emergency controls bind to it
        /// as their command parameter.
        /// </summary>
        private SheetContainer EmergencySheet;

        private void InitializeComponent()
        {
            RootPage = this;
            MainContainer = new Grid();
            EmergencySheet = new SheetContainer();

            var isEgyptConverter = new IsEgyptConverter();
            var zeroPriceConverter = new ZeroPriceConverter();
            var inverseBooleanConverter = new InverseBooleanConverter();

            var articlesHeaderLabel = new Style(typeof(Label));
            articlesHeaderLabel.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 10, 0, 10) });
            articlesHeaderLabel.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = new Binding("SemiBoldFont", source: XFonts.Instasnce) });
            articlesHeaderLabel.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = new Binding("SmallFontSize", source: XFonts.Instasnce) });
            articlesHeaderLabel.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = new Binding("App_DashBoard_Black", source: XConfig.Instasnce) });

            var resources = new ResourceDictionary();
            resources.Add("IsEgyptConverter", isEgyptConverter);
            resources.Add("ZeroPriceConverter", zeroPriceConverter);
            resources.Add("InverseBooleanConverter", inverseBooleanConverter);
            resources.Add("ArticlesHeaderLabel", articlesHeaderLabel);
            Resources = resources;

            SetValue(BaseContentPage.IsNavBarVisibleProperty, false);

            MainContainer.BackgroundColor = Color.FromHex("#EFF5F9");
            MainContainer.HorizontalOptions = LayoutOptions.FillAndExpand;
            MainContainer.RowSpacing = 0;
            MainContainer.VerticalOptions = LayoutOptions.FillAndExpand;
            MainContainer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainContainer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header
            var headerGrid = new Grid();
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);

            var headerBackground = new Image
            {
                Margin = new Thickness(-20, 0),
                Aspect = Aspect.Fill,
                HeightRequest = 52,
                Source = "navbarbackground.png"
            };
            headerGrid.Children.Add(headerBackground);

            var headerBar = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };
            headerBar.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            headerBar.RowDefinitions.Add(new RowDefinition { Height = 56 });
            headerBar.Effects.Add(new SafeAreaPaddingEffect());

            var titleLabel = new Label();
            Grid.SetRow(titleLabel, 1);
            titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            titleLabel.FontSize = 15;
            titleLabel.HorizontalOptions = LayoutOptions.Center;
            titleLabel.Text = Translate("TheOffers");
            titleLabel.TextColor = Color.White;
            titleLabel.VerticalOptions = LayoutOptions.Center;
            headerBar.Children.Add(titleLabel);

            var emergencyButtonGrid = new Grid();
            Grid.SetRow(emergencyButtonGrid, 1);
            emergencyButtonGrid.Margin = new Thickness(5, 0);
            emergencyButtonGrid.Padding = new Thickness(0);
            emergencyButtonGrid.HorizontalOptions = LayoutOptions.End;
            emergencyButtonGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("EmergencyButtonTapped", converter: isEgyptConverter));
            var emergencyButtonHeight = new OnPlatform<double>();
            emergencyButtonHeight.Platforms.Add(new On { Platform = new List<string> { "IOS" }, Value = 120d });
            emergencyButtonHeight.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = 60d });
            emergencyButtonGrid.HeightRequest = emergencyButtonHeight;

            var emergencyTap = new TapGestureRecognizer();
            emergencyTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("EmergencyButtonTapped"));
            emergencyTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", source: EmergencySheet));
            emergencyButtonGrid.GestureRecognizers.Add(emergencyTap);

            var emergencyButton = new ImageButton();
            emergencyButton.BackgroundColor = Color.Transparent;
            emergencyButton.SetBinding(ImageButton.CommandProperty, new Binding("EmergencyButtonTapped"));
            emergencyButton.SetBinding(ImageButton.CommandParameterProperty, new Binding(".", source: EmergencySheet));
            emergencyButton.HorizontalOptions = LayoutOptions.Center;
            emergencyButton.Source = "ic_emergency";
            emergencyButton.VerticalOptions = LayoutOptions.Center;
            emergencyButton.WidthRequest = 25;
            emergencyButtonGrid.Children.Add(emergencyButton);

            headerBar.Children.Add(emergencyButtonGrid);
            headerGrid.Children.Add(headerBar);
            MainContainer.Children.Add(headerGrid);

            // Content
            var scrollView = new ScrollView
            {
                Padding = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(scrollView, 1);

            var scrollGrid = new Grid();
            scrollGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            scrollGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(contentGrid, 0);
            AbsoluteLayout.SetLayoutBounds(contentGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentGrid, AbsoluteLayoutFlags.All);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Offer categories
            var categoryHeaderLabel = new Label();
            Grid.SetRow(categoryHeaderLabel, 0);
            categoryHeaderLabel.Style = articlesHeaderLabel;
            categoryHeaderLabel.Text = Translate("ChooseOfferCategory");
            contentGrid.Children.Add(categoryHeaderLabel);

            var offerCategoryCollection = new CollectionView();
            Grid.SetRow(offerCategoryCollection, 1);
            offerCategoryCollection.Margin = new Thickness(0);
            offerCategoryCollection.BackgroundColor = Color.Transparent;
            offerCategoryCollection.HeightRequest = 110;
            offerCategoryCollection.HorizontalOptions = LayoutOptions.FillAndExpand;
            offerCategoryCollection.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            offerCategoryCollection.SetBinding(VisualElement.IsVisibleProperty, new Binding("OfferCategoryItemsEmpty", converter: inverseBooleanConverter));
            offerCategoryCollection.SetBinding(ItemsView.ItemsSourceProperty, new Binding("OfferCategoryItems"));
            offerCategoryCollection.VerticalOptions = LayoutOptions.FillAndExpand;
            offerCategoryCollection.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            offerCategoryCollection.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal)
            {
                HorizontalItemSpacing = 0,
                VerticalItemSpacing = 0
            };
            var offerCategoryTemplate = new DataTemplate();
            var offerCategoryTemplateLoader = new OfferCategoryTemplateLoader();
            offerCategoryTemplateLoader.parentValues = new object[] { offerCategoryTemplate, offerCategoryCollection, contentGrid, scrollGrid, scrollView, MainContainer, this };
            offerCategoryTemplateLoader.root = this;
            ((IDataTemplate)offerCategoryTemplate).LoadTemplate = offerCategoryTemplateLoader.LoadDataTemplate;
            offerCategoryCollection.ItemTemplate = offerCategoryTemplate;
            contentGrid.Children.Add(offerCategoryCollection);

            var noOfferCategoryFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(12),
                BackgroundColor = Color.Transparent,
                CornerRadius = 6,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(noOfferCategoryFrame, 1);
            noOfferCategoryFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("OfferCategoryItemsEmpty"));

            var noOfferCategoryLabel = new Label();
            noOfferCategoryLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            noOfferCategoryLabel.SetBinding(Label.FontSizeProperty, new Binding("LargeSFontSize", source: XFonts.Instasnce));
            noOfferCategoryLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            noOfferCategoryLabel.Text = Translate("NoOfferCategory");
            noOfferCategoryLabel.SetDynamicResource(Label.TextColorProperty, "TextGrayColor");
            noOfferCategoryLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            noOfferCategoryFrame.Content = noOfferCategoryLabel;
            contentGrid.Children.Add(noOfferCategoryFrame);

            // Hot offers
            var hotOfferHeaderLabel = new Label();
            Grid.SetRow(hotOfferHeaderLabel, 2);
            hotOfferHeaderLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            hotOfferHeaderLabel.Style = articlesHeaderLabel;
            hotOfferHeaderLabel.Text = Translate("HotOffer");
            contentGrid.Children.Add(hotOfferHeaderLabel);

            var hotOfferCollection = new CollectionView();
            Grid.SetRow(hotOfferCollection, 3);
            hotOfferCollection.Margin = new Thickness(0);
            hotOfferCollection.BackgroundColor = Color.Transparent;
            hotOfferCollection.HeightRequest = 330;
            hotOfferCollection.HorizontalOptions = LayoutOptions.FillAndExpand;
            hotOfferCollection.HorizontalScrollBarVisibility = ScrollBarVisibility.Never;
            hotOfferCollection.SetBinding(VisualElement.IsVisibleProperty, new Binding("HotOfferItemsEmpty", converter: inverseBooleanConverter));
            hotOfferCollection.SetBinding(ItemsView.ItemsSourceProperty, new Binding("HotOfferItems"));
            hotOfferCollection.VerticalOptions = LayoutOptions.FillAndExpand;
            hotOfferCollection.VerticalScrollBarVisibility = ScrollBarVisibility.Never;
            hotOfferCollection.ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Horizontal)
            {
                HorizontalItemSpacing = 0,
                VerticalItemSpacing = 0
            };
            var hotOfferTemplate = new DataTemplate();
            var hotOfferTemplateLoader = new HotOfferTemplateLoader();
            hotOfferTemplateLoader.parentValues = new object[] { hotOfferTemplate, hotOfferCollection, contentGrid, scrollGrid, scrollView, MainContainer, this };
            hotOfferTemplateLoader.root = this;
            ((IDataTemplate)hotOfferTemplate).LoadTemplate = hotOfferTemplateLoader.LoadDataTemplate;
            hotOfferCollection.ItemTemplate = hotOfferTemplate;
            contentGrid.Children.Add(hotOfferCollection);

            var noHotOfferFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(12),
                BackgroundColor = Color.Transparent,
                CornerRadius = 6,
                HasShadow = false,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(noHotOfferFrame, 3);
            noHotOfferFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("HotOfferItemsEmpty"));

            var noHotOfferLabel = new Label();
            noHotOfferLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            noHotOfferLabel.SetBinding(Label.FontSizeProperty, new Binding("LargeSFontSize", source: XFonts.Instasnce));
            noHotOfferLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            noHotOfferLabel.Text = Translate("NoTopOffers");
            noHotOfferLabel.SetDynamicResource(Label.TextColorProperty, "TextGrayColor");
            noHotOfferLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
            noHotOfferFrame.Content = noHotOfferLabel;
            contentGrid.Children.Add(noHotOfferFrame);

            scrollGrid.Children.Add(contentGrid);

            // Offer history link
            var offerHistoryFrame = new Frame
            {
                Margin = new Thickness(10, 0, 10, 40),
                Padding = new Thickness(0),
                CornerRadius = 10,
                HasShadow = false,
                HeightRequest = 40,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(offerHistoryFrame, 1);

            var offerHistoryGrid = new Grid();
            var offerHistoryTap = new TapGestureRecognizer();
            offerHistoryTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GoToMyOffersCommand"));
            offerHistoryTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            offerHistoryGrid.GestureRecognizers.Add(offerHistoryTap);

            var offerHistoryBackground = new Image
            {
                Aspect = Aspect.Fill,
                HeightRequest = 48,
                Source = "navbarbackground.png"
            };
            offerHistoryGrid.Children.Add(offerHistoryBackground);

            var offerHistoryBar = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(offerHistoryBar, 0);
            offerHistoryBar.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            offerHistoryBar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            offerHistoryBar.ColumnDefinitions.Add(new ColumnDefinition { Width = 30 });

            var badgeIcon = new FAControl();
            Grid.SetColumn(badgeIcon, 0);
            badgeIcon.FontSize = 20;
            badgeIcon.HorizontalOptions = LayoutOptions.Center;
            badgeIcon.Text = FACodes.BadgeMark;
            badgeIcon.SetBinding(Label.TextColorProperty, new Binding("App_Light_Gray", source: XConfig.Instasnce));
            badgeIcon.VerticalOptions = LayoutOptions.Center;
            offerHistoryBar.Children.Add(badgeIcon);

            var offerHistoryLabel = new Label();
            Grid.SetColumn(offerHistoryLabel, 1);
            offerHistoryLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            offerHistoryLabel.FontSize = 15;
            offerHistoryLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            offerHistoryLabel.Text = Translate("YourOfferHistory");
            offerHistoryLabel.TextColor = Color.White;
            offerHistoryLabel.VerticalOptions = LayoutOptions.Center;
            offerHistoryBar.Children.Add(offerHistoryLabel);

            var chevronRightIcon = new FAControl();
            Grid.SetColumn(chevronRightIcon, 2);
            chevronRightIcon.FontSize = 20;
            chevronRightIcon.HorizontalOptions = LayoutOptions.Center;
            chevronRightIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("Rtl", converter: inverseBooleanConverter));
            chevronRightIcon.Text = FACodes.ChevronRight;
            chevronRightIcon.TextColor = Color.White;
            chevronRightIcon.VerticalOptions = LayoutOptions.Center;
            offerHistoryBar.Children.Add(chevronRightIcon);

            var chevronLeftIcon = new FAControl();
            Grid.SetColumn(chevronLeftIcon, 2);
            chevronLeftIcon.FontSize = 20;
            chevronLeftIcon.HorizontalOptions = LayoutOptions.Center;
            chevronLeftIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("Rtl"));
            chevronLeftIcon.Text = FACodes.ChevronLeft;
            chevronLeftIcon.TextColor = Color.White;
            chevronLeftIcon.VerticalOptions = LayoutOptions.Center;
            offerHistoryBar.Children.Add(chevronLeftIcon);

            offerHistoryGrid.Children.Add(offerHistoryBar);
            offerHistoryFrame.Content = offerHistoryGrid;
            scrollGrid.Children.Add(offerHistoryFrame);

            scrollView.Content = scrollGrid;
            MainContainer.Children.Add(scrollView);

            // Emergency sheet
            Grid.SetRow(EmergencySheet, 0);
            Grid.SetRowSpan(EmergencySheet, 2);
            EmergencySheet.Margin = new Thickness(0);
            EmergencySheet.Padding = new Thickness(0);
            EmergencySheet.IsVisible = false;
            EmergencySheet.SetDynamicResource(SheetContainer.SheetBackGroundProperty, "BackgroundLightGrey");
            EmergencySheet.SetValue(SheetContainer.SheetHeightProperty, 450d);
            EmergencySheet.SetValue(SheetContainer.SheetContentProperty, new EmergencyView());
            MainContainer.Children.Add(EmergencySheet);

            ContentView = MainContainer;
        }

        private static string Translate(string key)
        {
            // Resolves the key through TranslateExtension with no service provider, giving fixed
            // text instead of a binding.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
