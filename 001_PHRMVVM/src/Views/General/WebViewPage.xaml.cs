/*
 * Hosts a web view that reacts to "Back" and "Reload" messages from its view model, and whose
 * navigation events switch the view model's loading state on and off. The message subscriptions
 * exist only between appearing and disappearing. A back request first steps through the web view's
 * own history, and hands over to the view model's GoBack once that history is used up.
 */
using PHR_MVVM.ViewModels.General;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static PHR_MVVM.Theme.FACodes;

namespace PHR_MVVM.Views.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewPage : ContentPage
    {
        public WebViewPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Subscribe<WebViewViewModel>(this, "Back", async (sender) =>
            {
                if (webview.CanGoBack)
                {
                    webview.GoBack();
                }
                else
                {
                    await ((WebViewViewModel)BindingContext).GoBack();
                }
            });
            MessagingCenter.Subscribe<WebViewViewModel>(this, "Reload", (sender) =>
            {
                webview.Reload();
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<WebViewViewModel>(this, "Back");
            MessagingCenter.Unsubscribe<WebViewViewModel>(this, "Reload");
        }

        private void webview_Navigated(object sender, WebNavigatedEventArgs e)
        {
            (BindingContext as WebViewViewModel)?.HideLoadingCommand?.Execute();
        }

        /// <summary>
        /// Navigating shows the loading state at the start of each page load, and Navigated hides
        /// it at the end.
        /// </summary>
        private void webview_Navigating(object sender, WebNavigatingEventArgs e)
        {
            (BindingContext as WebViewViewModel)?.ShowLoadingCommand?.Execute();
        }
    }
}
