/*
 * Searches medical specialties as the user types and lets the user open a specialty's doctor list
 * or a doctor search for the same text. Every change to SearchText goes through its setter, which
 * runs the search command. Once the text is two characters long, the search fetches from
 * SearchContext and keeps that list in result, together with the two-character prefix it was
 * fetched for. For longer text it filters that list locally and fetches again only when the first
 * two characters change. Matching ignores case for English names and folds common Arabic letter
 * variants for Arabic names.
 */
using AutoMapper;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using System.Threading.Tasks;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Models.DTOs.Search;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Models.Search;
using Prism.Commands;
using Prism.Navigation;
using PHR_MVVM.Models.Booking;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Helpers;
using CustomActions.Common;
using System.Collections.Generic;
using PHR_MVVM.Business.Models;

namespace PHR_MVVM.ViewModels.Booking
{
    public class SearchSpecialitiesViewModel : ViewModels.BaseViewModel
    {

        private readonly SearchContext SearchContext;
        string _SearchText;
        bool _EnableKeyboard = true;
        private string _EmptyViewText;
        public List<SearchSpecialtyUIModel> SearchResult { get; set; } = new List<SearchSpecialtyUIModel>();
        /// <summary>
        /// The last list fetched from the server. It stays null until the first two-character
        /// search, and longer text is filtered only once it holds something.
        /// </summary>
        List<SearchSpecialtyDTOReturnModel> result { get; set; }
        /// <summary>
        /// The two characters that result was fetched for; longer text that no longer starts with
        /// them triggers a new fetch.
        /// </summary>
        string _resultPrefix;
        ObservableCollection<SearchSpecialtyUIModel> _searchSpecialty;
        ConsultationTypeEnum ConsultaionType { get; set; }

        public string SearchText
        {
            get { return _SearchText; }
            // Prism's SetProperty calls the handler only when the value actually changes, so
            // assigning the same text does not search again.
            set { SetProperty(ref _SearchText, value, UpdateSearchTextHandler); }
        }

        public string EmptyViewText
        {
            get { return _EmptyViewText; }
            set { SetProperty(ref _EmptyViewText, value); }

        }

        public bool EnableKeyboard
        {
            get { return _EnableKeyboard; }
            set { SetProperty(ref _EnableKeyboard, value); }
        }

        public ObservableCollection<SearchSpecialtyUIModel> searchSpecialty
        {
            get { return _searchSpecialty; }
            set { SetProperty(ref _searchSpecialty, value); }
        }

        public DelegateCommand SearchSpecialtyCommand { get; }

        // Item Tap Command
        public DelegateCommand<object> SpecialityItemSelectedCommand { get; }
        public DelegateCommand<object> NavigateDoctorSearchResultCommand { get; }

