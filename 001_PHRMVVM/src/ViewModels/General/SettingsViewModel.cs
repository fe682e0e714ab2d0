/*
 * Backs the settings page, where the user picks a country and a language from two bottom sheets,
 * opens the terms or privacy page, and sees the installed version. The constructor reads the
 * current location and language from ApplicationProperties to preset the selected labels and the
 * IsSelected flag in each list. A change writes the new value to ApplicationProperties, sends the
 * user configuration through TermsPrivacyContext for non-guest users, and then navigates to a main
 * page. Every command's CanExecute follows IsNotNavigating, and the change and terms handlers set
 * IsBusy around their awaits.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.Theme;

namespace PHR_MVVM.ViewModels.General
{
    class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Used both to save the user's language and country and to fetch the terms and privacy
        /// URLs.
        /// </summary>
        private readonly TermsPrivacyContext TermsPrivacyContext;
        public DelegateCommand<object> ChangeLanguageCommand { get; set; }
        public DelegateCommand<object> ChangeLocationCommand { get; set; }
        public DelegateCommand<object> ShowCountryPopupCommand { get; set; }
        public DelegateCommand<object> ShowLanguagePopupCommand { get; set; }
        public DelegateCommand<object> TermsAndPrivacyCommand { get; set; }
        private string PreviousPage { get; set; }

        /// <summary>
        /// Starts as a resource label and is replaced in the constructor by the localized name of
        /// the current country. List items are matched against this display text, not against a
        /// code.
        /// </summary>
        private string selectedCountry = Resource.Country;
        public string SelectedCountry
        {
            get { return selectedCountry; }
            set { SetProperty(ref selectedCountry, value); }
        }

        private string selectedLangauage = Resource.Language;
        public string SelectedLangauage
        {
            get { return selectedLangauage; }
            set { SetProperty(ref selectedLangauage, value); }
        }
        private string versionName;
        public string VersionName
        {
            get { return versionName; }
            set { SetProperty(ref versionName, value); }
        }
        /// <summary>
        /// Filled from the command parameter the first time its popup command runs, then reused on
        /// later calls.
        /// </summary>
        public SheetContainer CountrySheet { get; set; }
        public SheetContainer LanguageSheet { get; set; }

        private ObservableCollection<GeneralSettingModelUI> countryList = new ObservableCollection<GeneralSettingModelUI>();
        public ObservableCollection<GeneralSettingModelUI> CountryList
        {
            get { return countryList; }
            set { SetProperty(ref countryList, value); }
        }

        private ObservableCollection<GeneralSettingModelUI> languageList = new ObservableCollection<GeneralSettingModelUI>();
        public ObservableCollection<GeneralSettingModelUI> LanguageList
        {
            get { return languageList; }
            set { SetProperty(ref languageList, value); }
        }

        public SettingsViewModel(IMapper mapper, INavigationService navigationService,
            TermsPrivacyContext termsPrivacyContext) : base(mapper, navigationService)
        {
            TermsPrivacyContext = termsPrivacyContext;

            // The two change commands pass no exception handler and catch inside their own bodies.
            // The popup and terms commands pass LogUnhandledException as well.
            ChangeLanguageCommand = new BaseCommandHandler<object>(ChangeLanguageCommandExecute).ObservesCanExecute(() => IsNotNavigating);
            ChangeLocationCommand = new BaseCommandHandler<object>(ChangeLocationCommandExecute).ObservesCanExecute(() => IsNotNavigating);
            ShowCountryPopupCommand = new BaseCommandHandler<object>(ShowCountryPopupommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ShowLanguagePopupCommand = new BaseCommandHandler<object>(ShowLanguagePopupommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            TermsAndPrivacyCommand = new BaseCommandHandler<object>(TermsAndPrivacyCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            PageTitle = Resource.Settings;
            // Any location other than "ksa" (case-insensitive) shows Egypt, and any language other
            // than "ar" shows English.
            SelectedCountry = ApplicationProperties.Location.ToLower() == "ksa" ? Resource.KSA : Resource.Egypt;
            SelectedLangauage = ApplicationProperties.Language == "ar" ? Resource.ArabicLanguage : Resource.EnglishLanguage;

            // Each list has two items, and only the item whose Name equals the selected label
            // starts selected.
            CountryList = new ObservableCollection<GeneralSettingModelUI>() {
                new GeneralSettingModelUI() { Name=Resource.Egypt, Icon="Egypt", IconVisible=true,IsSelected=SelectedCountry==Resource.Egypt},
                new GeneralSettingModelUI() { Name=Resource.KSA, Icon="SaudiArabia", IconVisible=true, IsSelected=SelectedCountry==Resource.KSA}
            };
            LanguageList = new ObservableCollection<GeneralSettingModelUI>() {
                new GeneralSettingModelUI() { Name=Resource.EnglishLanguage, Icon="EnglishIcon", IconVisible=true, IsSelected=SelectedLangauage== Resource.EnglishLanguage },
                new GeneralSettingModelUI() { Name=Resource.ArabicLanguage, Icon="ArabicIcon", IconVisible=true, IsSelected=SelectedLangauage == Resource.ArabicLanguage }
            };

            VersionName = VersionTracking.CurrentVersion;
        }

        /// <summary>
        /// A null parameter does nothing. The parameter is cast to SheetContainer only when no
        /// sheet is stored yet; later calls open the stored sheet and ignore the parameter. A
        /// failed cast or open is logged, not rethrown.
        /// </summary>
        private async Task ShowCountryPopupommandExecute(object obj)
        {
            if (obj == null)
                return;
            try
            {
                if (CountrySheet == null)
                {
                    CountrySheet = (SheetContainer)obj;
                }
                await CountrySheet.OpenSheet();
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }

        }

        /// <summary>
        /// Same pattern as the country popup, applied to the language sheet.
        /// </summary>
        private async Task ShowLanguagePopupommandExecute(object obj)
        {
            if (obj == null)
                return;
            try
            {
                if (LanguageSheet == null)
                {
                    LanguageSheet = (SheetContainer)obj;
                }
                await LanguageSheet.OpenSheet();
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }

        }

        /// <summary>
        /// Steps run in this order: update the label and list flags, store the new location, save
        /// the server configuration for non-guests, wait 500 ms, track the event, call
        /// OpenSingletonUpdate, clear IsBusy, then navigate home. A parameter that is not a
        /// GeneralSettingModelUI, or a name missing from CountryList, throws a
        /// NullReferenceException. The catch logs it and shows an alert.
        /// </summary>
        private async Task ChangeLocationCommandExecute(object selectedLocationObj)
        {
            try
            {
                if (selectedLocationObj == null)
                    return;
                var selectedLocation = selectedLocationObj as GeneralSettingModelUI;
                SelectedCountry = selectedLocation.Name;
                CountryList.ForEach(X => X.IsSelected = false);
                CountryList.FirstOrDefault(x => x.Name == SelectedCountry).IsSelected = true;
                // The stored location is one of two fixed codes, "ksa" or "egypt", chosen by
                // comparing the lowercased display name with Resource.KsaSmall.
                // LocationHelpers.GetCountryId is called only after this assignment.
                ApplicationProperties.Location = selectedLocation.Name.ToLower() == Resource.KsaSmall ? "ksa" : "egypt";
                IsBusy = true;
                if (!ApplicationProperties.IsGuest)
                {
                    // Skipped for guests. For other users it sends the user ID, the current
                    // language and the country ID.
                    await TermsPrivacyContext.SetUserConfiguration(ApplicationProperties.UserID, ApplicationProperties.Language, LocationHelpers.GetCountryId());
                }
                await Task.Delay(500);
                if (ApplicationProperties.Location == "ksa")
                {
                    EventsHelper.TrackEvent("Country_KSA_Clicked");
                }
                else
                {
                    EventsHelper.TrackEvent("Country_Egypt_Clicked");
                }
                OpenSingletonUpdate();

                IsBusy = false;
                await NavigateToHomePage();
            }
            catch (Exception e)
            {
                // IsBusy is cleared before the alert is awaited, so it is not left set while the
                // alert is open.
                IsBusy = false;
                LogUnhandledException(e);
                await App.Current.MainPage.DisplayAlert("Error", "Something Went Wrong!", "TryAgain");
            }
        }


        /// <summary>
        /// Unlike the location handler, this one returns early when the chosen code already matches
        /// ApplicationProperties.Language (case-insensitive). The label and list flags are updated
        /// before that check, so picking the current language again only refreshes the selection
        /// flags.
        /// </summary>
        private async Task ChangeLanguageCommandExecute(object selectedLanguageObj)
        {
            try
            {
                if (selectedLanguageObj == null)
                    return;

                var selectedLanguage = selectedLanguageObj as GeneralSettingModelUI;
                SelectedLangauage = selectedLanguage.Name;
                LanguageList.ForEach(X => X.IsSelected = false);
                LanguageList.FirstOrDefault(x => x.Name == SelectedLangauage).IsSelected = true;
                // Any name other than the English label maps to "ar".
                string selectedLanguageCode = SelectedLangauage == Resource.EnglishLanguage ? "en" : "ar";
                if (ApplicationProperties.Language.ToLower().Equals(selectedLanguageCode.ToLower()))
                    return;
                // Setting Resource.Culture makes later resource lookups use the new culture.
                // ApplicationProperties.Language then stores its two-letter code, "en" or "ar".
                Resource.Culture = new CultureInfo(selectedLanguageCode.ToLower());
                ApplicationProperties.Language = Resource.Culture.TwoLetterISOLanguageName;
                IsBusy = true;
                if (ApplicationProperties.Language == "ar")
                {
                    EventsHelper.TrackEvent("Language_Arabic_Clicked");
                }
                else
                {
                    EventsHelper.TrackEvent("Language_English_Clicked");
                }
                // Fonts are switched using ApplicationProperties.FlowDirection, and only after the
                // new language has been stored.
                XFonts.Instasnce.switchFonts(ApplicationProperties.FlowDirection);
                await Task.Delay(500);
                if (!ApplicationProperties.IsGuest)
                {
                    await TermsPrivacyContext.SetUserConfiguration(ApplicationProperties.UserID, ApplicationProperties.Language, LocationHelpers.GetCountryId());
                }
                OpenSingletonUpdate();
                IsBusy = false;
                // The leading slash makes this an absolute Prism navigation, which replaces the
                // whole navigation stack, so every page is created again after the culture change.
                await NavigationService.NavigateAsync("/GalteRiaMainPage");
            }
            catch (Exception e)
            {
                IsBusy = false;
                LogUnhandledException(e);
                await App.Current.MainPage.DisplayAlert("Error", "Something Went Wrong!", "TryAgain");
            }
        }

        /// <summary>
        /// Three guards return without navigating: no network, already busy, or an empty parameter.
        /// "Terms" or "Privacy" fetches the matching URL and passes it with a localized title to
        /// WebViewPage, and an empty URL stops there. Any other non-empty string reaches the
        /// navigation with an empty parameter set.
        /// </summary>
        async Task TermsAndPrivacyCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
                return;

            if (IsBusy)
                return;

            IsBusy = true;
            try
            {
                string WebLink = obj as string;
                if (string.IsNullOrEmpty(WebLink))
                {
                    IsBusy = false;
                    return;
                }

                NavigationParameters parms = new NavigationParameters();
                if (WebLink == "Terms")
                {
                    string _termsLink = await TermsPrivacyContext.GetTermsURL();
                    if (String.IsNullOrEmpty(_termsLink))
                    {
                        IsBusy = false;
                        return;
                    }
                    parms.Add("Title", Resource.TermsAndConditions);
                    parms.Add("PageURL", _termsLink);
                }
                else if (WebLink == "Privacy")
                {
                    string _privacyLink = await TermsPrivacyContext.GetPrivacyURL();
                    if (String.IsNullOrEmpty(_privacyLink))
                    {
                        IsBusy = false;
                        return;
                    }
                    parms.Add("Title", Resource.PrivacyPolicy);
                    parms.Add("PageURL", _privacyLink);
                }
                await NavigateToAsync("WebViewPage", parms);
                // IsBusy is reset on every exit path, including the early returns and the catch,
                // so the busy guard above does not block later taps.
                IsBusy = false;
            }
            catch (Exception e)
            {
                IsBusy = false;
                LogUnhandledException(e);
            }
        }

        /// <summary>
        /// PreviousPage is read only when at least one parameter was passed.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ToList().Count() > 0)
                PreviousPage = parameters.GetValue<string>("PreviousPage");
        }
    }
}
