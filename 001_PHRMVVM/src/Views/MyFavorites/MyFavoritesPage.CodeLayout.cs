/*
 * Builds the favorites page in code: a header with back and emergency buttons, a doctors/articles
 * tab bar, two lists toggled by IsArticlesView, and an emergency sheet spanning all rows on top.
 */
using CustomActions.Common.Translation;
using PHR_MVVM.Converters;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Effects;
using PHR_MVVM.Theme;
using PHR_MVVM.Views.Emergency_Service;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.MyFavorites
{
    public partial class MyFavoritesPage : ContentPage
    {
        private MyFavoritesPage RootPage;
        private StackLayout FavDoctorsList;
        private CollectionView ArticlesList;
        /// <summary>
        /// Created before the header because both emergency tap bindings pass it as their command
        /// parameter.
        /// </summary>
        private SheetContainer EmergencySheet;
        private static readonly Color EmptyTextColor = Color.FromHex("#859BAA");

        private void InitializeComponent()
        {
            var resources = new ResourceDictionary
            {
                { "IsEgyptConverter", new IsEgyptConverter() },
                { "InverseBooleanConverter", new InverseBooleanConverter() },
                { "DateTimeObjectConverter", new DateTimeObjectConverter() }
            };

            var baseContent = new BaseContentPage { Resources = resources };
            baseContent.SetValue(BaseContentPage.IsNavBarVisibleProperty, false);

            EmergencySheet = new SheetContainer
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                IsVisible = false,
                StyleId = "EmergencySheet"
            };

            var rootGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                RowSpacing = 0,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            rootGrid.SetBinding(VisualElement.FlowDirectionProperty, "AppFlowDirection");

            // Header with navigation bar background
            var headerGrid = new Grid();
            var navBarBackground = new Image
            {
                Margin = new Thickness(-20, 0),
                Aspect = Aspect.Fill,
                HeightRequest = 52,
                Source = "navbarbackground.png"
            };
            headerGrid.Children.Add(navBarBackground);

            var navGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(5, 0),
                VerticalOptions = LayoutOptions.Fill,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = new GridLength(56) }
                }
            };
            Grid.SetRow(navGrid, 0);
            navGrid.Effects.Add(new SafeAreaPaddingEffect());

            var backIcon = new FAControl
            {
                HorizontalOptions = LayoutOptions.Start,
                Text = FACodes.ChevronLeft,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(backIcon, 1);
            backIcon.SetDynamicResource(VisualElement.StyleProperty, "MainIcon");
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, "GoBackCommand");
            backIcon.GestureRecognizers.Add(backTap);

            var ltrTrigger = new DataTrigger(typeof(FAControl)) { Binding = new Binding("Rtl"), Value = "False" };
            ltrTrigger.Setters.Add(new Setter { Property = VisualElement.RotationProperty, Value = 0d });
            backIcon.Triggers.Add(ltrTrigger);

            var rtlTrigger = new DataTrigger(typeof(FAControl)) { Binding = new Binding("Rtl"), Value = "True" };
            rtlTrigger.Setters.Add(new Setter { Property = VisualElement.RotationProperty, Value = 180d });
            backIcon.Triggers.Add(rtlTrigger);
            navGrid.Children.Add(backIcon);

            var titleLabel = new Label
            {
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Center,
                Text = TranslateText("MyFavorites"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(titleLabel, 1);
            titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            navGrid.Children.Add(titleLabel);

            // Emergency button
            var emergencyGrid = new Grid
            {
                Margin = new Thickness(5, 0),
                Padding = new Thickness(0),
                HeightRequest = Device.RuntimePlatform == Device.iOS ? 120 : Device.RuntimePlatform == Device.Android ? 60 : 0,
                HorizontalOptions = LayoutOptions.End
            };
            Grid.SetRow(emergencyGrid, 1);
            emergencyGrid.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("EmergencyButtonTapped", converter: (IValueConverter)resources["IsEgyptConverter"]));

            var emergencyTap = new TapGestureRecognizer();
            emergencyTap.SetBinding(TapGestureRecognizer.CommandProperty, "EmergencyButtonTapped");
            emergencyTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", source: EmergencySheet));
            emergencyGrid.GestureRecognizers.Add(emergencyTap);

            var emergencyButton = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                Source = "ic_emergency",
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25
            };
            emergencyButton.SetBinding(ImageButton.CommandProperty, "EmergencyButtonTapped");
            emergencyButton.SetBinding(ImageButton.CommandParameterProperty, new Binding(".", source: EmergencySheet));
            emergencyGrid.Children.Add(emergencyButton);

            navGrid.Children.Add(emergencyGrid);
            headerGrid.Children.Add(navGrid);
            rootGrid.Children.Add(headerGrid);

            // Doctors / articles tabs
            var tabView = new CutomTabView
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                FirstItem_Title = TranslateText("Doctors"),
                SecoundItem_Title = TranslateText("Articles"),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(tabView, 1);
            tabView.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");
            tabView.SetDynamicResource(CutomTabView.BgColorProperty, "PaleGrey");
            tabView.SetBinding(CutomTabView.FirstItemSelectedProperty,
                new Binding("IsArticlesView", converter: (IValueConverter)resources["InverseBooleanConverter"]));
            tabView.SetBinding(CutomTabView.SecoundItemSelectedProperty, "IsArticlesView");
            tabView.SetBinding(CutomTabView.SelectedTabCommandProperty, "SelectedTabCommand");
            rootGrid.Children.Add(tabView);

            // Content
            var scrollView = new ScrollView { Margin = new Thickness(0) };
            Grid.SetRow(scrollView, 2);
            scrollView.SetDynamicResource(VisualElement.BackgroundColorProperty, "White");

            var contentGrid = new Grid
            {
                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star } },
                RowDefinitions = { new RowDefinition { Height = GridLength.Star } }
            };

            // Favorite doctors
            FavDoctorsList = new StackLayout
            {
                Margin = new Thickness(15, 0, 15, 15),
                BackgroundColor = Color.Transparent,
                Orientation = StackOrientation.Vertical,
                Spacing = 10,
                StyleId = "FavDoctorsList"
            };
            FavDoctorsList.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("UserFavoriteDoctors", BindingMode.TwoWay));
            FavDoctorsList.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("IsArticlesView", converter: (IValueConverter)resources["InverseBooleanConverter"]));

            var doctorTemplate = new DataTemplate(LoadFavoriteDoctorTemplate);
            BindableLayout.SetItemTemplate(FavDoctorsList, doctorTemplate);

            var doctorsEmptyImage = new Image
            {
                HeightRequest = 250,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 250
            };
            doctorsEmptyImage.SetBinding(Image.SourceProperty, "EmptyViewImage");

            var doctorsEmptyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = EmptyTextColor
            };
            doctorsEmptyLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            doctorsEmptyLabel.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
            doctorsEmptyLabel.SetBinding(Label.TextProperty, "EmptyViewText");

            var doctorsEmptyView = new StackLayout
            {
                Padding = new Thickness(0, 60, 0, 0),
                Spacing = 0,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Children = { doctorsEmptyImage, doctorsEmptyLabel }
            };
            BindableLayout.SetEmptyView(FavDoctorsList, doctorsEmptyView);
            contentGrid.Children.Add(FavDoctorsList);

            // Favorite articles
            var articlesGrid = new Grid();
            articlesGrid.SetBinding(VisualElement.IsVisibleProperty, "IsArticlesView");

            ArticlesList = new CollectionView
            {
                Margin = new Thickness(15, 0, 15, 15),
                BackgroundColor = Color.Transparent,
                FlowDirection = FlowDirection.RightToLeft,
                RemainingItemsThreshold = 0,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical) { ItemSpacing = 10 },
                StyleId = "ArticlesList"
            };
            Grid.SetRow(ArticlesList, 0);
            Grid.SetColumn(ArticlesList, 0);
            ArticlesList.SetBinding(VisualElement.IsVisibleProperty, "HasFav_Article");
            ArticlesList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("FavoriteArticles", BindingMode.TwoWay));
            ArticlesList.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "LoadMoreFavoriteArticlesCommand");

            var articleTemplate = new DataTemplate(CreateFavoriteArticleView);
            ArticlesList.ItemTemplate = articleTemplate;
            articlesGrid.Children.Add(ArticlesList);

            var articlesEmptyView = new StackLayout
            {
                Padding = new Thickness(0, 100, 0, 0),
                Spacing = 10,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            articlesEmptyView.SetBinding(VisualElement.IsVisibleProperty,
                new Binding("HasFav_Article", converter: (IValueConverter)Application.Current.Resources["InverseBooleanConverterKey"]));

            var articlesEmptyImage = new Image
            {
                HeightRequest = 150,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Source = "Favorites",
                WidthRequest = 150
            };
            articlesEmptyView.Children.Add(articlesEmptyImage);

            var articlesEmptyLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = TranslateText("EmptyArticleFavourites"),
                TextColor = EmptyTextColor
            };
            articlesEmptyLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            articlesEmptyLabel.SetBinding(Label.FontSizeProperty, new Binding("MedFontSize", source: XFonts.Instasnce));
            articlesEmptyView.Children.Add(articlesEmptyLabel);

            articlesGrid.Children.Add(articlesEmptyView);
            contentGrid.Children.Add(articlesGrid);
            scrollView.Content = contentGrid;
            rootGrid.Children.Add(scrollView);

            // Emergency services sheet
            Grid.SetRow(EmergencySheet, 0);
            Grid.SetRowSpan(EmergencySheet, 3);
            EmergencySheet.SetDynamicResource(SheetContainer.SheetBackGroundProperty, "BackgroundLightGrey");
            EmergencySheet.SetValue(SheetContainer.SheetHeightProperty, 450d);
            EmergencySheet.SetValue(SheetContainer.SheetContentProperty, new EmergencyView());
            rootGrid.Children.Add(EmergencySheet);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("RootPage", this);
            if (StyleId == null)
            {
                StyleId = "RootPage";
            }
            nameScope.RegisterName("FavDoctorsList", FavDoctorsList);
            nameScope.RegisterName("ArticlesList", ArticlesList);
            nameScope.RegisterName("EmergencySheet", EmergencySheet);
            RootPage = this;

            baseContent.Content = rootGrid;
            Content = baseContent;
        }

        /// <summary>
        /// Calls the translation markup extension directly, with no service provider.
        /// </summary>
        private static string TranslateText(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
