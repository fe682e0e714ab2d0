/*
 * Backs the first-run welcome screen, where the user picks a country and a language before going
 * on to the home page. The constructor builds fixed two-item country and language lists, sets the
 * starting language from ApplicationProperties.Language and starts Loading. Loading fetches local
 * settings, registers the Syncfusion license once, and may push an update popup. Changing the
 * language switches culture and fonts, then reopens "/Welcome" with the language name and country
 * index, which OnNavigatedTo reads back to restore the picks. Next needs a selected country; it
 * stores the location, clears CheckAppUpdate and opens the home page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.Theme;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Syncfusion.DataSource.Extensions;
using Syncfusion.Licensing;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.General
{
    public class WelcomeViewModel : BaseViewModel
    {
        #region Context

        private readonly TermsPrivacyContext TermsPrivacyContext;
        private readonly ArticlesContext ArticlesContext;

        #endregion

        #region Commands

        public DelegateCommand<object> NextButtonCommand { get; set; }
        public DelegateCommand<object> ChangeCountryCommand { get; set; }
        public DelegateCommand<object> TermsAndPrivacyCommand { get; set; }
        public DelegateCommand<object> ShowCountryPopupCommand { get; set; }
        public DelegateCommand<object> ShowLanguagePopupCommand { get; set; }
        public ICommand LoadingCommand { get; set; }
        public DelegateCommand<object> ChangeLanguageCommand { get; set; }

        #endregion

        #region Props


        /// <summary>
        /// Holds the display name of the language (Resource.EnglishLanguage or
        /// Resource.ArabicLanguage), not a culture code, and list items are matched against it by
        /// Name.
        /// </summary>
        private string selectedLanguage;
        public string SelectedLanguage
        {
            get => selectedLanguage;
            set => SetProperty(ref selectedLanguage, value);
        }


        private bool visibleCountryPicker;
        public bool VisibleCountryPicker
        {
            get => visibleCountryPicker;
            set => SetProperty(ref visibleCountryPicker, value);
        }

        /// <summary>
        /// Null until the user picks a country or OnNavigatedTo restores one; EnableNextButton
        /// follows whether it is set, and Next reads its Name.
        /// </summary>
        private GeneralSettingModelUI selectedCountry;
        public GeneralSettingModelUI SelectedCountry
        {
            get => selectedCountry;
            set => SetProperty(ref selectedCountry, value);
        }

        /// <summary>
        /// Shows the Resource.Country placeholder text until a country is chosen, then the chosen
        /// country's name.
        /// </summary>
        private string selectedCountryString = Resource.Country;
        public string SelectedCountryString
        {
            get => selectedCountryString;
            set => SetProperty(ref selectedCountryString, value);
        }

        /// <summary>
        /// Both sheets are taken from the command parameter the first time the matching popup
        /// command runs, then reused on later calls. selectedCountryChanged closes CountrySheet, so
        /// the country sheet must have been opened through its command first.
        /// </summary>
        public SheetContainer CountrySheet { get; set; }
        public SheetContainer LanguageSheet { get; set; }

        private bool enableNextButton;
        public bool EnableNextButton
        {
            get => enableNextButton;
            set => SetProperty(ref enableNextButton, value);
        }

        /// <summary>
        /// Positions matter: ChangeLanguageCommandExecute passes the index of SelectedCountry, and
        /// OnNavigatedTo indexes into the new instance's list. The constructor must therefore keep
        /// the same order in every instance: Egypt at 0, KSA at 1.
        /// </summary>
        private ObservableCollection<GeneralSettingModelUI> countryList = new ObservableCollection<GeneralSettingModelUI>();
        public ObservableCollection<GeneralSettingModelUI> CountryList
        {
            get => countryList;
            set => SetProperty(ref countryList, value);
        }

        private ObservableCollection<GeneralSettingModelUI> languageList = new ObservableCollection<GeneralSettingModelUI>();
        public ObservableCollection<GeneralSettingModelUI> LanguageList
        {
            get => languageList;
            set => SetProperty(ref languageList, value);
        }
        #endregion

        #region Cto

        public WelcomeViewModel(
            ArticlesContext articlesContext,
            TermsPrivacyContext termsPrivacyContext,
            IMapper mapper,
            INavigationService navigationService) : base(mapper, navigationService)
        {


            // Wraps the async Loading so the synchronous constructor can start it; OnAppearing
            // runs it again while CheckAppUpdate is set.
            LoadingCommand = new BaseCommandHandler(async () =>
            {
                await Loading();
            });

            // Each command that observes IsNotNavigating is disabled while a navigation is in
            // progress.
            NextButtonCommand = new BaseCommandHandler<object>(NextButtonCommandExecuteAsync, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            TermsAndPrivacyCommand = new BaseCommandHandler<object>(TermsAndPrivacyCommandExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            ChangeLanguageCommand = new BaseCommandHandler<object>(ChangeLanguageCommandExecute, exceptionHandler: LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            ShowCountryPopupCommand = new BaseCommandHandler<object>(ShowCountryPopupommandExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            ShowLanguagePopupCommand = new BaseCommandHandler<object>(ShowLanguagePopupommandExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            // Unlike the other commands, this one has no exception handler and does not observe
            // IsNotNavigating.
            ChangeCountryCommand = new BaseCommandHandler<object>(selectedCountryChanged);

            TermsPrivacyContext = termsPrivacyContext;
            ArticlesContext = articlesContext;

            // Example: with Language "ar", Arabic is shown; with any other value, including null,
            // English is shown.
            SelectedLanguage = ApplicationProperties.Language == "ar" ? Resource.ArabicLanguage : Resource.EnglishLanguage;

            // New item objects are created on every construction, so a selection carried across
            // navigation is passed as an index, not as a reference.
            CountryList = new ObservableCollection<GeneralSettingModelUI> {
                new GeneralSettingModelUI { Name = Resource.Egypt,Icon = "Egypt" ,IconVisible = true},
                new GeneralSettingModelUI { Name = Resource.KSA, Icon = "SaudiArabia",IconVisible = true}
            };

            // IsSelected is computed from SelectedLanguage, so the current language is shown as
            // marked as soon as the page opens.
            LanguageList = new ObservableCollection<GeneralSettingModelUI> {
                new GeneralSettingModelUI { Name = Resource.EnglishLanguage,Icon = "EnglishIcon",IconVisible = true,IsSelected = SelectedLanguage == Resource.EnglishLanguage},
                new GeneralSettingModelUI { Name = Resource.ArabicLanguage,Icon = "ArabicIcon",IconVisible = true,IsSelected = SelectedLanguage == Resource.ArabicLanguage}
            };
            
            EnableNextButton = false;

            LoadingCommand.Execute(null);
        }

        #endregion

        #region Index API

        /// <summary>
        /// obj is the SheetContainer from the view, and a null obj is ignored. Once LanguageSheet
        /// is set, a different obj passed later does not replace it.
        /// </summary>
        private async Task ShowLanguagePopupommandExecute(object obj)
        {
            if (obj == null)
                return;

            try
            {
                if (LanguageSheet == null)
                    LanguageSheet = (SheetContainer)obj;
                await LanguageSheet.OpenSheet();
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }

        }

        /// <summary>
        /// obj is an item of CountryList, so the reference comparison below finds it. All flags are
        /// cleared before one is set, so only one country is shown as selected.
        /// </summary>
        private void selectedCountryChanged(object obj)
        {
            if (obj == null)
                return;

            SelectedCountry = (GeneralSettingModelUI)obj;

            CountryList.ForEach(X => X.IsSelected = false);
            CountryList.FirstOrDefault(x => x == SelectedCountry).IsSelected = true;

            SelectedCountryString = SelectedCountry.Name;

            EnableNextButton = SelectedCountry != null;
            CountrySheet.CloseSheet();
        }

        /// <summary>
        /// Same lazy capture as for the language sheet: the first non-null container is kept and
        /// opened on every later call.
        /// </summary>
        private async Task ShowCountryPopupommandExecute(object obj)
        {

            if (obj == null)
                return;

            try
            {
                if (CountrySheet == null)
                    CountrySheet = (SheetContainer)obj;
                await CountrySheet.OpenSheet();
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reloads only while CheckAppUpdate is true. Next sets it to false, so coming back to this
        /// page after leaving it does not repeat the update check.
        /// </summary>
        public async override Task OnAppearing()
        {
            await base.OnAppearing();

            if (AppConfiguration.CheckAppUpdate)
            {
                LoadingCommand.Execute(null);
            }
        }


        private async Task Loading()
        {
            try
            {
                // Awaited first, so the license registration and the update check run only after
                // the local settings have been loaded.
                await ArticlesContext.GetMobileLocalSettings();

                // The flag lets the license be registered once per run, even though Loading can
                // run from both the constructor and OnAppearing.
                if (!AppConfiguration.SyncfusionLicenseRegistered)
                {
                    SyncfusionLicenseProvider.RegisterLicense(ApplicationProperties.SyncLicenseKey);
                    AppConfiguration.SyncfusionLicenseRegistered = true;
                }

                if (NeedUpdqate())
                {
                    // Static flag shared through BaseViewModel that marks the update popup as
                    // open. It is cleared by the Android update path, by cancel and in the error
                    // handler.
                    BaseViewModel.IsUpdatePopup = true;
                    // CanUseApp chooses between an optional and a forced update. When it is false,
                    // there is no close or cancel button, tapping the background does not dismiss
                    // the popup, and the cancel command cannot run, so the popup stays open.
                    await PopupNavigation.Instance.PushAsync(new Update_PopupDialog
                    {
                        PopupDialogTitle = Resource.NewUpdateTitleTxt,
                        MsgBody = Resource.NewUpdateMessageTxt,
                        ActionButtonText = Resource.UpdateTxt,
                        CenterImageSource = "Img_Update.png",
                        HasCloseButton = CanUseApp(),

                        HasCancelButton = CanUseApp(),
                        CloseWhenBackgroundIsClicked = CanUseApp(),

                        PopUpBackButtonCommand = new DelegateCommand<object>((obj) => { }),
                        ActionButtonCommand = new DelegateCommand(async () =>
                        {
                            try
                            {
                                // With no connection the tap does nothing and the popup stays
                                // open.
                                if (!CheckNetworkConnection()) return;

                                // On Android the code opens the Play Store and falls through to
                                // clear the flag and track an event. On iOS it returns right after
                                // opening the App Store, so the flag stays set and no event is
                                // tracked.
                                if (Device.RuntimePlatform == "Android")
                                {
                                    await Browser.OpenAsync(URI.PlayStore);
                                }
                                else if (Device.RuntimePlatform == "iOS")
                                {
                                    await Browser.OpenAsync(URI.AppStore, BrowserLaunchMode.SystemPreferred);

                                    return;
                                }

                                BaseViewModel.IsUpdatePopup = false;

                                if (CanUseApp())
                                {
                                    EventsHelper.TrackEvent("OptionalUpdate_Update_Clickable");
                                }
                                else
                                {
                                    EventsHelper.TrackEvent("ForcedUpdate_Update_Clickable");
                                }

                            }
                            catch (Exception ex)
                            {
                                BaseViewModel.IsUpdatePopup = false;
                                IsBusy = false;
                                LogUnhandledException(ex);
                            }
                        }).ObservesCanExecute(() => IsNotNavigating),

                        CancelButtonCommand = new DelegateCommand(async () =>
                        {
                            // Reachable only when CanUseApp is true, because the command's
                            // can-execute depends on it.
                            EventsHelper.TrackEvent("OptionalUpdate_Later_Clickable");

                            IsBusy = false;
                            await PopupNavigation.Instance.PopAsync();
                            BaseViewModel.IsUpdatePopup = false;
                        }, () => CanUseApp())
                    });
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }

        }

        /// <summary>
        /// obj must be a LanguageList item. The display name is mapped to "en" or "ar", and the
        /// resource culture and ApplicationProperties.Language are set from it. Fonts are switched
        /// for the new flow direction, then the code navigates to the absolute "/Welcome", which
        /// resets the stack and builds a new view model that reads the new language in its
        /// constructor.
        /// </summary>
        private async void ChangeLanguageCommandExecute(object obj)
        {
            var selectedLanguage = (GeneralSettingModelUI)obj;

            SelectedLanguage = selectedLanguage.Name;

            LanguageList.ForEach(X => X.IsSelected = false);
            LanguageList.FirstOrDefault(x => x.Name == SelectedLanguage).IsSelected = true;

            var lang = SelectedLanguage == Resource.EnglishLanguage ? "en" : "ar";

            // IsBusy is set around the synchronous culture and font switch and is cleared before
            // navigating.
            IsBusy = true;

            Resource.Culture = new CultureInfo(lang.ToLower());
            ApplicationProperties.Language = Resource.Culture.TwoLetterISOLanguageName;

            XFonts.Instasnce.switchFonts(ApplicationProperties.FlowDirection);

            IsBusy = false;

            var Param = new NavigationParameters();

            Param.Add("Language", SelectedLanguage);


            if (SelectedCountry != null)
            {
                // Example: if KSA is chosen, index 1 is sent and the new instance restores
                // CountryList[1].
                int selectedCountryIndex = CountryList.IndexOf(SelectedCountry);
                Param.Add("Country", selectedCountryIndex);
            }

            await NavigationService.NavigateAsync("/Welcome", Param);
        }

        /// <summary>
        /// obj is "Terms" or "Privacy"; any other value reaches no case and only clears IsBusy. The
        /// IsBusy guard drops taps while a URL fetch is running. An empty or null URL means no
        /// navigation happens.
        /// </summary>
        private async Task TermsAndPrivacyCommandExecute(object obj)
        {
            if (!CheckNetworkConnection())
                return;

            if (IsBusy)
                return;

            IsBusy = true;

            string type = obj as string;

            switch (type)
            {
                case "Terms":
                    var TermsURL = await TermsPrivacyContext.GetTermsURL();

                    if (!string.IsNullOrEmpty(TermsURL))
                    {
                        var Param = new NavigationParameters();
                        Param.Add("Title", Resource.TermsLabel);
                        Param.Add("PageURL", TermsURL);
                        // IsBusy is cleared before the web page opens, and again after the switch
                        // for the paths that do not navigate.
                        IsBusy = false;
                        await NavigateToAsync("WebViewPage", Param);
                    }
                    break;

                case "Privacy":
                    var PrivacyURL = await TermsPrivacyContext.GetPrivacyURL();

                    if (!string.IsNullOrEmpty(PrivacyURL))
                    {
                        var Param = new NavigationParameters();
                        Param.Add("Title", Resource.PrivacyLabel);
                        Param.Add("PageURL", PrivacyURL);
                        IsBusy = false;
                        await NavigateToAsync("WebViewPage", Param);
                    }
                    break;

            }

            IsBusy = false;
        }

        /// <summary>
        /// Needs SelectedCountry to be set, which EnableNextButton enforces in the UI; any
        /// exception resets IsBusy and is logged. The IsBusy guard prevents a second run while the
        /// first is still in progress.
        /// </summary>
        private async Task NextButtonCommandExecuteAsync(object obj)
        {
            try
            {
                if (!CheckNetworkConnection())
                {
                    return;
                }

                if (IsBusy) return;

                IsBusy = true;
                // Domain URLs are fetched from the server before the location is stored and before
                // moving on to the home page.
                await ArticlesContext.SetDomainURLsFromServer();

                // Compared case-insensitively through ToLower. Example: if the KSA resource name
                // was chosen, Location becomes "ksa"; any other country gives "egypt".
                ApplicationProperties.Location = SelectedCountry.Name.ToLower() == Resource.KSA.ToLower() ? "ksa" : "egypt";
                // Clearing this flag stops OnAppearing from starting Loading again.
                AppConfiguration.CheckAppUpdate = false;
                await NavigateToHomePage();
                // Events are tracked after the home-page navigation has been awaited.
                EventsHelper.TrackEvent("Welcome_Country_Clicked", new Dictionary<string, string>
                {
                    {"SelectedCountry", LocationHelpers.GetCountryId().ToString()}
                });
                EventsHelper.TrackEvent("Welcome_Language_Clicked", new Dictionary<string, string>
                {
                    {"SelectedLanguage", SelectedLanguage}
                });

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }

        }
        /// <summary>
        /// Restores the selection that ChangeLanguageCommandExecute passed. "Country" must be an
        /// int index into CountryList, and "Language" must be a display name that matches a
        /// LanguageList item's Name.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters.ContainsKey("Country"))
            {
                int CountryIndex = (int)parameters["Country"];

                SelectedCountry = CountryList[CountryIndex];
                SelectedCountryString = SelectedCountry.Name;

                CountryList.ForEach(X => X.IsSelected = false);
                CountryList.FirstOrDefault(x => x == SelectedCountry).IsSelected = true;
            }

            if (parameters.ContainsKey("Language"))
            {
                SelectedLanguage = parameters["Language"].ToString();

                LanguageList.ForEach(X => X.IsSelected = false);

                LanguageList.FirstOrDefault(x => x.Name == SelectedLanguage).IsSelected = true;
            }

            // Next is enabled only if a country was restored or was already selected on this
            // instance.
            EnableNextButton = SelectedCountry != null;
        }
        #endregion
    }
}
