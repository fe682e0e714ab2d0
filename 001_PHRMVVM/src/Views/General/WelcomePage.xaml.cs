using CustomActions.Common.Translation;
using FFImageLoading.Svg.Forms;
using PHR_MVVM.Converters;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.CustomComponents.Sheets;
using PHR_MVVM.Effects;
using PHR_MVVM.Theme;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.General
{
    public partial class WelcomePage
    {
        private WelcomePage Welcome;
        private SheetContainer CountryListSheet;
        private SheetContainer LanguageListSheet;
        private SvgCachedImage imageWave;

        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            resources.Add("EmptyStringOrNullConverter", new EmptyStringOrNullConverter());

            Welcome = this;
            CountryListSheet = new SheetContainer();
            LanguageListSheet = new SheetContainer();
            imageWave = new SvgCachedImage();

            INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            RegisterName(nameScope, "Welcome", this);
            RegisterName(nameScope, "CountryListSheet", CountryListSheet);
            RegisterName(nameScope, "LanguageListSheet", LanguageListSheet);
            RegisterName(nameScope, "imageWave", imageWave);

            Resources = resources;
            NavigationPage.SetHasNavigationBar(this, false);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            scrollView.SetBinding(VisualElement.BackgroundColorProperty, new Binding("App_White", source: XConfig.Instasnce));

            var mainContainer = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 12
            };
            mainContainer.SetDynamicResource(VisualElement.StyleProperty, "Main_Coantainer");
            mainContainer.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainContainer.RowDefinitions.Add(new RowDefinition { Height = 50 });
            mainContainer.Effects.Add(new SafeAreaPaddingEffect());

            var contentContainer = new StackLayout();
            Grid.SetRow(contentContainer, 0);
            contentContainer.SetDynamicResource(VisualElement.StyleProperty, "Main_Content_Container");

            var logo = new Image
            {
                Source = "ColoredLogo"
            };
            logo.SetDynamicResource(VisualElement.StyleProperty, "Logo");
            logo.VerticalOptions = LayoutOptions.CenterAndExpand;
            contentContainer.Children.Add(logo);

            contentContainer.Children.Add(CreatePickerSection("ChooseLanguage", "ShowLanguagePopupCommand", LanguageListSheet, "SelectedLanguage"));
            contentContainer.Children.Add(CreatePickerSection("ChooseCountry", "ShowCountryPopupCommand", CountryListSheet, "SelectedCountryString"));

            var termsStack = new StackLayout();
            termsStack.SetBinding(VisualElement.FlowDirectionProperty, new Binding("AppFlowDirection"));
            termsStack.Orientation = StackOrientation.Horizontal;
            termsStack.SetDynamicResource(VisualElement.StyleProperty, "TermsStack");
            termsStack.VerticalOptions = LayoutOptions.EndAndExpand;
            termsStack.Children.Add(CreateTermsLabel("TermsText", "ByClickingYouAgree", null));
            termsStack.Children.Add(CreateTermsLabel("TermsLink", "TermsLabel", "Terms"));
            termsStack.Children.Add(CreateTermsLabel("TermsText", "And", null));
            termsStack.Children.Add(CreateTermsLabel("TermsLink", "PrivacyLabel", "Privacy"));
            contentContainer.Children.Add(termsStack);

            mainContainer.Children.Add(contentContainer);

            var nextButton = new Button
            {
                Padding = new Thickness(0),
                AutomationId = "WelcomeScreenNextBTN"
            };
            Grid.SetRow(nextButton, 1);
            nextButton.SetBinding(Button.CommandProperty, new Binding("NextButtonCommand"));
            nextButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("EnableNextButton"));
            nextButton.SetDynamicResource(VisualElement.StyleProperty, "btnStyle");
            nextButton.Text = Translate("Next");
            mainContainer.Children.Add(nextButton);

            scrollView.Content = mainContainer;

            ConfigureSheet(CountryListSheet, "CountryList", "ChooseACountry", "ChangeCountryCommand");
            ConfigureSheet(LanguageListSheet, "LanguageList", "ChangeLanguage", "ChangeLanguageCommand");

            var busyOverlay = new Grid
            {
                Padding = new Thickness(5, 10, 5, 10),
                BackgroundColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(busyOverlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(busyOverlay, AbsoluteLayoutFlags.All);
            busyOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", BindingMode.TwoWay));
            busyOverlay.Opacity = 0.5;
            busyOverlay.VerticalOptions = LayoutOptions.FillAndExpand;

            imageWave.Margin = new Thickness(0);
            imageWave.HeightRequest = 100;
            imageWave.HorizontalOptions = LayoutOptions.Center;
            imageWave.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            imageWave.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty, new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("MyGalteRiaT"));
            imageWave.VerticalOptions = LayoutOptions.Center;
            imageWave.WidthRequest = 100;
            busyOverlay.Children.Add(imageWave);

            var rootGrid = new Grid();
            rootGrid.Children.Add(scrollView);
            rootGrid.Children.Add(CountryListSheet);
            rootGrid.Children.Add(LanguageListSheet);
            rootGrid.Children.Add(busyOverlay);

            Content = rootGrid;
        }

        private static StackLayout CreatePickerSection(string titleKey, string showCommandPath, SheetContainer sheet, string selectedPath)
        {
            var section = new StackLayout { Spacing = 16 };
            section.SetDynamicResource(VisualElement.StyleProperty, "Content_Section");

            var title = new Label();
            title.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            title.SetDynamicResource(VisualElement.StyleProperty, "Content_Section_Label");
            title.Text = Translate(titleKey);
            section.Children.Add(title);

            var dropDown = new Frame
            {
                Margin = new Thickness(0),
                Padding = new Thickness(9),
                AutomationId = "CountryDropDown"
            };
            dropDown.SetBinding(VisualElement.FlowDirectionProperty, new Binding("AppFlowDirection"));
            dropDown.SetBinding(VisualElement.BackgroundColorProperty, new Binding("App_Very_Light_Main", source: XConfig.Instasnce));
            dropDown.CornerRadius = 6;
            dropDown.HasShadow = false;
            dropDown.HeightRequest = 25;
            dropDown.HorizontalOptions = LayoutOptions.CenterAndExpand;
            dropDown.VerticalOptions = LayoutOptions.CenterAndExpand;

            var pickerGrid = new Grid();
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 160 });
            pickerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(showCommandPath));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", source: sheet));
            pickerGrid.GestureRecognizers.Add(tap);

            var selected = new Label { AutomationId = "SelectedCountryForAutomation" };
            Grid.SetColumn(selected, 0);
            selected.SetBinding(Label.FontFamilyProperty, new Binding("MediumFont", source: XFonts.Instasnce));
            selected.FontSize = 15;
            selected.HorizontalTextAlignment = TextAlignment.Center;
            selected.SetDynamicResource(VisualElement.StyleProperty, "BGPickerControl");
            selected.SetBinding(Label.TextProperty, new Binding(selectedPath));
            selected.TextColor = (Color)Application.Current.Resources["OceanBlueColor"];
            pickerGrid.Children.Add(selected);

            var chevron = new FAControl { AutomationId = "ChevronDown" };
            Grid.SetColumn(chevron, 1);
            chevron.SetDynamicResource(VisualElement.StyleProperty, "BGPickerIcon");
            chevron.SetValue(Label.TextProperty, FACodes.ChevronDown);
            pickerGrid.Children.Add(chevron);

            dropDown.Content = pickerGrid;
            section.Children.Add(dropDown);
            return section;
        }

        private static Label CreateTermsLabel(string styleKey, string textKey, string commandParameter)
        {
            var label = new Label();
            label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            label.Text = Translate(textKey);

            if (commandParameter != null)
            {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("TermsAndPrivacyCommand"));
                tap.CommandParameter = commandParameter;
                label.GestureRecognizers.Add(tap);
            }

            return label;
        }

        private static void ConfigureSheet(SheetContainer sheet, string collectionPath, string headerKey, string selectCommandPath)
        {
            sheet.IsVisible = false;
            sheet.SetDynamicResource(SheetContainer.SheetBackGroundProperty, "White");
            sheet.SheetHeight = Device.RuntimePlatform == Device.iOS ? 300d : 240d;

            var settingSheet = new SettingSheet();
            settingSheet.SetBinding(SettingSheet.CollectionProperty, new Binding(collectionPath));
            settingSheet.PopUpHeader = Translate(headerKey);
            settingSheet.SetBinding(SettingSheet.SelectCommandProperty, new Binding(selectCommandPath));

            sheet.SetValue(SheetContainer.SheetContentProperty, settingSheet);
        }

        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static void RegisterName(INameScope nameScope, string name, Element element)
        {
            nameScope.RegisterName(name, element);
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }
    }
}