        public SearchSpecialitiesViewModel(SearchContext searchContext, IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            PageTitle = Resource.Booking;
            SpecialityItemSelectedCommand = new BaseCommandHandler<object>(SpecialityItemSelectedCommandExt).ObservesCanExecute(() => IsNotNavigating);
            NavigateDoctorSearchResultCommand = new BaseCommandHandler<object>(NavigateDoctorSearchResultCommandExt).ObservesCanExecute(() => IsNotNavigating);
            SearchSpecialtyCommand = new BaseCommandHandler(SearchSpecialtyCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            SearchContext = searchContext;
            searchSpecialty = new ObservableCollection<SearchSpecialtyUIModel>();
        }

        private async Task SearchSpecialtyCommandExt()
        {
            // Empty text, or a search already marked busy, just shows the search prompt and leaves
            // the list as it is.
            if (IsBusy || string.IsNullOrEmpty(SearchText))
            {
                ShowEmptyView = true;
                EmptyViewText = Resource.SearchNow;
                return;
            }
            /// Remove spaces from the start and end of the string;

            if ((SearchText.StartsWith("")) || (SearchText.EndsWith("")))
            {
                // Only texts of one or two characters are trimmed; e.g. " c" becomes "c".
                // Assigning it through the setter calls the search command again with the trimmed
                // text. Longer texts keep their spaces at this step.
                if (SearchText.Length <= 2)
                {
                    SearchText = SearchText.Trim();
                }
            }
            /// Remove all items when SearchText Length <= 1;
            if (SearchText.Length <= 1)
            {
                searchSpecialty.Clear();
                // Hiding the empty view as well means a single character shows neither results nor
                // the prompt.
                ShowEmptyView = false;
            }
            /// Get All Specialties when SearchText Length == 2;
            if (SearchText.Length == 2)
            {
                if (!CheckNetworkConnection())
                {
                    return;
                }
                // Recorded before the call so that later, longer text is compared against the
                // prefix this list was fetched for.
                _resultPrefix = SearchText;
                result = await SearchContext.getSearchSpecialty(Helpers.LocationHelpers.GetCountryId(), SearchText);
                // The old items are cleared only after the fetch returns, so they stay visible
                // during the call.
                searchSpecialty.Clear();
                ShowEmptyView = false;
                foreach (var item in result)
                {
                    // Arabic names are shown for any language other than "en". A specialty with an
                    // image path gets the base URL, then the path, then ".png"; otherwise it gets
                    // the bundled default image.
                    searchSpecialty.Add(new SearchSpecialtyUIModel
                    {
                        SpecialtyID = item.SpecialtyId,
                        SpecialtyName = ApplicationProperties.Language != "en" ? item.SpecialtyArName : item.SpecialtyEnName,
                        ImagePath = !string.IsNullOrEmpty(item.ImagePath) ? URI.BaseURLSpiciality + item.ImagePath + ".png" : "DefaultSpecialty.png",
                        SearchTextUI = SearchText
                    });
                }
                // An empty response replaces the prompt with the no-data message.
                if (searchSpecialty.Count == 0)
                {
                    ShowEmptyView = true;
                    EmptyViewText = Resource.NoSpecialtyData;
                }
            }

            /// Search to Filter results if SearchText Length > 2
            if (SearchText.Length > 2 && result != null && !SearchText.StartsWith(_resultPrefix ?? string.Empty, StringComparison.Ordinal))
            {
                // Reached when the first two characters have changed while the text stays longer
                // than two. For example, if the cached list is for "ca" and the text is now
                // "derm", the list is fetched again for "de" and then filtered below. The ordinal
                // prefix test is case-sensitive, so "Ca" versus "ca" also fetches again.
                if (!CheckNetworkConnection())
                {
                    return;
                }
                _resultPrefix = SearchText.Substring(0, 2);
                result = await SearchContext.getSearchSpecialty(Helpers.LocationHelpers.GetCountryId(), _resultPrefix);
            }
            if (SearchText.Length > 2 && result != null)
            {
                // Keeps a specialty if its Arabic name contains the text, after both sides fold
                // alef variants to bare alef, taa marbuta to haa and alef maqsura to yaa. It also
                // keeps one whose English name contains the trimmed text, ignoring case; e.g.
                // "card" matches "Cardiology".
                List<SearchSpecialtyDTOReturnModel> newSearchSpecialty = result.Where(s => ((s.SpecialtyArName.Replace("أ", "ا").Replace("آ", "ا").Replace("إ", "ا").Replace("ة", "ه").Replace("ى", "ي").Replace("ىء", "يء").Replace("ئ", "يء")).Contains(SearchText.Replace("أ", "ا").Replace("آ", "ا").Replace("إ", "ا").Replace("ة", "ه").Replace("ى", "ي").Replace("ىء", "يء").Replace("ئ", "يء").ToLower()) || s.SpecialtyEnName.ToLower().Contains(SearchText.Trim().ToLower()))).ToList();
                // The list is rebuilt from the full cached list on every change, so deleting
                // characters widens the matches again without a fetch as long as the text stays
                // longer than two characters.
                searchSpecialty.Clear();
                ShowEmptyView = false;
                foreach (var item in newSearchSpecialty)
                {
                    searchSpecialty.Add(new SearchSpecialtyUIModel
                    {
                        SpecialtyID = item.SpecialtyId,
                        SpecialtyName = ApplicationProperties.Language != "en" ? item.SpecialtyArName : item.SpecialtyEnName,
                        ImagePath = !string.IsNullOrEmpty(item.ImagePath) ? URI.BaseURLSpiciality + item.ImagePath + ".png" : "DefaultSpecialty.png",
                        SearchTextUI = SearchText
                    });
                }
                if (searchSpecialty.Count == 0)
                {
                    ShowEmptyView = true;
                    EmptyViewText = Resource.NoSpecialtyData;
                }
            }
        }


        /// <summary>
        /// Hands the typed text and consultation type to the doctor search results page, which runs
        /// its own search on arrival.
        /// </summary>
        private async void NavigateDoctorSearchResultCommandExt(object obj)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("SearchText", SearchText);
            parameters.Add("consultationType", ConsultaionType);
            await NavigateToAsync("DoctorsSearchResult", parameters, isModal: true);
        }
        /// <summary>
        /// The tapped item must be a SearchSpecialtyUIModel; its id and display name go to the
        /// doctor list together with the consultation type.
        /// </summary>
        private async Task SpecialityItemSelectedCommandExt(object obj)
        {
            SearchSpecialtyUIModel searchSpecialty = obj as SearchSpecialtyUIModel;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("specialityID", searchSpecialty.SpecialtyID);
            parameters.Add("specialityName", searchSpecialty.SpecialtyName);
            parameters.Add("consultationType", ConsultaionType);
            await NavigateToAsync("DoctorList", parameters, isModal: true);
        }


        private void UpdateSearchTextHandler()
        {
            // Called by the SearchText setter on each change, so every keystroke goes through the
            // full search logic above.
            SearchSpecialtyCommand?.Execute();
        }
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Unlike on the results page, the base handling runs before the back check; returning
            // to this page keeps the text and the list as they were.
            if (parameters?.GetNavigationMode() == NavigationMode.Back) return;
            ConsultaionType = parameters.GetValue<ConsultationTypeEnum>("consultationType");
            // Assigning a different text runs the search through the setter.
            SearchText = parameters.GetValue<string>("SearchText");
            ShowEmptyView = true;
            EmptyViewText = Resource.SearchNow;

        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // Added to the outgoing parameters so the page navigated to, including one returned
            // to, receives the text and type.
            parameters.Add("SearchText", SearchText);
            parameters.Add("consultationType", ConsultaionType);
        }

    }
}
