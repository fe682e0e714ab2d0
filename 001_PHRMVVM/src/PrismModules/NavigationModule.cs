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
            // Articles and Risk
            containerRegistry.RegisterForNavigation<Views.Articles.ArticlesListPage, ViewModels.Articles.ArticlesListPageViewModel>("ArticlesList");
            containerRegistry.RegisterForNavigation<Views.Articles.ArticleDetailsPage, ViewModels.Articles.ArticleDetailsPageViewModel>("ArticleDetails");
            containerRegistry.RegisterForNavigation<Views.RiskAssessment.RiskAssessmentSpecialityPage, ViewModels.RiskAssessment.RiskAssessmentSpecialityPageViewModel>("RiskAssessmentSpeciality");
            containerRegistry.RegisterForNavigation<Views.RiskAssessment.RiskAssessmentQuestionsPage, ViewModels.RiskAssessmentQuestionsPageViewModel>("RiskAssessmentQuestionsPage");
            containerRegistry.RegisterForNavigation<Views.RiskAssessment.ToWhomPage, ViewModels.RiskAssessment.ToWhomPageViewModel>("ToWhomPage");
            containerRegistry.RegisterForNavigation<Views.RiskAssessment.ResultOfAssessmentPage, ViewModels.RiskAssessment.ResultOfAssessmentPageViewModel>("ResultOfRiskAssessment");
        }
    }
}
