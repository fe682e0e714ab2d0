/*
 * Shows doctor search results for the text and consultation type handed over by navigation, and
 * lets the user open a doctor's profile or toggle a doctor as favorite. Arriving through
 * OnNavigatedTo stores the text and type and runs the search command. That command queries
 * SearchContext and replaces searchDoctors with mapped, display-ready items. The favorite command
 * calls UserFavoritesContext and then updates the matching item in whatever list is current.
 * Opening a profile packs the doctor id, the stored consultation type and the text into navigation
 * parameters, and OnNavigatedFrom adds the text and type to the outgoing parameters.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Search;
using PHR_MVVM.Business.Models.UserFavorites;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models.Search;
using PHR_MVVM.ViewModels;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace PHR_MVVM.ViewModels.Booking
{
    internal class DoctorsSearchResultViewModel : BaseViewModel
    {
        private readonly SearchContext SearchContext;
        public UserFavoritesContext userFavoritesContext;

        private string searchText;

        public Models.Reservation.ReservationParameterModel reservationParameterModel { get; set; }
        public DelegateCommand SearchDoctorCommand { get; }
        public DelegateCommand<object> NavigateDoctorProfileCommand { get; }

        public DelegateCommand<object> AddDocToFavCommand { get; }
        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                SetProperty(ref searchText, value);
            }
        }
        /// <summary>
        /// Set only from the consultationType navigation parameter on a forward arrival; the search
        /// does not use it, it is only passed on to the profile page and to the outgoing
        /// parameters.
        /// </summary>
        ConsultationTypeEnum ConsultaionType { get; set; }

        string _EmptyViewText;
        public string EmptyViewText
        {
            get { return _EmptyViewText; }
            set { SetProperty(ref _EmptyViewText, value); }

        }

        ObservableCollection<SearchDoctorUIModel> _searchDoctors;
        public ObservableCollection<SearchDoctorUIModel> searchDoctors
        {
            get { return _searchDoctors; }
            set { SetProperty(ref _searchDoctors, value); }
        }
        public DoctorsSearchResultViewModel(SearchContext searchContext, IMapper mapper, INavigationService navigationService, UserFavoritesContext userFavoritesContext) : base(mapper, navigationService)
        {
            PageTitle = Resource.Booking;
            this.userFavoritesContext = userFavoritesContext;
            // Each command observes IsNotNavigating, so none of them can execute while a
            // navigation is in progress, which keeps a double tap from pushing two pages.
            SearchDoctorCommand = new BaseCommandHandler(SearchDoctorCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateDoctorProfileCommand = new BaseCommandHandler<object>(NavigateDoctorProfileCommandExt).ObservesCanExecute(() => IsNotNavigating);
            AddDocToFavCommand = new BaseCommandHandler<object>(AddDocToFavCommandExt).ObservesCanExecute(() => IsNotNavigating);

            SearchContext = searchContext;
            // Starts empty so bindings have a list before the first search; the search later
            // replaces this collection rather than filling it.
            searchDoctors = new ObservableCollection<SearchDoctorUIModel>();
        }
        /// <summary>
        /// The tapped item arrives as the command parameter and must be a SearchDoctorUIModel. The
        /// update sends the inverse of the item's current flag, so a doctor shown as favorite is
        /// removed and any other is added; the flag on screen changes only after the awaited call
        /// returns.
        /// </summary>
        private async void AddDocToFavCommandExt(object obj)
        {
            var searchDoctor = (SearchDoctorUIModel)obj;

            // The active user id wins when it is set; otherwise the signed-in user's id is used,
            // the same choice the search makes.
            string userId = string.IsNullOrEmpty(ApplicationProperties.ActiveUserID) ? ApplicationProperties.UserID : ApplicationProperties.ActiveUserID;
            UpdateFavDoctorsModel updatefavModel = new UpdateFavDoctorsModel()
            {
                DoctorId = searchDoctor.DoctorId,
                IsFavorite = !searchDoctor.IsFavorite,
                UserId = userId
            };
            await userFavoritesContext.UpdateUserFavoriteDoctors(updatefavModel);
            // Nothing is updated if the doctor is no longer in the list, for example when a new
            // search replaced it while the call was running.
            var shownDoctor = searchDoctors.FirstOrDefault(x => x.DoctorId == updatefavModel.DoctorId);
            if (shownDoctor != null) shownDoctor.IsFavorite = updatefavModel.IsFavorite;
        }

        public async Task SearchDoctorCommandExt()
        {
            try
            {
                // Any language other than "en" requests Arabic names, while the digit conversion
                // below happens only for exactly "ar".
                bool IsArabic = ApplicationProperties.Language != "en";
                // Without a connection the method returns before IsBusy is set, leaving the
                // previous results in place.
                if (!CheckNetworkConnection())
                {
                    return;
                }
                IsBusy = true;
                List<SearchDoctorDTOReturnModel> result = await SearchContext.getSearchDoctor(Helpers.LocationHelpers.GetCountryId(), SearchText, IsArabic, string.IsNullOrEmpty(ApplicationProperties.ActiveUserID) ? ApplicationProperties.UserID : ApplicationProperties.ActiveUserID);
                IsBusy = false;
                // Assigning a new collection, rather than clearing the old one, raises a property
                // change so the bound list is swapped as a whole.
                searchDoctors = Mapper.Map<ObservableCollection<SearchDoctorUIModel>>(result);

                foreach (var item in searchDoctors)
                {
                    item.TitleRelatedToGender = item.Title;
                    item.SearchTextUI = SearchText;
                    // With no image path, GenderID 2 picks the female placeholder and any other
                    // value picks the male one; e.g. GenderID 1 with an empty ImagePath gives
                    // MaleDoctor.png.
                    item.Logo = string.IsNullOrEmpty(item.ImagePath) ? item.GenderID == 2 ? "FemaleDoctor.png" : "MaleDoctor.png" : item.ImagePath;
                    item.NoRatingUser = CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? PHR_MVVM.Helpers.GeneralHelpers.DigitsLocalizationHandler(item.NoRatingUser) : item.NoRatingUser;
                }
                // ShowEmptyView is set true whatever the result count; EmptyViewText switches from
                // the prompt set on arrival to the no-match message.
                ShowEmptyView = true;
                EmptyViewText = Resource.NoMatchedDoctor;
            }
            catch (Exception error)
            {
                // Reset here because an exception from the query or the mapping can skip the reset
                // that follows the await.
                IsBusy = false;
                LogUnhandledException(error);
            }
        }
        public async Task NavigateDoctorProfileCommandExt(object obj)
        {
            if (!CheckNetworkConnection())
            {
                return;
            }
            var searchDoctor = (SearchDoctorUIModel)obj;
            // A fresh model on each tap, so no values carry over from an earlier tap; rootPage
            // marks the profile as opened from search.
            reservationParameterModel = new Models.Reservation.ReservationParameterModel();
            reservationParameterModel.doctorID = searchDoctor.DoctorId;
            reservationParameterModel.consultationType = ConsultaionType;
            reservationParameterModel.rootPage = "DoctorProfileFromSearch";
            reservationParameterModel.SearchText = this.SearchText;
            NavigationParameters navigationParamters = new NavigationParameters();
            navigationParamters.Add("reservationParameterModel", reservationParameterModel);
            // The text travels both inside the model and under its own key.
            navigationParamters.Add("SearchText", reservationParameterModel.SearchText);
            await NavigateToAsync("DoctorProfile", navigationParamters, isModal: true);
            // Runs once the navigation call returns and restores this page's title.
            PageTitle = Resource.Booking;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            // Returning from a pushed page, such as the doctor profile, keeps the current text and
            // results and skips both the base handling and a new search. The null-conditional
            // guards only this check; the lines below dereference parameters directly.
            if (parameters?.GetNavigationMode() == NavigationMode.Back) return;

            base.OnNavigatedTo(parameters);

            SearchText = parameters.GetValue<string>("SearchText");
            ShowEmptyView = true;
            EmptyViewText = Resource.SearchNow;
            ConsultaionType = parameters.GetValue<ConsultationTypeEnum>("consultationType");
            // Searches immediately for the received text; the prompt set just above is replaced
            // once the search completes.
            SearchDoctorCommand?.Execute();
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // Added to the outgoing parameters so the page navigated to, including one returned
            // to, can read the text and type.
            parameters.Add("SearchText", SearchText);
            parameters.Add("consultationType", ConsultaionType);
        }
    }
}
