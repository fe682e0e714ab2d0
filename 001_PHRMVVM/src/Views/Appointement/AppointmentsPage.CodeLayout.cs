/*
 * Builds the appointments page in code as a navigation bar, a two-tab header and two appointment
 * lists in a three-row grid, wrapped in a BaseContentPage. Tab selection and list visibility all
 * follow IsUpcomingSelected, with the second tab and the past list inverted, so each value shows
 * one list.
 */
using CustomActions.Common;
using CustomActions.Common.Translation;
using FFImageLoading.Forms;
using PHR_MVVM.Converters;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Effects;
using PHR_MVVM.Theme;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
#pragma warning disable CS0618 // Type or member is obsolete
namespace PHR_MVVM.Views.Appointement
{
    public partial class AppointmentsPage : ContentPage
    {
        #region Layout
        /// <summary>
        /// The RootPage field is set before the lists are built, because CreateEmptyState binds
        /// through it. Resources are filled first so both lists share AppointmentTemplate.
        /// </summary>
        private void InitializeComponent()
        {
            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("RootPage", this);
            if (StyleId == null)
                StyleId = "RootPage";

            var mainNavBarGrid = new Grid();
            nameScope.RegisterName("MainNavBarGrid", mainNavBarGrid);
            if (mainNavBarGrid.StyleId == null)
                mainNavBarGrid.StyleId = "MainNavBarGrid";

            RootPage = this;
            MainNavBarGrid = mainNavBarGrid;

            // Page resources
            var resources = new ResourceDictionary();
            resources.Add("InverseBooleanConverter", new InverseBooleanConverter());
            resources.Add("StringNullOrEmptyToBoolConverter", new StringNullOrEmptyToBoolConverter());
            var checkNullAndInverseValue = new ValueConverterGroup();
            checkNullAndInverseValue.Add(new StringNullOrEmptyToBoolConverter());
            checkNullAndInverseValue.Add(new InverseBooleanConverter());
            resources.Add("CheckNullAndInverseValue", checkNullAndInverseValue);
            resources.Add("DefaultImagesConverter", new DefaultImagesConverter());
            resources.Add("CollectionViewRtlConverter", new CollectionViewRtlConverter());
            resources.Add("ZeroPriceConverter", new ZeroPriceConverter());
            resources.Add("TimeLangConverter", new EnglishTimeSpanToArabicConverter());
            resources.Add("TextAlignmentConverter", new PHR_MVVM.Converters.TextAlignmentConverter());

            var appointmentTemplate = new DataTemplate();
            var appointmentTemplateLoader = new AppointmentTemplateLoader();
            appointmentTemplateLoader.parentValues = new object[] { appointmentTemplate, resources, this };
            appointmentTemplateLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)appointmentTemplate).LoadTemplate = appointmentTemplateLoader.LoadDataTemplate;
            resources.Add("AppointmentTemplate", appointmentTemplate);

            var pagesMainGridStyle = new Style(typeof(Grid)) { Class = "PagesMainGrid" };
            pagesMainGridStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            pagesMainGridStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            pagesMainGridStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
            resources.Add(pagesMainGridStyle);

            var gridMainContainerStyle = new Style(typeof(Grid)) { Class = "GridMainContainer" };
            gridMainContainerStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            gridMainContainerStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            gridMainContainerStyle.Setters.Add(new Setter { Property = Grid.RowSpacingProperty, Value = 0d });
            resources.Add(gridMainContainerStyle);

