/*
 * Shows three fixed onboarding slides, each with an image and a header and body text from
 * resources, sized to 90% of the screen, plus a command that leaves onboarding for the welcome
 * page.
 */
using System.Collections.ObjectModel;
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using Prism.Commands;
using Prism.Navigation;

namespace PHR_MVVM.ViewModels.Onboarding
{
    public class OnboardingPageViewModel : BaseViewModel
    {
        public DelegateCommand NavigatToWelcomePageCommand { get; }

        public ObservableCollection<OnBoardingModel> OnboardingList { get; set; }

        /// <summary>
        /// Takes 90% of the stored screen width; a size that has not been stored yet is handled in
        /// the constructor.
        /// </summary>
        private double _currentScreenWidth = ApplicationProperties.ScreenWidth * 0.9;
        public double CurrentScreenWidth
        {
            get => _currentScreenWidth;
            set => SetProperty(ref _currentScreenWidth, value);
        }

        private double _currentScreenHeight = ApplicationProperties.ScreenHeight * 0.9;
        public double CurrentScreenHeight
        {
            get => _currentScreenHeight;
            set => SetProperty(ref _currentScreenHeight, value);
        }

        public OnboardingPageViewModel(IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            NavigatToWelcomePageCommand = new BaseCommandHandler(NavigatToWelcomePageCommandExt, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            OnboardingList = new ObservableCollection<OnBoardingModel>();
            OnboardingList.Add(new OnBoardingModel() { ImageName = "onboardingOne.png", ContentText = Resource.onboardingbodyoneTxt, HeaderText = Resource.onboardingtitleoneTxt });
            OnboardingList.Add(new OnBoardingModel() { ImageName = "onboardingTow.png", ContentText = Resource.onboardingbodytowTxt, HeaderText = Resource.onboardingtitletowTxt });
            OnboardingList.Add(new OnBoardingModel() { ImageName = "onboardingThree.png", ContentText = Resource.onboardingbodythreeTxt, HeaderText = Resource.onboardingtitlethreeTxt });

            // A size below 1 means none was stored, so a fixed 400 by 600 is used instead; e.g. a
            // stored width of 0 gives 0 * 0.9 = 0 and falls back to 400.
            if (CurrentScreenWidth < 1)
            {
                CurrentScreenWidth = 400;
            }
            if (CurrentScreenHeight < 1)
            {
                CurrentScreenHeight = 600;
            }
        }

        #region Private Methods

        /// <summary>
        /// The path starts with "/", which in Prism resets the navigation stack, so going back does
        /// not return to onboarding.
        /// </summary>
        private async System.Threading.Tasks.Task NavigatToWelcomePageCommandExt()
        {
            await NavigateToAsync("/Welcome", null);
        }

        #endregion
    }
    /// <summary>
    /// One slide: its image file name and its localized header and body texts.
    /// </summary>
    public class OnBoardingModel
    {
        public string ImageName { get; set; }
        public string HeaderText { get; set; }
        public string ContentText { get; set; }
    }
}
