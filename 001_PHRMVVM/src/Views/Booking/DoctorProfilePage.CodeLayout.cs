/*
 * Builds the doctor profile page in code as two layouts in one root stack: a visiting-doctor grid
 * shown while DoctorProfile.IsVisiting is true, and a hidden-by-default scroll view that a data
 * trigger shows when IsVisiting is false. Both list HospitalsList.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation;
using FFImageLoading.Forms;
using PHR_MVVM.Converters;
using PHR_MVVM.DataTemplates;
using PHR_MVVM.Helpers;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels;
using PHR_MVVM.ViewModels.Booking;
using PHR_MVVM.Views.EmptyViews;
using Syncfusion.XForms.Buttons;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Booking
{
    public partial class DoctorProfilePage : CentralizedContentPage
    {
        private DoctorProfilePage RootPage;
        private IndicatorView indicatorView;
        private CollectionView XItemsCarousel;
        private Xamarin.Forms.ScrollView ScrollView;
        private Grid MainCont;
        private Grid AppointmentTypeContainer;
        private Label AppointmentType_Header;
        private SfRadioButton Clinic;
        private SfRadioButton Econsultation;
        private IndicatorView NormalindicatorView;
        private StackLayout CarouselViewStack;
        private StackLayout NormalXItemsCarousel;
        private EmptyView NormalNoDataDiv;

        /// <summary>
        /// Carousel RotationY becomes 180 when the app language is "ar", whatever the device
        /// language, and 0 for "en" on an "ar" device; platforms other than Android and iOS always
        /// get 0.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) =>
                (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);

            object PlatformRotation(double degrees) =>
                Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS ? degrees : 0d;

            MultiTrigger RotationTrigger(Type targetType, string language, string deviceLanguage, double degrees)
            {
                var trigger = new MultiTrigger(targetType);
                trigger.Conditions.Add(new BindingCondition
                {
                    Binding = new Binding(".", source: ApplicationProperties.Language),
                    Value = language
                });
                trigger.Conditions.Add(new BindingCondition
                {
                    Binding = new Binding(".", source: ResponsiveHandling.Devicelang),
                    Value = deviceLanguage
                });
                trigger.Setters.Add(new Setter { Property = VisualElement.RotationYProperty, Value = PlatformRotation(degrees) });
                return trigger;
            }

            RootPage = this;

            var visitingDoctorHospitalItemTemplate = CreateVisitingDoctorHospitalItemTemplate();
            var resources = new ResourceDictionary
            {
                { "CollectionViewRtlConverter", new CollectionViewRtlConverter() },
                { "InverseBooleanConverter", new InverseBooleanConverter() },
                { "VisitingDoctorHospitalItemTemplate", visitingDoctorHospitalItemTemplate }
            };

            NavigationPage.SetHasNavigationBar(this, false);
            Resources.Add("Type1", new SfRadioGroupKey());
            Resources.Add("Type2", new SfRadioGroupKey());
            Resources.Add(resources);

            var basePage = new BaseContentPage();
            basePage.SetBinding(BaseContentPage.FirstItem_ClickCommand_BaseProperty, "BackBtnCommand");
            basePage.SetValue(BaseContentPage.FirstItem_Icon_BaseProperty, FACodes.ChevronLeft);
            basePage.SetBinding(BaseContentPage.NavBarText_BaseProperty, "PageTitle");

            var rootStack = new StackLayout();

            // Visiting doctor layout
            var visitingStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            visitingStack.SetBinding(VisualElement.IsVisibleProperty, "DoctorProfile.IsVisiting");

            var visitingGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            visitingGrid.SetBinding(VisualElement.IsVisibleProperty, "DoctorProfile.IsVisiting");

            var visitingDoctorCard = new DoctorCardItemTemplate { Margin = new Thickness(15, 15, 15, 0) };
            Grid.SetRow(visitingDoctorCard, 0);
            visitingDoctorCard.SetBinding(DoctorCardItemTemplate.DoctorImageProperty, "DoctorProfile.DefaultImagesModel");
            visitingDoctorCard.SetBinding(DoctorCardItemTemplate.DoctorNameProperty, "DoctorProfile.Name");
            visitingDoctorCard.SetBinding(DoctorCardItemTemplate.DoctorRoleProperty, "DoctorProfile.Role");
            visitingDoctorCard.SetBinding(DoctorCardItemTemplate.IsRatingSectionVisibleProperty, new Binding("DoctorProfile.IsVisiting", converter: (IValueConverter)resources["InverseBooleanConverter"]));
            visitingDoctorCard.SetBinding(DoctorCardItemTemplate.MarketingTipsProperty, "DoctorProfile.MarketingTips");
            visitingDoctorCard.SetBinding(DoctorCardItemTemplate.ShowExpandIconProperty, "ShowExpandIcon");
            visitingGrid.Children.Add(visitingDoctorCard);

            var visitingHeaderGrid = new Grid
            {
                Padding = new Thickness(0, 10, 0, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(visitingHeaderGrid, 1);

            var visitingScheduleLabel = new Label
            {
                Margin = new Thickness(15, 0, 15, 0),
                FontSize = 15,
                Text = Translate("ScheduleTitle"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(visitingScheduleLabel, 0);
            visitingScheduleLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            visitingScheduleLabel.SetBinding(Label.TextColorProperty, new Binding("App_DarkGray", source: XConfig.Instasnce));
            visitingHeaderGrid.Children.Add(visitingScheduleLabel);

            indicatorView = new IndicatorView
            {
                Margin = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(indicatorView, 1);
            indicatorView.SetBinding(IndicatorView.IndicatorColorProperty, new Binding("App_Border_Color", source: XConfig.Instasnce));
            indicatorView.SetBinding(IndicatorView.SelectedIndicatorColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            visitingHeaderGrid.Children.Add(indicatorView);
            visitingGrid.Children.Add(visitingHeaderGrid);

            var hospitalsGrid = new Grid { VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(hospitalsGrid, 2);

            XItemsCarousel = new CollectionView
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = visitingDoctorHospitalItemTemplate,
                VerticalOptions = LayoutOptions.Start,
                ItemsLayout = new LinearItemsLayout(ItemsLayoutOrientation.Horizontal)
                {
                    ItemSpacing = 0,
                    SnapPointsAlignment = SnapPointsAlignment.Start,
                    SnapPointsType = SnapPointsType.MandatorySingle
                }
            };
            Grid.SetRow(XItemsCarousel, 0);
            XItemsCarousel.SetBinding(ItemsView.ItemsSourceProperty, "HospitalsList");
            hospitalsGrid.Children.Add(XItemsCarousel);
            visitingGrid.Children.Add(hospitalsGrid);

            visitingStack.Children.Add(visitingGrid);
            rootStack.Children.Add(visitingStack);

            // Regular doctor layout
            ScrollView = new Xamarin.Forms.ScrollView
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            ScrollView.Scrolled += ScrollView_Scrolled;
            var notVisitingTrigger = new DataTrigger(typeof(Xamarin.Forms.ScrollView))
            {
                Binding = new Binding("DoctorProfile.IsVisiting"),
                Value = "False"
            };
            notVisitingTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            ScrollView.Triggers.Add(notVisitingTrigger);

            MainCont = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };

            var doctorCard = new DoctorCardItemTemplate { Margin = new Thickness(15, 15, 15, 0) };
            Grid.SetRow(doctorCard, 0);
            doctorCard.SetBinding(DoctorCardItemTemplate.DoctorImageProperty, "DoctorProfile.DefaultImagesModel");
            doctorCard.SetBinding(DoctorCardItemTemplate.DoctorNameProperty, "DoctorProfile.Name");
            doctorCard.SetBinding(DoctorCardItemTemplate.DoctorRoleProperty, "DoctorProfile.Role");
            doctorCard.SetBinding(DoctorCardItemTemplate.MarketingTipsProperty, "DoctorProfile.MarketingTips");
            doctorCard.SetBinding(DoctorCardItemTemplate.NumberOfRatedUsersProperty, "DoctorProfile.NoRatingUser");
            doctorCard.SetBinding(DoctorCardItemTemplate.RateValueProperty, "DoctorProfile.DoctorRate");
            doctorCard.SetBinding(DoctorCardItemTemplate.ShowExpandIconProperty, "ShowExpandIcon");
            MainCont.Children.Add(doctorCard);

            AppointmentTypeContainer = new Grid
            {
                Margin = new Thickness(15, 0, 15, 0),
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            Grid.SetRow(AppointmentTypeContainer, 1);

            AppointmentType_Header = new Label { Text = Translate("AppointmentType") };
            Grid.SetRow(AppointmentType_Header, 0);
            Grid.SetColumn(AppointmentType_Header, 0);
            AppointmentType_Header.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            AppointmentType_Header.SetBinding(Label.TextColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            AppointmentTypeContainer.Children.Add(AppointmentType_Header);

            var radioGroup = new SfRadioGroup
            {
                Padding = new Thickness(0, 5, 0, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetRow(radioGroup, 1);
            Grid.SetColumn(radioGroup, 0);

            // In-clinic option
            var clinicGrid = new Grid
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start
            };

            var clinicStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(clinicStack, 0);

            Clinic = new SfRadioButton
            {
                Margin = new Thickness(0),
                BorderWidth = 2,
                WidthRequest = 35
            };
            Clinic.SetBinding(ToggleButton.CheckedColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            Clinic.SetBinding(ToggleButton.IsCheckedProperty, "IsPhysical");
            Clinic.StateChanged += SfRadioButton_StateChanged;
            Clinic.SetBinding(ToggleButton.UncheckedColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            clinicStack.Children.Add(Clinic);

            var clinicIcon = new CachedImage
            {
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFit,
                HeightRequest = 17,
                Source = ImageSource.FromFile("inclinicHomeIcon.png"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 17
            };
            clinicStack.Children.Add(clinicIcon);

            var clinicLabel = new Label
            {
                Margin = new Thickness(5, 0),
                FontSize = 11,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("Clinic"),
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            clinicLabel.SetBinding(Label.FontFamilyProperty, new Binding("LightFont", source: XFonts.Instasnce));
            clinicStack.Children.Add(clinicLabel);
            clinicGrid.Children.Add(clinicStack);

            var clinicTapArea = new StackLayout();
            Grid.SetRow(clinicTapArea, 0);
            var clinicTap = new TapGestureRecognizer { CommandParameter = "1" };
            clinicTap.SetBinding(TapGestureRecognizer.CommandProperty, "AppointmentTypeChangeCommand");
            clinicTapArea.GestureRecognizers.Add(clinicTap);
            clinicGrid.Children.Add(clinicTapArea);
            radioGroup.Children.Add(clinicGrid);

            // Online consultation option
            var econsultationGrid = new Grid
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start
            };

            var econsultationStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(econsultationStack, 0);

            Econsultation = new SfRadioButton
            {
                Margin = new Thickness(0),
                BorderWidth = 2,
                WidthRequest = 35
            };
            Econsultation.SetBinding(ToggleButton.CheckedColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            Econsultation.SetBinding(ToggleButton.IsCheckedProperty, "IsOnline");
            Econsultation.StateChanged += SfRadioButton_StateChanged;
            Econsultation.SetBinding(ToggleButton.UncheckedColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            econsultationStack.Children.Add(Econsultation);

            var econsultationIcon = new CachedImage
            {
                Margin = new Thickness(0),
                Aspect = Aspect.AspectFit,
                HeightRequest = 17,
                Source = ImageSource.FromFile("onlineHomeIcon.png"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 17
            };
            econsultationStack.Children.Add(econsultationIcon);

            var econsultationLabel = new Label
            {
                Margin = new Thickness(5, 0),
                FontSize = 11,
                Text = Translate("ECounsultation"),
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            econsultationLabel.SetBinding(Label.FontFamilyProperty, new Binding("LightFont", source: XFonts.Instasnce));
            econsultationStack.Children.Add(econsultationLabel);
            econsultationGrid.Children.Add(econsultationStack);

            var econsultationTapArea = new StackLayout();
            Grid.SetRow(econsultationTapArea, 0);
            var econsultationTap = new TapGestureRecognizer { CommandParameter = "2" };
            econsultationTap.SetBinding(TapGestureRecognizer.CommandProperty, "AppointmentTypeChangeCommand");
            econsultationTapArea.GestureRecognizers.Add(econsultationTap);
            econsultationGrid.Children.Add(econsultationTapArea);
            radioGroup.Children.Add(econsultationGrid);

            AppointmentTypeContainer.Children.Add(radioGroup);
            MainCont.Children.Add(AppointmentTypeContainer);

            // Schedule header
            var scheduleGrid = new Grid
            {
                Padding = new Thickness(0, 5, 0, 5),
                VerticalOptions = LayoutOptions.Center,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };
            Grid.SetRow(scheduleGrid, 2);

            var scheduleLabel = new Label
            {
                Margin = new Thickness(15, 0, 15, 0),
                FontSize = 15,
                Text = Translate("ScheduleTitle"),
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(scheduleLabel, 0);
            scheduleLabel.SetBinding(Label.FontFamilyProperty, new Binding("SemiBoldFont", source: XFonts.Instasnce));
            scheduleLabel.SetBinding(Label.TextColorProperty, new Binding("App_DarkGray", source: XConfig.Instasnce));
            scheduleGrid.Children.Add(scheduleLabel);

            NormalindicatorView = new IndicatorView
            {
                Margin = new Thickness(20, 0, 20, 0),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(NormalindicatorView, 1);
            NormalindicatorView.SetBinding(IndicatorView.IndicatorColorProperty, new Binding("App_Border_Color", source: XConfig.Instasnce));
            NormalindicatorView.SetBinding(IndicatorView.SelectedIndicatorColorProperty, new Binding("App_Dark_Main", source: XConfig.Instasnce));
            scheduleGrid.Children.Add(NormalindicatorView);
            MainCont.Children.Add(scheduleGrid);

            // Hospitals carousel
            CarouselViewStack = new StackLayout { VerticalOptions = LayoutOptions.Start };
            Grid.SetRow(CarouselViewStack, 3);

            var carouselScroll = new Xamarin.Forms.ScrollView
            {
                Padding = new Thickness(15, 0, 15, 15),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = ScrollOrientation.Horizontal,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            carouselScroll.Scrolled += CarouselViewStack_Scrolled;
            carouselScroll.Triggers.Add(RotationTrigger(typeof(Xamarin.Forms.ScrollView), "en", "ar", 0));
            carouselScroll.Triggers.Add(RotationTrigger(typeof(Xamarin.Forms.ScrollView), "ar", "ar", 180));
            carouselScroll.Triggers.Add(RotationTrigger(typeof(Xamarin.Forms.ScrollView), "ar", "en", 180));

            NormalXItemsCarousel = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 10,
                VerticalOptions = LayoutOptions.Start
            };
            NormalXItemsCarousel.SetBinding(BindableLayout.ItemsSourceProperty, "HospitalsList");
            NormalXItemsCarousel.Triggers.Add(RotationTrigger(typeof(StackLayout), "en", "ar", 0));
            NormalXItemsCarousel.Triggers.Add(RotationTrigger(typeof(StackLayout), "ar", "ar", 180));
            NormalXItemsCarousel.Triggers.Add(RotationTrigger(typeof(StackLayout), "ar", "en", 180));
            BindableLayout.SetItemTemplate(NormalXItemsCarousel, CreateNormalDoctorHospitalItemTemplate());

            carouselScroll.Content = NormalXItemsCarousel;
            CarouselViewStack.Children.Add(carouselScroll);
            MainCont.Children.Add(CarouselViewStack);

            // Empty state
            NormalNoDataDiv = new EmptyView
            {
                Margin = new Thickness(0, 40, 0, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(NormalNoDataDiv, 3);
            NormalNoDataDiv.SetBinding(EmptyView.EmptyViewImageProperty, "EmptyViewImage");
            NormalNoDataDiv.SetValue(EmptyView.EmptyViewImageHeightProperty, 120);
            NormalNoDataDiv.SetValue(EmptyView.EmptyViewImageWidthProperty, 120);
            NormalNoDataDiv.SetBinding(EmptyView.EmptyViewMainMsgProperty, "EmptyViewText");
            NormalNoDataDiv.SetBinding(VisualElement.IsVisibleProperty, "ShowEmptyView", BindingMode.TwoWay);
            MainCont.Children.Add(NormalNoDataDiv);

            ScrollView.Content = MainCont;
            rootStack.Children.Add(ScrollView);

            basePage.ContentView = rootStack;
            Content = basePage;
        }
    }
}
