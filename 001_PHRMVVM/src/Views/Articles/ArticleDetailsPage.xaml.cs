/*
 * Code-behind for an article details page: the constructor sets item templates for three lists,
 * and while the page is shown it listens to its view model's ScrollToComment event to scroll the
 * comment editor into view and focus it. The handler is added in OnAppearing and removed in
 * OnDisappearing.
 */
using PHR_MVVM.ViewModels.Articles;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace PHR_MVVM.Views.Articles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleDetailsPage : ContentPage
    {
        private ArticleDetailsPageViewModel vm;
        public ArticleDetailsPage()
        {
            InitializeComponent();
            RelatedArticlesList.ItemTemplate = CreateRelatedArticleTemplate();
            BindableLayout.SetItemTemplate(RecommendedDoctorsList, new DataTemplate(LoadDoctorItemTemplate));
            BindableLayout.SetItemTemplate(CommentsList, new DataTemplate(new CommentTemplateLoader { parentValues = new object[] { this } }.LoadDataTemplate));
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // BindingContext must already be an ArticleDetailsPageViewModel here, or the cast
            // throws.
            vm = (ArticleDetailsPageViewModel)BindingContext;
            vm.ScrollToComment += ScrollToCommentHandler;
        }

        private void RecommendedDoctors_HorizontalScroll(object sender, ScrolledEventArgs e)
        {
            Helpers.EventsHelper.TrackEvent("RecommendedDoctors_Scroll_HScroll", null);
        }

        private async void ScrollToCommentHandler(object sender, EventArgs e)
        {
            // Focus is requested only after the animated scroll completes.
            await MainScroll.ScrollToAsync(CommentEditor, ScrollToPosition.MakeVisible, true);
            CommentEditor.Focus();
        }

        protected override bool OnBackButtonPressed()
        {
            vm.GoBackCommand.Execute(null);
            CommentEditor.Unfocus();
            // Returning true suppresses default back navigation, leaving it to GoBackCommand.
            return true;
        }

        protected override void OnDisappearing()
        {
            // Pairs with OnAppearing so repeated appearances never stack duplicate handlers.
            vm.ScrollToComment -= ScrollToCommentHandler;
            base.OnDisappearing();
        }
    }
}
