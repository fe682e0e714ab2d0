/*
 * Loads a paged list of articles from _articlesContext, maps them to ArticlesUI items for binding,
 * and offers commands to open, like, favorite, share or comment on an article, load more, or go
 * back. OnNavigatedTo calls GetArticles, which stores the keyword and page number that
 * LoadMoreArticlesExecute later advances, so paging always continues the last query. The loading,
 * like, favorite and open-details handlers share IsBusy and return early when it is set, rather
 * than queueing. Like and favorite results are written onto the matching item already in
 * ArticlesList.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Models.Article;
using PHR_MVVM.Singletons;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PHR_MVVM.ViewModels.Articles
{
    public class ArticlesListPageViewModel : BaseViewModel
    {
        #region --- Private or protected attributes ---

        /// <summary>
        /// Starts as an empty collection so bindings and the Count check in LoadMoreArticlesExecute
        /// have a list before the first load; GetArticles replaces it and LoadMoreArticlesExecute
        /// appends to it.
        /// </summary>
        private ObservableCollection<ArticlesUI> _ArticlesList = new ObservableCollection<ArticlesUI>();
        /// <summary>
        /// Set by GetArticles to 1, or to 0 when a keyword is given, and pre-incremented by each
        /// load-more. For example, after a keyword search the first load-more requests page 1.
        /// </summary>
        public int pageNumber = 1;
        /// <summary>
        /// Stored by GetArticles and passed again by LoadMoreArticlesExecute, so extra pages come
        /// from the same search.
        /// </summary>
        public string searchKeyword;
        private bool isArticlesVisible;

        #endregion


        #region --- Public properties ---

        public bool IsArticlesVisible
        {
            get { return isArticlesVisible; }
            set { SetProperty(ref isArticlesVisible, value); }
        }
        public ObservableCollection<ArticlesUI> ArticlesList
        {
            get { return _ArticlesList; }
            set { SetProperty(ref _ArticlesList, value); }
        }
        #endregion


        #region --- Command ---

        public DelegateCommand<object> GoToArticleDetails { get; set; }
        public DelegateCommand<object> LikeArticleCommand { get; set; }
        public DelegateCommand<object> CommentIconClickedCommand { get; set; }
        public DelegateCommand<object> ShareArticleURLCommand { get; set; }
        public DelegateCommand<object> AddArticleToFavoriteCommand { get; set; }
        public DelegateCommand<object> GoBackCommand { get; set; }
        public DelegateCommand<object> LoadMoreArticlesCommand { get; set; }
        #endregion

        #region --- Constructor ---
        public ArticlesListPageViewModel(IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            // Each command can run only while IsNotNavigating is true. GoBack and LoadMore are
            // built without the LogUnhandledException handler.
            GoToArticleDetails = new BaseCommandHandler<object>(GoToArticleDetailsExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            LikeArticleCommand = new BaseCommandHandler<object>(LikeArticleExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            CommentIconClickedCommand = new BaseCommandHandler<object>(CommentIconClickedCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            ShareArticleURLCommand = new BaseCommandHandler<object>(ShareArticleURLExec, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            AddArticleToFavoriteCommand = new BaseCommandHandler<object>(AddArticleToFavoriteExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            GoBackCommand = new BaseCommandHandler<object>(GoBackCommandExecute).ObservesCanExecute(() => IsNotNavigating);

            LoadMoreArticlesCommand = new BaseCommandHandler<object>(LoadMoreArticlesExecute).ObservesCanExecute(() => IsNotNavigating);
        }
        #endregion

        #region --- Event or command methods ---

        //--- getMoreArticles 
        private async void LoadMoreArticlesExecute(object obj)
        {
            if (!CheckNetworkConnection())
                return;
            if (IsBusy) return;
            // Page size is 10, so fewer than 10 items means the first page was already short and
            // no further page is requested.
            if (ArticlesList?.Count < 10)
            {
                return;
            }

            try
            {
                // Setting IsBusy before the await blocks the other guarded handlers, and repeated
                // scroll triggers, until this request finishes.
                IsBusy = true;

                // Load more Articles
                var result = await _articlesContext.GetArticles(++pageNumber, 10, searchKeyword, GetUserId());

                // Each mapped item is appended to the existing collection, so items already on
                // screen stay in place and the new ones follow them.
                foreach (var item in Mapper.Map<ObservableCollection<ArticlesUI>>(result.data))
                {
                    ArticlesList.Add(item);
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                // IsBusy is cleared on failure as well. If it stayed set, every guarded handler
                // would return early for the rest of the page's life.
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        //--- GoBackCommandExecute
        private async Task GoBackCommandExecute(object obj)
        {
            // Sets the dashboard singleton's articles-need-update value to true before navigating
            // back.
            SingletonDashboardInfo.CurrentInstance.SetArticlesNeedUpdateValue(true);
            await GoBackAsync(useModalNavigation: false);
        }

        private async void AddArticleToFavoriteExecute(object obj)
        {
            if (obj == null)
                return;

            if (!CheckNetworkConnection())
                return;

            if (IsBusy) return;

            try
            {
                IsBusy = true;
                int fav_status;
                ArticlesUI item;

                ArticlesUI ArticleObj = (ArticlesUI)obj;
                // Toggle: an article that is currently a favorite sends 0, any other sends 1.
                if (ArticleObj.user_favorite == true)
                {
                    fav_status = 0;
                }
                else
                {
                    fav_status = 1;
                }

                // add Article To Favorite Or Not
                var result = await _articlesContext.AddArticleToFavoriteOrNot(ArticleObj.id, GetUserId(), fav_status);

                // The item is looked up in ArticlesList by id, and the result is written onto that
                // instance rather than onto the command parameter.
                item = ArticlesList.FirstOrDefault(x => x.id == ArticleObj.id);

                // The new state comes from the server message, not from the status that was sent.
                // Any message other than Resource.ArrticleIsFav marks the item as not a favorite.
                if (result.message == Resource.ArrticleIsFav)
                {
                    item.user_favorite = true;
                }
                else
                {
                    item.user_favorite = false;
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        private async Task ShareArticleURLExec(object obj)
        {
            ArticlesUI ArticleObj = obj as ArticlesUI;
            if (ArticleObj == null)
                return;

            try
            {
                // The share link is URI.BaseURLShare with the article slug appended.
                await Share.RequestAsync(URI.BaseURLShare + ArticleObj.slug);
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        private async void CommentIconClickedCommandExecute(object obj)
        {
            if (obj == null)
                return;

            ArticlesUI item = (ArticlesUI)obj;
            // ScrollToComment tells the details page to open at the comments section.
            NavigationParameters param = new NavigationParameters
                {
                    { "ArticleId", item.id },
                    { "ScrollToComment", true }
                };

            // Guests are sent to Login instead, with ReturnPage set so the flow can continue to
            // ArticleDetails with the same parameters.
            if (ApplicationProperties.IsGuest)
            {
                param.Add("ReturnPage", "ArticleDetails");
                await NavigateToAsync("Login", param, isModal: true);
            }
            else
            {
                await NavigateToAsync("ArticleDetails", param, isModal: true);
            }
        }

        private async void LikeArticleExecute(object obj)
        {
            if (obj == null)
                return;

            if (!CheckNetworkConnection())
                return;

            if (IsBusy) return;
            try
            {
                IsBusy = true;
                int like_status;
                ArticlesUI item;
                ArticlesUI ArticleObj = (ArticlesUI)obj;
                // Toggle: a liked article sends 0 (unlike), any other sends 1.
                if (ArticleObj.user_like == true)
                {
                    like_status = 0;
                }
                else
                {
                    like_status = 1;
                }

                // like status api call
                var result = await _articlesContext.LikeOrUnlikeArticle(ArticleObj.id, GetUserId(), like_status);

                item = ArticlesList.FirstOrDefault(x => x.id == ArticleObj.id);

                // The server message decides the outcome. For example, with likes 5 and user_like
                // false, the app sends 1; any reply other than Resource.UnlikedArticle sets
                // user_like true and likes 6.
                if (result.message == Resource.UnlikedArticle)
                {
                    item.user_like = false;
                    item.likes--;
                }
                else
                {
                    item.user_like = true;
                    item.likes++;
                }
                IsBusy = false;
            }

            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        } //---End of LikeArticleCommand

        //--- Open Article Command
        private async Task GoToArticleDetailsExecute(object item)
        {
            if (item == null)
                return;

            if (IsBusy) return;

            // IsBusy is held across the modal navigation, so a second tap cannot open the details
            // page twice.
            IsBusy = true;

            ArticlesUI pObj = item as ArticlesUI;
            NavigationParameters param = new NavigationParameters
            {
                { "ArticleId", pObj.id }
            };
            await NavigateToAsync("ArticleDetails", param, isModal: true);
            IsBusy = false;
        }
        #endregion

        #region ---Public helper methods ---

        /// <summary>
        /// Get all Articles
        /// </summary>
        public async Task GetArticles(string keyword)
        {
            if (!CheckNetworkConnection())
                return;

            if (IsBusy) return;

            try
            {
                IsBusy = true;
                searchKeyword = keyword;

                // A keyword search starts at page 0, while the unfiltered list starts at page 1.
                if (!string.IsNullOrEmpty(searchKeyword))
                {
                    pageNumber = 0;
                }
                else
                {
                    pageNumber = 1;
                }

                var result = await _articlesContext.GetArticles(pageNumber, 10, searchKeyword, GetUserId());

                // On an empty or null result, only the list is hidden. The previous ArticlesList
                // contents are left as they were.
                if (result.data == null || result.data.Count < 1)
                {
                    IsArticlesVisible = false;
                }
                else
                {
                    // The whole collection is replaced through the property setter, which raises a
                    // change notification so the view rebinds to the new list.
                    ArticlesList = Mapper.Map<System.Collections.Generic.List<ArticlesUI>>(result.data).ToObservableCollection();
                    IsArticlesVisible = true;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                // Any failure hides the list and clears IsBusy before logging.
                IsArticlesVisible = false;
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        #endregion

        #region --- Overrided methods ---

        public async override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Runs on every navigation to this page, including returning from details, and reloads
            // the unfiltered first page, discarding any search or extra pages.
            base.OnNavigatedTo(parameters);

            // Get Article's lists
            await GetArticles(null);
        }
        #endregion
    }
}
