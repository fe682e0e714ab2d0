/*
 * Drives an article details screen. On navigation it loads the article, then its recommended
 * doctors and related articles, then the first page of comments. It also exposes commands for
 * liking, favoriting, sharing and commenting, and for opening related articles or doctors. Several
 * handlers, including the like, favorite, comment and load methods, check a shared IsBusy flag and
 * return early while it is set, so a second tap during a request is dropped. GetDetailsOfArticle
 * clears IsBusy before calling GetCommentsOfArtice, which would otherwise return at once. Server
 * replies are mapped with AutoMapper into UI models, and the commands then change those models in
 * place.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Config;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Prism.Commands;
using Prism.Navigation;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Article;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Article;
using PHR_MVVM.Models.Reservation;
using PHR_MVVM.Singletons;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.Articles
{
    public class ArticleDetailsPageViewModel : BaseViewModel
    {
        #region PROPERTIES
        /// <summary>
        /// Source of recommended doctors, held apart from the articles context that the other
        /// server calls use.
        /// </summary>
        private readonly BookingContext _BookingContext;

        /// <summary>
        /// Card width for the related-articles strip before any data arrives; GetDetailsOfArticle
        /// recomputes it from how many related articles are shown.
        /// </summary>
        double widthOfRelatedArticles = ApplicationProperties.ScreenWidth - 12;
        public double WidthOfRelatedArticles { get { return widthOfRelatedArticles; } set { SetProperty(ref widthOfRelatedArticles, value); } }

        /// <summary>
        /// These labels are read from Resource on each get, so they follow Resource.Culture, which
        /// OnNavigatedTo sets to "ar".
        /// </summary>
        public string LoadMoreComment { get { return Resource.LoadMoreComments; } }
        public string LeaveComment { get { return Resource.LeaveComment; } }
        public string Related_Articles { get { return Resource.RelatedArticles; } }

        bool fromLoginToArticleDetails;
        public bool FromLoginToArticleDetails { get { return fromLoginToArticleDetails; } set { SetProperty(ref fromLoginToArticleDetails, value); } }

        /// <summary>
        /// Starts as an empty instance so bindings and commands have an object before the first
        /// load replaces it.
        /// </summary>
        DetailsOfArticleUI articleDetails = new DetailsOfArticleUI();
        public DetailsOfArticleUI ArticleDetails { get { return articleDetails; } set { SetProperty(ref articleDetails, value); } }

        ObservableCollection<ArticlesUI> relatedArticles = new ObservableCollection<ArticlesUI>();
        public ObservableCollection<ArticlesUI> RelatedArticles { get { return relatedArticles; } set { SetProperty(ref relatedArticles, value); } }

        CommentsOfArticleUIModel articleComments;
        public CommentsOfArticleUIModel ArticleComments { get { return articleComments; } set { SetProperty(ref articleComments, value); } }

        /// <summary>
        /// Last comments page fetched. ShowMoreCommentsExecute increments it before each request,
        /// and SendCommentCommandExecute resets it to 1.
        /// </summary>
        public int pageNumber = 1;
        /// <summary>
        /// Set true only when there are more than three comments and the user is not a guest; set
        /// false once the last page has been appended.
        /// </summary>
        bool isShowMoreComments;
        public bool IsShowMoreComments { get { return isShowMoreComments; } set { SetProperty(ref isShowMoreComments, value); } }

        string commentsCount;
        public string CommentsCount { get { return commentsCount; } set { SetProperty(ref commentsCount, value); } }

        string commentsText;
        /// <summary>
        /// Each change runs onCommentTextChange, which keeps the send button's enabled state and
        /// opacity in step with the text length.
        /// </summary>
        public string CommentsText { get { return commentsText; } set { SetProperty(ref commentsText, value, onCommentTextChange); } }

        bool sendCommentBtnEnable;
        public bool SendCommentBtnEnable { get { return sendCommentBtnEnable; } set { SetProperty(ref sendCommentBtnEnable, value); } }

        /// <summary>
        /// 0.3 matches the disabled state the button starts in, since an empty comment cannot be
        /// sent.
        /// </summary>
        double sendCommentBtnOpacity = 0.3;
        public double SendCommentBtnOpacity { get { return sendCommentBtnOpacity; } set { SetProperty(ref sendCommentBtnOpacity, value); } }

        /// <summary>
        /// Kept across navigations: if OnNavigatedTo gets no "ArticleId" key, the previous value is
        /// loaded again (0 on the first visit).
        /// </summary>
        public int ArticleId { get; set; }

        bool hasRelatedArticle;
        public bool HasRelatedArticle
        {
            get { return hasRelatedArticle; }
            set
            {
                SetProperty(ref hasRelatedArticle, value);
            }
        }

        //---- Related Doctors ----
        ObservableCollection<RecommendedDoctorListUIModel> recommendedDoctors;
        public ObservableCollection<RecommendedDoctorListUIModel> RecommendedDoctors
        {
            get => recommendedDoctors;
            set => SetProperty(ref recommendedDoctors, value);
        }

        bool haveRecommededDoctor;
        public bool HaveRecommendDoctor
        {
            get => haveRecommededDoctor;
            set => SetProperty(ref haveRecommededDoctor, value);
        }

        /// <summary>
        /// Set true when the server returns more than five doctors; nothing here sets it back to
        /// false.
        /// </summary>
        private bool _moreDoctors;
        public bool MoreDoctors
        {
            get => _moreDoctors;
            set => SetProperty(ref _moreDoctors, value);
        }

        /// <summary>
        /// Width for the doctors list; GetRecommendedDocs recomputes it from how many doctors are
        /// shown.
        /// </summary>
        double doctorsollectionViewSize = ApplicationProperties.ScreenWidth - 30;
        public double DoctorsollectionViewSize { get { return doctorsollectionViewSize; } set { SetProperty(ref doctorsollectionViewSize, value); } }

        //-------------------------
        #endregion

        #region COMMANDS
        public DelegateCommand<object> GoToArticleDetails { get; set; }
        public DelegateCommand SendCommentCommand { get; set; }
        public DelegateCommand<object> CommentIconClickedCommand { get; set; }
        public DelegateCommand<object> ShowMoreComments { get; set; }
        public DelegateCommand<object> ViewWholeComment { get; set; }
        public DelegateCommand<object> LikeArticleCommand { get; set; }
        public DelegateCommand<object> AddArticleToFavoriteCommand { get; set; }
        public DelegateCommand ShareArticleURLCommand { get; set; }
        public DelegateCommand<object> GoBackCommand { get; set; }

        //----Related Articles-----
        public DelegateCommand<object> CommentRelatedArticleCommand { get; set; }
        public DelegateCommand<object> LikeRelatedArticleCommand { get; set; }
        public DelegateCommand<object> ShareRelatedArticleURLCommand { get; set; }
        public DelegateCommand<object> AddRelatedArticleToFavoriteCommand { get; set; }

        //----Related Doctors-----
        public DelegateCommand<object> RecommendedDocCommand { get; set; }
        public DelegateCommand<object> NavigateToDoctorProfileCommand { get; set; }

        //-------------
        #endregion

        #region CONSTRUCTOR

        public ArticleDetailsPageViewModel(IMapper mapper, INavigationService navigationService, BookingContext bookingContext) : base(mapper, navigationService)
        {
            // Every command is disabled while IsNotNavigating is false, so a tap during a page
            // transition does nothing. All commands except GoBackCommand also route exceptions to
            // LogUnhandledException.
            AddArticleToFavoriteCommand = new BaseCommandHandler<object>(AddArticleToFavoriteExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            LikeArticleCommand = new BaseCommandHandler<object>(LikeArticleExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            ShareArticleURLCommand = new BaseCommandHandler(ShareArticleURLExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            GoBackCommand = new BaseCommandHandler<object>(GoBackCommandExecute)
                .ObservesCanExecute(() => IsNotNavigating);

            CommentIconClickedCommand = new BaseCommandHandler<object>(CommentIconClickedCommandExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            ShowMoreComments = new BaseCommandHandler<object>(ShowMoreCommentsExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            ViewWholeComment = new BaseCommandHandler<object>(ViewWholeCommentExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            GoToArticleDetails = new BaseCommandHandler<object>(GoToArticleDetailsExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            CommentRelatedArticleCommand = new BaseCommandHandler<object>(CommentRelatedArticleExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            LikeRelatedArticleCommand = new BaseCommandHandler<object>(LikeRelatedArticleExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            ShareRelatedArticleURLCommand = new BaseCommandHandler<object>(ShareRelatedArticleURLExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            AddRelatedArticleToFavoriteCommand = new BaseCommandHandler<object>(AddRelatedArticleToFavoriteExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            RecommendedDocCommand = new BaseCommandHandler<object>(RecommendedDocCommandExceute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            NavigateToDoctorProfileCommand = new BaseCommandHandler<object>(NavigateToDoctorProfileCommandExceute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            SendCommentCommand = new BaseCommandHandler(SendCommentCommandExecute, exceptionHandler: LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);

            _BookingContext = bookingContext;
        }

        #endregion

        /// <summary>
        /// Opens the doctor profile for booking. The doctor comes from the tapped item, the
        /// specialty id from the current article, and the consultation type is always video call.
        /// </summary>
        async void NavigateToDoctorProfileCommandExceute(object obj)
        {
            var doctor = (RecommendedDoctorListUIModel)obj;
            var param = new ReservationParameterModel()
            {
                doctorID = doctor.DoctorID,
                specialityName = doctor.SpecialtyName,
                specialityID = ArticleDetails.speciality_id,
                consultationType = ConsultationTypeEnum.VideoCall
            };
            var args = new NavigationParameters
            {
                {"reservationParameterModel",param }
            };

            // The event is tracked before navigating, so the click is recorded whatever the
            // navigation outcome.
            EventsHelper.TrackEvent("RecommendedDoctors_BookNow_Clicked");

            await NavigateToAsync("DoctorProfile", args, isModal: true);
        }
        /// <summary>
        /// "See all" for doctors: opens the doctor list filtered by the article's specialty and the
        /// video-call consultation type.
        /// </summary>
        async void RecommendedDocCommandExceute(object obj)
        {
            NavigationParameters args = new NavigationParameters
            {
                {"specialityID",  ArticleDetails.speciality_id},
                {"consultationType",  ConsultationTypeEnum.VideoCall}
            };

            EventsHelper.TrackEvent("RecommendedDoctors_SeeAll_Clicked");
            await NavigateToAsync("DoctorList", args, isModal: true);
        }

        /// <summary>
        /// Sending is allowed only at three or more characters. "ok" (2) leaves the button disabled
        /// at opacity 0.3; "yes" (3) enables it at opacity 1.
        /// </summary>
        void onCommentTextChange()
        {
            if (CommentsText.Length < 3)
            {
                SendCommentBtnOpacity = 0.3;
                SendCommentBtnEnable = false;
            }
            else
            {
                SendCommentBtnOpacity = 1;
                SendCommentBtnEnable = true;
            }
        }

        /// <summary>
        /// Toggles favorite on a related-article card. The request sends 0 when the card is already
        /// a favorite and 1 when it is not.
        /// </summary>
        async void AddRelatedArticleToFavoriteExecute(object obj)
        {
            // When offline or busy, the tap is dropped, not queued.
            if (!CheckNetworkConnection()) return; if (IsBusy) return;
            try
            {
                IsBusy = true;
                ArticlesUI article = (ArticlesUI)obj;
                int user_favorite = article.user_favorite ? 0 : 1;

                StatusModel result = await _articlesContext.AddArticleToFavoriteOrNot(article.id, GetUserId(), user_favorite);
                // The new state comes from the server message, not from the value sent. Only a
                // message equal to Resource.ArrticleIsFav marks the card as favorite; any other
                // message clears it. The card is found in RelatedArticles by id.
                RelatedArticles.FirstOrDefault(x => x.id == article.id).user_favorite = (result.message == Resource.ArrticleIsFav) ? true : false;

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Shares the related article's link, built by appending its slug to URI.BaseURLShare. A
        /// parameter that is not an ArticlesUI is ignored.
        /// </summary>
        async void ShareRelatedArticleURLExecute(object obj)
        {
            if (!(obj is ArticlesUI article)) return;

            try
            {
                await Share.RequestAsync(URI.BaseURLShare + article.slug);
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Uses the same toggle pattern as favorites, applied to the likes of a related card.
        /// </summary>
        async void LikeRelatedArticleExecute(object obj)
        {
            if (!CheckNetworkConnection()) return; if (IsBusy) return;
            try
            {
                IsBusy = true;
                ArticlesUI article = (ArticlesUI)obj;
                int user_like = article.user_like ? 0 : 1;

                StatusModel result = await _articlesContext.LikeOrUnlikeArticle(article.id, GetUserId(), user_like);
                ArticlesUI myArticle = RelatedArticles.FirstOrDefault(x => x.id == article.id);
                // Only the UnlikedArticle message counts as an unlike; any other reply is treated
                // as a like. Example: likes 10 with user_like true sends 0, and an UnlikedArticle
                // reply leaves likes 9 and user_like false.
                if (result.message == Resource.UnlikedArticle)
                {
                    myArticle.user_like = false;
                    myArticle.likes--;
                }
                else
                {
                    myArticle.user_like = true;
                    myArticle.likes++;
                }

                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Opens the related article scrolled to its comments. A guest is sent to Login first, with
        /// ReturnPage "ArticleDetails" and the same ArticleId and ScrollToComment values.
        /// </summary>
        async void CommentRelatedArticleExecute(object obj)
        {
            if (obj == null) return;

            ArticlesUI article = (ArticlesUI)obj;

            NavigationParameters param = new NavigationParameters();
            param.Add("ArticleId", article.id);
            param.Add("ScrollToComment", true);
            if (ApplicationProperties.IsGuest)
            {
                param.Add("ReturnPage", "ArticleDetails");
                await NavigateToAsync("Login", param, isModal: true);
            }
            else
                await NavigateToAsync("ArticleDetails", param, isModal: true);

        }

        /// <summary>
        /// Opens a related article on a new modal instance of this page, passing the current
        /// article as ParentArticleId. IsBusy blocks repeat taps until the navigation call returns.
        /// </summary>
        async Task GoToArticleDetailsExecute(object item)
        {
            if (item == null) return;
            if (IsBusy) return;
            IsBusy = true;

            ArticlesUI article = item as ArticlesUI;
            NavigationParameters param = new NavigationParameters();
            param.Add("ArticleId", article.id);
            param.Add("ParentArticleId", ArticleDetails.id);
            await NavigateToAsync("ArticleDetails", param, isModal: true);
            IsBusy = false;
        }

        /// <summary>
        /// Raised by CommentIconClickedCommandExecute for a signed-in user, and by OnNavigatedTo
        /// when the "ScrollToComment" parameter is true.
        /// </summary>
        public event EventHandler ScrollToComment;
        /// <summary>
        /// Posts CommentsText for the current article and, on a "success" status, reloads the
        /// comments from page one.
        /// </summary>
        async void SendCommentCommandExecute()
        {
            if (!CheckNetworkConnection()) return; if (IsBusy) return;

            try
            {
                IsBusy = true;
                var result = await _articlesContext.AddCommentToArticle(ArticleDetails.id, GetUserId(), CommentsText);
                // Cleared before the reload because GetCommentsOfArtice returns at once while
                // IsBusy is true.
                IsBusy = false;
                if (result.status == "success")
                {
                    // Reset so later "show more" taps continue from page 2 of the refreshed list.
                    // Clearing CommentsText also disables the send button through
                    // onCommentTextChange.
                    pageNumber = 1;
                    CommentsText = string.Empty;
                    await GetCommentsOfArtice(ArticleDetails.id);
                }

            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Expands a truncated comment in place by changing flags on the tapped item; no server
        /// call is made.
        /// </summary>
        void ViewWholeCommentExecute(object obj)
        {
            if (obj == null) return;
            DetailsOfCommentUI comment = (DetailsOfCommentUI)obj;
            comment.ViewFullContent = true;
            comment.IsViewMore = false;
        }

        /// <summary>
        /// Appends the next page of comments to the existing list rather than replacing
        /// ArticleComments.
        /// </summary>
        async void ShowMoreCommentsExecute(object obj)
        {
            if (!CheckNetworkConnection()) return; if (IsBusy) return;
            try
            {
                IsBusy = true;
                // pageNumber is incremented before the request, so after the initial load of page
                // 1 the first tap asks for page 2.
                var oldComments = await _articlesContext.GetCommentsOfArticle(ArticleDetails.id, ++pageNumber);
                var newComments = Mapper.Map<CommentsOfArticleUIModel>(oldComments);
                foreach (DetailsOfCommentUI comment in newComments.data)
                {
                    ArticleComments.data.Add(comment);
                }

                // Compared with total_pages from the first-page response, since this method never
                // replaces ArticleComments.pagination. Example: with total_pages 3, the button is
                // hidden after the tap that loads page 3.
                if (ArticleComments.pagination.total_pages == pageNumber)
                {
                    IsShowMoreComments = false;
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                IsBusy = false;
            }
        }
        /// <summary>
        /// Guests are sent to Login with the values needed to return here scrolled to the comments;
        /// signed-in users get the ScrollToComment event at once.
        /// </summary>
        async void CommentIconClickedCommandExecute(object obj)
        {
            if (ApplicationProperties.IsGuest)
            {
                NavigationParameters param = new NavigationParameters();
                param.Add("ArticleId", ArticleDetails.id);
                param.Add("ReturnPage", "ArticleDetails");
                param.Add("ScrollToComment", true);
                await NavigateToAsync("Login", param, isModal: true);
            }
            else
            {
                ScrollToComment?.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Marks the dashboard's articles as needing an update before going back.
        /// </summary>
        async Task GoBackCommandExecute(object obj)
        {
            SingletonDashboardInfo.CurrentInstance.SetArticlesNeedUpdateValue(true);
            await GoBackAsync();
        }

        /// <summary>
        /// Shares the current article's link, built from URI.BaseURLShare and its slug. Errors from
        /// the share request are logged, not rethrown.
        /// </summary>
        async Task ShareArticleURLExecute()
        {
            try
            {
                await Share.RequestAsync(URI.BaseURLShare + ArticleDetails.slug);
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Toggles favorite for the main article. The value sent is the inverse of user_favorite,
        /// and the final state follows the server message, as in
        /// AddRelatedArticleToFavoriteExecute.
        /// </summary>
        async void AddArticleToFavoriteExecute(object obj)
        {
            if (!CheckNetworkConnection()) return; if (IsBusy) return;
            try
            {
                IsBusy = true;
                int user_favorite = ArticleDetails.user_favorite ? 0 : 1;
                StatusModel result = await _articlesContext.AddArticleToFavoriteOrNot(ArticleDetails.id, GetUserId(), user_favorite);
                ArticleDetails.user_favorite = (result.message == Resource.ArrticleIsFav) ? true : false;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Like toggle for the main article, with the same rule: only an UnlikedArticle reply
        /// decrements likes, and any other reply increments them.
        /// </summary>
        async void LikeArticleExecute(object obj)
        {
            if (!CheckNetworkConnection()) return; if (IsBusy) return;
            try
            {
                IsBusy = true;
                int user_like = ArticleDetails.user_like ? 0 : 1;
                StatusModel result = await _articlesContext.LikeOrUnlikeArticle(ArticleDetails.id, GetUserId(), user_like);
                if (result.message == Resource.UnlikedArticle)
                {
                    ArticleDetails.user_like = false;
                    ArticleDetails.likes--;
                }
                else
                {
                    ArticleDetails.user_like = true;
                    ArticleDetails.likes++;
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Loads the article, then its recommended doctors, then the related-article strip, then
        /// the first page of comments, in that order.
        /// </summary>
        async Task GetDetailsOfArticle(int articleId)
        {
            if (!CheckNetworkConnection()) return; if (IsBusy) return;
            try
            {
                IsBusy = true;

                var details = await _articlesContext.GetDetailsOfArticle(articleId.ToString(), GetUserId());
                ArticleDetails = Mapper.Map<DetailsOfArticleUI>(details);

                if (ArticleDetails != null)
                {
                    // Awaited inside the busy window. GetRecommendedDocs does not check IsBusy, so
                    // it still runs here. The country id comes from LocationHelpers.
                    await GetRecommendedDocs(ArticleDetails.speciality_id, LocationHelpers.GetCountryId());
                }

                // True only for a non-null list with at least one item; a null list makes the
                // comparison false.
                HasRelatedArticle = ArticleDetails.related_articles?.Count > 0;

                if (HasRelatedArticle)
                {
                    // At most three related articles are shown.
                    RelatedArticles = ArticleDetails.related_articles?.Take(3).ToObservableCollection();
                    // Card width depends on the count. With ScreenWidth 400, one card gets 380;
                    // two get 280 on a phone or 200 otherwise; three get 280 on a phone or 160
                    // otherwise.
                    WidthOfRelatedArticles = RelatedArticles?.Count == 1 ? ApplicationProperties.ScreenWidth - 20 : RelatedArticles?.Count == 2 ? ApplicationProperties.ScreenWidth * (Device.Idiom == TargetIdiom.Phone ? .7 : .5) : ApplicationProperties.ScreenWidth * (Device.Idiom == TargetIdiom.Phone ? .7 : .4);
                }

                // Must be cleared before loading comments, since GetCommentsOfArtice returns early
                // while IsBusy is true.
                IsBusy = false;

                await GetCommentsOfArtice(ArticleDetails.id);
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Always fetches page 1 and replaces ArticleComments, so it serves both the first load and
        /// the refresh after posting.
        /// </summary>
        async Task GetCommentsOfArtice(int articleId)
        {
            if (!CheckNetworkConnection()) return; if (IsBusy) return;
            try
            {
                IsBusy = true;
                var comments = await _articlesContext.GetCommentsOfArticle(articleId, 1);
                ArticleComments = Mapper.Map<CommentsOfArticleUIModel>(comments);
                // Builds the header as Resource.comments followed by the total in parentheses,
                // with the total passed through ArticleArabicDigits.
                CommentsCount = Resource.comments + " (" + ArticleComments.pagination.total.ToString().ArticleArabicDigits() + ")";
                // Copies the server total onto the article so its comment count matches the list.
                ArticleDetails.comments = ArticleComments.pagination.total;
                // Up to three comments need no "show more" button. It is offered only for a larger
                // total, and never to a guest.
                if (ArticleComments.pagination.total > 3)
                {
                    if (!IsGuest)
                    {
                        IsShowMoreComments = true;
                    }
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches doctors for the article's specialty and country and keeps at most five for
        /// display.
        /// </summary>
        async Task GetRecommendedDocs(int speciality_id, int country_id)
        {
            if (!CheckNetworkConnection()) return;

            try
            {
                var docs = await _BookingContext.GetRecommendedDocs(speciality_id, country_id);
                var myDocs = Mapper.Map<List<RecommendedDoctorListUIModel>>(docs);
                RecommendedDoctors = myDocs.ToObservableCollection().ToObservableCollection().Take(5).ToObservableCollection();
                // MoreDoctors depends on the raw server count: six or more doctors set it, and
                // exactly five do not.
                if (docs != null && docs.Count > 5)
                {
                    MoreDoctors = true;
                }

                // One doctor gets ScreenWidth - 30. Any other count, zero included, gets 90% of
                // the width on a phone or 70% otherwise. Example: ScreenWidth 400 gives 370 for
                // one doctor, or 360 for several on a phone.
                DoctorsollectionViewSize = RecommendedDoctors.Count == 1 ? ApplicationProperties.ScreenWidth - 30 : ApplicationProperties.ScreenWidth * (Device.Idiom == TargetIdiom.Phone ? .9 : .7);

                // Set from the shown list, so it is false when the server returns no doctors.
                HaveRecommendDoctor = (RecommendedDoctors.Count > 0);

            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Sets the resource culture to Arabic, loads the article named by "ArticleId", and raises
        /// ScrollToComment when the caller asks for it.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            Resource.Culture = new CultureInfo("ar");

            if (parameters.ContainsKey("ArticleId"))
            {
                // The value is cast to int, so callers must pass an int under this key.
                ArticleId = (int)parameters["ArticleId"];
            }
            await GetDetailsOfArticle(ArticleId);

            // Raised only after GetDetailsOfArticle has returned, which is after the comments load
            // when that method runs through.
            if (parameters.ContainsKey("ScrollToComment") && (bool)parameters["ScrollToComment"])
            {
                ScrollToComment?.Invoke(this, new EventArgs());
            }
        }
    }
}