            var bgImageStyle = new Style(typeof(Image));
            bgImageStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            bgImageStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            bgImageStyle.Setters.Add(new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFit });
            bgImageStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 250d });
            bgImageStyle.Setters.Add(new Setter { Property = VisualElement.OpacityProperty, Value = 0.3 });
            bgImageStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 250d });
            resources.Add("BGImage", bgImageStyle);

            var collectionViewStyles = new Style(typeof(CollectionView));
            collectionViewStyles.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10, 15, 10, 15) });
            collectionViewStyles.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            collectionViewStyles.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.FillAndExpand });
            resources.Add("CollectionViewStyles", collectionViewStyles);

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);
            Resources = resources;

            // Page frame
            var baseContentPage = new BaseContentPage();
            baseContentPage.SetValue(BaseContentPage.IsNavBarVisibleProperty, false);

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                StyleClass = new List<string> { "PagesMainGrid" }
            };
            mainGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,*"));

            // Navigation bar
            var navBarContainer = new Grid();
            navBarContainer.Children.Add(new Image
            {
                Margin = new Thickness(-20, 0),
                Aspect = Aspect.Fill,
                HeightRequest = 52,
                Source = "navbarbackground.png"
            });

            mainNavBarGrid.Margin = new Thickness(0);
            mainNavBarGrid.Padding = new Thickness(10, 0);
            mainNavBarGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,Auto,*"));
            mainNavBarGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            mainNavBarGrid.VerticalOptions = LayoutOptions.Center;
            var navBarLtrTrigger = new DataTrigger(typeof(Grid)) { Binding = new Binding("Rtl"), Value = "False" };
            navBarLtrTrigger.Setters.Add(new Setter { Property = VisualElement.FlowDirectionProperty, Value = FlowDirection.LeftToRight });
            mainNavBarGrid.Triggers.Add(navBarLtrTrigger);
            var navBarRtlTrigger = new DataTrigger(typeof(Grid)) { Binding = new Binding("Rtl"), Value = "True" };
            navBarRtlTrigger.Setters.Add(new Setter { Property = VisualElement.FlowDirectionProperty, Value = FlowDirection.RightToLeft });
            mainNavBarGrid.Triggers.Add(navBarRtlTrigger);
            mainNavBarGrid.Effects.Add(new SafeAreaPaddingEffect());

            var backIcon = new FAControl();
            Grid.SetColumn(backIcon, 0);
            backIcon.HorizontalOptions = LayoutOptions.Start;
            backIcon.SetDynamicResource(VisualElement.StyleProperty, "MainIcon");
            backIcon.SetValue(Label.TextProperty, FACodes.ChevronLeft);
            backIcon.VerticalOptions = LayoutOptions.Center;
            var backTap = new TapGestureRecognizer();
            backTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BackFromAppointmentsCommand"));
            backIcon.GestureRecognizers.Add(backTap);
            var backIconLtrTrigger = new DataTrigger(typeof(FAControl)) { Binding = new Binding("Rtl"), Value = "False" };
            backIconLtrTrigger.Setters.Add(new Setter { Property = VisualElement.RotationProperty, Value = 0d });
            backIcon.Triggers.Add(backIconLtrTrigger);
            var backIconRtlTrigger = new DataTrigger(typeof(FAControl)) { Binding = new Binding("Rtl"), Value = "True" };
            backIconRtlTrigger.Setters.Add(new Setter { Property = VisualElement.RotationProperty, Value = 180d });
            backIcon.Triggers.Add(backIconRtlTrigger);
            mainNavBarGrid.Children.Add(backIcon);

            var relatedUserGrid = new Grid
            {
                Margin = new Thickness(10, 0),
                Padding = new Thickness(0),
                HeightRequest = 52,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 50
            };
            Grid.SetColumn(relatedUserGrid, 1);
            relatedUserGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsRelatedImageVisible"));
            var relatedUsersTap = new TapGestureRecognizer();
            relatedUsersTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("PushRelatedUsersPopupCommand"));
            relatedUserGrid.GestureRecognizers.Add(relatedUsersTap);

            var userPhoto = new CachedImage
            {
                Aspect = Aspect.AspectFill,
                ErrorPlaceholder = "DefaultUser.png",
                HeightRequest = 50,
                WidthRequest = 50
            };
            userPhoto.SetBinding(VisualElement.IsVisibleProperty, new Binding("CurrentUser.IsImageVisible"));
            userPhoto.SetBinding(CachedImage.SourceProperty, new Binding("CurrentUser.UserPhoto"));
            relatedUserGrid.Children.Add(new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                CornerRadius = 6,
                HasShadow = false,
                IsClippedToBounds = true,
                Content = userPhoto
            });

            var userCharsLabel = new Label
            {
                CharacterSpacing = 4,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.DarkGray,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            userCharsLabel.SetBinding(Label.TextProperty, new Binding("CurrentUser.DisplayingChars"));
            var userCharsStack = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["PaleGrey"],
                HeightRequest = 50,
                WidthRequest = 50
            };
            userCharsStack.Children.Add(userCharsLabel);
            var userCharsFrame = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                CornerRadius = 6,
                HasShadow = false,
                IsClippedToBounds = true,
                Content = userCharsStack
            };
            userCharsFrame.SetBinding(VisualElement.IsVisibleProperty, new Binding("CurrentUser.IsCharachtersVisible"));
            relatedUserGrid.Children.Add(userCharsFrame);
            mainNavBarGrid.Children.Add(relatedUserGrid);

            var titleLabel = new Label
            {
                Margin = new Thickness(3, 0),
                FontSize = 13,
                HorizontalOptions = LayoutOptions.Center,
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "Appointments" }).ProvideValue(null),
                TextColor = (Color)Application.Current.Resources["White"],
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(titleLabel, 0);
            Grid.SetColumnSpan(titleLabel, 3);
            titleLabel.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: XFonts.Instasnce));
            mainNavBarGrid.Children.Add(titleLabel);

            navBarContainer.Children.Add(mainNavBarGrid);
            mainGrid.Children.Add(navBarContainer);

            // Tabs
            var tabView = new CutomTabView
            {
                Margin = new Thickness(0),
                FrameMargin = 0,
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(tabView, 1);
            tabView.SetDynamicResource(VisualElement.BackgroundColorProperty, "IceBlue");
            tabView.SetDynamicResource(CutomTabView.BgColorProperty, "IceBlue");
            tabView.SetBinding(CutomTabView.FirstItemSelectedProperty, new Binding("IsUpcomingSelected"));
            tabView.FirstItem_Title = (string)((IMarkupExtension)new TranslateExtension { Text = "Upcoming" }).ProvideValue(null);
            tabView.SetBinding(CutomTabView.SecoundItemSelectedProperty, new Binding("IsUpcomingSelected", converter: (IValueConverter)resources["InverseBooleanConverter"]));
            tabView.SecoundItem_Title = (string)((IMarkupExtension)new TranslateExtension { Text = "Past" }).ProvideValue(null);
            tabView.SetBinding(CutomTabView.SelectedTabCommandProperty, new Binding("ToggleAppointementCommand"));
            mainGrid.Children.Add(tabView);

            // Appointment lists
            var listsGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };
            Grid.SetRow(listsGrid, 2);

            var upcomingList = new CollectionView
            {
                Margin = new Thickness(0, 10),
                ItemTemplate = appointmentTemplate,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical),
                EmptyView = CreateEmptyState(bgImageStyle)
            };
            upcomingList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsUpcomingSelected"));
            upcomingList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("UpcomingAppointements"));
            listsGrid.Children.Add(upcomingList);

            var pastList = new CollectionView
            {
                Margin = new Thickness(0, 10),
                ItemTemplate = appointmentTemplate,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Vertical),
                EmptyView = CreateEmptyState(bgImageStyle)
            };
            pastList.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsUpcomingSelected", converter: (IValueConverter)resources["InverseBooleanConverter"]));
            pastList.SetBinding(ItemsView.ItemsSourceProperty, new Binding("PastAppointements"));
            listsGrid.Children.Add(pastList);

            mainGrid.Children.Add(listsGrid);

            baseContentPage.ContentView = mainGrid;
            Content = baseContentPage;
        }

        /// <summary>
        /// Called once per list, because each CollectionView needs its own EmptyView instance.
        /// </summary>
        private Grid CreateEmptyState(Style bgImageStyle)
        {
            var emptyStateGrid = new Grid
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(0),
                Margin = new Thickness(0)
            };
            // The local VerticalOptions setting overrides the BGImage style's CenterAndExpand.
            emptyStateGrid.Children.Add(new Image
            {
                Margin = new Thickness(0, 0, 0, 0),
                Source = "ColoredElipses.png",
                Style = bgImageStyle,
                VerticalOptions = LayoutOptions.StartAndExpand
            });

            var emptyView = new PHR_MVVM.Views.EmptyViews.EmptyView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            emptyView.SetValue(PHR_MVVM.Views.EmptyViews.EmptyView.EmptyViewImageProperty, "EmptywithoutIcons");
            // Reads EmptyViewMainMsg from the page's BindingContext, not from the list's inherited
            // context.
            emptyView.SetBinding(PHR_MVVM.Views.EmptyViews.EmptyView.EmptyViewMainMsgProperty, new Binding("BindingContext.EmptyViewMainMsg", source: RootPage));
            emptyStateGrid.Children.Add(emptyView);

            return emptyStateGrid;
        }
        #endregion
    }
}
