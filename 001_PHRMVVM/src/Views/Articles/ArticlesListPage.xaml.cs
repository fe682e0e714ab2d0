/*
 * Shows a list of articles with a search box and routes user actions to the view model taken from
 * the binding context. Text of three or more characters fetches articles for that text, clearing
 * the box fetches with a null filter, and one or two characters leaves the list unchanged.
 */
using PHR_MVVM.ViewModels.Articles;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PHR_MVVM.Views.Articles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticlesListPage : ContentPage
    {
        private ArticlesListPageViewModel vm;

        public ArticlesListPage()
        {
            InitializeComponent();
            ArticlesCollection.ItemTemplate = new DataTemplate(CreateArticleTemplateView);
        }

        protected override void OnBindingContextChanged()
        {
            // The cast throws if the binding context is another type, and vm stays unset until a
            // context arrives.
            vm = (ArticlesListPageViewModel)BindingContext;
            base.OnBindingContextChanged();
        }

        protected override bool OnBackButtonPressed()
        {
            vm.GoBackCommand.Execute(null);
            // Returning true cancels the default back navigation, so only the command decides what
            // happens.
            return true;
        }

        private async void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // For null text the length is null and the comparison is false, so control reaches the
            // empty check instead.
            if(e.NewTextValue?.Length >= 3)
            {
                await vm.GetArticles(e.NewTextValue);
            }
            else if (string.IsNullOrEmpty(e.NewTextValue))
            {
                await vm.GetArticles(null);
            }
            
        }


    }
}
