using PHR_MVVM.ViewModels.GalteRiaTabbedPage;
using PHR_MVVM.ViewModels.General;
using PHR_MVVM.ViewModels.Onboarding;
using PHR_MVVM.Views.GalteRiaTabbedPage;
using PHR_MVVM.Views.General;
using PHR_MVVM.Views.Onboarding;
using Prism.Ioc;
using Prism.Modularity;
using Xamarin.Forms;

namespace PHR_MVVM.PrismModules
{
    /// <summary>
    /// Registers each page under the name the code navigates to, with its view model.
    /// </summary>
    internal class NavigationModule : IModule
    {
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<OnboardingPage, OnboardingPageViewModel>("OnboardingPage");
            containerRegistry.RegisterForNavigation<WelcomePage, WelcomeViewModel>("Welcome");
            containerRegistry.RegisterForNavigation<GalteRiaMainPage, GalteRiaMainPageViewModel>("GalteRiaMainPage");
            containerRegistry.RegisterForNavigation<SettingsPage, SettingsViewModel>("Settings");
            containerRegistry.RegisterForNavigation<WebViewPage, WebViewViewModel>("WebViewPage");
            containerRegistry.RegisterForNavigation<ComplainPage, ComplainPageViewModel>("ComplainPage");
            containerRegistry.RegisterForNavigation<NewUpdateAvalaiblePage, NewUpdateAvalaiblePageViewModel>("NewUpdateAvalaiblePage");
            // Account (issue 4): log in, register, verify, reset password, family member, profile
            containerRegistry.RegisterForNavigation<Views.Authentication.Login, ViewModels.Authentication.LoginViewModel>("Login");
            containerRegistry.RegisterForNavigation<Views.Authentication.Register, ViewModels.Authentication.RegisterViewModel>("Register");
            containerRegistry.RegisterForNavigation<Views.Authentication.ForgetPass, ViewModels.Authentication.ForgetPasswordViewModel>("ForgetPass");
            containerRegistry.RegisterForNavigation<Views.Authentication.VerificationCode, ViewModels.Authentication.VerificationCodeViewModel>("VerificationCode");
            containerRegistry.RegisterForNavigation<Views.Authentication.ResetPassword, ViewModels.Authentication.ResetPasswordViewModel>("ResetPassword");
            containerRegistry.RegisterForNavigation<Views.Authentication.RelatedAccountInfo, ViewModels.RelatedAccountInfoViewModel>("RelatedAccountInfo");
            containerRegistry.RegisterForNavigation<ProfileView, ViewModels.ProfileViewViewModel>("ProfileView");
        }
    }
}
