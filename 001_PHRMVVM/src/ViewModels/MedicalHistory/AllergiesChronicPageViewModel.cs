/*
 * Shows a page listing either allergy records or chronic diagnosis records from the shared medical
 * record cache, grouped by month and year. OnNavigatedTo first awaits LoadCurrentUserMedicalData,
 * which may sync SingletonMedicalRecords from the server. It then reads the patient filter list
 * and the cached records, and chooses the category from the "Category" navigation parameter.
 * MapItems builds the grouped collection, and handleFilterByPatients then narrows it to the
 * checked patients; the filter must run after mapping because it reads the collection that
 * MapItems produced. Tapping a card goes to the allergy details page or to the generic card result
 * page, depending on IsAllergies.
 */
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Abstractions;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.InnerPage;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models.InnerPage;
using PHR_MVVM.Models.MedicalHistory;
using PHR_MVVM.Singletons;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace PHR_MVVM.ViewModels.MedicalHistory
{
    public class AllergiesChronicPageViewModel : BaseViewModel
    {
        #region private members
        /// <summary>
        /// Used only to sync timeline data from the server in LoadCurrentUserMedicalData.
        /// </summary>
        private MedicalRecordContext _medicalRecordContext;
        /// <summary>
        /// Filled from SingletonMedicalRecords on each navigation; entries with IsPatientChecked
        /// true decide which cards handleFilterByPatients keeps.
        /// </summary>
        private ObservableCollection<PatientsUIModel> filterListOfPatients = new ObservableCollection<PatientsUIModel>();
        private bool isAllergies;
        private bool showEmptyAllergiesAndChronic;
        private ObservableCollection<TimelineGroupListUIModel> chronic_OR_AllergiesMedicalRecord = new ObservableCollection<TimelineGroupListUIModel>();
        #endregion

        #region public members
        /// <summary>
        /// Uploading the user name menu list
        /// </summary>
        public ObservableCollection<PatientsUIModel> FilterListOfPatients
        {
            get { return filterListOfPatients; }
            set { SetProperty(ref filterListOfPatients, value); }
        }

        /// <summary>
        /// Uploading list of Medical Records
        /// </summary>
        public ObservableCollection<TimelineGroupListUIModel> Chronic_OR_AllergiesMedicalRecord
        {
            get { return chronic_OR_AllergiesMedicalRecord; }
            set { SetProperty(ref chronic_OR_AllergiesMedicalRecord, value); }
        }

        /// <summary>
        /// This bool is used to check the page is called as AllergiesPage or Chronic page
        /// </summary>
        public bool IsAllergies
        {
            get { return isAllergies; }
            set { SetProperty(ref isAllergies, value); }
        }

        /// <summary>
        /// Set true whenever the grouped collection ends up empty after mapping or filtering, and
        /// in the no-data branches of OnNavigatedTo.
        /// </summary>
        public bool ShowEmptyAllergiesAndChronic
        {
            get { return showEmptyAllergiesAndChronic; }
            set { SetProperty(ref showEmptyAllergiesAndChronic, value); }
        }
        #endregion

        #region commands
        public DelegateCommand<object> NavigateToAllergiesDetailsCommand { get; private set; }
        #endregion
        #region constructor
        public AllergiesChronicPageViewModel(IMapper mapper, INavigationService navigationService, MedicalRecordContext medicalRecordContext) : base(mapper, navigationService)
        {
            _medicalRecordContext = medicalRecordContext;
            NavigateToAllergiesDetailsCommand = new BaseCommandHandler<object>(t => NavigateToAllergiesDetailsCommandExcute(t), null, LogUnhandledException);
        }
        #endregion
        #region commands excute
        /// <summary>
        /// The command parameter must be a TimeLineByCategoryUIModel as built by MapItems; the
        /// direct cast throws for any other type.
        /// </summary>
        private async void NavigateToAllergiesDetailsCommandExcute(object obj)
        {
            TimeLineByCategoryUIModel MedicalRecordObj = (TimeLineByCategoryUIModel)obj;
            // IsAllergies is set in OnNavigatedTo. Allergy cards pass TableID as "AllergyId",
            // which AllergyDetailsPageViewModel unboxes as a long.
            if (IsAllergies)
            {
                EventsHelper.TrackEvent("Allergy_AllergyCard_Clicked");
                var parameters = new NavigationParameters();
                parameters.Add("AllergyId", MedicalRecordObj.TableID);
                await NavigateToAsync("AllergyDetailsPage", parameters, true);
            }
            else
            {
                // Chronic cards open the shared card result page on its Timeline tab, identified
                // by the card's category and table ID.
                EventsHelper.TrackEvent("Chronic_ChronicCard_Clicked");
                var navigationPath = "CardResult";
                var parameters = new NavigationParameters();
                parameters.Add("selectedTab", "Timeline");
                parameters.Add("CardType", MedicalRecordObj.Category);
                parameters.Add("ID", MedicalRecordObj.TableID);
                await NavigateToAsync(navigationPath, parameters, true);
            }
        }
        #endregion
        #region private methods
        /// <summary>
        /// Picks the English value when the app language contains "en", otherwise the Arabic one;
        /// null or empty gives an empty string. The literal "Amb Doctor" is replaced by an
        /// emergency doctor label, so with "en-US" and valueEn "Amb Doctor" the result is
        /// "Emergency Doctor". The Arabic branch also compares against the English literal.
        /// </summary>
        private string CheckNullabilityAndLocalize(string valueEn, string valueAr)
        {
            if (ApplicationProperties.Language.Contains("en"))
                return string.IsNullOrEmpty(valueEn) ? string.Empty : valueEn == "Amb Doctor" ? "Emergency Doctor" : valueEn;
            else
                return string.IsNullOrEmpty(valueAr) ? string.Empty : valueAr == "Amb Doctor" ? "طبيب طوارئ" : valueAr;

        }

        /// <summary>
        /// Rebuilds the grouped collection from scratch. Records whose monthInNumbers is 0 are
        /// dropped, and the rest are sorted newest first by year, month and creationDate. They are
        /// then grouped by monthYear, and GroupBy keeps the order in which each key first appears.
        /// For example, records at (year Y, month 3), (Y, 5) and (Y, 5) become two groups, with the
        /// month-5 group first.
        /// </summary>
        public void MapItems(List<MedicalHistoryModel> data)
        {
            // A new collection replaces the old one so items from a previous navigation do not
            // accumulate.
            Chronic_OR_AllergiesMedicalRecord = new ObservableCollection<TimelineGroupListUIModel>();
            data.ToList().Where(x => x.monthInNumbers != 0).Distinct().OrderByDescending(x => x.year).ThenByDescending(x => x.monthInNumbers).ThenByDescending(x => x.creationDate).ToList().GroupBy(x => x.monthYear).ToList().ForEach(grp =>
            {
                TimelineGroupListUIModel chronicAllergiesGroupList = new TimelineGroupListUIModel();
                grp.ToList().ForEach(item =>
                {
                    var title = CheckNullabilityAndLocalize(item.titleEn, item.titleAr);
                    var patientName = CheckNullabilityAndLocalize(item.doctorNameEn, item.doctorNameAr);
                    var speciality = CheckNullabilityAndLocalize(item.hospitalNameEn, item.hospitalNameAr);
                    TimeLineByCategoryUIModel item1 = new TimeLineByCategoryUIModel
                    {
                        ID = item.id,
                        TableID = item.tableID,
                        Month = Resource.ResourceManager.GetString(item.monthInNumbers.ToString(), new System.Globalization.CultureInfo(ApplicationProperties.Language ?? "en")) ?? string.Empty,
                        YEAR = item.year.ToString(),
                        MonthYear = item.monthYear,
                        Category = item.category,
                        CategoryImgSrc = $"{(item.category == "Allergy" ? "allergy" : item.category.ToString().ToLower())}.png",
                        Title = title.Length > 50 ? title.Substring(0, 47) + "..." : title,
                        HasImageAttachment = item.hasImageAttachment,
                        HasPDFAttachment = item.hasPDFAttachment,
                        ActiveChronicFlag = item.chronic ? 1 : item.active ? 2 : 3,
                        DoctorName = patientName,
                        HospitalName = speciality,
                        isManualAdd = item.isManualAdd,
                        creationDate = item.creationDate,
                        PatientName = ApplicationProperties.Language == "ar" ? item.patientNameAr : item.patientNameEn
                    };
                    // The status text is set only for chronic or active records; otherwise
                    // activeChronicText keeps its default.
                    if (item.chronic)
                    {
                        item1.activeChronicText = Resource.Chronic;
                    }
                    else if (item.active)
                    {
                        item1.activeChronicText = Resource.Active;
                    }
                    chronicAllergiesGroupList.Add(item1);
                });
                // The group header takes its year and month from the first record in the group and
                // uses the same resource lookup and "en" fallback as the items.
                chronicAllergiesGroupList.YearMonth = new YearMonth { Year = grp.Select(c => c.year).ToList()[0].ToString(), Month = Resource.ResourceManager.GetString(grp.Select(c => c.monthInNumbers).ToList()[0].ToString(), new System.Globalization.CultureInfo(ApplicationProperties.Language ?? "en")) ?? string.Empty };
                Chronic_OR_AllergiesMedicalRecord.Add(chronicAllergiesGroupList);
                // A change notification is raised after each group is added, on top of the one the
                // setter raised when the collection was replaced.
                RaisePropertyChanged(nameof(Chronic_OR_AllergiesMedicalRecord));
            });
            ShowEmptyAllergiesAndChronic = Chronic_OR_AllergiesMedicalRecord.Count == 0;
        }
        /// <summary>
        /// When at least one patient is checked, keeps only cards whose PatientName is checked,
        /// plus manual entries when the ManualEntries item is checked. Groups left with no cards
        /// are dropped, and kept groups reuse their original header. When nothing is checked or the
        /// list is null, the collection is left as mapped, so every card shows.
        /// </summary>
        private void handleFilterByPatients()
        {
            List<string> selectedPatienList = FilterListOfPatients?.Where(x => x.IsPatientChecked == true).Select(c => c.Name).ToList();

            if (selectedPatienList?.Count > 0)
            {
                ObservableCollection<TimelineGroupListUIModel> temp = new ObservableCollection<TimelineGroupListUIModel>();
                foreach (TimelineGroupListUIModel yearMonthData in Chronic_OR_AllergiesMedicalRecord)
                {
                    TimelineGroupListUIModel tempData = new TimelineGroupListUIModel();
                    foreach (TimeLineByCategoryUIModel item in yearMonthData)
                    {
                        if (selectedPatienList.Contains(item.PatientName) || (selectedPatienList.Contains(Resource.ManualEntries) && item.isManualAdd))
                        {
                            tempData.Groups.Add(item);
                        }
                    }
                    if (tempData.Count > 0)
                    {
                        tempData.YearMonth = yearMonthData.YearMonth;
                        temp.Add(tempData);
                    }
                }
                // The collection is replaced through the setter so bindings see the filtered list.
                Chronic_OR_AllergiesMedicalRecord = new ObservableCollection<TimelineGroupListUIModel>(temp);
                ShowEmptyAllergiesAndChronic = Chronic_OR_AllergiesMedicalRecord.Count == 0;
            }
        }
        /// <summary>
        /// Syncs only for non-guest users and only when the singleton reports that its records need
        /// updating. It uses ActiveUserID and falls back to UserID. The cache is overwritten only
        /// when the response has at least one history record, so an empty or null response keeps
        /// the previously cached records. Any exception clears IsBusy and is logged.
        /// </summary>
        private async Task LoadCurrentUserMedicalData()
        {
            try
            {

                if (!ApplicationProperties.IsGuest && SingletonMedicalRecords.CurrentInstance.IsRecordsNeedUpdate())
                {
                    IsBusy = true;
                    var data = await _medicalRecordContext.SyncTimelineData(ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID);
                    if (data != null)
                    {
                        if (data?.MedicalHistoryData?.Count > 0)
                        {
                            SingletonMedicalRecords.CurrentInstance.SetRecords(data);
                        }
                    }
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                LogUnhandledException(ex);
            }
        }
        #endregion
        #region Override Methods
        /// <summary>
        /// Awaiting the load first ensures the singleton holds fresh records before the patients
        /// and records are read. A missing or unrecognised Category leaves the title, flags and
        /// collection unchanged.
        /// </summary>
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            await LoadCurrentUserMedicalData();
            FilterListOfPatients = SingletonMedicalRecords.CurrentInstance.GetPatients();
            switch (parameters["Category"]?.ToString())
            {
                case "Allergy":
                    {
                        PageTitle = Resource.Allergies;
                        IsAllergies = true;
                        // A null MedicalHistoryData or an empty result falls into the else branch,
                        // which shows the empty state.
                        var allergyData = SingletonMedicalRecords.CurrentInstance.GetRecords().MedicalHistoryData?.Where(x => x.category == "Allergy").ToList();
                        if (allergyData != null && allergyData.Count() > 0)
                        {
                            MapItems(allergyData);
                            handleFilterByPatients();
                        }
                        else
                        {
                            Chronic_OR_AllergiesMedicalRecord = new ObservableCollection<TimelineGroupListUIModel>();
                            ShowEmptyAllergiesAndChronic = true;
                        }
                        break;
                    }
                case "Diagnose":
                    {
                        PageTitle = Resource.ChronicDisease;
                        IsAllergies = false;

                        // The chronic page lists only "Diagnose" records flagged as chronic.
                        var chronicData = SingletonMedicalRecords.CurrentInstance.GetRecords().MedicalHistoryData?.Where(x => x.category == "Diagnose" && x.chronic == true).ToList();
                        if (chronicData != null && chronicData.Count() > 0)
                        {
                            MapItems(chronicData);
                            handleFilterByPatients();
                        }
                        else
                        {
                            Chronic_OR_AllergiesMedicalRecord = new ObservableCollection<TimelineGroupListUIModel>();
                            ShowEmptyAllergiesAndChronic = true;
                        }

                        break;
                    }

            }
        }
        #endregion
    }
}
