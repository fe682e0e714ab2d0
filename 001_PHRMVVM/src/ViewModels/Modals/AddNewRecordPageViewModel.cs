/*
 * Lists the record types a user can add manually and routes the chosen type to the matching page.
 * Lab, radiology, procedure and operation go to "innerpage" with an EntityName. Problem and
 * medication go to their own pages, all with "selectedTab" set to "Timeline". Guests go to Login
 * instead, with the intended page passed as ReturnPage. When navigation comes back carrying the
 * success key, this modal passes the same parameters back and closes as well.
 */
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.InnerPage;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace PHR_MVVM.ViewModels.Modals
{
    public class AddNewRecordPageViewModel : BaseViewModel
    {
        #region Properties
        private ObservableCollection<MedicalRecordTypes> medicalRecordTypes;
        public ObservableCollection<MedicalRecordTypes> MedicalRecordTypes
        {
            get => medicalRecordTypes;
            set
            {
                SetProperty(ref medicalRecordTypes, value);
            }
        }


        #region Commands
        /// <summary>
        /// Expects the tapped MedicalRecordTypes item as its parameter.
        /// </summary>
        public DelegateCommand<object> SubmitSelectedTypeCommand { get; set; }

        #endregion


        #endregion

        #region Constructors

        public AddNewRecordPageViewModel(IMapper mapper, MedicalRecordContext medicalRecordContext, INavigationService navigationService) : base(mapper, navigationService)
        {
            _medicalRecordContext = medicalRecordContext;
            SubmitSelectedTypeCommand = new BaseCommandHandler<object>(SubmitSelectedTypeCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            // The call is not awaited. LoadMedicalRecordDate contains no await, so it still
            // completes inside the constructor.
            LoadMedicalRecordDate();
        }
        private readonly MedicalRecordContext _medicalRecordContext;
        #endregion

        #region Commands
        private async void SubmitSelectedTypeCommandExecute(object obj)
        {

            var navigatedPage = "Timeline";
            var ReturnPage = "innerpage";
            NavigationParameters navigationParameters = new NavigationParameters();
            // Types are matched by their localized Name against the Resource strings, and an item
            // with an empty name leaves without navigating.
            var labName = (obj as MedicalRecordTypes).Name;

            if (string.IsNullOrEmpty(labName))
            {
                return;
            }
            if (labName == Resource.Floating_Lab)
            {
                navigationParameters.Add("selectedTab", navigatedPage);
                navigationParameters.Add("title", Resource.Floating_Lab);
                navigationParameters.Add("EntityName", "Lab");
            }
            else if (labName == Resource.Floating_Rad)
            {
                navigationParameters.Add("selectedTab", navigatedPage);
                navigationParameters.Add("title", Resource.Floating_Rad);
                navigationParameters.Add("EntityName", "Rad");
            }
            else if (labName == Resource.Floating_Procedure)
            {
                navigationParameters.Add("selectedTab", navigatedPage);
                navigationParameters.Add("title", Resource.Floating_Procedure);
                navigationParameters.Add("EntityName", "Procedure");
            }
            else if (labName == Resource.Floating_Operation)
            {
                navigationParameters.Add("selectedTab", navigatedPage);
                navigationParameters.Add("title", Resource.Floating_Operation);
                navigationParameters.Add("EntityName", "Operation");
            }
            else if (labName == Resource.Floating_Problem)
            {
                // Problem and medication pass no EntityName, because each goes to its own page.
                ReturnPage = "MedicalCondition";

                navigationParameters.Add("selectedTab", navigatedPage);
                navigationParameters.Add("title", Resource.Floating_Problem);
            }
            else if (labName == Resource.Floating_Medication)
            {
                // AddMedication receives "selectedTab" as "Timeline", so its successful save sends
                // the back-from-success key.
                ReturnPage = "AddMedication";

                navigationParameters.Add("selectedTab", navigatedPage);
                navigationParameters.Add("title", Resource.Floating_Medication);
            }

            // A name that matches none of the types still navigates to "innerpage", with empty
            // parameters.
            if (ApplicationProperties.IsGuest)
            {
                // Login is given the page to open after signing in.
                navigationParameters.Add("ReturnPage", ReturnPage);
                await NavigateToAsync("Login", navigationParameters, true, true);
            }
            else
            {
                await NavigateToAsync(ReturnPage, navigationParameters, true, true);
            }

        }

        private async Task LoadMedicalRecordDate()
        {
            if (!CheckNetworkConnection())
                return;
            try
            {
                // Catching here clears IsBusy and logs the error, so a failed load leaves the list
                // unset.
                MedicalRecordTypes = _medicalRecordContext.GetManualRecordTypesList();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }


        #endregion
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
             

            // The key arrives only when an added record was saved from a page not opened from
            // "DashBoard". The same parameters are then passed one step further back.
            if (parameters != null && parameters.GetNavigationMode() == NavigationMode.Back
                && parameters.ContainsKey(ApplicationProperties.BackFromSuccessAddingMedicalRecordKey))
            {
                #region Back from success adding
                await GoBackAsync(false, true, parameters as NavigationParameters);
                #endregion 
            }

        }

    }

}
