/*
 * Drives the update-prompt page: one command opens the platform's store listing, and the other
 * returns to the previous page, marked as coming back from this prompt. IsIgnoreButtonEnabled lets
 * the view enable its ignore button only when the installed version, read through VersionTracking,
 * is not below the minimum supported version that ApplicationProperties holds for the running
 * platform. Both commands are created in the constructor, and every read of the property repeats
 * the version comparison.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Prism.Navigation;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.General
{
    public class NewUpdateAvalaiblePageViewModel : BaseViewModel
    {
        /// <summary>
        /// Recomputed on every read. It has no backing field, and nothing in this class raises a
        /// change notification for it, so the view sees the value from whenever it binds or reads
        /// it again.
        /// </summary>
        public bool IsIgnoreButtonEnabled
        {
            get { return CanUseAppMain(); }
        }
        public ICommand NewUpdateLaterCommand { get; set; }
        public ICommand GetNewUpdateCommand { get; set; }


        public NewUpdateAvalaiblePageViewModel(IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            initCommands();  
        }

        private void initCommands()
        {
            NewUpdateLaterCommand = new BaseCommandHandler(async () => await NewUpdateLater());
            GetNewUpdateCommand = new BaseCommandHandler(async () => await GetNewUpdate());
            
        }

        /// <summary>
        /// Goes back without animation and passes backFromUpdate = true in the navigation
        /// parameters to the previous page. The tracking event is sent only after the navigation
        /// completes.
        /// </summary>
        private async Task NewUpdateLater()
        {
            NavigationParameters parmenter = new NavigationParameters();
            parmenter.Add("backFromUpdate", true);
            await GoBackAsync(isAnimated: false,keyValuePairs:parmenter);
            EventsHelper.TrackEvent("OptionalUpdate_Later_Clickable");
        }

        private async Task GetNewUpdate()
        {
            // Nothing happens when the connectivity check fails.
            if (!CheckNetworkConnection())
                return;
            // Android opens the store listing in an external browser, and iOS opens it in the
            // system-preferred browser. Each branch returns right after opening.
            if (Device.RuntimePlatform == "Android")
            {
                await Browser.OpenAsync("https://play.google.com/store/apps/details?id=com.example.booking&hl=en_ZA", BrowserLaunchMode.External);
                return;
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                await Browser.OpenAsync("https://itunes.apple.com/us/app/example-app/id000000000?mt=8", BrowserLaunchMode.SystemPreferred);
                return;
            }
            if (CanUseApp())
                EventsHelper.TrackEvent("OptionalUpdate_Update_Clickable");
            else
                EventsHelper.TrackEvent("ForcedUpdate_Update_Clickable");
        }

        /// <summary>
        /// Returns true unless the platform's minimum version string is set and the installed
        /// version is lower. Both versions are split on dots and each part is parsed with
        /// int.TryParse, so a non-numeric part counts as 0. Platforms other than Android and iOS
        /// give true, as does an empty or null minimum.
        /// </summary>
        private bool CanUseAppMain()
        {
            bool CouldUseApp = true;
            if (Device.RuntimePlatform == "Android" && !string.IsNullOrEmpty(ApplicationProperties.MinimumAndroidSupportedVersion))
            {
                var CurrentVersion = VersionTracking.CurrentVersion.Split('.');
                int[] CurrentVersionNumber = new int[CurrentVersion.Length];
                for (int i = 0; i < CurrentVersion.Length; i++)
                {
                    int.TryParse(CurrentVersion[i], out CurrentVersionNumber[i]);
                }

                var NewVersion = ApplicationProperties.MinimumAndroidSupportedVersion.Split('.');
                int[] NewVersionNumber = new int[NewVersion.Length];
                for (int i = 0; i < NewVersion.Length; i++)
                {
                    int.TryParse(NewVersion[i], out NewVersionNumber[i]);
                }
                // Pads the installed version with zeros so it has at least as many parts as the
                // minimum. For example, installed 2.1 against minimum 2.1.4 compares as 2.1.0.
                // Installed parts beyond the minimum's length are never read.
                if (CurrentVersionNumber.Length < NewVersionNumber.Length)
                    Array.Resize(ref CurrentVersionNumber, NewVersionNumber.Length);

                int CurrentIndex = 0;
                int EvenValueIndex = 0;
                // Walks the parts from left to right, and the first differing part decides: a
                // lower minimum part means usable, a higher one means not. Example: installed
                // 1.2.3 against minimum 1.3 compares part 0 as 1 vs 1 (equal, so it continues),
                // then part 1 as 3 > 2, which gives false. If every part is equal, the result
                // stays true.
                foreach (int NewNumber in NewVersionNumber)
                {
                    if (NewNumber < CurrentVersionNumber[CurrentIndex])
                    {
                        CouldUseApp = true;
                        break;
                    }
                    else if (NewNumber > CurrentVersionNumber[CurrentIndex++] && EvenValueIndex >= CurrentIndex - 1)
                    {
                        CouldUseApp = false;
                        break;
                    }
                    else
                        EvenValueIndex++;
                }
            }
            else if (Device.RuntimePlatform == "iOS" && !string.IsNullOrEmpty(ApplicationProperties.MinimumIOSSupportedVersion))
            {
                var CurrentVersion = VersionTracking.CurrentVersion.Split('.');
                int[] CurrentVersionNumber = new int[CurrentVersion.Length];
                for (int i = 0; i < CurrentVersion.Length; i++)
                {
                    int.TryParse(CurrentVersion[i], out CurrentVersionNumber[i]);
                }

                var NewVersion = ApplicationProperties.MinimumIOSSupportedVersion.Split('.');
                int[] NewVersionNumber = new int[NewVersion.Length];
                for (int i = 0; i < NewVersion.Length; i++)
                {
                    int.TryParse(NewVersion[i], out NewVersionNumber[i]);
                }
                if (CurrentVersionNumber.Length < NewVersionNumber.Length)
                    Array.Resize(ref CurrentVersionNumber, NewVersionNumber.Length);

                int CurrentIndex = 0;
                int EvenValueIndex = 0;
                foreach (int NewNumber in NewVersionNumber)
                {
                    if (NewNumber < CurrentVersionNumber[CurrentIndex])
                    {
                        CouldUseApp = true;
                        break;
                    }
                    else if (NewNumber > CurrentVersionNumber[CurrentIndex++] && EvenValueIndex >= CurrentIndex - 1)
                    {
                        CouldUseApp = false;
                        break;
                    }
                    else
                        EvenValueIndex++;
                }
            }
            return CouldUseApp;
        }
    }
}
