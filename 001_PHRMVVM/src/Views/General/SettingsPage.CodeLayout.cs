/*
 * Builds the settings page in code: a style dictionary, a back-button header from BaseContentPage,
 * tappable language and country rows, terms and privacy links, version text, and two hidden bottom
 * sheets. Rows and sheets bind to view-model properties and commands by name. Each row's tap
 * passes its own sheet as the command parameter. The sheets are added to the outer grid after the
 * content, so they draw on top of it.
 */
using CustomActions.Common.Translation;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.CustomComponents.Sheets;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.General
{
    public partial class SettingsPage : ContentPage
    {
        private SettingsPage Settings;
        private SheetContainer CountryListSheet;
        private SheetContainer LanguageListSheet;

        void InitializeComponent()
        {
            Settings = this;
            if (StyleId == null)
                StyleId = "Settings";

            CountryListSheet = new SheetContainer { StyleId = "CountryListSheet" };
            LanguageListSheet = new SheetContainer { StyleId = "LanguageListSheet" };

            this.Resources = new ResourceDictionary
            {
                {
                    "IconStyle",
                    new Style(typeof(Theme.FAControl))
                    {
                        Setters =
                        {
                            new Setter{ Property = View.MarginProperty , Value = new Thickness(0) },
                            new Setter{ Property = Label.FontFamilyProperty , Value = new Binding("FA_Solid", source: Theme.FAControl.Instasnce) },
                            new Setter{ Property = Label.FontSizeProperty , Value = 17d },
                            new Setter{ Property = VisualElement.HeightRequestProperty , Value = 20d },
                            new Setter{ Property = View.HorizontalOptionsProperty , Value = LayoutOptions.Start },
                            new Setter{ Property = Label.TextColorProperty , Value = Application.Current.Resources["OceanBlueColor"] },
                            new Setter{ Property = Label.VerticalTextAlignmentProperty , Value = TextAlignment.Center },
                            new Setter{ Property = Label.HorizontalTextAlignmentProperty , Value = TextAlignment.Center },
                            new Setter{ Property = VisualElement.WidthRequestProperty , Value = 27d },
                            new Setter{ Property = View.VerticalOptionsProperty , Value = LayoutOptions.CenterAndExpand },
                        }
                    }
                },
                {
                    "FrameTitleStyle",
                    new Style(typeof(Label))
                    {
                        Setters =
                        {
                            new Setter{ Property = View.MarginProperty , Value = new Thickness(10,0) },
                            new Setter{ Property = Label.PaddingProperty , Value = new Thickness(10,0,0,0) },
                            new Setter{ Property = Label.FontFamilyProperty , Value = new Binding("RegularFont", source: Theme.XFonts.Instasnce) },
                            new Setter{ Property = Label.TextColorProperty , Value = Application.Current.Resources["OceanBlueColor"] },
                            new Setter{ Property = View.VerticalOptionsProperty , Value = LayoutOptions.CenterAndExpand },
                            new Setter{ Property = Label.VerticalTextAlignmentProperty , Value = TextAlignment.Center },
                            new Setter{ Property = Label.FontSizeProperty , Value = 15d },
                        }
                    }
                },
                {
                    "FrameTitleSmallerStyle",
                    new Style(typeof(Label))
                    {
                        Setters =
                        {
                            new Setter{ Property = View.MarginProperty , Value = new Thickness(10,0) },
                            new Setter{ Property = Label.PaddingProperty , Value = new Thickness(10,0,0,0) },
                            new Setter{ Property = Label.FontFamilyProperty , Value = new Binding("RegularFont", source: Theme.XFonts.Instasnce) },
                            new Setter{ Property = Label.FontSizeProperty , Value = 12d },
                            new Setter{ Property = Label.TextColorProperty , Value = Application.Current.Resources["GrayBlue"] },
                            new Setter{ Property = View.VerticalOptionsProperty , Value = LayoutOptions.CenterAndExpand },
                            new Setter{ Property = Label.VerticalTextAlignmentProperty , Value = TextAlignment.Center },
                            new Setter{ Property = Label.HorizontalTextAlignmentProperty , Value = TextAlignment.Center },
                            new Setter{ Property = View.HorizontalOptionsProperty , Value = LayoutOptions.EndAndExpand },
                        }
                    }
                },
                {
                    "FrameStyle",
                    new Style(typeof(Frame))
                    {
                        Setters =
                        {
                            new Setter{ Property = View.MarginProperty , Value = new Thickness(12,0) },
                            new Setter{ Property = Xamarin.Forms.Layout.PaddingProperty , Value = new Thickness(10) },
                            new Setter{ Property = VisualElement.BackgroundColorProperty , Value = Application.Current.Resources["White"] },
                            new Setter{ Property = Frame.BorderColorProperty , Value = Application.Current.Resources["FrameBorderOp20"] },
                            new Setter{ Property = Frame.CornerRadiusProperty , Value = 8f },
                            new Setter{ Property = Frame.HasShadowProperty , Value = false },
                        }
                    }
                },
            };

            NavigationPage.SetHasBackButton(this, false);
            NavigationPage.SetHasNavigationBar(this, false);

            var basePage = new BaseContentPage();
            basePage.SetBinding(BaseContentPage.FirstItem_ClickCommand_BaseProperty, "BackBtnCommand");
            basePage.SetValue(BaseContentPage.FirstItem_Icon_BaseProperty, Theme.FACodes.ChevronLeft);
            basePage.SetBinding(BaseContentPage.NavBarText_BaseProperty, "PageTitle");

            // Language row
            var languageTap = new TapGestureRecognizer();
            languageTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowLanguagePopupCommand");
            languageTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", source: LanguageListSheet));

            var languageIcon = new Theme.FAControl { Text = Theme.FACodes.World };
            languageIcon.SetDynamicResource(VisualElement.StyleProperty, "IconStyle");

            var languageTitle = new Label
            {
                Style = (Style)this.Resources["FrameTitleStyle"], Text = Translate("Language")
            };
            Grid.SetColumn(languageTitle, 1);

            var languageValue = new Label { Style = (Style)this.Resources["FrameTitleSmallerStyle"] };
            Grid.SetColumn(languageValue, 2);
            languageValue.SetBinding(Label.TextProperty, "SelectedLangauage");

            var languageChevron = CreateChevron();

            var languageFrame = new Frame
            {
                Style = (Style)this.Resources["FrameStyle"],
                Content = new Grid
                {
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*,Auto,Auto"),
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    ColumnSpacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children = { languageIcon, languageTitle, languageValue, languageChevron }
                }
            };
            languageFrame.GestureRecognizers.Add(languageTap);

            // Country row
            var countryTap = new TapGestureRecognizer();
            countryTap.SetBinding(TapGestureRecognizer.CommandProperty, "ShowCountryPopupCommand");
            countryTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(".", source: CountryListSheet));

            var countryIcon = new Theme.FAControl
            {
                Style = (Style)this.Resources["IconStyle"], Text = Theme.FACodes.Flag
            };

            var countryTitle = new Label
            {
                Style = (Style)this.Resources["FrameTitleStyle"], Text = Translate("Country")
            };
            Grid.SetColumn(countryTitle, 1);

            var countryValue = new Label { Style = (Style)this.Resources["FrameTitleSmallerStyle"] };
            Grid.SetColumn(countryValue, 2);
            countryValue.SetBinding(Label.TextProperty, "SelectedCountry");

            var countryChevron = CreateChevron();

            var countryFrame = new Frame
            {
                Style = (Style)this.Resources["FrameStyle"],
                Content = new Grid
                {
                    ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*,Auto,Auto"),
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    ColumnSpacing = 0,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children = { countryIcon, countryTitle, countryValue, countryChevron }
                }
            };
            Grid.SetRow(countryFrame, 1);
            countryFrame.GestureRecognizers.Add(countryTap);

            // Terms and privacy links
            var termsLabel = CreateLinkLabel("TermsAndConditions", "Terms");
            var privacyLabel = CreateLinkLabel("PrivacyPolicy", "Privacy");

            var linksLayout = new StackLayout
            {
                Padding = new Thickness(20), Spacing = 15, VerticalOptions = LayoutOptions.EndAndExpand, HorizontalOptions = LayoutOptions.Center,
                Children = { termsLabel, privacyLabel }
            };
            Grid.SetRow(linksLayout, 2);

            // Version
            var versionName = new Label();
            versionName.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: Theme.XFonts.Instasnce));
            versionName.SetBinding(Label.TextProperty, "VersionName");

            var versionLayout = new StackLayout
            {
                Padding = new Thickness(20), VerticalOptions = LayoutOptions.EndAndExpand, HorizontalOptions = LayoutOptions.Center, Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label{ Text = Translate("CurrentVersion") },
                    versionName
                }
            };
            Grid.SetRow(versionLayout, 3);

            var contentGrid = new Grid
            {
                Padding = new Thickness(0,15),
                RowDefinitions =
                {
                    new RowDefinition{Height = GridLength.Auto},
                    new RowDefinition{Height = GridLength.Auto},
                    new RowDefinition{Height = GridLength.Star},
                    new RowDefinition{Height = GridLength.Auto}
                },
                Children = { languageFrame, countryFrame, linksLayout, versionLayout }
            };

            // Country sheet
            CountryListSheet.IsVisible = false;
            CountryListSheet.SetDynamicResource(SheetContainer.SheetBackGroundProperty, "White");
            CountryListSheet.SheetHeight = SheetHeightForPlatform();
            var countrySheet = new SettingSheet { PopUpHeader = Translate("ChooseACountry") };
            countrySheet.SetBinding(SettingSheet.CollectionProperty, "CountryList");
            countrySheet.SetBinding(SettingSheet.SelectCommandProperty, "ChangeLocationCommand");
            CountryListSheet.SetValue(SheetContainer.SheetContentProperty, countrySheet);

            // Language sheet
            LanguageListSheet.IsVisible = false;
            LanguageListSheet.SetDynamicResource(SheetContainer.SheetBackGroundProperty, "White");
            LanguageListSheet.SheetHeight = SheetHeightForPlatform();
            var languageSheet = new SettingSheet { PopUpHeader = Translate("ChangeLanguage") };
            languageSheet.SetBinding(SettingSheet.CollectionProperty, "LanguageList");
            languageSheet.SetBinding(SettingSheet.SelectCommandProperty, "ChangeLanguageCommand");
            LanguageListSheet.SetValue(SheetContainer.SheetContentProperty, languageSheet);

            basePage.ContentView = new Grid
            {
                Children = { contentGrid, CountryListSheet, LanguageListSheet }
            };

            Content = basePage;
        }

        static string Translate(string key)
        {
            // Resolves the text once through the markup extension with no service provider; the
            // result is a plain string, not a binding.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        static double SheetHeightForPlatform()
        {
            // iOS gets 300 and Android 240; any other platform falls back to the bindable
            // property's default.
            if (Device.RuntimePlatform == Device.iOS)
                return 300d;
            if (Device.RuntimePlatform == Device.Android)
                return 240d;
            return (double)SheetContainer.SheetHeightProperty.DefaultValue;
        }

        static Theme.FAControl CreateChevron()
        {
            var chevron = new Theme.FAControl();
            chevron.SetBinding(Label.FontFamilyProperty, new Binding("FA_Regular", source: Theme.FAControl.Instasnce));
            Grid.SetColumn(chevron, 3);
            chevron.SetDynamicResource(VisualElement.StyleProperty, "IconStyle");
            chevron.Text = Theme.FACodes.ChevronLeft;

            // Matches the bound Rtl value against the string "False"; on a match the chevron
            // points right, otherwise it keeps the left-pointing glyph.
            var rtlTrigger = new DataTrigger(typeof(Theme.FAControl))
            {
                Binding = new Binding("Rtl"),
                Value = "False"
            };
            rtlTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = Theme.FACodes.ChevronRight });
            chevron.Triggers.Add(rtlTrigger);
            return chevron;
        }

        static Label CreateLinkLabel(string textKey, string commandParameter)
        {
            var label = new Label
            {
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate(textKey),
                TextColor = Color.FromRgb(4, 93, 173),
                TextDecorations = TextDecorations.Underline
            };
            label.SetBinding(Label.FontFamilyProperty, new Binding("RegularFont", source: Theme.XFonts.Instasnce));

            // Both links share one command, and this fixed parameter tells the links apart.
            var tap = new TapGestureRecognizer { CommandParameter = commandParameter };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "TermsAndPrivacyCommand");
            label.GestureRecognizers.Add(tap);
            return label;
        }
    }
}
