/*
 * Backs the add-record menu of the medical history timeline. Three commands open the medication
 * page, the medical condition page or the shared inner page, and each passes along the tab that
 * was selected when this menu opened. Guest users are sent to Login instead, with a ReturnPage
 * entry naming the page they asked for. When the user is sent back here after a record was saved,
 * OnNavigatedTo goes back again straight away, so the menu is not left on screen.
 */
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Helpers;
using Prism.Commands;
using Prism.Navigation;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace PHR_MVVM.ViewModels.MedicalHistory
{
    public class FloatingButtonViewModel : BaseViewModel
    {
        #region Contstructors

        public FloatingButtonViewModel(AutoMapper.IMapper mapper,
            INavigationService navigationService) : base(mapper, navigationService)
        {
            this.PageTitle = Resource.AddRecord;
            // Each command calls its private handler, and ObservesCanExecute disables all three
            // while a navigation is running, so taps are ignored until it ends.
            NavigateToMedicationPageCommand = new BaseCommandHandler<object>((obj) => NavigateToMedicationPageCommandExecute(obj)).ObservesCanExecute(() => IsNotNavigating);
            NavigateToProblemPageCommand = new BaseCommandHandler<object>((obj) => NavigateToProblemPageCommandExecute(obj)).ObservesCanExecute(() => IsNotNavigating);
            NavigateToInnerPageCommand = new BaseCommandHandler<object>((obj) => NavigateToInnerPageCommandExecute(obj)).ObservesCanExecute(() => IsNotNavigating);
        }

        #endregion Contstructors

        #region Privates

        private async Task NavigateToProblemPageCommandExecute(object obj)
        {
            // The parameter only gates the call and its value is not read here, but a non-string
            // parameter makes the tap do nothing.
            if (obj is not string)
                return;
            if (ApplicationProperties.IsGuest)
            {
                // Guests go to Login, where ReturnPage names the requested page; the tab and title
                // are carried along with it.
                await NavigateToAsync("Login", new NavigationParameters
                {
                    { "ReturnPage", "MedicalCondition" },
                    { "selectedTab", SelectedTab },
                    { "title", Resource.MedicalCondition },
                });
                return;
            }
            await NavigateToAsync("MedicalCondition", new NavigationParameters
                {
                { "selectedTab", SelectedTab },
                { "title", Resource.Floating_Problem},
            });
            // The event is tracked only for signed-in users, and only after the navigation call
            // has completed.
            EventsHelper.TrackEvent("Timeline_AddDignose_Clicked");
        }

        private async Task NavigateToInnerPageCommandExecute(object obj)
        {
            // The parameter is matched against the localized floating-menu labels, so it must
            // equal a label in the current language to select an entity.
            if (obj is not string navigateText)
            {
                return;
            }

            // Starts empty, so text matching none of the four labels navigates with no
            // selectedTab, title or EntityName.
            var entityPageParameters = new NavigationParameters();

            // Each branch records its own click event before the guest check, so guests are
            // tracked too, and sets EntityName to tell the inner page which kind of record to
            // show.
            if (navigateText == Resource.Floating_Lab)
            {
                EventsHelper.TrackEvent("Timeline_AddLab_Clicked");

                entityPageParameters = new NavigationParameters
                {
                    { "selectedTab", SelectedTab },
                    { "title", Resource.Floating_Lab },
                    { "EntityName", "Lab" }
                };
            }
            else if (navigateText == Resource.Floating_Rad)
            {
                EventsHelper.TrackEvent("Timeline_AddRad_Clicked");

                entityPageParameters = new NavigationParameters
                {
                    { "selectedTab", SelectedTab },
                    { "title", Resource.Floating_Rad },
                    { "EntityName", "Rad" }
                };
            }
            else if (navigateText == Resource.Floating_Procedure)
            {
                EventsHelper.TrackEvent("Timeline_AddProcedure_Clicked");

                entityPageParameters = new NavigationParameters
                {
                    { "selectedTab", SelectedTab },
                    { "title", Resource.Floating_Procedure },
                    { "EntityName", "Procedure" }
                };
            }
            else if (navigateText == Resource.Floating_Operation)
            {
                EventsHelper.TrackEvent("Timeline_AddOperation_Clicked");

                entityPageParameters = new NavigationParameters
                {
                    { "selectedTab", SelectedTab },
                    { "title", Resource.Floating_Operation },
                    { "EntityName", "Operation" }
                };
            }
            if (ApplicationProperties.IsGuest)
            {
                // The guest route reuses the parameters chosen above and only adds ReturnPage, so
                // Login receives the same tab, title and entity name.
                entityPageParameters.Add("ReturnPage", "innerpage");
                await NavigateToAsync("Login", entityPageParameters);
                var page = NavigationService.GetNavigationUriPath();
                return;
            }

            await NavigateToAsync("innerpage", entityPageParameters);
        }


        private async Task NavigateToMedicationPageCommandExecute(object obj)
        {
            if (obj is not string)
                return;

            if (ApplicationProperties.IsGuest)
            {
                await NavigateToAsync("Login", new NavigationParameters
                {
                    { "ReturnPage", "AddMedication" },
                    { "selectedTab", SelectedTab },
                    { "title", Resource.Floating_Medication },
                });
                return;
            }
            await NavigateToAsync("AddMedication", new NavigationParameters
                {

                { "selectedTab", SelectedTab },
                { "title", Resource.Floating_Medication }
                });

            // As with the problem page, this event is skipped for guests and fires after
            // navigation.
            EventsHelper.TrackEvent("Timeline_AddMedication_Clicked");
        }

        #endregion Privates

        #region Navigation interface

        /// <summary>
        /// The method is async void to match the Prism override, so the awaited back navigation
        /// finishes after the caller has already returned.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The check is on the key's presence, not its value: any back navigation that carries
            // it is forwarded unchanged to the previous page, skipping this menu.
            if (parameters is not null &&
                parameters.GetNavigationMode() == NavigationMode.Back &&
                parameters.ContainsKey(ApplicationProperties.BackFromSuccessAddingMedicalRecordKey)) // Back From sucessfully adding medical record
            {
                await GoBackAsync(keyValuePairs: parameters as NavigationParameters);
                return;
            }

            // The stored tab is later sent as selectedTab from every navigation this page makes.
            if (parameters is not null && parameters.ContainsKey("selectedTab"))
            {
                SelectedTab = parameters.GetValue<string>("selectedTab");
            }
        }

        #endregion Navigation interface

        #region Commands

        public DelegateCommand<object> NavigateToMedicationPageCommand { get; }

        public DelegateCommand<object> NavigateToInnerPageCommand { get; }

        public DelegateCommand<object> NavigateToProblemPageCommand { get; }

        #endregion Commands

        #region Properties

        /// <summary>
        /// Null until a selectedTab parameter arrives.
        /// </summary>
        private string SelectedTab { set; get; }

        #endregion Properties


    }
}
