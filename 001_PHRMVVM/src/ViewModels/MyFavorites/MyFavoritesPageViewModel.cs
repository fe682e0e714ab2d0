/*
 * Backs a favorites screen with a doctors tab and an articles tab. On navigation it loads the
 * user's favorite doctors, then the first page of favorite articles, and maps the API results into
 * UI models with AutoMapper. Commands bound from the view handle tab switching, paging, liking,
 * sharing, unfavoriting and navigation. Each command is disabled while IsNotNavigating is false,
 * and most also return early while IsBusy is set, so IsBusy also keeps actions from overlapping.
 * Removing a doctor goes through a confirmation popup, while removing an article reloads the
 * article list from its first page.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.UserFavorites;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Article;
using PHR_MVVM.Models.Reservation;
using PHR_MVVM.Singletons;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using static PHR_MVVM.Business.Models.DTOs.Article.StatusModel;

namespace PHR_MVVM.ViewModels.MyFavorites
{
    public class MyFavoritesPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Used here only for fetching and updating favorite doctors; article calls go through
        /// _articlesContext instead.
        /// </summary>
        private UserFavoritesContext userFavoritesContext;
        public MyFavoritesPageViewModel(IMapper mapper, INavigationService navigationService, UserFavoritesContext userFavoritesContext) : base(mapper, navigationService)
        {
            this.userFavoritesContext = userFavoritesContext;
            // The empty-view text and image are set only here, to the doctors' values, and this
            // class never changes them when the tab changes.
            PageTitle = CustomActions.Common.Translation.Resx.Resource.MyFavorites;
            EmptyViewText = Resource.NoFavoriteDoctorsToBeDisplayed;
            EmptyViewImage = "InClinicEmptyDoctor.png";
            // Init Delegate commands
            // Doctors
            RemoveDoctorFromFavoritesCommand = new BaseCommandHandler<object>(async (obj) => await RemoveDoctorFromFavoritesCommandExecute(obj),
                                                       null).ObservesCanExecute(() => IsNotNavigating);
            NavigateToDoctorProfileCommand = new BaseCommandHandler<object>(async (obj) => await NavigateToDoctorProfileCommandExecute(obj),
                                                       null).ObservesCanExecute(() => IsNotNavigating);
            // One instance is created here and reused by every doctor-profile navigation, which
            // overwrites its fields before each use.
            reservationParameterModel = new ReservationParameterModel();
            // Articles
            SelectedTabCommand = new BaseCommandHandler<object>(SelectedTabCommandExt,
                                                       null,
                                                       LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            // The article commands pass LogUnhandledException to BaseCommandHandler as an extra
            // argument; the doctor, GoBack and LoadMore commands are built without it.
            GoToArticleDetails = new BaseCommandHandler<object>(GoToArticleDetailsExecute,
                                                       null,
                                                       LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            RemoveArticleFromFavoriteCommand = new BaseCommandHandler<object>(RemoveArticleFromFavoriteExecute,
                                                                 null,
                                                                 LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            LikeArticleCommand = new BaseCommandHandler<object>(LikeArticleExecute,
                                                       null,
                                                       LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            CommentIconClickedCommand = new BaseCommandHandler<object>(CommentIconClickedCommandExecute,
                                                                          null,
                                                                          LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ShareArticleURLCommand = new BaseCommandHandler<object>(ShareArticleURLExec,
                                                           null,
                                                           LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            GoBackCommand = new BaseCommandHandler<object>(GoBackCommandExecute, null).ObservesCanExecute(() => IsNotNavigating);
            LoadMoreFavoriteArticlesCommand = new BaseCommandHandler<object>(LoadMoreFavoriteArticlesExecute, null).ObservesCanExecute(() => IsNotNavigating);
        }
        public ReservationParameterModel reservationParameterModel { get; set; }
        private ObservableCollection<FavoriteArticleUI> _favoriteArticles;
        public ObservableCollection<FavoriteArticleUI> FavoriteArticles
        {
            get { return _favoriteArticles; }
            set { SetProperty(ref _favoriteArticles, value); }
        }
        /// <summary>
        /// Set only by GetFavoriteArticlesExecute, from the first page alone; pages appended by
        /// LoadMoreFavoriteArticlesExecute do not update it.
        /// </summary>
        private bool hasFav_Article;
        public bool HasFav_Article
        {
            get { return hasFav_Article; }
            set { SetProperty(ref hasFav_Article, value); }
        }
        private ObservableCollection<FavDoctorUIModel> userFavoriteDoctors;
        public ObservableCollection<FavDoctorUIModel> UserFavoriteDoctors
        {
            get => userFavoriteDoctors;
            set
            {
                SetProperty(ref userFavoriteDoctors, value);
            }
        }
        /// <summary>
        /// Serves as a re-entry guard for the delete-doctor popup: it is set before the popup is
        /// shown and cleared on every way the popup can close, including the exception path.
        /// </summary>
        private bool _DeletefavoritePopVisible;
        public bool DeletefavoritePopVisible
        {
            get { return _DeletefavoritePopVisible; }
            set { SetProperty(ref _DeletefavoritePopVisible, value); }
        }

        private string _emptyViewImage;
        public string EmptyViewImage
        {
            get { return _emptyViewImage; }
            set { SetProperty(ref _emptyViewImage, value); }
        }
        private string _emptyViewText;
        public string EmptyViewText
        {
            get { return _emptyViewText; }
            set { SetProperty(ref _emptyViewText, value); }
        }
        /// <summary>
        /// Driven by SelectedTabCommandExt: true for the articles tab, false for the doctors tab.
        /// </summary>
        private bool isArticlesView;
        public bool IsArticlesView
        {
            get => isArticlesView;
            set
            {
                SetProperty(ref isArticlesView, value);
            }
        }
        public DelegateCommand<object> SelectedTabCommand { get; set; }
        public DelegateCommand<object> GoToArticleDetails { get; set; }
        public DelegateCommand<object> RemoveDoctorFromFavoritesCommand { get; set; }
        public DelegateCommand<object> NavigateToDoctorProfileCommand { get; set; }
        public DelegateCommand<object> RemoveArticleFromFavoriteCommand { get; set; }
        public DelegateCommand<object> LikeArticleCommand { get; set; }
        public DelegateCommand<object> CommentIconClickedCommand { get; set; }
        public DelegateCommand<object> ShareArticleURLCommand { get; set; }
        public DelegateCommand<object> GoBackCommand { get; set; }
        public DelegateCommand<object> LoadMoreFavoriteArticlesCommand { get; set; }
        /// <summary>
        /// Last article page requested. A full reload resets it to 1, and each load-more call
        /// advances it by one before the request is sent.
        /// </summary>
        public int articlePageNumber = 1;
        async Task GoBackCommandExecute(object obj)
        {
            // Raises the shared dashboard flag before leaving, so the dashboard knows its articles
            // need updating.
            SingletonDashboardInfo.CurrentInstance.SetArticlesNeedUpdateValue(true);
            await GoBackAsync();
        }
        async Task LoadData()
        {
            // Because of this guard, LoadData does nothing if another busy action is already
            // running when the page appears.
            if (IsBusy)
                return;
            IsBusy = true;
            // Doctors are awaited before articles, so the two requests run one after the other,
            // not in parallel.
            await GetFavoriteDoctorsExecute();
            await GetFavoriteArticlesExecute();
            IsBusy = false;
        }

        async Task ShareArticleURLExec(object obj)
        {
            FavoriteArticleUI ArticleObj = obj as FavoriteArticleUI;
            if (ArticleObj == null)
                return;

            try
            {
                // The share link is the configured base share URL with the article slug appended;
                // Xamarin.Essentials opens the platform share sheet with it.
                await Share.RequestAsync(URI.BaseURLShare + ArticleObj.slug);

            }
            catch (Exception e)
            {
                LogUnhandledException(e);
            }
        }
        async void CommentIconClickedCommandExecute(object obj)
        {
            if (obj == null)
            {
                return;
            }
            // This command is an async void handler, so the IsBusy check is its only protection
            // against a second tap starting a second navigation.
            if (IsBusy)
                return;
            IsBusy = true;
            FavoriteArticleUI ArticleObj = (FavoriteArticleUI)obj;
            // ScrollToComment is the only difference from GoToArticleDetailsExecute; it asks the
            // details page to open at the comments.
            NavigationParameters parameters = new NavigationParameters
            {
                { "ArticleId", ArticleObj.id },
                { "ScrollToComment", true }
             };
            await NavigateToAsync("ArticleDetails", parameters, true, true);
            IsBusy = false;
        }
        async void LikeArticleExecute(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (!CheckNetworkConnection())
                return;
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                FavoriteArticleUI ArticleObj = (FavoriteArticleUI)obj;
                // The action is the opposite of the current state. For example, an article with
                // user_like true and 12 likes sends 0; if the server replies with the unliked
                // message, the local copy becomes user_like false with 11 likes.
                int Action = ArticleObj.user_like ? 0 : 1;  //0 if Dislike - 1 if Like
                var model = await _articlesContext.LikeOrUnlikeArticle(ArticleObj.id, GetUserId(), Action);

                // update isLiked and LikesNumber in currentArticle and in visibleArticles
                var visibleArticle = FavoriteArticles.FirstOrDefault(x => x.id == ArticleObj.id);
                // The server's message text decides the outcome, compared against the localized
                // resource string. Any other message is treated as a like.
                if (model.message == Resource.UnlikedArticle)
                {
                    visibleArticle.user_like = false;
                    visibleArticle.likes--;
                }
                else
                {
                    visibleArticle.user_like = true;
                    visibleArticle.likes++;
                }

                // The local item is updated in place, so the list does not need to be reloaded to
                // show the new like count.
                IsBusy = false;
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
                IsBusy = false;
            }

        }
        async void RemoveArticleFromFavoriteExecute(object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (!CheckNetworkConnection())
                return;
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;

                FavoriteArticleUI ArticleObj = (FavoriteArticleUI)obj;
                // An article shown in this list is normally a favorite, so this usually sends 0
                // (remove).
                int Action = ArticleObj.user_favorite ? 0 : 1;  //0 if Remove - 1 if AddToFav

                var model = await _articlesContext.AddArticleToFavoriteOrNot(ArticleObj.id, GetUserId(), Action);
                if (model.message == Resource.ArticleRemovedFromFavorites)
                {
                    // IsBusy is cleared before the reload because GetFavoriteArticlesExecute does
                    // not manage IsBusy on success. The reload fetches page 1 again and resets
                    // articlePageNumber, so any extra pages loaded earlier are dropped.
                    IsBusy = false;
                    await GetFavoriteArticlesExecute();
                }
                else
                    IsBusy = false;
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
                IsBusy = false;
            }
        }
        async Task GoToArticleDetailsExecute(object item)
        {
            if (item == null)
            {
                return;
            }
            if (IsBusy)
                return;
            IsBusy = true;
            // Uses a soft cast; the null check above covers only a missing parameter, not a
            // parameter of a different type.
            var tappedItem = item as FavoriteArticleUI;
            NavigationParameters parameters = new NavigationParameters
            {
                { "ArticleId", tappedItem.id }
            };

            await NavigateToAsync("ArticleDetails", parameters, true, true);
            IsBusy = false;
        }

        void SelectedTabCommandExt(object obj)
        {
            // Convert.ToInt32 accepts the command parameter as a string or a number, so a XAML
            // value of "2" selects the articles tab. A null parameter converts to 0, and any value
            // other than 1 or 2 leaves the current tab unchanged.
            int index = System.Convert.ToInt32(obj);
            if (index == 2)
            {
                IsArticlesView = true;

            }
            else if (index == 1)
            {
                IsArticlesView = false;
            }
        }
        async Task GetFavoriteArticlesExecute()
        {
            if (!CheckNetworkConnection())
                return;
            try
            {
                // Always requests page 1 and replaces the whole collection, so this method serves
                // as both the first load and the reset.
                var articles = await _articlesContext.GetFavoriteArticles(1, GetUserId());
                FavoriteArticles = Mapper.Map<ObservableCollection<FavoriteArticleUI>>(articles);
                articlePageNumber = 1;
                if (FavoriteArticles != null && FavoriteArticles.Count > 0)
                {
                    HasFav_Article = true;
                }
                else
                {
                    HasFav_Article = false;
                }
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
                IsBusy = false;
            }
        }
        async void LoadMoreFavoriteArticlesExecute(object obj)
        {
            if (!CheckNetworkConnection())
                return;
            if (IsBusy)
                return;

            try
            {
                IsBusy = true;
                // Pre-increment: page 1 comes from GetFavoriteArticlesExecute, so the first
                // load-more call requests page 2, the next page 3, and so on. Results are appended
                // to the existing collection instead of replacing it.
                var articles = await _articlesContext.GetFavoriteArticles(++articlePageNumber, GetUserId());
                foreach (FavoriteArticleUI item in Mapper.Map<ObservableCollection<FavoriteArticleUI>>(articles))
                {
                    this.FavoriteArticles.Add(item);
                }
                IsBusy = false;
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
                IsBusy = false;
            }
        }

        #region DOCTORS FUNCTIONS
        async Task NavigateToDoctorProfileCommandExecute(object obj)
        {
            // Taps on unavailable doctors are ignored before anything is tracked or navigated.
            if (obj == null || !((FavDoctorUIModel)obj).IsAvailable) return;
            EventsHelper.TrackEvent("FavoriteDoctors_Card_Clicked");

            // These three fields overwrite the shared reservationParameterModel, so values from an
            // earlier navigation do not carry over.
            reservationParameterModel.doctorID = ((FavDoctorUIModel)obj).DoctorID;

            reservationParameterModel.rootPage = "DoctorProfileFromFavoriteDoctors";
            reservationParameterModel.consultationType = CustomActions.Common.ConsultationTypeEnum.InClinic;

            NavigationParameters param = new NavigationParameters
            {
                { "reservationParameterModel", reservationParameterModel }
            };
            // The connection is checked only after the event is tracked and the parameters are
            // built, so a tap while offline is still tracked but does not navigate.
            if (!CheckNetworkConnection())
                return;
            await NavigateToAsync("DoctorProfile", param, true, true);
        }
        async Task RemoveDoctorFromFavoritesCommandExecute(object obj)
        {
            try
            {
                // A second heart tap while the confirmation popup is open returns here instead of
                // stacking another popup.
                if (DeletefavoritePopVisible)
                    return;
                DeletefavoritePopVisible = true;
                EventsHelper.TrackEvent("FavoriteDoctors_Heart_Clicked");
                var SelectedDoctor = obj as FavDoctorUIModel;
                if (SelectedDoctor != null)
                {
                    await PopupNavigation.Instance.PushAsync(new PopupDialog()
                    {
                        PopupDialogTitle = Resource.ConfirmationMsgTitle,
                        MsgBody = Resource.confirmationMsg,
                        ActionButtonText = Resource.Delete,
                        CancelButtonText = Resource.No,
                        CancelButtonCommand = new DelegateCommand(async () => {
                            await PopupNavigation.Instance.PopAsync(true);
                            DeletefavoritePopVisible = false;
                        }),
                        ActionButtonCommand = new DelegateCommand(async () => {
                            EventsHelper.TrackEvent("DeleteFromFavorite_Delete_Clicked");
                            // All popups are closed before the request is sent, so the
                            // confirmation dialog is gone while the update runs.
                            await PopupNavigation.Instance.PopAllAsync(true);
                            DeletefavoritePopVisible = false;
                            bool Response = false;

                            try
                            {
                                if (!CheckNetworkConnection())
                                    return;
                                IsBusy = true;
                                // The active user ID is preferred, with a fallback to the
                                // logged-in user ID when it is null or empty.
                                var UserId = string.IsNullOrEmpty(ApplicationProperties.ActiveUserID) ? ApplicationProperties.UserID : ApplicationProperties.ActiveUserID;
                                UpdateFavDoctorsModel model = new UpdateFavDoctorsModel { DoctorId = SelectedDoctor.DoctorID, IsFavorite = false, UserId = UserId };
                                Response = await userFavoritesContext.UpdateUserFavoriteDoctors(model);
                                if (Response)
                                {
                                    // On success only the local item is removed; the list is not
                                    // fetched again.
                                    UserFavoriteDoctors.Remove(SelectedDoctor);
                                }
                                IsBusy = false;
                            }
                            catch (Exception e)
                            {
                                LogUnhandledException(e);
                                IsBusy = false;
                            }

                            if (Response)
                            {
                                // The overlay flag is set and then cleared straight away, so any
                                // bound view sees the change from true to false.
                                ShowAnimationOverlay = true;
                                ShowAnimationOverlay = false;
                                IsBusy = false;
                            }
                            else
                            {
                                IsBusy = false;
                            }
                        }),
                        BackgroundClickedCommand = new DelegateCommand(() =>
                        {
                            // Tapping the background only clears the guard here; this handler does
                            // not pop the dialog.
                            DeletefavoritePopVisible = false;
                        }),
                        PopUpBackButtonCommand = new DelegateCommand<object>(async (ob) =>
                        {
                            DeletefavoritePopVisible = false;
                            await PopupNavigation.Instance.PopAsync(true);
                        }),
                        IsCornerImageVisible = true
                    });

                    // Runs as soon as the popup has been pushed, before the user answers, so
                    // IsBusy is not held while the dialog is open.
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                DeletefavoritePopVisible = false;
                LogUnhandledException(ex);
            }
        }
        async Task GetFavoriteDoctorsExecute()
        {
            if (!CheckNetworkConnection())
                return;
            try
            {
                // The language flag is sent with the request, and it is true only for the exact
                // code "ar".
                var IsArabicLanguage = ApplicationProperties.Language == "ar";
                var doctorsFromAPI = await userFavoritesContext.GetFavoriteDoctorsPerUser(GetUserId(), IsArabicLanguage);
                // A null response leaves the previous doctor collection unchanged instead of
                // clearing it.
                if (doctorsFromAPI != null)
                {
                    var doctors = Mapper.Map<List<FavDoctorUIModel>>(doctorsFromAPI);
                    UserFavoriteDoctors = doctors.ToObservableCollection();
                }
            }
            catch (Exception e)
            {
                LogUnhandledException(e);
                IsBusy = false;
            }
        }


        #endregion
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // Data is reloaded on every navigation to this page, including a return from a profile
            // or article, so changes made there appear here.
            await LoadData();
        }
    }
}
