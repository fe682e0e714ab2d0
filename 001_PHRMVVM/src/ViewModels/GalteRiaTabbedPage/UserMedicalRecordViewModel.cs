/*
 * Drives a tab that shows the active account's medical timeline, care-calendar reminders and
 * hospital visits, each as grouped observable collections plus a filtered copy that the view binds
 * to. Loading runs four loaders in sequence. Each one fetches through MedicalRecordContext or
 * CareCalendarContext only when its singleton's needs-update flag is set, then caches the result
 * and maps it into groups. Patient-file and record-type selections narrow those groups, and clones
 * of them in SingletonMedicalRecords outlive navigation. Account switching marks every singleton
 * stale and calls Loading again, while guests get empty collections and are sent to Login.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.CareCalendar;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Business.Models.InnerPage;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.DataTemplates;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models;
using PHR_MVVM.Models.CareCalendar;
using PHR_MVVM.Models.InnerPage;
using PHR_MVVM.Models.MedicalHistory;
using PHR_MVVM.Singletons;
using PHR_MVVM.Theme;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.GalteRiaTabbedPage
{
    public class UserMedicalRecordViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Supplies timeline sync, the visits list and the manual record type list; the care
        /// calendar context beside it supplies reminders and the manual reminder type list. Both
        /// come from the constructor and are never reassigned.
        /// </summary>
        private readonly MedicalRecordContext _medicalRecordContext;
        private readonly CareCalendarContext _CareCalendarContext;
        /// <summary>
        /// Selects which main view is shown: false for the medical timeline, true for care
        /// reminders. SelectedCareTabCommandExt and the IsCareCalender navigation parameter set it,
        /// and it decides whether FilterCommandExcute closes the action sheet.
        /// </summary>
        private bool _IsCareCalendar;
        /// <summary>
        /// The sheet fields are not created here. ReminderPopup, MedicalPopup and ActionListPopUP
        /// are taken from the parameter of the command that opens them, so each stays null until
        /// the view has opened it once. CloseSheets, CloseReminderAndMedicalSheets and
        /// NavigateSyncPageCommandExt test for null before closing.
        /// </summary>
        public SheetContainer ListOfPatientsSheet;
        public SheetContainer ReminderPopup;
        public SheetContainer MedicalPopup;
        public SheetContainer FilterMedicalPopUP;
        public SheetContainer ActionListPopUP;
        /// <summary>
        /// Backing field for IsBusy, which several handlers read to ignore a second tap while a
        /// navigation or fetch is running; the loaders also reset it to false in their catch
        /// blocks.
        /// </summary>
        private bool isBusy;

        private bool enableGetMedicalFile;
        private bool isPatientsFilesFilterMode;
        private bool havePatients;
        private bool _showChronicAndAllergy;
        private bool showEmptyMedicalRecord;
        private ObservableCollection<MedicalRecordTypesUIModel> medicalRecordTypesForFilter;
        private RelatedAccountResponseDTO selectedAccount;
        private ObservableCollection<GeneralActionListModel> actionSheetCollection;
        private bool showEmptyCareAfterFilter;
        private string chronicCount;
        private string allergiesCount;
        private bool haveTodayReminder = false;
        /// <summary>
        /// Starts true so the empty state is shown until PopulateTimeline or
        /// LoadCurrentUserMedicalData finds medical history to display.
        /// </summary>
        private bool showEmptyView=true;
        private ObservableCollection<MedicalRecordTypes> _ManualMedicalRecordTypes;
        private ObservableCollection<MedicalRecordTypes> _ManualRemindersRecordTypes;
        private bool _BoxViewPopVisible;
        /// <summary>
        /// Starts as an empty collection rather than null, so bindings and the Count checks in
        /// handleFilterOnReminders and OnNavigatedTo have something to read before any data has
        /// loaded.
        /// </summary>
        private ObservableCollection<CareCalendarGroupListUIModel> filteredCareCalendarItems = new ObservableCollection<CareCalendarGroupListUIModel>();
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns the direction opposite to the reading direction of the current language. Arabic
        /// reads right to left, so "ar" yields LeftToRight, and every other value, null included,
        /// yields RightToLeft. The value is computed on each read, and no change notification is
        /// raised for it.
        /// </summary>
        public FlowDirection InverseFlowDirection
        {


            get
            {
                if (ApplicationProperties.Language == "ar")
                    return FlowDirection.LeftToRight;
                else return FlowDirection.RightToLeft;
            }
        }
        public bool IsCareCalendar { get { return _IsCareCalendar; } set { SetProperty(ref _IsCareCalendar, value); } }
        public bool IsBusy { get { return isBusy; } set { SetProperty(ref isBusy, value); } }
        public bool EnableGetMedicalFile { get { return enableGetMedicalFile; } set { SetProperty(ref enableGetMedicalFile, value); } }
        public bool IsPatientsFilesFilterMode { get { return isPatientsFilesFilterMode; } set { SetProperty(ref isPatientsFilesFilterMode, value); } }
        public bool HavePatients { get { return havePatients; } set { SetProperty(ref havePatients, value); } }
        public bool ShowChronicAndAllergy { get { return _showChronicAndAllergy; } set { SetProperty(ref _showChronicAndAllergy, value); } }
        /// <summary>
        /// Care reminders as the view shows them. mapCareCalendar points this at the same instance
        /// as CareCalendarItems, and handleFilterOnReminders or a FilterResult return replaces it
        /// with a new, narrowed collection.
        /// </summary>
        public ObservableCollection<CareCalendarGroupListUIModel> FilteredCareCalendarItems { get { return filteredCareCalendarItems; } set { SetProperty(ref filteredCareCalendarItems, value); } }
        public bool ShowEmptyMedicalRecord { get { return showEmptyMedicalRecord; } set { SetProperty(ref showEmptyMedicalRecord, value); } }
        public bool ShowEmptyView { get { return showEmptyView; } set { SetProperty(ref showEmptyView, value); } }
        /// <summary>
        /// Record-type choices restored in OnNavigatedTo from clones of the types cached in
        /// SingletonMedicalRecords, or null when nothing is cached. handleFilterOnMedicalRecords
        /// and handleAllergiesCount read the checked entries by EntityName.
        /// </summary>
        public ObservableCollection<MedicalRecordTypesUIModel> MedicalRecordTypesForFilter { get { return medicalRecordTypesForFilter; } set { SetProperty(ref medicalRecordTypesForFilter, value); } }
        private ObservableCollection<PatientsUIModel> _listOfPatients=new ObservableCollection<PatientsUIModel>();
        /// <summary>
        /// Patient-file entries for the filter list. When more than one file exists, index 0 holds
        /// the "all medical files" entry and the last entry may be the manual-entries pseudo-file.
        /// SelectPatientFileForFilterCommandExt, handleManualVisible and
        /// handleMissingPatientsAfterSync depend on those positions.
        /// </summary>
        public ObservableCollection<PatientsUIModel> ListOfPatients { get { return _listOfPatients; } set { SetProperty(ref _listOfPatients, value); } }
        public RelatedAccountResponseDTO SelectedAccount { get { return selectedAccount; } set { SetProperty(ref selectedAccount, value); } }
        public ObservableCollection<GeneralActionListModel> ActionSheetCollection { get { return actionSheetCollection; } set { SetProperty(ref actionSheetCollection, value); } }
        private ObservableCollection<TimelineGroupListUIModel> timeLineItems= new ObservableCollection<TimelineGroupListUIModel>();
        public ObservableCollection<TimelineGroupListUIModel> TimeLineItems { get => timeLineItems; set => SetProperty(ref timeLineItems, value); }
        private ObservableCollection<TimelineGroupListUIModel> filteredMedicalRecord = new ObservableCollection<TimelineGroupListUIModel>();
        /// <summary>
        /// Timeline as the view shows it. PopulateTimeline makes it the same instance as
        /// TimeLineItems, and the filter methods and a FilterResult return replace it with new
        /// collections built from TimeLineItems.
        /// </summary>
        public ObservableCollection<TimelineGroupListUIModel> FilteredMedicalRecord { get { return filteredMedicalRecord; } set { SetProperty(ref filteredMedicalRecord, value); } }
        public bool ShowEmptyCareAfterFilter { get { return showEmptyCareAfterFilter; } set { SetProperty(ref showEmptyCareAfterFilter, value); } }
        public string ChronicCount { get => chronicCount; set => SetProperty(ref chronicCount, value); }
        public string AllergiesCount { get => allergiesCount; set => SetProperty(ref allergiesCount, value); }
        public bool HaveTodayReminder { get => haveTodayReminder; set => SetProperty(ref haveTodayReminder, value); }

        private ObservableCollection<CareCalendarGroupListUIModel> careCalendarItems = new ObservableCollection<CareCalendarGroupListUIModel>();
        public ObservableCollection<CareCalendarGroupListUIModel> CareCalendarItems { get => careCalendarItems; set => SetProperty(ref careCalendarItems, value); }

        private ObservableCollection<TodayReminderModelUI> todayReminders= new ObservableCollection<TodayReminderModelUI>();
        public ObservableCollection<TodayReminderModelUI> TodayReminders { get => todayReminders; set => SetProperty(ref todayReminders, value); }
        private bool _EmptyCareCalendar = true;
        public bool EmptyCareCalendar { get => _EmptyCareCalendar; set => SetProperty(ref _EmptyCareCalendar, value); }
        /// <summary>
        /// Height in layout units for the reminder-type grid. It stays 120 until GetCareReminders
        /// recalculates it from the number of manual reminder types.
        /// </summary>
        int heightCareRemindersCollectionView = 120;
        public int HeightCareRemindersCollectionView { get => heightCareRemindersCollectionView; set => SetProperty(ref heightCareRemindersCollectionView, value); }
        public ObservableCollection<MedicalRecordTypes> ManualMedicalRecordTypes { get => _ManualMedicalRecordTypes; set => SetProperty(ref _ManualMedicalRecordTypes, value); }
        public ObservableCollection<MedicalRecordTypes> ManualRemindersRecordTypes { get => _ManualRemindersRecordTypes; set => SetProperty(ref _ManualRemindersRecordTypes, value); }
        public bool BoxViewPopVisible { get => _BoxViewPopVisible; set => SetProperty(ref _BoxViewPopVisible, value); }
        /// <summary>
        /// The timeline opens in visits layout when the stored InitialTimeLineView is "2".
        /// ChangeViewTypeCommandExcute writes both the stored value and this property, and
        /// OnNavigatedTo reads the stored value again on every arrival.
        /// </summary>
        private bool timelineAsVisits = ApplicationProperties.InitialTimeLineView == "2";
        public bool TimelineAsVisits { 
            get 
            {
                
                return timelineAsVisits;
            } 
            set 
            { 
                SetProperty(ref timelineAsVisits, value);              
            } 
        }
        private ObservableCollection<VisitsAndManualResponseUIModel> visitsAndManualEntries = new ObservableCollection<VisitsAndManualResponseUIModel>();
        public ObservableCollection<VisitsAndManualResponseUIModel> VisitsAndManualEntries { get => visitsAndManualEntries; set => SetProperty(ref visitsAndManualEntries, value); }
        private ObservableCollection<VisitsAndManualResponseUIModel> filterVisitsAndManualEntries = new ObservableCollection<VisitsAndManualResponseUIModel>();
        /// <summary>
        /// Visits grouped by year as the view shows them. It is the same instance as
        /// VisitsAndManualEntries when there is at most one patient file; otherwise it holds the
        /// result of handleFilterOnVisits or a FilterResult return.
        /// </summary>
        public ObservableCollection<VisitsAndManualResponseUIModel> FilteredVisitsAndManualEntries { get => filterVisitsAndManualEntries; set => SetProperty(ref filterVisitsAndManualEntries, value); }
        private string lastSyncTime;
        public string LastSyncTime { get => lastSyncTime; set => SetProperty(ref lastSyncTime, value); }

        private string lastSyncDate;

        public string LastSyncDate { get => lastSyncDate; set => SetProperty(ref lastSyncDate, value); }

        public DelegateCommand<object> handleManualExpanderCommand { get; set; }
        public DelegateCommand<object> NavigateToVisitDetailsCommand { get; set; }
        public DelegateCommand<object> SelectPatientFileForFilter { get; set; }
        public DelegateCommand FilterTimelineWithPatientFilesCommand { get; set; }
        public DelegateCommand<object> AddManualMedRecordCommand { get; set; }
        public DelegateCommand CloseSheetsCommand { get; set; }
        public DelegateCommand<object> SelectedCareTabCommand { get; set; }
        public DelegateCommand<object> NavigateSyncPageCommand { get; set; }
        public DelegateCommand<object> NavigateToReminderDetailsCommand { get; set; }
        public DelegateCommand NavigateFloatingBtnPageCommand { get; set; }
        public DelegateCommand<object> NavigateCardResultCommand { get; set; }
        public DelegateCommand<object> NavigateToAddReminderView { get; set; }
        public DelegateCommand<object> AddMedicalRecoderPoupCommand { get; set; }
        public DelegateCommand<object> OpenActionsListCommand { get; set; }
        public DelegateCommand PushRelatedUsersPopupCommand { get; set; }
        public DelegateCommand OpenAllergiesCommand { get; set; }
        public DelegateCommand OpenChronicCommand { get; set; }
        public DelegateCommand<object> ExpandReminderCommand { get; set; }
        public DelegateCommand<object> AddNewRecordCommand { get; set; }
        public DelegateCommand<object> FilterCommand { get; set; }
        public DelegateCommand<object> ExportRecordsCommand { get; set; }
        public DelegateCommand<object> ViewVistsHistoryCommand { get; set; }
        public DelegateCommand<object> SelectedReminderTypeCommand { get; set; }
        public DelegateCommand<object> ChangeViewTypeCommand { get; set; }
        public DelegateCommand<object> NavigateToManualEntryDetails { get; set; }





        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the two contexts and builds the commands. No data is fetched here, since
        /// OnNavigatedTo runs Loading on each arrival at the page.
        /// </summary>
        public UserMedicalRecordViewModel(IMapper mapper, INavigationService navigationService, CareCalendarContext careCalendarContext, MedicalRecordContext medicalRecordContext)
           : base(mapper, navigationService)
        {
            _medicalRecordContext = medicalRecordContext;
            _CareCalendarContext = careCalendarContext;

            initCommand();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Every command wraps its handler in BaseCommandHandler with LogUnhandledException as the
        /// error callback and observes IsNotNavigating, so bound controls disable while a
        /// navigation is running. The commands must exist before the view binds, which is why this
        /// runs from the constructor.
        /// </summary>
        private void initCommand()
        {
            PushRelatedUsersPopupCommand = new BaseCommandHandler(PushRelatedUsersPopupCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateToAddReminderView = new BaseCommandHandler<object>(async (obj) => await NavigateToAddManualReminder(obj), null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            FilterTimelineWithPatientFilesCommand = new BaseCommandHandler(FilterTimelineWithPatientFilesCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            SelectPatientFileForFilter = new BaseCommandHandler<object>(SelectPatientFileForFilterCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateSyncPageCommand = new BaseCommandHandler<object>(NavigateSyncPageCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateFloatingBtnPageCommand = new BaseCommandHandler(NavigateFloatingBtnPageCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateCardResultCommand = new BaseCommandHandler<object>(NavigateCardResultCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateToManualEntryDetails = new BaseCommandHandler<object>(NavigateToManualEntryDetailsExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);

            SelectedCareTabCommand = new BaseCommandHandler<object>(SelectedCareTabCommandExt, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            AddMedicalRecoderPoupCommand = new BaseCommandHandler<object>(AddMedicalRecoderPoupCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            OpenActionsListCommand = new BaseCommandHandler<object>(OpenActionsListCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            OpenAllergiesCommand = new BaseCommandHandler(OpenAllergiesCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            OpenChronicCommand = new BaseCommandHandler(OpenChronicCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            AddNewRecordCommand = new BaseCommandHandler<object>(AddNewRecordCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            FilterCommand = new BaseCommandHandler<object>(FilterCommandExcute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ViewVistsHistoryCommand = new BaseCommandHandler<object>(ViewVistsHistoryCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            SelectedReminderTypeCommand = new BaseCommandHandler<object>(SelectedReminderTypeCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            NavigateToReminderDetailsCommand= new BaseCommandHandler<object>(NavigateToReminderDetailsCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            ExpandReminderCommand = new BaseCommandHandler<object>(ExpandReminderExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            AddManualMedRecordCommand = new BaseCommandHandler<object>(AddManualMedRecordCommandActionMethod, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            // ChangeViewTypeCommand is the one command built without an error callback and without
            // ObservesCanExecute, so the view toggle stays usable while IsNotNavigating is false.
            ChangeViewTypeCommand = new BaseCommandHandler<object>(ChangeViewTypeCommandExcute, null,null);
            NavigateToVisitDetailsCommand = new BaseCommandHandler<object>(NavigateToVisitDetailsCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);
            handleManualExpanderCommand = new BaseCommandHandler<object>(handleManualExpanderCommandExecute, null, LogUnhandledException).ObservesCanExecute(() => IsNotNavigating);


        }



        /// <summary>
        /// Applies the checked patient files to the timeline, the reminders and the visits in turn,
        /// then stores clones of the patient and type lists in SingletonMedicalRecords. Clones are
        /// cached rather than the bound items, so later checkbox toggles on screen do not alter the
        /// cached selection until the filter is applied again. OnNavigatedTo clones them back on
        /// return.
        /// </summary>
        private void FilterTimelineWithPatientFilesCommandExt()
        {
            #region Medical History
            handleFilterOnMedicalRecords();
            #endregion

            #region Reminders
            handleFilterOnReminders();
            #endregion
            #region Visits Filter
            handleFilterOnVisits();
            #endregion
            #region Cache
            List<PatientsUIModel> medicalFileList = ListOfPatients?.ToList().Select(c => (PatientsUIModel)c.Clone()).ToList();
            List<MedicalRecordTypesUIModel> medicalRecordTypes = MedicalRecordTypesForFilter?.ToList().Select(c => (MedicalRecordTypesUIModel)c.Clone()).ToList();
            SingletonMedicalRecords.CurrentInstance.SetPatientsCollection(medicalFileList.ToObservableCollection());
            SingletonMedicalRecords.CurrentInstance.SetTypesCollection(medicalRecordTypes.ToObservableCollection());
            #endregion
        }

       
        /// <summary>
        /// Flips IsExpanded on one year group of the visits view. A null parameter is ignored; any
        /// type other than VisitsAndManualResponseUIModel makes the cast throw.
        /// </summary>
        private void handleManualExpanderCommandExecute(object obj)
        {
            if (obj == null)
                return;
            var selectedModel = (VisitsAndManualResponseUIModel)obj;
            selectedModel.IsExpanded = !selectedModel.IsExpanded;
        }

        /// <summary>
        /// Opens the detail page of a manual history entry from the visits view, with IsBusy
        /// blocking a second tap until navigation returns. Guests are sent to Login with the
        /// timeline as the return page. BMI entries go to BMIDetailsPage keyed by tableID. Every
        /// other category is tracked by TrackEventByCategory and opens CardResult with the category
        /// and tableID.
        /// </summary>
        private async void NavigateToManualEntryDetailsExt(object obj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            var dto = obj as MedicalHistoryUIModel;
            if (ApplicationProperties.IsGuest)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("ReturnPage", "Timeline");
                parameters.Add("selectedTab", "Timeline");
                parameters.Add("title", Resource.TimeLine);
                await NavigateToAsync("Login", parameters);
                IsBusy = false;
                return;
            }
            // Example: an entry with Category "BMI" and tableID 12 navigates to BMIDetailsPage
            // with BMIId = 12, while Category "Lab" with tableID 12 opens CardResult with CardType
            // "Lab" and ID 12.
            if (dto.Category == "BMI")
            {
                EventsHelper.TrackEvent("MedicalRecord_BMI_Clicked");
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("BMIId", dto.tableID);
                await NavigateToAsync("BMIDetailsPage", parameters);
            }
            else
            {
                TrackEventByCategory(dto.Category);
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("selectedTab", "Timeline");
                parameters.Add("CardType", dto.Category);
                parameters.Add("ID", dto.tableID);
                await NavigateToAsync("CardResult", parameters);
                EventsHelper.TrackEvent("Timeline_Card_Clicked");
            }
            IsBusy = false;
        }
        /// <summary>
        /// Opens VisitDetails for one visit, passing its id as VisitId. The parameter must be a
        /// visitsUIModel, and there is no busy guard beyond the command's IsNotNavigating check.
        /// </summary>
        private async void NavigateToVisitDetailsCommandExecute(object obj)
        {
            var dto = (visitsUIModel)obj;

            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("VisitId", dto.id);
            EventsHelper.TrackEvent("VisitsView_Visit_Clicked");
            await NavigateToAsync("VisitDetails", parameters);
        }

        /// <summary>
        /// The parameter is a view number, given as a string or a number. It is stored as text so
        /// the choice survives navigation, then converted to pick the layout. Example: "2" stores
        /// "2" and sets TimelineAsVisits to true, while "1" stores "1" and sets it false. A
        /// non-numeric value makes Convert.ToInt32 throw.
        /// </summary>
        private void ChangeViewTypeCommandExcute(object obj)
        {
            ApplicationProperties.InitialTimeLineView = obj.ToString();
            int option = Convert.ToInt32(obj);
            TimelineAsVisits = option==2;
        }

        /// <summary>
        /// Narrows CareCalendarItems to reminders of the checked patient files. Each file's English
        /// or Arabic name, chosen by the current language, is matched against the reminder's
        /// PatientName. Checking the manual-entries pseudo-file also keeps every reminder flagged
        /// isManual. Month groups left without reminders are dropped, and kept groups reuse the
        /// source YearMonth. With nothing checked, or a null list, FilteredCareCalendarItems is
        /// left as it was.
        /// </summary>
        private void handleFilterOnReminders()
        {
            List<string> selectedNamesList = ListOfPatients?.Where(x => x.IsPatientChecked).Select(a => ApplicationProperties.Language == "ar" ? a.ArName : a.EnName).ToList();
            if (selectedNamesList?.Count > 0)
            {
                ObservableCollection<CareCalendarGroupListUIModel> newFilteredList = new ObservableCollection<CareCalendarGroupListUIModel>();
                foreach (var parent in CareCalendarItems)
                {
                    CareCalendarGroupListUIModel selectedParent = new CareCalendarGroupListUIModel();
                    foreach (var child in parent)
                    {
                        // Example: with file "A" and manual entries checked, a month holding
                        // reminders for A, for B and one manual reminder becomes a month holding
                        // the A reminder and the manual one.
                        if (selectedNamesList.Contains(child.PatientName) || (selectedNamesList.Contains(Resource.ManualEntries) && child.isManual))
                        {
                            selectedParent.Groups.Add(child);
                        }
                    }
                    if (selectedParent.Count > 0)
                    {
                        selectedParent.YearMonth = parent.YearMonth;
                        newFilteredList.Add(selectedParent);
                    }
                }
                FilteredCareCalendarItems = new ObservableCollection<CareCalendarGroupListUIModel>(newFilteredList);
                // The after-filter empty message shows only when the account has care data at all
                // (EmptyCareCalendar false), yet the filter leaves no month groups and there are
                // no reminders for today. An account with no data shows the general empty state
                // instead.
                ShowEmptyCareAfterFilter = !EmptyCareCalendar && FilteredCareCalendarItems.Count == 0 && TodayReminders.Count == 0;
            }
        }

        /// <summary>
        /// Narrows TimeLineItems by checked patient files and checked record types, and an item
        /// must pass both tests. Unlike the reminder and visit filters, it compares the entries'
        /// Name, which holds the name in the language that was current when the list was built.
        /// Counts are recomputed even when no file is checked, using whatever FilteredMedicalRecord
        /// then holds.
        /// </summary>
        private void handleFilterOnMedicalRecords()
        {
            List<string> selectedNamesList = ListOfPatients?.Where(x => x.IsPatientChecked).Select(c => c.Name).ToList();
            List<string> selectedTypesList = MedicalRecordTypesForFilter?.Where(x => x.IsRecordChecked).Select(a => a.EntityName).ToList();
            if (selectedNamesList?.Count > 0)
            {
                ObservableCollection<TimelineGroupListUIModel> newFilteredList = new ObservableCollection<TimelineGroupListUIModel>();
                foreach (var parent in TimeLineItems)
                {
                    TimelineGroupListUIModel selectedParent = new TimelineGroupListUIModel();
                    foreach (var child in parent)
                    {
                        // An empty or null type list means no type restriction. Example: with
                        // types {Lab} and files {A}, a Lab item for A passes, a Lab item for B
                        // fails and a Rad item for A fails. With manual entries also checked, a
                        // manual Lab item passes whatever its patient name.
                        if ((selectedTypesList == null || selectedTypesList.Count == 0 || selectedTypesList.Contains(child.Category)) && (selectedNamesList.Contains(child.PatientName) || (selectedNamesList.Contains(Resource.ManualEntries) && child.isManualAdd)))
                        {
                            selectedParent.Groups.Add(child);
                        }
                    }
                    if (selectedParent.Count > 0)
                    {
                        selectedParent.YearMonth = parent.YearMonth;
                        newFilteredList.Add(selectedParent);
                    }
                }
                FilteredMedicalRecord = new ObservableCollection<TimelineGroupListUIModel>(newFilteredList);
                ShowEmptyMedicalRecord = !FilteredMedicalRecord.Any(x => x.Count > 0);
            }
            handleChronicCount();
            handleAllergiesCount();

            // Leaving filter mode and clearing App.IsSessionStarted together stop
            // LoadCurrentUserMedicalData from reopening the file picker on later loads, because
            // that method copies App.IsSessionStarted into IsPatientsFilesFilterMode.
            IsPatientsFilesFilterMode = false;
            App.IsSessionStarted = false;
        }

        /// <summary>
        /// Counts chronic diagnoses across the currently filtered timeline, so the badge follows
        /// the filter. Example: two month groups holding 2 and 1 "Diagnose" items flagged Chronic
        /// give 3. In Arabic the digits are passed through DigitsLocalizationHandler.
        /// </summary>
        private void handleChronicCount()
        {
            int count = 0;
            foreach (var item in FilteredMedicalRecord)
            {
                var chronic = item.Where(x => x.Category == "Diagnose" && x.Chronic).ToList().Count;
                count += chronic;
            }
            ChronicCount = ApplicationProperties.Language == "ar" ? GeneralHelpers.DigitsLocalizationHandler(count.ToString()) : count.ToString();
        }

        /// <summary>
        /// Toggles one file in the picker and keeps the "all medical files" entry consistent.
        /// Toggling that entry copies its new state to every entry. Toggling any other entry sets
        /// the first entry to whether all the others are checked, which relies on the "all" entry
        /// sitting at index 0. Example: with A, B and C checked, unchecking B unchecks "all", and
        /// checking B again re-checks it. EnableGetMedicalFile stays true while any entry is
        /// checked.
        /// </summary>
        private void SelectPatientFileForFilterCommandExt(object obj)
        {
            PatientsUIModel selectedPatient = obj as PatientsUIModel;
            selectedPatient.IsPatientChecked = !selectedPatient.IsPatientChecked;
            if (selectedPatient.Name == Resource.AllMedicalFiles)
            {
                foreach(var pation in ListOfPatients)
                {
                    pation.IsPatientChecked = selectedPatient.IsPatientChecked;
                }
            }
            else
            {
                bool newSelection = ListOfPatients.Where(x => x.Name != Resource.AllMedicalFiles).All(x => x.IsPatientChecked);
                ListOfPatients.FirstOrDefault().IsPatientChecked = newSelection;
            }
            EnableGetMedicalFile = ListOfPatients.Any(x => x.IsPatientChecked);
        }

        /// <summary>
        /// Flips ReminderExpanded on every reminder of one month group independently. A group with
        /// one expanded and one collapsed reminder therefore ends with the opposite states, not
        /// with all reminders open.
        /// </summary>
        private void ExpandReminderExecute(object obj)
        {
            foreach (var item in (CareCalendarGroupListUIModel)obj)
            {
                item.ReminderExpanded = !item.ReminderExpanded;
            }
        }

        /// <summary>
        /// Builds the action menu once, on first open, with three entries: add record, sync from
        /// hospital and filter. The filter entry at index 2 is recomputed on every open. It is
        /// always shown in timeline layout, and in visits layout only when more than one patient
        /// file exists, as visits filter by patient only. The BlackColor and OceanBlueColor
        /// resources must exist, since the dictionary indexer is read directly. The sheet passed in
        /// is kept in ActionListPopUP for the commands that close it later.
        /// </summary>
        private async void OpenActionsListCommandExecute(object obj)
        {
            if (ActionSheetCollection == null)
                ActionSheetCollection = new ObservableCollection<GeneralActionListModel>
                 {
                    new GeneralActionListModel(){Actiontitle=Resource.AddNewRecord, Icon=FACodes.files_medical, LblColor=(Color)Xamarin.Forms.Application.Current.Resources["BlackColor"],IconColor=(Color)Xamarin.Forms.Application.Current.Resources["OceanBlueColor"],ActionCommand=AddNewRecordCommand},
                  new GeneralActionListModel(){Actiontitle=Resource.SyncFromHospital, Icon=FACodes.Sync_alt, LblColor=(Color)Xamarin.Forms.Application.Current.Resources["BlackColor"],IconColor=(Color)Xamarin.Forms.Application.Current.Resources["OceanBlueColor"],ActionCommand=NavigateSyncPageCommand},
                   new GeneralActionListModel(){IsVisible=false, Actiontitle=Resource.FilterResults,Icon=FACodes.Filter , LblColor=(Color)Xamarin.Forms.Application.Current.Resources["BlackColor"],IconColor=(Color)Xamarin.Forms.Application.Current.Resources["OceanBlueColor"],ActionCommand=FilterCommand},


                 };
            // Example: visits layout with 3 patient entries shows the filter, while visits layout
            // with 1 entry or a null list hides it. Timeline layout shows it in every case.
            if ((TimelineAsVisits && ListOfPatients?.Count > 1) || !TimelineAsVisits)
            {
                ActionSheetCollection[2].IsVisible = true;
            }
            else
            {
                ActionSheetCollection[2].IsVisible = false;
            }
            ActionListPopUP = (SheetContainer)obj;
            await ActionListPopUP.OpenSheet();
        }

        /// <summary>
        /// ActionListPopUP is used without a null check, so this command must run only after
        /// OpenActionsListCommandExecute has stored the sheet.
        /// </summary>
        private async void ViewVistsHistoryCommandExecute(object obj)
        {
            ActionListPopUP.CloseSheet();
            await NavigateToAsync("VisitsView");
        }

        /// <summary>
        /// Hands the full and filtered collections of all three views, plus the current mode and
        /// layout, to FilterResult. The result comes back through OnNavigatedTo under the keys
        /// filteredMedicalRecord with showEmptyMedicalRecord, FilteredCareCalendarItems and
        /// VisitsAndManualEntries. The action sheet is closed only in medical mode, where it must
        /// already have been opened.
        /// </summary>
        private async void FilterCommandExcute(object obj)
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("TimelineItems", TimeLineItems);
            parameters.Add("FilteredMedicalRecord", FilteredMedicalRecord);
            parameters.Add("AllCareCalendarItems", CareCalendarItems);
            parameters.Add("FilteredCareCalendarItems", FilteredCareCalendarItems);
            parameters.Add("IsCareCalendar", IsCareCalendar);
            parameters.Add("VisitsAndManualEntries", VisitsAndManualEntries);
            parameters.Add("IsVisit", TimelineAsVisits);
            if (!IsCareCalendar)
            {
                ActionListPopUP.CloseSheet();
            }
            await NavigateToAsync("FilterResult", parameters);
        }

        /// <summary>
        /// Closes the action sheet it is launched from, logs the tap and opens AddNewRecord. Like
        /// the other action-sheet commands, it needs ActionListPopUP to be set.
        /// </summary>
        private async void AddNewRecordCommandExecute(object obj)
        {
            ActionListPopUP.CloseSheet();
            EventsHelper.TrackEvent("MedicalRecord_AddManully_Clicked");
            await NavigateToAsync("AddNewRecord");
        }

        /// <summary>
        /// AllergiesChronicPage receives Category "Diagnose" from this command and "Allergy" from
        /// OpenAllergiesCommandExecute, so one page serves both badges.
        /// </summary>
        private async void OpenChronicCommandExecute()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("Category", "Diagnose");
            EventsHelper.TrackEvent("MedicalRecord_Chronic_Clicked");
            await NavigateToAsync("AllergiesChronicPage", parameters);
        }

        /// <summary>
        /// Counts allergies from the cached sync result, because MapTimeLine drops Allergy items
        /// from the timeline. When types and files are both checked, an allergy counts only if
        /// "Diagnose" is among the types and its patient is checked. With only types checked, every
        /// allergy counts if "Diagnose" is among them. With no types, every allergy counts when
        /// there is at most one file entry, otherwise only checked patients' allergies. Example:
        /// types {Diagnose}, files {A} and allergies for A, A and B give 2, while types {Lab} give
        /// 0.
        /// </summary>
        private void handleAllergiesCount()
        {
            List<string> selectedNamesList = ListOfPatients?.Where(x => x.IsPatientChecked).Select(a => ApplicationProperties.Language == "ar" ? a.ArName : a.EnName).ToList();
            var list = MedicalRecordTypesForFilter?.Where(x => x.IsRecordChecked).Select(a => a.EntityName).ToList();
            var AllergyList = SingletonMedicalRecords.CurrentInstance.GetRecords()?.MedicalHistoryData?.Where(x => x.category == "Allergy").ToList();
            int count = 0;
            if (AllergyList?.Count > 0)
            {
                if (list?.Count > 0 && selectedNamesList?.Count > 0)
                {
                    if (list.Contains("Diagnose"))
                    {
                        foreach (var item in AllergyList)
                        {
                            if (selectedNamesList.Contains(ApplicationProperties.Language == "ar" ? item.patientNameAr : item.patientNameEn))
                                count++;
                        }
                    }
                }
                else if (list?.Count > 0)
                {
                    if (list.Contains("Diagnose"))
                    {
                        foreach (var item in AllergyList)
                        {
                            count++;
                        }
                    }
                }
                else
                {
                    foreach (var item in AllergyList)
                    {
                        if (ListOfPatients?.Count > 1)
                        {
                            if (selectedNamesList.Contains(ApplicationProperties.Language == "ar" ? item.patientNameAr : item.patientNameEn))
                                count++;
                        }
                        else
                        {
                            count++;
                        }
                    }
                }
            }
            AllergiesCount = ApplicationProperties.Language == "ar" ? GeneralHelpers.DigitsLocalizationHandler(count.ToString()) : count.ToString();
        }

        private async void OpenAllergiesCommandExecute()
        {
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("Category", "Allergy");
            EventsHelper.TrackEvent("MedicalRecord_Allergy_Clicked");
            await NavigateToAsync("AllergiesChronicPage", parameters);
        }

        /// <summary>
        /// Refreshes today's reminders only when online, not a guest and SingletonCareCalendar
        /// marks them stale; otherwise the current collection stays. The flag is cleared as soon as
        /// a response arrives, even an empty or null one, so later loads reuse the cache until
        /// something marks it stale again, as SwitchAccount does. Reminders are ordered by newest
        /// start time before mapping, and guests always get an empty list.
        /// </summary>
        private async Task LoadTodayRemindersData()
        {
            if (!CheckNetworkConnection())
                return;

            try
            {
                if (!ApplicationProperties.IsGuest)
                {
                    if (SingletonCareCalendar.CurrentInstance.IsTodayRemindersNeedUpdate())
                    {
                        IsBusy = true;
                        var reminders = await _CareCalendarContext.GetTodayReminders(ApplicationProperties.ActiveUserID);
                        SingletonCareCalendar.CurrentInstance.SetTodayRemindersRecords(reminders);
                        SingletonCareCalendar.CurrentInstance.SetTodayRemindersNeedUpdateValue(false);

                        if (reminders != null && reminders?.Count > 0)
                        {
                            var list = Mapper.Map<ObservableCollection<TodayReminderModelUI>>(reminders.OrderByDescending(a => a.reminderStartTime));

                            TodayReminders = new ObservableCollection<TodayReminderModelUI>(list);
                        }
                        else
                        {
                            TodayReminders = new ObservableCollection<TodayReminderModelUI>();
                        }
                        CheckCareCalendarEmptyList();
                        IsBusy = false;
                    }
                }
                else
                {
                    TodayReminders = new ObservableCollection<TodayReminderModelUI>();
                }
                CheckCareCalendarEmptyList();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// Refreshes the care calendar in the same way, with one difference. The cache and the
        /// cleared flag are set only for a non-empty result, so an empty response leaves the flag
        /// set and the next load asks the server again. After mapping, the reminder filter is
        /// reapplied when several patient files exist, so FilteredCareCalendarItems keeps following
        /// the current selection.
        /// </summary>
        private async Task LoadCurrentUserCareCalendarData()
        {
            if (!CheckNetworkConnection())
                return;
            try
            {
                if (!ApplicationProperties.IsGuest)
                {
                    if (SingletonCareCalendar.CurrentInstance.IsRecordsNeedUpdate())
                    {
                        IsBusy = true;
                        var careCalandarResult = await _CareCalendarContext.GetCareCalendarTimeline(ApplicationProperties.ActiveUserID);
                        if (careCalandarResult != null && careCalandarResult?.Count > 0)
                        {
                            SingletonCareCalendar.CurrentInstance.SetRecords(careCalandarResult);
                            SingletonCareCalendar.CurrentInstance.SetRecordsNeedUpdateValue(false);
                            var mappedlist = Mapper.Map<List<CareCalendarRecordModelUI>>(careCalandarResult);
                            mapCareCalendar(mappedlist);
                            if (ListOfPatients?.Count > 1)
                            {
                                handleFilterOnReminders();
                            }

                        }
                        else
                        {
                            CareCalendarItems = new ObservableCollection<CareCalendarGroupListUIModel>();
                        }
                        CheckCareCalendarEmptyList();
                        IsBusy = false;
                    }
                }
                else
                {
                    CareCalendarItems = new ObservableCollection<CareCalendarGroupListUIModel>();
                }
                CheckCareCalendarEmptyList();
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Groups reminders by monthYear after sorting by startDate, newest first. GroupBy keeps
        /// groups in order of first appearance, so the newest month comes first and items inside a
        /// group stay newest first. Only the first group's reminders are marked expanded. Example:
        /// reminders in month 3, month 3 and month 1 of one year give a month-3 group of two
        /// expanded items, then a month-1 group whose item is left as mapped. An empty list would
        /// leave firstGroup null.
        /// </summary>
        private void mapCareCalendar(List<CareCalendarRecordModelUI> mappedlist)
        {

            CareCalendarItems = new ObservableCollection<CareCalendarGroupListUIModel>();
            var mapandgroup = mappedlist.OrderByDescending(x => x.startDate).ToList().GroupBy(x => x.monthYear).ToList();

            var firstGroup = mapandgroup.FirstOrDefault();
            foreach (var item in firstGroup)
            {
                item.ReminderExpanded = true;
            }
            mapandgroup.ForEach(grp =>
            {
                CareCalendarGroupListUIModel careCalendarGroupList = new CareCalendarGroupListUIModel();
                grp.ToList().ForEach(item => { careCalendarGroupList.Add(item); });
                // The month label is the resource string keyed by the month number, looked up in
                // the current language (English when Language is null) and empty when missing. The
                // year comes from the first item's startDate and is null when that date is null.
                careCalendarGroupList.YearMonth = new YearMonth()
                {
                    Month = CustomActions.Common.Translation.Resx.Resource.ResourceManager.GetString(grp.ToList()[0].MonthInNumbers.ToString(), new CultureInfo(ApplicationProperties.Language ?? "en")) ?? string.Empty,
                    Year = grp.ToList()[0].startDate?.Year.ToString()
                };
                CareCalendarItems.Add(careCalendarGroupList);
                RaisePropertyChanged("CareCalendarItems");
            });
            // Until a filter runs, the view shows the same collection instance as
            // CareCalendarItems.
            FilteredCareCalendarItems = CareCalendarItems;
        }

        /// <summary>
        /// The care view counts as empty only when there are neither today's reminders nor month
        /// groups. Both collections start non-null and are only ever replaced with new collections
        /// in this code.
        /// </summary>
        private void CheckCareCalendarEmptyList()
        {
            if (TodayReminders.Count > 0 || CareCalendarItems.Count > 0)
            {
                EmptyCareCalendar = false;
            }
            else
            {
                EmptyCareCalendar = true;
            }
            RaisePropertyChanged("EmptyCareCalendar");
        }

        /// <summary>
        /// A value of 1 selects the medical timeline and 2 the care reminders, each with its own
        /// analytics event; any other number leaves IsCareCalendar unchanged.
        /// </summary>
        private void SelectedCareTabCommandExt(object obj)
        {
            int option = Convert.ToInt32(obj);
            if (option == 1)
            {
                EventsHelper.TrackEvent("CareTimeLine_MedicalRecord_Clicked");
                IsCareCalendar = false;

            }
            if (option == 2)
            {
                EventsHelper.TrackEvent("CareTimeLine_CareReminder_Clicked");
                IsCareCalendar = true;
            }
        }

        /// <summary>
        /// Opens the account switcher. It returns early when offline or busy, refreshes the
        /// selection flags of RelatedAccounts, and splits them into a main-account section and a
        /// linked-accounts section, adding both even when one is empty. Choosing an account in the
        /// popup runs SwitchAccount. IsBusy is cleared once the popup has been pushed, not when it
        /// closes.
        /// </summary>
        protected async void PushRelatedUsersPopupCommandExecute()
        {
            if (!CheckNetworkConnection())
                return;
            if (IsBusy)
                return;
            IsBusy = true;
            UpdateRelatedUsersSelection();

            List<RelatedAccountsGrouping> relatedUsersList = new List<RelatedAccountsGrouping>();

            relatedUsersList.Add(new RelatedAccountsGrouping(Resource.MainAccount, RelatedAccounts.Where(r => r.isMain).ToList()));
            relatedUsersList.Add(new RelatedAccountsGrouping(Resource.LinkedAccounts, RelatedAccounts.Where(r => !r.isMain).ToList()));

            // The popup takes the full screen height. The active name is CurrentUser's first and
            // second names with a leading space, and a null CurrentUser leaves only the spaces.
            RelatedAccountsPopup popup = new RelatedAccountsPopup()
            {
                Header3 = Resource.ChooseAccountToSwitch,
                HeightPopUP = (int)ApplicationProperties.ScreenHeight,
                ActiveAccountFullName =" "+ CurrentUser?.firstName+" "+CurrentUser?.secondName,
                RelatedUsersList = relatedUsersList,
                ItemSelectedCommand = new DelegateCommand<object>(SwitchAccount),
                SelectedAccount = SelectedAccount
            };
            await PopupNavigation.Instance.PushAsync(popup);
            IsBusy = false;
        }

        /// <summary>
        /// Switching changes ApplicationProperties.ActiveUserID to the chosen account: the user id
        /// for the main account, or the related user id for a linked one. Every cached data set is
        /// then marked stale, so that each screen reloads for the new account, and this tab reloads
        /// at once.
        /// </summary>
        private async void SwitchAccount(object RelatedAccountObj)
        {
            // A null selection is ignored; anything else must be a RelatedAccountResponseDTO, or
            // the cast throws.
            if (RelatedAccountObj == null)
                return;
            IsBusy = true;
            SelectedAccount = (RelatedAccountResponseDTO)RelatedAccountObj;
            if (SelectedAccount.isMain)
            {
                if (ApplicationProperties.ActiveUserID == SelectedAccount.userId)
                {
                    IsBusy = false;
                }
                ApplicationProperties.ActiveUserID = SelectedAccount.userId;
            }
            else
            {
                if (ApplicationProperties.ActiveUserID == SelectedAccount.relatedUserId)
                {
                    IsBusy = false;
                }
                ApplicationProperties.ActiveUserID = SelectedAccount.relatedUserId;
            }
            // The selection flags are refreshed after the active id changes, so the IsActiveUser
            // lookup that follows finds the newly chosen account.
            UpdateRelatedUsersSelection();
            CurrentUser = RelatedAccounts.FirstOrDefault(x => x.IsActiveUser);
            try
            {
                // The popup is closed before reloading, so the user is back on this tab while the
                // stale data sets are fetched.
                await PopupNavigation.Instance.PopAsync();

                SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(true);
                SingletonVisits.CurrentInstance.SetRecordsNeedUpdateValue(true);
                SingletonDashboardInfo.CurrentInstance.SetNearestAppointmentsNeedUpdateValue(true);
                SingletonCareCalendar.CurrentInstance.SetRecordsNeedUpdateValue(true);
                SingletonCareCalendar.CurrentInstance.SetTodayRemindersNeedUpdateValue(true);
                await Loading();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }



        }

        /// <summary>
        /// May be invoked from the medical-record sheet, the reminder sheet or the action sheet, so
        /// whichever one is open is closed first; the hospital-sync event is logged only on the
        /// action-sheet path. The current mode travels as IsCareCalender, so OnNavigatedTo can
        /// restore the same tab on return. Guests go to Login with IdentityVerificationPage as the
        /// return page.
        /// </summary>
        private async void NavigateSyncPageCommandExt(object obj)
        {
            if (MedicalPopup != null && MedicalPopup.IsOpen)
            {
                MedicalPopup.CloseSheet();
            }
            if (ReminderPopup != null && ReminderPopup.IsOpen)
            {
                ReminderPopup.CloseSheet();
            }
            if (ActionListPopUP != null && ActionListPopUP.IsOpen)
            {

                ActionListPopUP.CloseSheet();
                EventsHelper.TrackEvent("AddMedRecord_FromHospital_Clicked");
            }
            if (ApplicationProperties.IsGuest)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("ReturnPage", "IdentityVerificationPage");
                parameters.Add("title", Resource.SyncFromHospital);
                parameters.Add("IsCareCalender", IsCareCalendar);
                await NavigateToAsync("Login", parameters);
                return;
            }
            else
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("IsCareCalender", IsCareCalendar);

                await NavigateToAsync("IdentityVerificationPage", parameters);
                EventsHelper.TrackEvent("MedicalRecord_FromHospital_Clicked");
            }
        }

        /// <summary>
        /// Opens a timeline card's details, choosing among three destinations by Category: BMI goes
        /// to BMIDetailsPage, VitalSign to VitalSignDetailsPage and anything else to CardResult,
        /// each keyed by TableID. Example: Category "VitalSign" with TableID 7 navigates with
        /// VitalSignId = 7. IsBusy blocks repeat taps, and guests are sent to Login with the
        /// timeline as the return page.
        /// </summary>
        private async void NavigateCardResultCommandExt(object obj)
        {
            if (IsBusy)
                return;
            IsBusy = true;
            var dto = obj as TimeLineByCategoryUIModel;
            if (ApplicationProperties.IsGuest)
            {
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("ReturnPage", "Timeline");
                parameters.Add("selectedTab", "Timeline");
                parameters.Add("title", Resource.TimeLine);
                await NavigateToAsync("Login", parameters);
                IsBusy = false;
                return;
            }
            if (dto.Category == "BMI")
            {
                EventsHelper.TrackEvent("MedicalRecord_BMI_Clicked");
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("BMIId", dto.TableID);
                await NavigateToAsync("BMIDetailsPage", parameters);
            }
            else if (dto.Category == "VitalSign")
            {
               
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("VitalSignId", dto.TableID);
                await NavigateToAsync("VitalSignDetailsPage", parameters);
            }
            else
            {
                TrackEventByCategory(dto.Category);
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("selectedTab", "Timeline");
                parameters.Add("CardType", dto.Category);
                parameters.Add("ID", dto.TableID);
                await NavigateToAsync("CardResult", parameters);
                EventsHelper.TrackEvent("Timeline_Card_Clicked");
            }
            IsBusy = false;
        }

        /// <summary>
        /// Maps a record category to its analytics event name, with "Diagnose" reported as a
        /// medical condition. Any other category, BMI and VitalSign included, logs nothing here.
        /// </summary>
        private void TrackEventByCategory(string category)
        {
            switch (category)
            {
                case "Lab":
                    EventsHelper.TrackEvent("MedicalRecord_Lab_Clicked");
                    break;
                case "Rad":
                    EventsHelper.TrackEvent("MedicalRecord_Rad_Clicked");
                    break;
                case "Operation":
                    EventsHelper.TrackEvent("MedicalRecord_Operation_Clicked");
                    break;
                case "Procedure":
                    EventsHelper.TrackEvent("MedicalRecord_Procedure_Clicked");
                    break;
                case "Medication":
                    EventsHelper.TrackEvent("MedicalRecord_Medication_Clicked");
                    break;
                case "Diagnose":
                    EventsHelper.TrackEvent("MedicalRecord_MedCondition_Clicked");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// IsNotNavigating is lowered by hand around this navigation, which disables every command
        /// that observes it until the awaited navigation returns.
        /// </summary>
        private async void NavigateFloatingBtnPageCommandExt()
        {
            #region Analytics Track Event
            EventsHelper.TrackEvent("Timeline_FloatingButton_Clicked");
            #endregion

            #region Navigate
            IsNotNavigating = false;
            await NavigateToAsync("FloatingButton", new NavigationParameters { { "selectedTab", "Timeline" } });
            IsNotNavigating = true;
            #endregion
        }

        /// <summary>
        /// Fetches the timeline when SingletonMedicalRecords marks it stale, for the active account
        /// or, when no account is active, the signed-in user. A non-empty history is cached and
        /// mapped by PopulateTimeline, then the patient list is rebuilt or reconciled, or only the
        /// type filter runs. A null result only clears IsBusy, and a result with no history
        /// switches to the empty view. Guests get empty timeline collections and no badges. The
        /// network check lives in the caller, LoadMedicalRecordDate.
        /// </summary>
        private async Task LoadCurrentUserMedicalData()
        {
            try
            {
                if (!ApplicationProperties.IsGuest)
                {
                    if (SingletonMedicalRecords.CurrentInstance.IsRecordsNeedUpdate())
                    {
                        IsBusy = true;
                        // ActiveUserID falls back to UserID here and in the visits loader, while
                        // the care calendar loaders pass ActiveUserID as it is.
                        var result = await _medicalRecordContext.SyncTimelineData(ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID);
                        if (result != null)
                        {
                            if (result.MedicalHistoryData?.Count > 0)
                            {
                                SingletonMedicalRecords.CurrentInstance.SetRecords(result);
                                SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(false);
                                PopulateTimeline(result);
                                var patients = SingletonMedicalRecords.CurrentInstance.GetPatients();
                                var types = SingletonMedicalRecords.CurrentInstance.GetTypes();
                                // Three cases follow. A cached patient list marked stale is
                                // rebuilt from the new data. Otherwise a cached list is cloned in,
                                // merged with new or vanished files while keeping checks, and the
                                // saved type and file filters are reapplied. With no cached list,
                                // the type filter runs only if some type is checked.
                                if (SingletonMedicalRecords.CurrentInstance.IsPatientsNeedUpdate())
                                {
                                    handleListOfPatient(result.MedicalHistoryData);
                                    SingletonMedicalRecords.CurrentInstance.SetPatientsNeedUpdateValue(false);
                                }
                                else if (patients != null && patients?.Count > 0)
                                {
                                    ListOfPatients = ((List<PatientsUIModel>)patients.ToList().Select(c => (PatientsUIModel)c.Clone()).ToList()).ToObservableCollection();
                                    handleMissingPatientsAfterSync(result.MedicalHistoryData);
                                    FilterMedicalRecordWithTypes();
                                }
                                else if (types != null)
                                {
                                    if (types.Any(x => x.IsRecordChecked))
                                    {
                                        FilterMedicalRecordWithTypes();
                                    }
                                }
                                // HavePatients is true when the list holds more than one entry,
                                // meaning an "all" entry plus files. The picker opens
                                // automatically only while App.IsSessionStarted is true, and
                                // handleFilterOnMedicalRecords clears that flag after the first
                                // apply.
                                if (ListOfPatients?.Count > 1)
                                {
                                    IsPatientsFilesFilterMode = App.IsSessionStarted;
                                    HavePatients = true;
                                }
                                else
                                {
                                    HavePatients = false;
                                }
                                ShowEmptyView = false;
                            }
                            else
                            {
                                IsPatientsFilesFilterMode = false;
                                ShowEmptyView = true;
                                ShowChronicAndAllergy = false;
                                IsLastSyncVisible = false;
                            }
                        }
                        IsBusy = false;
                    }
                }
                else
                {
                    TimeLineItems = new ObservableCollection<TimelineGroupListUIModel>();
                    FilteredMedicalRecord = new ObservableCollection<TimelineGroupListUIModel>();
                    ShowEmptyView = true;
                    IsPatientsFilesFilterMode = false;
                    ShowEmptyMedicalRecord = false;
                    ShowChronicAndAllergy = false;


                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Reapplies saved filters after a sync. Checked types come from the cache in
        /// SingletonMedicalRecords, and checked files from ListOfPatients by current-language name.
        /// It returns without change when no file name and no type is checked. Otherwise it keeps
        /// items matching both selections, only the types or only the files, depending on which
        /// lists have entries, and then recomputes the empty flag and both badges. Example: types
        /// {Rad} with no file checked keeps every Rad item, whatever its patient.
        /// </summary>
        private void FilterMedicalRecordWithTypes()
        {
            List<string> selectedTypesList = SingletonMedicalRecords.CurrentInstance.GetTypes()?.Where(x => x.IsRecordChecked).Select(a => a.EntityName).ToList();
            List<string> selectedNamesList = ListOfPatients?.Where(x => x.IsPatientChecked).Select(a => ApplicationProperties.Language == "ar" ? a.ArName : a.EnName).ToList();
            ObservableCollection<TimelineGroupListUIModel> filteredList = new ObservableCollection<TimelineGroupListUIModel>();

            if (selectedNamesList?.Count == 0 && (selectedTypesList == null || selectedTypesList?.Count == 0))
            {
                return;
            }

            if (selectedTypesList?.Count > 0 && selectedNamesList?.Count > 0)
            {
                foreach (var parent in TimeLineItems)
                {
                    TimelineGroupListUIModel selectedParent = new TimelineGroupListUIModel();
                    foreach (var child in parent)
                    {
                        if (selectedTypesList.Contains(child.Category))
                        {
                            // A manual item passes the patient test when the manual-entries
                            // pseudo-file is checked, whatever patient name it carries.
                            if (selectedNamesList.Contains(child.PatientName) || (selectedNamesList.Contains(Resource.ManualEntries) && child.isManualAdd))
                            {
                                selectedParent.Groups.Add(child);
                            }
                        }
                    }
                    if (selectedParent.Count > 0)
                    {
                        selectedParent.YearMonth = parent.YearMonth;
                        filteredList.Add(selectedParent);
                    }
                }
            }
            else if (selectedTypesList?.Count > 0)
            {
                foreach (var parent in TimeLineItems)
                {
                    TimelineGroupListUIModel selectedParent = new TimelineGroupListUIModel();
                    foreach (var child in parent)
                    {
                        if (selectedTypesList.Contains(child.Category))
                        {
                            selectedParent.Groups.Add(child);
                        }
                    }
                    if (selectedParent.Count > 0)
                    {
                        selectedParent.YearMonth = parent.YearMonth;
                        filteredList.Add(selectedParent);
                    }
                }
            }
            else
            {
                foreach (var parent in TimeLineItems)
                {
                    TimelineGroupListUIModel selectedParent = new TimelineGroupListUIModel();
                    foreach (var child in parent)
                    {
                        if (selectedNamesList.Contains(child.PatientName) || (selectedNamesList.Contains(Resource.ManualEntries) && child.isManualAdd))
                        {
                            selectedParent.Groups.Add(child);
                        }
                    }
                    if (selectedParent.Count > 0)
                    {
                        selectedParent.YearMonth = parent.YearMonth;
                        filteredList.Add(selectedParent);
                    }
                }
            }

            FilteredMedicalRecord = new ObservableCollection<TimelineGroupListUIModel>(filteredList);

            ShowEmptyMedicalRecord = !FilteredMedicalRecord.Any(x => x.Count > 0);
            handleChronicCount();
            handleAllergiesCount();

        }

        /// <summary>
        /// Keeps the manual-entries pseudo-file in step with the data after all loaders have run.
        /// It is appended when the timeline or the care calendar has a manually added item and the
        /// list does not already end with it, and it is removed from the end when no such item
        /// remains. The "all" entry's hospital label gains or loses the ManuallyAdded prefix at the
        /// same time. Nothing happens with one entry or fewer; otherwise the list is cloned into
        /// the cache.
        /// </summary>
        private void handleManualVisible()
        {

            var HaveManualCC = CareCalendarItems.Any(x => x.Any(c => c.isManual));
            var HaveManualMR = TimeLineItems.Any(x => x.Any(c => c.isManualAdd));
            var haveAllManual = HaveManualMR || HaveManualCC;
            if (ListOfPatients?.Count > 1)
            {
                // Example: with files A and B and a new manual reminder, [all, A, B] becomes [all,
                // A, B, manual entries], and the "all" label gets the prefix if it lacked it.
                if (haveAllManual && ListOfPatients.LastOrDefault().Name != Resource.ManualEntries)
                {
                    var hospitalName = ListOfPatients.FirstOrDefault(x => x.Name == Resource.AllMedicalFiles).HospitalName;
                    if (!hospitalName.Contains(Resource.ManuallyAdded))
                    {
                        ListOfPatients.FirstOrDefault(x => x.Name == Resource.AllMedicalFiles).HospitalName = Resource.ManuallyAdded + hospitalName; 
                    }
                    ListOfPatients.Add(new PatientsUIModel { Name = Resource.ManualEntries, EnName = Resource.ResourceManager.GetString("ManualEntries", new CultureInfo("en")), ArName = Resource.ResourceManager.GetString("ManualEntries", new CultureInfo("ar")), HospitalName = Resource.ManuallyAddedRecords });
                }
                else if (!haveAllManual && ListOfPatients.LastOrDefault().Name == Resource.ManualEntries)
                {
                    var hospitalName = ListOfPatients.FirstOrDefault(x => x.Name == Resource.AllMedicalFiles).HospitalName; 
                    if (hospitalName.Contains(Resource.ManuallyAdded))
                    {
                        ListOfPatients.FirstOrDefault(x => x.Name == Resource.AllMedicalFiles).HospitalName = hospitalName.Replace(Resource.ManuallyAdded,"");
                    }
                    ListOfPatients.RemoveAt(ListOfPatients.Count - 1);
                }

                var deepCopyPatients = ListOfPatients.ToList().Select(c => (PatientsUIModel)c.Clone()).ToList();
                SingletonMedicalRecords.CurrentInstance.SetPatientsCollection(deepCopyPatients.ToObservableCollection());
            }
        }



        /// <summary>
        /// Filters year groups of visits by the checked files' current-language names. Manual
        /// entries are not split by patient: when the manual-entries pseudo-file is checked, each
        /// year's whole manual list is copied. A year is kept when it has any visit or manual entry
        /// left. With nothing checked, the filtered collection stays as it was.
        /// </summary>
        private void handleFilterOnVisits()
        {
            List<string> selectedNamesList = ListOfPatients?.Where(x => x.IsPatientChecked).Select(a => ApplicationProperties.Language == "ar" ? a.ArName : a.EnName).ToList();
            if (selectedNamesList?.Count > 0)
            {
                ObservableCollection<VisitsAndManualResponseUIModel> newFilteredList = new ObservableCollection<VisitsAndManualResponseUIModel>();
                foreach (var parent in VisitsAndManualEntries)
                {
                    VisitsAndManualResponseUIModel selectedParent = new VisitsAndManualResponseUIModel();
                    selectedParent.visits = new ObservableCollection<visitsUIModel>();
                    foreach (var child in parent.visits)
                    {
                        if (selectedNamesList.Contains(child.PatientName))
                        {
                            selectedParent.visits.Add(child);
                        }
                    }
                    if (selectedNamesList.Contains(Resource.ManualEntries))
                    {
                        if (parent.manualMedicalHistoryList?.Count > 0)
                        {
                            selectedParent.manualMedicalHistoryList = new ObservableCollection<MedicalHistoryUIModel>(parent.manualMedicalHistoryList);
                        }
                    }
                    if (selectedParent.visits.Count > 0 || selectedParent.manualMedicalHistoryList?.Count > 0)
                    {
                        selectedParent.year = parent.year;
                        newFilteredList.Add(selectedParent);
                    }
                }
                FilteredVisitsAndManualEntries = new ObservableCollection<VisitsAndManualResponseUIModel>(newFilteredList);
            }
        }

        /// <summary>
        /// Fetches visits with manual entries (the true argument) when SingletonVisits marks them
        /// stale; for guests or fresh caches the collections are left untouched. Before caching,
        /// visits with no physician name and the ambulatory visit type get Resource.EmergencyDoctor
        /// in the current language. The returned objects are changed in place, so the cache holds
        /// the patched names.
        /// </summary>
        private async Task LoadVisitsWithManualEntries()
        {
            try
            {
                if (!ApplicationProperties.IsGuest)
                {
                    if (SingletonVisits.CurrentInstance.IsRecordsNeedUpdate())
                    {
                        IsBusy = true;
                        var result = await _medicalRecordContext.GetUserVists(ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID, true);
                        if (result != null)
                        {
                            foreach (var item in result)
                            {
                                if (item.visits?.Count > 0)
                                {
                                    foreach (var visit in item.visits)
                                    {
                                        if (ApplicationProperties.Language == "en")
                                        {
                                            visit.physicianNameEn = string.IsNullOrEmpty(visit.physicianNameEn) && visit.visitTypeNameEn == "Ambulatory" ? Resource.EmergencyDoctor : visit.physicianNameEn;
                                        }
                                        else
                                        {
                                            // The Arabic branch applies the same rule to the
                                            // Arabic fields, comparing against a fixed Arabic
                                            // visit-type string.
                                            visit.physicianNameAr = string.IsNullOrEmpty(visit.physicianNameAr) && visit.visitTypeNameAr == "خدمات" ? Resource.EmergencyDoctor : visit.physicianNameAr;
                                        }
                                    }
                                }
                            }
                            SingletonVisits.CurrentInstance.SetRecords(result);
                            SingletonVisits.CurrentInstance.SetRecordsNeedUpdateValue(false);
                            VisitsAndManualEntries = Mapper.Map<ObservableCollection<VisitsAndManualResponseUIModel>>(result);
                            // Sorting by year, then by month, both descending, puts the latest
                            // year group first in the mapped collection.
                            var list = VisitsAndManualEntries.OrderByDescending(x => x.year).ThenByDescending(c => c.monthInNumbers);
                            VisitsAndManualEntries = list.ToObservableCollection();
                            foreach (var item in VisitsAndManualEntries)
                            {
                                // The last manual entry of each year has BoxViewVisible set to
                                // false, while the other entries keep their mapped value.
                                if (item.manualMedicalHistoryList != null && item.manualMedicalHistoryList.Count > 0)
                                {
                                    item.manualMedicalHistoryList.LastOrDefault().BoxViewVisible = false;
                                }
                            }
                            // With several files, the saved selection narrows the visits right
                            // away; with one file or none, the view shows the full collection
                            // instance.
                            if (ListOfPatients?.Count > 1)
                            {
                                handleFilterOnVisits();
                            }
                            else
                            {
                                FilteredVisitsAndManualEntries = VisitsAndManualEntries;
                            }



                        }
                        IsBusy = false;
                    }

                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }

        /// <summary>
        /// Builds the patient-file list from scratch. Records missing either the English or the
        /// Arabic patient name are skipped. A record is also skipped when its name and its hospital
        /// name each already appear somewhere in the list. With more than one file, an "all medical
        /// files" entry goes in at index 0, and a manual-entries entry is appended if any record
        /// was added by hand. With one file or none, the picker is switched off. Clones are cached
        /// for later loads.
        /// </summary>
        private void handleListOfPatient(List<MedicalHistoryModel> MedicalList)
        {
            ListOfPatients = new ObservableCollection<PatientsUIModel>();

            foreach (var item in MedicalList)
            {
                if (string.IsNullOrEmpty(item.patientNameAr) || string.IsNullOrEmpty(item.patientNameEn))
                    continue;

                var name = ApplicationProperties.Language == "ar" ? item.patientNameAr : item.patientNameEn;
                var hospitalName = ApplicationProperties.Language == "ar" ? item.hospitalNameAr : item.hospitalNameEn;

                if (ListOfPatients.Select(x => x.Name).ToList().Contains(name))
                {
                    if (ListOfPatients.Select(x => x.HospitalName).ToList().Contains(hospitalName))
                    {
                        continue;
                    }
                }

                ListOfPatients.Add(new PatientsUIModel
                {
                    Name = name,
                    ArName = item.patientNameAr,
                    EnName = item.patientNameEn,
                    HospitalName = hospitalName,
                    ArHospitalName = item.hospitalNameAr,
                    EnHospitalName = item.hospitalNameEn
                });
            }

            if (ListOfPatients.Count > 1)
            {
                List<string> hospitalNameList = ListOfPatients.Select(x => x.HospitalName).Distinct().ToList();
                // Hospital summary for the "all" entry: the first distinct hospital name, followed
                // when there are several by a comma, Resource.ToAnd, the count of the others and
                // Resource.Other. Example: hospitals H1, H2 and H3 give "H1 , <ToAnd> 2 <Other>",
                // while a single hospital gives "H1 " with an empty suffix.
                string hospitalCount = hospitalNameList.Count() > 1 ? string.Format("{0} {1} {2} {3}", ",", Resource.ToAnd, hospitalNameList.Count - 1, Resource.Other) : string.Empty;
                ListOfPatients.Insert(0, new PatientsUIModel { Name = Resource.AllMedicalFiles, EnName = Resource.ResourceManager.GetString("AllMedicalFiles", new CultureInfo("en")), 
                    ArName = Resource.ResourceManager.GetString("AllMedicalFiles", new CultureInfo("ar")), 
                    HospitalName = MedicalList.Any(x => x.isManualAdd == true) ? Resource.ManuallyAdded + " " + hospitalNameList.FirstOrDefault() + " " + hospitalCount : hospitalNameList.FirstOrDefault() + " " + hospitalCount});

                if (MedicalList.Any(x => x.isManualAdd == true))
                    ListOfPatients.Add(new PatientsUIModel { Name = Resource.ManualEntries, EnName = Resource.ResourceManager.GetString("ManualEntries", new CultureInfo("en")), ArName = Resource.ResourceManager.GetString("ManualEntries", new CultureInfo("ar")), HospitalName = Resource.ManuallyAddedRecords });

            }
            else
            {
                IsPatientsFilesFilterMode = false;
            }
          var deepCopyPatients =  ListOfPatients.ToList().Select(c => (PatientsUIModel)c.Clone()).ToList();
            SingletonMedicalRecords.CurrentInstance.SetPatientsCollection(deepCopyPatients.ToObservableCollection());
        }

        /// <summary>
        /// Rebuilds the file list from fresh sync data like handleListOfPatient, but keeps the
        /// user's checks: a file is checked when its current-language name was checked before.
        /// Files appearing for the first time start unchecked, and files no longer in the data
        /// disappear. The manual-entries entry is kept when the old list ended with it or any new
        /// record is manual, and it keeps its old check. ListOfPatients must hold at least one
        /// entry, as its last element is read.
        /// </summary>
        private void handleMissingPatientsAfterSync(List<MedicalHistoryModel> MedicalList)
        {
            List<string> currentNamesList = ListOfPatients?.Where(x => x.IsPatientChecked).Select(a => ApplicationProperties.Language == "ar" ? a.ArName : a.EnName).ToList();
            ObservableCollection<PatientsUIModel> newList = new ObservableCollection<PatientsUIModel>();

            foreach (var item in MedicalList)
            {
                if (string.IsNullOrEmpty(item.patientNameAr) || string.IsNullOrEmpty(item.patientNameEn))
                    continue;

                var name = ApplicationProperties.Language == "ar" ? item.patientNameAr : item.patientNameEn;
                var hospitalName = ApplicationProperties.Language == "ar" ? item.hospitalNameAr : item.hospitalNameEn;

                if (newList.Select(x => x.Name).ToList().Contains(name))
                {
                    if (newList.Select(x => x.HospitalName).ToList().Contains(hospitalName))
                    {
                        continue;
                    }
                }

                newList.Add(new PatientsUIModel
                {
                    Name = name,
                    ArName = item.patientNameAr,
                    EnName = item.patientNameEn,
                    HospitalName = hospitalName,
                    ArHospitalName = item.hospitalNameAr,
                    EnHospitalName = item.hospitalNameEn,
                    IsPatientChecked = currentNamesList.Contains(name)
                });

            }
            if (newList.Count > 1)
            {
                List<string> hospitalNameList = newList.Select(x => x.HospitalName).Distinct().ToList();
                string hospitalCount = hospitalNameList.Count() > 1 ? string.Format("{0} {1} {2} {3}", ",", Resource.ToAnd, hospitalNameList.Count - 1, Resource.Other) : string.Empty;
                newList.Insert(0, new PatientsUIModel { Name = Resource.AllMedicalFiles, EnName = Resource.ResourceManager.GetString("AllMedicalFiles", new CultureInfo("en")), ArName = Resource.ResourceManager.GetString("AllMedicalFiles", new CultureInfo("ar")), HospitalName = MedicalList.Any(x => x.isManualAdd == true) || ListOfPatients.LastOrDefault().Name == Resource.ManualEntries ? Resource.ManuallyAdded + " " + hospitalNameList.FirstOrDefault() + " " + hospitalCount : hospitalNameList.FirstOrDefault() + " " + hospitalCount });

                if (ListOfPatients.LastOrDefault().Name == Resource.ManualEntries || MedicalList.Any(x => x.isManualAdd == true))
                    newList.Add(new PatientsUIModel { Name = Resource.ManualEntries, EnName = Resource.ResourceManager.GetString("ManualEntries", new CultureInfo("en")), ArName = Resource.ResourceManager.GetString("ManualEntries", new CultureInfo("ar")), HospitalName = Resource.ManuallyAddedRecords, IsPatientChecked = currentNamesList.Contains(Resource.ManualEntries) });

            }

            ListOfPatients = new ObservableCollection<PatientsUIModel>(newList);
            var deepCopyPatients = ListOfPatients.ToList().Select(c => (PatientsUIModel)c.Clone()).ToList();
            SingletonMedicalRecords.CurrentInstance.SetPatientsCollection(deepCopyPatients.ToObservableCollection());
        }



        /// <summary>
        /// Fills the timeline from a sync result. It maps the history into month groups, shows the
        /// chronic and allergy badges with the server's counts, and points FilteredMedicalRecord at
        /// TimeLineItems. The filter methods later replace those counts with locally computed ones.
        /// The last-sync label is shown only when LastSyncDate parses; a parse failure hides it and
        /// is logged without stopping the rest.
        /// </summary>
        public void PopulateTimeline(TimelineResponseModel model)
        {
            if (model != null && model.MedicalHistoryData.Count > 0 && model.MedicalHistoryData != null)
            {
                MapTimeLine(model.MedicalHistoryData);
                ShowChronicAndAllergy = true;
                ShowEmptyMedicalRecord = false;
                FilteredMedicalRecord = TimeLineItems;
                ChronicCount = ApplicationProperties.Language == "ar" ? GeneralHelpers.DigitsLocalizationHandler(model.chronicDiseaseCount.ToString()) : model.chronicDiseaseCount.ToString();
                AllergiesCount = ApplicationProperties.Language == "ar" ? GeneralHelpers.DigitsLocalizationHandler(model.allergiesCount.ToString()) : model.allergiesCount.ToString();
                ShowEmptyView = false;
                try
                {
                    if (!string.IsNullOrEmpty(model.LastSyncDate))
                    {
                        // DateTime.Parse uses the device culture. The value is formatted as
                        // day/month/year and as 24-hour time, then passed to DateHelper for Arabic
                        // rendering; for example, a sync at 14:05 gives the time text "14:05"
                        // before conversion.
                        var dt = DateTime.Parse(model.LastSyncDate);
                        LastSyncDate = DateHelper.ConvertStringEnglishDateToArabic(dt.ToString("dd/MM/yyyy"));
                        LastSyncTime = DateHelper.convertEnglishTimeToArabic(dt.ToString("HH:mm"));
                        IsLastSyncVisible = true;
                    }
                    else
                    {
                        IsLastSyncVisible = false;
                    }
                }
                catch (Exception ex)
                {
                    IsLastSyncVisible = false;
                    LogUnhandledException(ex);
                }
            }
            else
            {
                ShowChronicAndAllergy = false;
                ShowEmptyView = true;
                IsLastSyncVisible = false;
            }
        }

        /// <summary>
        /// Turns history records into month groups. Records with month 0 and allergies are left
        /// out. The rest are ordered by year, month and creation date, newest first, then grouped
        /// by monthYear, which keeps that order because GroupBy preserves first appearance. Each
        /// group's month label is the resource string keyed by its month number.
        /// </summary>
        public void MapTimeLine(List<MedicalHistoryModel> data)
        {
            TimeLineItems = new ObservableCollection<TimelineGroupListUIModel>();
            var mapandgroup = data
                .Where(x => x.monthInNumbers != 0 && x.category != "Allergy")
                .Distinct()
                .OrderByDescending(x => x.year)
                .ThenByDescending(x => x.monthInNumbers)
                .ThenByDescending(x => x.creationDate)
                .ToList()
                .GroupBy(x => x.monthYear)
                .ToList();
            mapandgroup.ForEach(grp =>
            {
                TimelineGroupListUIModel timelineGroupList = new TimelineGroupListUIModel();
                grp.ToList().ForEach(item =>
                {
                    var title = CheckNullabilityAndLocalize(item.titleEn, item.titleAr);
                    var doctorName = CheckNullabilityAndLocalize(item.doctorNameEn, item.doctorNameAr);
                    var hospitalName = CheckNullabilityAndLocalize(item.hospitalNameEn, item.hospitalNameAr);

                    // Titles longer than 50 characters are cut to 47 plus "...", so a 60-character
                    // title shows as 50; BMI titles are formatted through Resource.BMIIS instead.
                    // ActiveChronicFlag is 1 for chronic, 2 for active but not chronic and 3
                    // otherwise, with chronic winning when both are set. The icon is the
                    // lower-cased category plus ".png", so "Lab" becomes lab.png through
                    // ImageSource's implicit string conversion.
                    TimeLineByCategoryUIModel timeLineRecordModel = new TimeLineByCategoryUIModel
                    {
                        ID = item.id,
                        TableID = item.tableID,
                        Month = Resource.ResourceManager.GetString(item.monthInNumbers.ToString(), new CultureInfo(ApplicationProperties.Language ?? "en")) ?? string.Empty,
                        YEAR = item.year.ToString(),
                        MonthYear = item.monthYear,
                        Category = item.category,
                        CategoryImgSrc = (ImageSource)($"{item.category.ToString().ToLower()}.png"),
                        Title = item.category == "BMI" ? string.Format(Resource.BMIIS, title): title.Length > 50 ? title.Substring(0, 47) + "..." : title,
                        HasImageAttachment = item.hasImageAttachment,
                        HasPDFAttachment = item.hasPDFAttachment,
                        ActiveChronicFlag = item.chronic ? 1 : item.active ? 2 : 3,
                        DoctorName = doctorName,
                        HospitalName = hospitalName,
                        isManualAdd = item.isManualAdd,
                        creationDate = item.creationDate,
                        Chronic = item.chronic,
                        PatientName = ApplicationProperties.Language == "ar" ? item.patientNameAr : item.patientNameEn
                    };

                    // activeChronicText follows the same precedence as ActiveChronicFlag and is
                    // left unset for records that are neither chronic nor active.
                    if (item.chronic)
                    {
                        timeLineRecordModel.activeChronicText = Resource.Chronic;
                    }
                    else if (item.active)
                    {
                        timeLineRecordModel.activeChronicText = Resource.Active;
                    }

                    timelineGroupList.Add(timeLineRecordModel);
                });

                timelineGroupList.YearMonth = new YearMonth()
                {
                    Month = Resource.ResourceManager.GetString(grp.ToList()[0].monthInNumbers.ToString(), new CultureInfo(ApplicationProperties.Language ?? "en")) ?? string.Empty,
                    Year = grp.ToList()[0].year.ToString()
                };

                TimeLineItems.Add(timelineGroupList);
                RaisePropertyChanged("TimeLineItems");
            });
        }
        /// <summary>
        /// Picks the Arabic value whenever the language code does not contain "en", and the English
        /// one otherwise. A null or empty value becomes an empty string. The exact value "Amb
        /// Doctor" is replaced by a fixed label in the chosen language, which is "Emergency Doctor"
        /// on the English side.
        /// </summary>
        private string CheckNullabilityAndLocalize(string valueEn, string valueAr)
        {
            if (!ApplicationProperties.Language.Contains("en"))
            {
                return string.IsNullOrEmpty(valueAr) ? string.Empty : valueAr.Equals("Amb Doctor") ? "طبيب طوارئ" : valueAr;
            }
            else
            {
                return string.IsNullOrEmpty(valueEn) ? string.Empty : valueEn.Equals("Amb Doctor") ? "Emergency Doctor" : valueEn;
            }
        }

        /// <summary>
        /// Opens ReminderDetails for one reminder, passing its id as RecordId, and keeps IsBusy
        /// true for the duration of the navigation.
        /// </summary>
        private async Task NavigateToReminderDetailsCommandExecute(object obj)
        {
            if (obj == null)
                return;
            IsBusy = true;
            var dto = (CareCalendarRecordModelUI)obj;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("RecordId", dto.id);
            await NavigateToAsync("ReminderDetails", parameters);
            IsBusy = false;
        }

        /// <summary>
        /// Starts adding a reminder of the chosen type, closing the reminder sheet first if it was
        /// opened. Guests go to Login with AddRecordReminder as the return page, and the chosen
        /// type is kept in the parameters. Everyone else navigates straight through
        /// NavigationService rather than NavigateToAsync.
        /// </summary>
        private async Task SelectedReminderTypeCommandExecute(object obj)
        {
            if (obj == null)
            {
                return;
            }
            var ReminderType = (MedicalRecordTypes)obj;
            NavigationParameters parameters = new NavigationParameters();
            parameters.Add("ReminderType", ReminderType);
            if (ReminderPopup != null)
            {
                ReminderPopup.CloseSheet();
            }
            if (ApplicationProperties.IsGuest)
            {
                parameters.Add("ReturnPage", "AddRecordReminder");
                await NavigateToAsync("Login", parameters);
                return;
            }
            await NavigationService.NavigateAsync("AddRecordReminder", parameters);
        }


        /// <summary>
        /// Loads the manual reminder types and sizes their grid, adding 95 for every two types by
        /// passing half the count through Math.Round. Example: 4 types give 2 × 95 = 190, and 6
        /// types give 285.
        /// </summary>
        private void GetCareReminders()
        {
            ManualRemindersRecordTypes = _CareCalendarContext.GetManualReminderTypesList();
            HeightCareRemindersCollectionView = (95 * Convert.ToInt32(Math.Round(ManualRemindersRecordTypes.Count / 2d)));
           
        }

        /// <summary>
        /// Reminder types are fetched on the first open only, and afterwards the cached list and
        /// height are reused. The sheet passed in is kept so that CloseSheets and
        /// SelectedReminderTypeCommandExecute can close it.
        /// </summary>
        private async Task NavigateToAddManualReminder(object obj)
        {
            if(ManualRemindersRecordTypes == null)
            {
                GetCareReminders();
            }
           
            ReminderPopup = (SheetContainer)obj;
            await ReminderPopup.OpenSheet();
        }

        /// <summary>
        /// Closes at most one sheet, checking the reminder, medical, filter and action sheets in
        /// that order, and returns whether one was open. When none is open, it resets
        /// SelectedTabIndex to 0 and returns false. That reset also happens on every OnNavigatedTo
        /// that finds no sheet open.
        /// </summary>
        public bool CloseSheets()
        {
            bool wasOpen = false;
            if (ReminderPopup != null && ReminderPopup.IsOpen)
            {
                wasOpen = ReminderPopup.IsOpen;
                ReminderPopup.CloseSheet();
            }
            else if (MedicalPopup != null && MedicalPopup.IsOpen)
            {
                wasOpen = MedicalPopup.IsOpen;
                MedicalPopup.CloseSheet();
            }
            else if (FilterMedicalPopUP != null && FilterMedicalPopUP.IsOpen)
            {
                wasOpen = FilterMedicalPopUP.IsOpen;
                FilterMedicalPopUP.CloseSheet();
            }
            else if (ActionListPopUP != null && ActionListPopUP.IsOpen)
            {
                wasOpen = ActionListPopUP.IsOpen;
                ActionListPopUP.CloseSheet();
            }
            else
            {
                SelectedTabIndex = 0;
            }
            return wasOpen;
        }
            
        /// <summary>
        /// Uses the same order as CloseSheets without the action sheet, closing at most one sheet
        /// and never touching SelectedTabIndex.
        /// </summary>
        public void CloseReminderAndMedicalSheets()
        {
            if (ReminderPopup != null && ReminderPopup.IsOpen)
            {
                ReminderPopup.CloseSheet();
            }
            else if (MedicalPopup != null && MedicalPopup.IsOpen)
            {
                MedicalPopup.CloseSheet();
            }
            else if (FilterMedicalPopUP != null && FilterMedicalPopUP.IsOpen)
            {
                FilterMedicalPopUP.CloseSheet();
            }
        }

        /// <summary>
        /// Keeps the sheet passed in, so AddManualMedRecordCommandActionMethod and
        /// NavigateSyncPageCommandExt can close it, then opens it and logs the tap.
        /// </summary>
        private async Task AddMedicalRecoderPoupCommandExecute(object obj)
        {

            MedicalPopup = (SheetContainer)obj;
            await MedicalPopup.OpenSheet();
            EventsHelper.TrackEvent("MedicalRecord_AddManully_Clicked");
        }

        /// <summary>
        /// Routes the chosen manual record type, identified by its localized display name, to its
        /// entry page. Lab, radiology, procedure and operation open innerpage with an EntityName;
        /// problem opens MedicalCondition, and medication opens AddMedication. A name matching none
        /// of these still opens innerpage, with empty parameters. The parameter must be a
        /// MedicalRecordTypes, and MedicalPopup must already be set, since it is closed
        /// unconditionally. Guests go to Login with the chosen page as ReturnPage.
        /// </summary>
        private async void AddManualMedRecordCommandActionMethod(object obj)
        {
            string selectedTab = "Timeline";
            string itemName = (obj as MedicalRecordTypes).Name;
            NavigationParameters parameters = new NavigationParameters();
            string pageName = "innerpage";
            if (string.IsNullOrEmpty(itemName))
                return;

            // Example: choosing the entry whose Name equals Resource.Floating_Rad opens innerpage
            // with the title Floating_Rad and EntityName "Rad".
            if (itemName == Resource.Floating_Lab)
            {
                parameters = new NavigationParameters()
                        {
                            { "selectedTab", selectedTab },
                            { "title", Resource.Floating_Lab },
                            { "EntityName", "Lab" }
                        };
            }
            else if (itemName == Resource.Floating_Rad)
            {
                parameters = new NavigationParameters()
                        {
                            { "selectedTab", selectedTab },
                            { "title", Resource.Floating_Rad },
                            { "EntityName", "Rad" }
                        };
            }
            else if (itemName == Resource.Floating_Procedure)
            {
                parameters = new NavigationParameters()
                        {
                            { "selectedTab", selectedTab },
                            { "title", Resource.Floating_Procedure },
                            { "EntityName", "Procedure" }
                        };
            }
            else if (itemName == Resource.Floating_Operation)
            {
                parameters = new NavigationParameters()
                        {
                            { "selectedTab", selectedTab },
                            { "title", Resource.Floating_Operation },
                            { "EntityName", "Operation" }
                        };
            }
            else if (itemName == Resource.Floating_Problem)
            {
                pageName = "MedicalCondition";
                parameters = new NavigationParameters()
                        {
                            { "selectedTab", selectedTab },
                            { "title", Resource.Floating_Problem },
                        };
            }
            else if (itemName == Resource.Floating_Medication)
            {
                pageName = "AddMedication";
                parameters = new NavigationParameters()
                        {
                            { "selectedTab", selectedTab },
                            { "title", Resource.Floating_Medication },
                        };
            }
            MedicalPopup.CloseSheet();
            if (ApplicationProperties.IsGuest)
            {
                parameters.Add("ReturnPage", pageName);
                await NavigateToAsync("Login", parameters);
                return;
            }
            await NavigateToAsync(pageName, parameters);
        }

        /// <summary>
        /// Acts as the single network gate for the medical timeline: when offline nothing runs and
        /// the previous timeline stays. The manual record types are reloaded on every call, before
        /// the timeline itself.
        /// </summary>
        private async Task LoadMedicalRecordDate()
        {
            if (!CheckNetworkConnection())
                return;

            try
            {
                ManualMedicalRecordTypes = _medicalRecordContext.GetManualRecordTypesList();
               await LoadCurrentUserMedicalData();
                EventsHelper.TrackEvent("Timeline_Displayed");
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        /// <summary>
        /// The loaders run one after another. handleManualVisible must come last because it
        /// inspects both TimeLineItems and CareCalendarItems. The visits loader follows the
        /// timeline loader, so handleFilterOnVisits sees the patient list that loader rebuilt.
        /// </summary>
        private async Task Loading()
        {
            await LoadMedicalRecordDate();
            await LoadTodayRemindersData();
            await LoadCurrentUserCareCalendarData();
            await LoadVisitsWithManualEntries();
           
            handleManualVisible();
        }
        #endregion

        #region Navigation
        /// <summary>
        /// Leaving the page runs CloseEmergencyCommand after the base handling.
        /// </summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            CloseEmergencyCommand.Execute();
        }

        /// <summary>
        /// Each arrival closes any open sheet, restores the layout choice, clones the cached
        /// patient files and types back into the bound lists (null when nothing is cached) and runs
        /// Loading. Values passed back by FilterResult, IdentityVerificationPage or other pages are
        /// applied after Loading, so they override the collections it produced. Finally, non-guests
        /// get badges recomputed from the filtered timeline.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            CloseSheets();
            TimelineAsVisits = ApplicationProperties.InitialTimeLineView == "2";
            var medicalFileList = SingletonMedicalRecords.CurrentInstance.GetPatients();
            ListOfPatients = medicalFileList != null ? ((List<PatientsUIModel>)medicalFileList.ToList().Select(c => (PatientsUIModel)c.Clone()).ToList()).ToObservableCollection() : null;
            var medicalRecordTypes = SingletonMedicalRecords.CurrentInstance.GetTypes();
            MedicalRecordTypesForFilter = medicalRecordTypes != null ? ((List<MedicalRecordTypesUIModel>)medicalRecordTypes.ToList().Select(c => (MedicalRecordTypesUIModel)c.Clone()).ToList()).ToObservableCollection() : null;
            await Loading();
            if (parameters != null)
            {
                if (parameters.ContainsKey("IsCareCalender"))
                {
                    IsCareCalendar = (bool)parameters["IsCareCalender"];
                }
                // The filtered timeline is taken only when both keys arrive together, so the empty
                // flag always matches the collection it describes.
                if (parameters.ContainsKey("showEmptyMedicalRecord") && parameters.ContainsKey("filteredMedicalRecord"))
                {
                    FilteredMedicalRecord = (ObservableCollection<TimelineGroupListUIModel>)parameters["filteredMedicalRecord"];
                    ShowEmptyMedicalRecord = (bool)parameters["showEmptyMedicalRecord"];
                }
                if (parameters.ContainsKey("FilteredCareCalendarItems"))
                {
                    FilteredCareCalendarItems = (ObservableCollection<CareCalendarGroupListUIModel>)parameters["FilteredCareCalendarItems"];
                    ShowEmptyCareAfterFilter = !EmptyCareCalendar && FilteredCareCalendarItems.Count == 0 && TodayReminders.Count == 0;
                }
                if (parameters.ContainsKey("VisitsAndManualEntries"))
                {
                    FilteredVisitsAndManualEntries = (ObservableCollection<VisitsAndManualResponseUIModel>)parameters["VisitsAndManualEntries"];

                }
            }
            // Guests are skipped. For everyone else, the chronic and allergy counts follow
            // whichever filtered timeline is now shown, including one just returned by
            // FilterResult.
            if (!ApplicationProperties.IsGuest)
            {
                handleChronicCount();
                handleAllergiesCount();
            }

        }
        #endregion
    }

}
