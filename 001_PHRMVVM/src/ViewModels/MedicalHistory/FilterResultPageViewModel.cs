/*
 * Backs a filter page for the medical history screens. It receives timeline, care calendar and
 * visit collections through navigation parameters, lets the user toggle patients and record types,
 * and on filtering builds filtered copies that it hands back to the previous page. OnNavigatedTo
 * loads the inputs and restores the last saved type and patient selections from
 * SingletonMedicalRecords as clones. The toggle commands flip check flags and recompute whether
 * the filter button is enabled. FilterCommandExecute runs the three filters in turn, each adding
 * its results to the shared param, stores cloned selections back in the singleton, then navigates
 * back with param.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Translation.Resx;
using Prism.Commands;
using Prism.Navigation;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models.CareCalendar;
using PHR_MVVM.Models.InnerPage;
using PHR_MVVM.Models.MedicalHistory;
using PHR_MVVM.Singletons;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace PHR_MVVM.ViewModels.MedicalHistory
{
    /// <summary>
    /// Works in one of three modes chosen by the IsCareCalendar and IsVisit navigation flags: care
    /// calendar, visits, or medical records, the last being the only mode that shows record types.
    /// </summary>
    public class FilterResultPageViewModel : BaseViewModel
    {
        #region Vars

        private bool isCareCalendar;
        private bool isVisit;
        private bool isShowTypes;
        /// <summary>
        /// True when the filtered timeline holds no records; set by handleRecordsFilter and
        /// returned through param. It is a plain field, so assigning it raises no change
        /// notification.
        /// </summary>
        public bool ShowEmptyMedicalRecord;
        private bool isShowPatients;
        private bool enableFilterButton;
        /// <summary>
        /// The first entry is treated as the "all medical files" toggle by
        /// SelectPatientForFilterExecute; an entry named Resource.ManualEntries selects manually
        /// added records instead of a patient.
        /// </summary>
        private ObservableCollection<PatientsUIModel> filterListOfPatients = new ObservableCollection<PatientsUIModel>();
        private ObservableCollection<MedicalRecordTypesUIModel> medicalRecordTypesForFilter = new ObservableCollection<MedicalRecordTypesUIModel>();
        /// <summary>
        /// Serves as both input and output: handleVisitsFilter replaces it with the filtered years
        /// when any patient is selected.
        /// </summary>
        private ObservableCollection<VisitsAndManualResponseUIModel> visitsAndManualEntries = new ObservableCollection<VisitsAndManualResponseUIModel>();
        /// <summary>
        /// Unfiltered timeline source; FilteredMedicalRecord is rebuilt from it on every filter
        /// run.
        /// </summary>
        private ObservableCollection<TimelineGroupListUIModel> timeLineItems = new ObservableCollection<TimelineGroupListUIModel>();
        private ObservableCollection<TimelineGroupListUIModel> filteredMedicalRecord = new ObservableCollection<TimelineGroupListUIModel>();
        /// <summary>
        /// Unfiltered care calendar source; FilteredCareCalendarItems is rebuilt from it only when
        /// a patient is selected.
        /// </summary>
        private ObservableCollection<CareCalendarGroupListUIModel> careCalendarItems = new ObservableCollection<CareCalendarGroupListUIModel>();
        private ObservableCollection<CareCalendarGroupListUIModel> filteredCareCalendarItems = new ObservableCollection<CareCalendarGroupListUIModel>();

        #endregion

        #region Binding Props

        public bool IsCareCalendar
        {
            get
            {
                return isCareCalendar;
            }

            set
            {
                SetProperty(ref isCareCalendar, value);
            }
        }
        public bool IsVisit
        {
            get
            {
                return isVisit;
            }

            set
            {
                SetProperty(ref isVisit, value);
            }
        }
        public bool IsShowTypes
        {
            get
            {
                return isShowTypes;
            }
            set
            {
                SetProperty(ref isShowTypes, value);
            }
        }
        public bool IsShowPatients
        {
            get
            {
                return isShowPatients;
            }
            set
            {
                SetProperty(ref isShowPatients, value);
            }
        }
        public ObservableCollection<PatientsUIModel> FilterListOfPatients
        {
            get
            {
                return filterListOfPatients;
            }
            set
            {
                SetProperty(ref filterListOfPatients, value);
            }
        }
        public ObservableCollection<MedicalRecordTypesUIModel> MedicalRecordTypesForFilter
        {
            get
            {
                return medicalRecordTypesForFilter;
            }
            set
            {
                SetProperty(ref medicalRecordTypesForFilter, value);
            }
        }
        public ObservableCollection<VisitsAndManualResponseUIModel> VisitsAndManualEntries
        {
            get
            {
                return visitsAndManualEntries;
            }
            set
            {
                SetProperty(ref visitsAndManualEntries, value);
            }
        }
        /// <summary>
        /// Recomputed by ToEnableFilterBtn after each toggle and on navigation.
        /// </summary>
        public bool EnableFilterButton
        {
            get
            {
                return enableFilterButton;
            }
            set
            {
                SetProperty(ref enableFilterButton, value);
            }
        }

        #region Medical Record History

        public ObservableCollection<TimelineGroupListUIModel> TimeLineItems
        {
            get
            {
                return timeLineItems;
            }
            set
            {
                SetProperty(ref timeLineItems, value);
            }
        }
        public ObservableCollection<TimelineGroupListUIModel> FilteredMedicalRecord
        {
            get
            {
                return filteredMedicalRecord;
            }
            set
            {
                SetProperty(ref filteredMedicalRecord, value);
            }
        }

        #endregion

        #region CareCalender Props

        public ObservableCollection<CareCalendarGroupListUIModel> CareCalendarItems
        {
            get
            {
                return careCalendarItems;
            }
            set
            {
                SetProperty(ref careCalendarItems, value);
            }
        }
        public ObservableCollection<CareCalendarGroupListUIModel> FilteredCareCalendarItems
        {
            get
            {
                return filteredCareCalendarItems;
            }
            set
            {
                SetProperty(ref filteredCareCalendarItems, value);
            }
        }

        #endregion
        #endregion

        #region Commands                
        public DelegateCommand<object> SelectRecordForFilter { get; set; }
        public DelegateCommand<object> SelectPatientForFilter { get; set; }
        public DelegateCommand FilterCommand { get; set; }
        public DelegateCommand BackButtonCommand { get; set; }
        #endregion

        #region INavigationParams

        /// <summary>
        /// Collects the results of the three filter methods and is passed to GoBackAsync. It is
        /// created once with the view model and is never cleared by this class.
        /// </summary>
        NavigationParameters param { get; set; } = new NavigationParameters();

        #endregion

        /// <summary>
        /// Each command can run only while IsNotNavigating is true; ObservesCanExecute re-evaluates
        /// that when the property changes, so a command cannot start while navigation is in
        /// progress.
        /// </summary>
        public FilterResultPageViewModel(IMapper mapper, INavigationService navigationService) : base(mapper, navigationService)
        {
            SelectRecordForFilter = new BaseCommandHandler<object>(SelectRecordForFilterExecute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            SelectPatientForFilter = new BaseCommandHandler<object>(SelectPatientForFilterExecute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            FilterCommand = new BaseCommandHandler(FilterCommandExecute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
            BackButtonCommand = new BaseCommandHandler(BackButtonCommandExecute, null, LogUnhandledException)
                .ObservesCanExecute(() => IsNotNavigating);
        }

        #region Commands Functions

        /// <summary>
        /// Flips the tapped patient. Tapping the all-files entry copies its new state to every
        /// entry. Tapping any other patient sets the first entry to true only if every non-all
        /// entry is checked. Example: with [All, A, B], A checked and B unchecked, All becomes
        /// false; tapping B then checks it and All becomes true.
        /// </summary>
        private void SelectPatientForFilterExecute(object obj)
        {
            var part = obj as PatientsUIModel;

            part.IsPatientChecked = !part.IsPatientChecked;

            if (part.Name == Resource.AllMedicalFiles)
            {
                foreach (var p in FilterListOfPatients)
                {
                    p.IsPatientChecked = part.IsPatientChecked;
                }
            }
            else
            {
                var AllChecked = FilterListOfPatients.Where(x => x.Name != Resource.AllMedicalFiles).All(x => x.IsPatientChecked);
                // Assumes the all-files entry is first in the list, which is how the stored
                // patient collection is read here.
                FilterListOfPatients.FirstOrDefault().IsPatientChecked = AllChecked;
            }

            ToEnableFilterBtn();
        }
        /// <summary>
        /// Record types have no all entry, so only the tapped item's flag flips before the button
        /// state is recomputed.
        /// </summary>
        private void SelectRecordForFilterExecute(object obj)
        {
            (obj as MedicalRecordTypesUIModel).IsRecordChecked = !(obj as MedicalRecordTypesUIModel).IsRecordChecked;

            ToEnableFilterBtn();
        }
        private async void BackButtonCommandExecute()
        {
            await GoBackAsync();
        }
        /// <summary>
        /// The three filters must finish before GoBackAsync because each one writes its entries
        /// into param. The selections are saved as clones so later toggles on this page's items do
        /// not change the stored copies until Filter is pressed again.
        /// </summary>
        private async void FilterCommandExecute()
        {
            handleRecordsFilter();
            handleCareReminderFilter();
            handleVisitsFilter();

            var clonedListOfPatients = FilterListOfPatients.ToList().Select(c => (PatientsUIModel)c.Clone());
            var clonedListOfMedicalRecordTypes = MedicalRecordTypesForFilter.ToList().Select(c => (MedicalRecordTypesUIModel)c.Clone());

            SingletonMedicalRecords.CurrentInstance.SetPatientsCollection(clonedListOfPatients.ToObservableCollection());
            SingletonMedicalRecords.CurrentInstance.SetTypesCollection(clonedListOfMedicalRecordTypes.ToObservableCollection());
            // The returned collection is not used here.
            SingletonMedicalRecords.CurrentInstance.GetPatients();

            await GoBackAsync(keyValuePairs: param);
        }
        #endregion 

        #region Functions

        /// <summary>
        /// Picks one of three rules. If both types and patients are selected, a record must match a
        /// type and also a patient. If only types are selected, the type alone decides. Otherwise
        /// only patients decide, and with none selected nothing matches. A record counts as
        /// matching a patient if its PatientName is selected, or if the manual-entries item is
        /// selected and the record has isManualAdd set. Example: types ["Lab"] and patients [manual
        /// entries] keep a Lab record that has isManualAdd true, whatever its PatientName.
        /// </summary>
        private void handleRecordsFilter()
        {
            var selectedPatients = FilterListOfPatients.Where(x => x.IsPatientChecked).Select(a => a.Name).ToList();

            // EntityName values from GetRecordTypesForFilter are compared against each record's
            // Category.
            var selectedTypes = MedicalRecordTypesForFilter.Where(x => x.IsRecordChecked).Select(a => a.EntityName).ToList();

            FilteredMedicalRecord = new ObservableCollection<TimelineGroupListUIModel>();

            if (selectedTypes.Count > 0 && selectedPatients.Count > 0)
            {
                foreach (var typeInGroup in TimeLineItems)
                {
                    var Item = new TimelineGroupListUIModel();

                    foreach (var record in typeInGroup)
                    {
                        if (selectedTypes.Contains(record.Category))
                            if (selectedPatients.Contains(record.PatientName) || (selectedPatients.Contains(Resource.ManualEntries) && record.isManualAdd == true))
                                Item.Groups.Add(record);
                    }

                    // Month groups left with no matching records are dropped; kept groups take the
                    // source group's YearMonth.
                    if (Item.Count > 0)
                    {
                        Item.YearMonth = typeInGroup.YearMonth;
                        FilteredMedicalRecord.Add(Item);
                    }
                }

                // This is true when no group survives, including when neither patients nor types
                // are selected.
                ShowEmptyMedicalRecord = !FilteredMedicalRecord.Any(x => x.Count > 0);
                // The type list goes into param only in the branches where types are selected.
                param.Add("MedicalRecordTypesForFilter", MedicalRecordTypesForFilter);
            }
            else if (selectedTypes.Count > 0)
            {
                foreach (var typeInGroup in TimeLineItems)
                {
                    var Item = new TimelineGroupListUIModel();

                    foreach (var record in typeInGroup)
                    {
                        if (selectedTypes.Contains(record.Category))
                            Item.Groups.Add(record);
                    }

                    if (Item.Count > 0)
                    {
                        Item.YearMonth = typeInGroup.YearMonth;
                        FilteredMedicalRecord.Add(Item);
                    }
                }

                ShowEmptyMedicalRecord = !FilteredMedicalRecord.Any(x => x.Count > 0);
                param.Add("MedicalRecordTypesForFilter", MedicalRecordTypesForFilter);

                // Event
                EventsHelper.TrackEvent("FilterMedicalRecord_Filter_Clicked");
            }
            else
            {
                foreach (var typeInGroup in TimeLineItems)
                {
                    var Item = new TimelineGroupListUIModel();

                    foreach (var record in typeInGroup)
                    {
                        if (selectedPatients.Contains(record.PatientName) || (selectedPatients.Contains(Resource.ManualEntries) && record.isManualAdd == true))
                        {
                            Item.Groups.Add(record);
                        }
                    }

                    if (Item.Count > 0)
                    {
                        Item.YearMonth = typeInGroup.YearMonth;
                        FilteredMedicalRecord.Add(Item);
                    }
                }

                ShowEmptyMedicalRecord = !FilteredMedicalRecord.Any(x => x.Count > 0);
            }

            // These three entries are added on every run, whichever branch ran.
            param.Add("showEmptyMedicalRecord", ShowEmptyMedicalRecord);
           
            param.Add("listOfPatients", FilterListOfPatients);
            
            param.Add("filteredMedicalRecord", FilteredMedicalRecord);
        }
        /// <summary>
        /// Care calendar items are filtered by patient only. Manual items are kept when the
        /// manual-entries item is selected and the record's isManual is true. With no patient
        /// selected, FilteredCareCalendarItems keeps its previous value and nothing is added to
        /// param.
        /// </summary>
        private void handleCareReminderFilter()
        {
            var selectedPatients = FilterListOfPatients.Where(x => x.IsPatientChecked).Select(a => a.Name).ToList();

            if (selectedPatients.Count > 0)
            {
                FilteredCareCalendarItems = new ObservableCollection<CareCalendarGroupListUIModel>();

                foreach (var dayInCollection in CareCalendarItems)
                {
                    var day = new CareCalendarGroupListUIModel();

                    foreach (var record in dayInCollection)
                    {
                        if (selectedPatients.Contains(record.PatientName) || (selectedPatients.Contains(Resource.ManualEntries) && record.isManual == true))
                            day.Groups.Add(record);
                    }

                    if (day.Count > 0)
                    {
                        // Each day group carries its source YearMonth; empty groups were skipped
                        // just above.
                        day.YearMonth = dayInCollection.YearMonth;
                        FilteredCareCalendarItems.Add(day);
                    }
                }

                param.Add("FilteredCareCalendarItems", FilteredCareCalendarItems);
            }
        }
        /// <summary>
        /// With any patient selected, each year keeps the visits whose PatientName is selected. It
        /// also keeps all of that year's manual history when the manual-entries item is selected. A
        /// year survives if it has at least one visit or one manual entry. With no patient selected
        /// the collection is left unfiltered, but it is still added to param.
        /// </summary>
        private void handleVisitsFilter()
        {
            var selectedPatients = FilterListOfPatients.Where(x => x.IsPatientChecked).Select(a => a.Name).ToList();

            if (selectedPatients.Count > 0)
            {
                var tempVisitsAndManual = new ObservableCollection<VisitsAndManualResponseUIModel>();

                foreach (var yearInCollection in VisitsAndManualEntries)
                {
                    var yearItem = new VisitsAndManualResponseUIModel();
                    // visits is created empty so the Count check below works even when no visit
                    // matches; manualMedicalHistoryList stays null unless it is set.
                    yearItem.visits = new ObservableCollection<visitsUIModel>();

                    //visit
                    foreach (var visit in yearInCollection.visits)
                    {
                        if (selectedPatients.Contains(visit.PatientName))
                            yearItem.visits.Add(visit);
                    }

                    //manual
                    if (selectedPatients.Contains(Resource.ManualEntries) && yearInCollection.manualMedicalHistoryList?.Count > 0 )
                    {
                        // The manual list is copied into a new collection rather than shared with
                        // the source year.
                        yearItem.manualMedicalHistoryList = new ObservableCollection<MedicalHistoryUIModel>(yearInCollection.manualMedicalHistoryList);
                    }

                    // Example: a year with zero matching visits and no manual list (null) is
                    // skipped; a year with zero visits but two manual entries is kept.
                    if ( yearItem.visits.Count <= 0 && !(yearItem.manualMedicalHistoryList?.Count > 0))
                        continue;

                    yearItem.year = yearInCollection.year;
                    tempVisitsAndManual.Add(yearItem);
                }

                VisitsAndManualEntries = new ObservableCollection<VisitsAndManualResponseUIModel>(tempVisitsAndManual);
            }

            param.Add("VisitsAndManualEntries", VisitsAndManualEntries);
        }
        /// <summary>
        /// Builds the fixed list of eight record types. Name uses the current UI culture, while
        /// EnName and ArName are always looked up in the English and Arabic cultures. The list
        /// order does not follow Id. EntityName is the key that handleRecordsFilter matches against
        /// record categories.
        /// </summary>
        public ObservableCollection<MedicalRecordTypesUIModel> GetRecordTypesForFilter()
        {
            return new ObservableCollection<MedicalRecordTypesUIModel>()
            {
                new MedicalRecordTypesUIModel{ Id = 5, Name = Resource.Floating_Medication, EnName = Resource.ResourceManager.GetString("Floating_Medication", new System.Globalization.CultureInfo("en")), ArName = Resource.ResourceManager.GetString("Floating_Medication", new System.Globalization.CultureInfo("ar")), Image = "ic_medication.png", EntityName = "Medication" },
                new MedicalRecordTypesUIModel{ Id = 1, Name = Resource.Floating_Lab, EnName = Resource.ResourceManager.GetString("Floating_Lab", new System.Globalization.CultureInfo("en")), ArName = Resource.ResourceManager.GetString("Floating_Lab", new System.Globalization.CultureInfo("ar")), Image = "ic_lab.png", EntityName = "Lab" },
                new MedicalRecordTypesUIModel{ Id = 2, Name = Resource.Floating_Rad, EnName = Resource.ResourceManager.GetString("Floating_Rad", new System.Globalization.CultureInfo("en")), ArName = Resource.ResourceManager.GetString("Floating_Rad", new System.Globalization.CultureInfo("ar")), Image = "ic_radiation.png", EntityName = "Rad" },
                new MedicalRecordTypesUIModel{ Id = 4, Name = Resource.Floating_Procedure, EnName = Resource.ResourceManager.GetString("Floating_Procedure", new System.Globalization.CultureInfo("en")), ArName = Resource.ResourceManager.GetString("Floating_Procedure", new System.Globalization.CultureInfo("ar")), Image = "ic_procedure.png", EntityName = "Procedure" },
                new MedicalRecordTypesUIModel{ Id = 6, Name = Resource.Floating_Problem, EnName = Resource.ResourceManager.GetString("Floating_Problem", new System.Globalization.CultureInfo("en")), ArName = Resource.ResourceManager.GetString("Floating_Problem", new System.Globalization.CultureInfo("ar")), Image = "ic_diagnose.png", EntityName = "Diagnose" },
                new MedicalRecordTypesUIModel{ Id = 3, Name = Resource.Floating_Operation, EnName = Resource.ResourceManager.GetString("Floating_Operation", new System.Globalization.CultureInfo("en")), ArName = Resource.ResourceManager.GetString("Floating_Operation", new System.Globalization.CultureInfo("ar")), Image = "surgery.png", EntityName = "Operation" },
                new MedicalRecordTypesUIModel{ Id = 9, Name = Resource.BMI, EnName = Resource.ResourceManager.GetString("BMI", new System.Globalization.CultureInfo("en")), ArName = Resource.ResourceManager.GetString("BMI", new System.Globalization.CultureInfo("ar")), Image = "ic_bmi.png", EntityName = "BMI" },
                new MedicalRecordTypesUIModel{ Id = 10, Name = Resource.VitalSigns, EnName = Resource.ResourceManager.GetString("VitalSigns", new System.Globalization.CultureInfo("en")), ArName = Resource.ResourceManager.GetString("VitalSigns", new System.Globalization.CultureInfo("ar")), Image = "vitalsign.png", EntityName = "VitalSign" },
            };
        }
        /// <summary>
        /// Called from OnNavigatedTo only when the singleton holds no types. If the singleton
        /// reports that types need an update, it rebuilds the full list and stores a clone.
        /// Otherwise it restores the last stored selection as clones.
        /// </summary>
        private void LoadMedicalRecordData()
        {
            /*
             imp:
             if we don't need to force filter and types then just pass stored list to filter page
             else get new list of types and set it as stored list
             */
            if (SingletonMedicalRecords.CurrentInstance.IsTypesNeedUpdate())
            {
                //get all types
                MedicalRecordTypesForFilter = GetRecordTypesForFilter();

                // The flag is cleared before the new list is stored, so later loads take the
                // stored-list branch.
                SingletonMedicalRecords.CurrentInstance.SetTypesNeedUpdateValue(false);
                //Set types stored list that for filter
                var clonedListOfMedicalRecordTypes = MedicalRecordTypesForFilter.ToList().Select(c => (MedicalRecordTypesUIModel)c.Clone());
                SingletonMedicalRecords.CurrentInstance.SetTypesCollection(clonedListOfMedicalRecordTypes.ToObservableCollection());
            }
            else
            {
                //give the last user filtered records from stored list
                var SavedMedicalRecordsForFilter = SingletonMedicalRecords.CurrentInstance.GetTypes();
                // Cloning keeps toggles on this page from changing the stored selection.
                MedicalRecordTypesForFilter = SavedMedicalRecordsForFilter.ToList().Select(c => (MedicalRecordTypesUIModel)c.Clone()).ToObservableCollection();
            }

            // Recomputes patient visibility from whatever FilterListOfPatients holds at this
            // point.
            ToShowPatients();
        }

        #endregion

        /// <summary>
        /// Reads the mode flags and the source and filtered collections, each only if its key is
        /// present. It then restores the types and patients from the singleton as clones. If no
        /// patients are stored, FilterListOfPatients keeps its current value. The filter button
        /// state is set last, once both lists are in place.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters != null && parameters.ContainsKey("IsCareCalendar"))
            {
                IsCareCalendar = (bool)parameters["IsCareCalendar"];
            }
            if (parameters != null && parameters.ContainsKey("IsVisit"))
            {
                IsVisit = (bool)parameters["IsVisit"];
            }

            // Types are shown only in medical records mode; in the care calendar and visit modes
            // only patients filter.
            IsShowTypes = !IsCareCalendar && !IsVisit;

            #region Care Calendar

            if (parameters != null && parameters.ContainsKey("AllCareCalendarItems"))
            {
                CareCalendarItems = (ObservableCollection<CareCalendarGroupListUIModel>)parameters["AllCareCalendarItems"];
            }
            if (parameters != null && parameters.ContainsKey("FilteredCareCalendarItems"))
            {
                FilteredCareCalendarItems = (ObservableCollection<CareCalendarGroupListUIModel>)parameters["FilteredCareCalendarItems"];
            }

            #endregion

            #region Medical Record

            if (parameters != null && parameters.ContainsKey("TimelineItems"))
            {
                TimeLineItems = (ObservableCollection<TimelineGroupListUIModel>)parameters["TimelineItems"];
            }
            if (parameters != null && parameters.ContainsKey("FilteredMedicalRecord"))
            {
                FilteredMedicalRecord = (ObservableCollection<TimelineGroupListUIModel>)parameters["FilteredMedicalRecord"];
            }

            #endregion

            #region Visits

            if (parameters != null && parameters.ContainsKey("VisitsAndManualEntries"))
            {
                VisitsAndManualEntries = (ObservableCollection<VisitsAndManualResponseUIModel>)parameters["VisitsAndManualEntries"];
            }

            #endregion

            // Cloning keeps unsaved toggles from reaching the singleton; the stored lists change
            // only in FilterCommandExecute.
            var tempTypes = SingletonMedicalRecords.CurrentInstance.GetTypes()?.ToList().Select(c => (MedicalRecordTypesUIModel)c.Clone());
            if (tempTypes != null)
            {
                MedicalRecordTypesForFilter = tempTypes.ToObservableCollection();
            }
            else
            {
                // Load all types if there are no stored types
                LoadMedicalRecordData();
            }

            var tempPatients = SingletonMedicalRecords.CurrentInstance.GetPatients()?.ToList().Select(c => (PatientsUIModel)c.Clone());
            if (tempPatients != null)
            {
                FilterListOfPatients = tempPatients.ToObservableCollection();
                ToShowPatients();
            }
            // This runs even when no patients were restored, in which case it uses the existing
            // list.
            ToEnableFilterBtn();
        }

        #region ToShows
        /// <summary>
        /// Patients are shown only when the list has more than one entry, for example the all-files
        /// entry plus one patient; a null list gives false because the lifted comparison with null
        /// is false.
        /// </summary>
        private void ToShowPatients()
        {
            IsShowPatients = FilterListOfPatients?.Count > 1;
        }
        /// <summary>
        /// In types mode either a checked patient or a checked type enables filtering, matching the
        /// branches in handleRecordsFilter. In the other modes a patient is required, because the
        /// care calendar and visit filters use only patients.
        /// </summary>
        private void ToEnableFilterBtn()
        {
            if (IsShowTypes)
                EnableFilterButton = FilterListOfPatients.Any(y => y.IsPatientChecked) || MedicalRecordTypesForFilter.Any(x => x.IsRecordChecked);
            else
                EnableFilterButton = FilterListOfPatients.Any(y => y.IsPatientChecked);
        }

        #endregion
    }
}
