/*
 * Backs the page that adds or edits a care reminder tied to a treatment plan. It loads the user's
 * plans on construction and lets the user pick or create a plan and choose a speciality. The user
 * then sets the start date and time and fills the repeat, end-after and remind-before pickers
 * before the reminder is saved through CareCalendarContext. Most form setters call validate, which
 * turns IsSaveRecordEnabeled on only when the form is complete and the start date is not before
 * the chosen plan's start. One shared picker sheet serves four choices, and EnumPickerValue
 * decides both which lists it shows and where ItemSelectedCommandExecute writes the pick. In edit
 * mode OnNavigatedTo fills the form from a ReminderDetailsModel once the plan load finishes, and a
 * reminder without repeat is also written to the device calendar before the server save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using CustomActions.Common.Config;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using PHR_MVVM.Abstractions;
using PHR_MVVM.CustomComponents;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs;
using PHR_MVVM.Business.Models.DTOs.CareCalendar;
using PHR_MVVM.Business.Models.InnerPage;
using PHR_MVVM.Helpers;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;
using PHR_MVVM.Models.Booking;
using PHR_MVVM.Models.CareCalendar;
using PHR_MVVM.Singletons;
using Plugin.FacebookClient;
using Plugin.Media.Abstractions;
using Prism.Commands;
using Prism.Navigation;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using static System.Runtime.CompilerServices.RuntimeHelpers;
    namespace PHR_MVVM.ViewModels.CareCalendar
    {
        /// <summary>
        /// Keeps the reminder being built in TreatmentPlanRecordModelUI. Pickers write numbers and
        /// unit ids straight into it. PopulateUIModel completes it just before AutoMapper turns it
        /// into the model sent to the server.
        /// </summary>
        public class AddRecordPageViewModel : BaseViewModel
        {
            #region Props

            /// <summary>
            /// Set from the "EditMode" navigation parameter. It picks the title format in SetTitle
            /// and decides whether SaveRecordCommandExecute edits or adds.
            /// </summary>
            private bool editMode;
            private bool isEmptyAttachment = true;
            private string reminderDateAndTime;
            private string planDescription;
            private string specialityName;
            /// <summary>
            /// Created by initProperties with empty Files and Documents, so attachment loading in
            /// edit mode can add to them.
            /// </summary>
            private TreatmentPlanReminderModelUI _TreatmentPlanRecordModelUI;
            private bool isSaveRecordEnabeled;
            /// <summary>
            /// Replaced as a whole by GetPlans. The IsChecked flag on its items marks the one
            /// selected plan, and PopulateUIModel reads the id of the checked item.
            /// </summary>
            private ObservableCollection<TreatmentPlanModelUI> plans = new ObservableCollection<TreatmentPlanModelUI>();
            private SheetContainer planListSheet;
            private SheetContainer addPlanSheet;
            private ObservableCollection<string> numberList = new ObservableCollection<string>();
            private ObservableCollection<DurationUnitModel> numberUnitList = new ObservableCollection<DurationUnitModel>();
            /// <summary>
            /// Columns of the shared picker. Duration pickers get two columns (numbers, unit names)
            /// and the time picker gets three (hours, minutes, AM/PM).
            /// </summary>
            private ObservableCollection<ObservableCollection<string>> pickerItemsSource;
            private string pickerHeaderText;
            /// <summary>
            /// One selected index per picker column, in the same order as PickerItemsSource.
            /// </summary>
            private ObservableCollection<int> pickerSelectedIndex;
            private bool pickerEnable = true;
            /// <summary>
            /// Tells which picker the shared sheet is showing. SetPickerLists,
            /// SetDurationUnitObject and ItemSelectedCommandExecute all branch on it, so the show
            /// commands set it first.
            /// </summary>
            private ReminderPicker enumPickerValue;
            private bool endlessVisible;
            /// <summary>
            /// Stays at 300 until GetPlans sizes it from the number of plans.
            /// </summary>
            private double plansPopupHeight = 300d;
            private string reminderTypeTitle;
            private string reminderName;
            private bool isInValidReminderName;
            private bool isInValidPlanName;
            private string selectedTreatmentPlanName;
            private string selectedEndAfter;
            private string selectedRepeatedTime;
            private double pickerOpacity = 0.9;
            /// <summary>
            /// Reminder start date, bound through StartDate, whose getter also refreshes the
            /// ReminderStartDate text.
            /// </summary>
            private DateTime startDate = DateTime.Now;
            private string reminderTime;
            private string reminderStartTime;
            private string reminderStartDate;
            private bool switchOn;
            private string physicianName;
            private string planName;
            /// <summary>
            /// Start date for a plan created in the add-plan sheet, defaulting to the current
            /// moment.
            /// </summary>
            private DateTime planStartDate = DateTime.Now;
            private string planStartedDate;
            private bool isDateOfPlanValid;

            public DelegateCommand LoadingCommand { get; set; }
            public DelegateCommand<object> BackButtonCommand { get; set; }
            public DelegateCommand<object> PlanSelectedCommand { get; set; }
            public DelegateCommand<object> SaveRecordCommand { get; set; }
            public DelegateCommand<object> OpenPlanListSheetCommand { get; set; }
            public DelegateCommand<object> OpenAddPlanSheetCommand { get; set; }
            public DelegateCommand<object> ShowMediaSheetCommand { get; set; }
            public DelegateCommand<object> ShowTimePickerCommand { get; set; }
            public DelegateCommand<object> ShowRepeatEveryPopupCommand { get; set; }
            public DelegateCommand<object> ShowEndAfterPopupCommand { get; set; }
            public DelegateCommand<object> ShowReminderBeforePopupCommand { get; set; }
            public DelegateCommand<object> AddMediaFilesCommand { get; set; }
            public DelegateCommand<object> DeleteImageCommand { get; set; }
            public DelegateCommand<object> DeleteDocCommand { get; set; }
            public DelegateCommand<object> ItemSelectedCommand { get; set; }
            public DelegateCommand EndlessSelectedCommand { get; set; }
            public DelegateCommand SelectSpecialityCommand { get; set; }
            public DelegateCommand<object> SaveTeatmentPlanCommand { get; set; }
            /// <summary>
            /// Read by SetTitle, which runs after this is set because OnNavigatedTo checks
            /// "EditMode" before "ReminderType".
            /// </summary>
            public bool EditMode { get => editMode; set { SetProperty(ref editMode, value); } }
            public bool IsEmptyAttachment
            {
                get => isEmptyAttachment;
                set { SetProperty(ref isEmptyAttachment, value); }
            }
            public string ReminderDateAndTime { get => reminderDateAndTime; set { SetProperty(ref reminderDateAndTime, value); } }
            public string PlanDescription
            {
                get => planDescription;
                set { SetProperty(ref planDescription, value); }
            }
            public string SpecialityName
            {
                get => specialityName;
                set { SetProperty(ref specialityName, value); }
            }
            public TreatmentPlanReminderModelUI TreatmentPlanRecordModelUI
            {
                get => _TreatmentPlanRecordModelUI;
                set { SetProperty(ref _TreatmentPlanRecordModelUI, value); }
            }
            public bool IsSaveRecordEnabeled
            {
                get => isSaveRecordEnabeled;
                set { SetProperty(ref isSaveRecordEnabeled, value); }
            }
            public ObservableCollection<TreatmentPlanModelUI> PlansList
            {
                get => plans;
                set { SetProperty(ref plans, value); }
            }
            /// <summary>
            /// Each assignment flips the sheet's IsOpen flag before OpenPlanListSheetCommandExecute
            /// opens it, and then reruns validate.
            /// </summary>
            public SheetContainer PlanListSheet
            {
                get => planListSheet;
                set
                {
                    SetProperty(ref planListSheet, value);
                    planListSheet.IsOpen = !planListSheet.IsOpen;
                    validate();
                }
            }
            /// <summary>
            /// Assigned from the command parameter when the add-plan sheet is opened, then validate
            /// runs again.
            /// </summary>
            public SheetContainer AddPlanSheet
            {
                get => addPlanSheet;
                set { SetProperty(ref addPlanSheet, value);
                    validate(); }
            }
            /// <summary>
            /// MediaSheet and PickerSheet stay null until a show command assigns them from its
            /// parameter, so BackButtonCommandExt checks each for null before IsOpen.
            /// </summary>
            public SheetContainer MediaSheet { get; set; }
            public SheetContainer PickerSheet { get; set; }
            public ObservableCollection<string> NumberList
            {
                get => numberList; set
                {
                    SetProperty(ref numberList, value);
                }
            }
            public ObservableCollection<DurationUnitModel>NumberUnitList
            {
                get => numberUnitList; set
                {
                    SetProperty(ref numberUnitList, value);
                }
            }
            public ObservableCollection<ObservableCollection<string>> PickerItemsSource
            {
                get => pickerItemsSource;
                set { SetProperty(ref pickerItemsSource, value); }
            }
            public string PickerHeaderText { get => pickerHeaderText; set { SetProperty(ref pickerHeaderText, value); } }
            public ObservableCollection<int> PickerSelectedIndex
            {
                get => pickerSelectedIndex;
                set { SetProperty(ref pickerSelectedIndex, value); }
            }
            public bool PickerEnable { get => pickerEnable; set { SetProperty(ref pickerEnable, value); } }
            public ReminderPicker EnumPickerValue
            {
                get => enumPickerValue;
                set { SetProperty(ref enumPickerValue, value); }
            }
            public bool EndlessVisible
            {
                get => endlessVisible; set { SetProperty(ref endlessVisible, value); }
            }
            public double PlansPopupHeight
            {
                get => plansPopupHeight;
                set { SetProperty(ref plansPopupHeight, value); }
            }
            public string ReminderTypeTitle
            {
                get => reminderTypeTitle; set { SetProperty(ref reminderTypeTitle, value); }
            }
            /// <summary>
            /// Starts as an empty model, so PopulatePlanObject sends that model's SpecialityId
            /// until the user picks from the speciality popup.
            /// </summary>
            SpecialityUIModel SelectedSpeciality = new SpecialityUIModel();
            /// <summary>
            /// Each change reruns validate, which also updates the short-name flag.
            /// </summary>
            public string ReminderName
            {
                get => reminderName;
                set { SetProperty(ref reminderName, value);
            validate();
                }
            }
            /// <summary>
            /// Written only by validate: true when the name has non-blank text of at most two
            /// characters.
            /// </summary>
            public bool IsInValidReminderName
            {
                get => isInValidReminderName;
                set
                {
                    SetProperty(ref isInValidReminderName, value);
                }
            }
            /// <summary>
            /// Written only by the PlanName setter.
            /// </summary>
            public bool IsInValidPlanName
            {
                get => isInValidPlanName;
                set
                {
                    SetProperty(ref isInValidPlanName, value);
                }
            }
		    /// <summary>
		    /// Set when a plan is picked, created or loaded. validate needs it to be non-empty
		    /// before Save can turn on.
		    /// </summary>
		    public string SelectedTreatmentPlanName
            {
                get => selectedTreatmentPlanName;
                set { SetProperty(ref selectedTreatmentPlanName, value);
                    validate();
                }
            }
            public string SelectedEndAfter
            {
                get => selectedEndAfter;
                set { SetProperty(ref selectedEndAfter, value);
                    validate();
                }
            }
            public string SelectedRepeatedTime
            {
                get => selectedRepeatedTime;
                set { SetProperty(ref selectedRepeatedTime, value);
                    validate();
                }
            }
            public double PickerOpacity
            {
                get => pickerOpacity;
                set { SetProperty(ref pickerOpacity, value); }
            }
            /// <summary>
            /// Reading this also rewrites ReminderStartDate, which runs validate, so any read of
            /// StartDate, including one from CheckDateOfTreatmentPlan, refreshes the date text and
            /// the Save state.
            /// </summary>
            public DateTime StartDate
            {
                get
                {
                  ReminderStartDate =   DateHelper.ConvertDateToString(startDate);
                    return startDate;
                }
                // Setting a new date runs CheckDateOfTreatmentPlan, which compares it against the
                // selected plan's start.
                set { SetProperty(ref startDate, value);
                    CheckDateOfTreatmentPlan();
                }
            }
            /// <summary>
            /// Display label for remind-before, such as the number and unit name picked.
            /// </summary>
            public string ReminderTime
            {
                get => reminderTime;
                set
                {
                    SetProperty(ref reminderTime, value);
                    validate();
                }
            }
            /// <summary>
            /// Display text of the chosen start time. validate requires it, and SetPickerIndex
            /// treats a non-null value as a time to preselect.
            /// </summary>
            public string ReminderStartTime
            {
                get => reminderStartTime;
                set
                {
                    SetProperty(ref reminderStartTime, value);
                    validate();
                }
            }
            public string ReminderStartDate
            {
                get => reminderStartDate;
                set
                {
                    SetProperty(ref reminderStartDate, value);
                    validate();
                }
            }
            /// <summary>
            /// When on, validate also requires the repeat-every and end-after labels.
            /// PopulateUIModel keeps Endless only when this is on.
            /// </summary>
            public bool IsRepeatSwitchOn
            {
                get => switchOn;
                set
                {
                    SetProperty(ref switchOn, value);
                    validate();
                }
            }
            public string PhysicianName
            {
                get => physicianName;
                set
                {
                    SetProperty(ref physicianName, value);
                }
            }
            /// <summary>
            /// A two-character name such as "ab" raises IsInValidPlanName, but a null name does
            /// not, because null?.Length &lt;= 2 is false. This is why EmptyUI's null clears the
            /// flag.
            /// </summary>
            public string PlanName
            {
                get => planName;
                set
                {
                    SetProperty(ref planName, value);
                    if (PlanName?.Length <= 2)
                    {
                        IsInValidPlanName = true;
                    }
                    else
                    {
                        IsInValidPlanName = false;
                    }
                                        

                    IsValidatePlan();
                }
            }
            /// <summary>
            /// Reading this writes PlanStartedDate from the date, which IsValidatePlan needs to be
            /// non-empty.
            /// </summary>
            public DateTime PlanStartDate
            {
                get {
                    PlanStartedDate = DateHelper.ConvertDateToString(planStartDate);
                    return planStartDate; }
                set { SetProperty(ref planStartDate, value); }
            }
            /// <summary>
            /// Text form of PlanStartDate, filled only by the PlanStartDate getter.
            /// </summary>
            public string PlanStartedDate
            {
                get => planStartedDate;
                set { SetProperty(ref planStartedDate, value);
                    IsValidatePlan();
                }
            }
            /// <summary>
            /// Set only by CheckDateOfTreatmentPlan and read by validate.
            /// </summary>
            public bool IsDateOfPlanValid
            {
                get => isDateOfPlanValid; set { SetProperty(ref isDateOfPlanValid, value); }
            }
            /// <summary>
            /// Recomputed on every read, so SaveTeatmentPlanCommandActionMethod checks the current
            /// plan name and date.
            /// </summary>
            public bool IsValidPlan => IsValidatePlan();
            private readonly CareCalendarContext _careCalendarContext;
            /// <summary>
            /// Set by SetTitle or SetDetailsViewValues. It is sent with the record and chooses the
            /// analytics event names after save.
            /// </summary>
            public int RecordTypeId;
            /// <summary>
            /// The plan the reminder belongs to. Its startDate is the lower bound checked by
            /// CheckDateOfTreatmentPlan.
            /// </summary>
            public TreatmentPlanModelUI TreatmentPlan = new TreatmentPlanModelUI();
            /// <summary>
            /// Task of the plan load started in the constructor. SetDetailsViewValues awaits it
            /// before matching the edited plan in PlansList.
            /// </summary>
            private Task plansLoading;
            /// <summary>
            /// Stays null for a new reminder. In edit mode it holds the loaded details, whose old
            /// name and start locate the calendar event to update.
            /// </summary>
            private ReminderDetailsModel editedReminder;
            private readonly BookingContext _BookingContext;
            /// <summary>
            /// Guards SelectSpecialityCommandExecute against opening the speciality popup twice. It
            /// is cleared when a speciality is picked, the popup background is tapped, or the load
            /// fails.
            /// </summary>
            public bool IsClicked { get; private set; }
            public IMediaHelper _MediaHelper { get; set; }

            #endregion



            /// <summary>
            /// _MediaHelper must be assigned before initCommands, which binds three commands to its
            /// methods. LoadingCommand exists only after initCommands, so executing it must come
            /// last. It starts the plan load without waiting for it.
            /// </summary>
            public AddRecordPageViewModel( IMapper mapper, IMediaHelper mediaHelper, 
                INavigationService navigationService, CareCalendarContext careCalendarContext, BookingContext bookingContext) : base(mapper, navigationService)
            {
                _careCalendarContext = careCalendarContext;
                _BookingContext = bookingContext;
                _MediaHelper = mediaHelper;
                initProperties();
                initCommands();
                LoadingCommand.Execute();
            }
            /// <summary>
            /// Sets defaults for a new reminder. Setting ReminderTime and SelectedEndAfter runs
            /// validate, which leaves Save off because the name is still empty.
            /// </summary>
            void initProperties()
            {

                TreatmentPlanRecordModelUI = new TreatmentPlanReminderModelUI() {Files= new ObservableCollection<MediaFileUIModel>(),Documents = new ObservableCollection<MediaFileUIModel>() };
                // Matches the remind-before picker's default selection: with RemindBefore still 0,
                // SetPickerIndex selects index 0 in both columns, giving 15 and Minute.
                ReminderTime = Resource.Fifteen + " " + Resource.Minute;
                SelectedEndAfter = Resource.Endless;
                IsSaveRecordEnabeled = false;
            }

            /// <summary>
            /// Every command is built the same way, with its handler, no can-execute delegate and
            /// LogUnhandledException. Each observes IsNotNavigating as its can-execute value, so
            /// all of them turn off together while navigation is in progress.
            /// </summary>
            void initCommands()
            {
                BackButtonCommand = new Abstractions.BaseCommandHandler<object>(BackButtonCommandExt, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                // Stores the running task in plansLoading instead of awaiting it here, so edit
                // mode can wait on the same load.
                LoadingCommand = new Abstractions.BaseCommandHandler(() => plansLoading = GetPlans(), null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                ShowMediaSheetCommand = new Abstractions.BaseCommandHandler<object>(ShowMediaSheetCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                ShowRepeatEveryPopupCommand = new Abstractions.BaseCommandHandler<object>(ShowRepeatEveryPopupCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                ShowEndAfterPopupCommand = new Abstractions.BaseCommandHandler<object>(ShowEndAfterPopupCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                ShowReminderBeforePopupCommand = new Abstractions.BaseCommandHandler<object>(ShowReminderBeforePopupCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                ShowTimePickerCommand =  new Abstractions.BaseCommandHandler<object>(ShowTimePickerCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                OpenPlanListSheetCommand = new Abstractions.BaseCommandHandler<object>(OpenPlanListSheetCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                OpenAddPlanSheetCommand = new Abstractions.BaseCommandHandler<object>(OpenAddPlanSheetCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                // The media add and delete commands hand their parameter straight to the media
                // helper, which owns the attachment collections while the page is open.
                AddMediaFilesCommand = new Abstractions.BaseCommandHandler<object>(_MediaHelper.AddMediaFilesCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                PlanSelectedCommand = new Abstractions.BaseCommandHandler<object>(PlanSelectedCommandActionMethod, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                DeleteImageCommand = new Abstractions.BaseCommandHandler<object>(_MediaHelper.DeleteImageCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                DeleteDocCommand = new Abstractions.BaseCommandHandler<object>(_MediaHelper.DeleteDoc, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                ItemSelectedCommand =  new Abstractions.BaseCommandHandler<object>(ItemSelectedCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                EndlessSelectedCommand =  new Abstractions.BaseCommandHandler(EndlessSelectedCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                SelectSpecialityCommand =  new Abstractions.BaseCommandHandler(SelectSpecialityCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                SaveRecordCommand = new Abstractions.BaseCommandHandler<object>(SaveRecordCommandExecute, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
                SaveTeatmentPlanCommand = new Abstractions.BaseCommandHandler<object>(SaveTeatmentPlanCommandActionMethod, null, LogUnhandledException)
                    .ObservesCanExecute(() => IsNotNavigating);
            }


            /// <summary>
            /// Writes the reminder to the device calendar. Only a denied write permission stops it;
            /// the read request's result is ignored. Any exception is logged and not rethrown, so
            /// the server save that follows still runs.
            /// </summary>
            async Task AddreminderToCalendar()
            {
                try
                {
                    await RequestPermission<Permissions.CalendarRead>();
                    if (await RequestPermission<Permissions.CalendarWrite>() == false)
                    {
                        return;
                    }

                    var calendars = await CrossCalendars.Current.GetCalendarsAsync();

                    // Start date.
                    var startDate = TreatmentPlanRecordModelUI.StartDate;
                    var startTime = TreatmentPlanRecordModelUI.StartTime;
                    // The date comes from the page's startDate field, not from the local startDate
                    // above, and the time of day from the record's StartTime. For example, 5 March
                    // with 09:30 gives 5 March 09:30:00.
                    DateTime datetime = new DateTime(this.startDate.Year, this.startDate.Month,this.startDate.Day, startTime.Hours, startTime.Minutes, startTime.Seconds);

                    TimeSpan span = new TimeSpan();
                    // The unit ids match SetDurationUnitObject. Unit 1 means RemindBefore counts
                    // minutes, unit 2 hours and unit 3 days. Any other unit id is read as minutes.
                    // For example, RemindBefore 2 with unit 2 gives a span of 2 hours, and
                    // RemindBefore 2 with unit 3 gives 2 days.
                    switch (TreatmentPlanRecordModelUI.RemindBeforeTimeUnit)
                    {
                        case 1:
                            span = new TimeSpan(0, TreatmentPlanRecordModelUI.RemindBefore, 0);
                            break;
                        case 2:
                            span = new TimeSpan(TreatmentPlanRecordModelUI.RemindBefore, 0, 0);
                            break;
                        case 3:
                            span = new TimeSpan(TreatmentPlanRecordModelUI.RemindBefore, 0, 0, 0);
                            break;


                        default:
                            span = new TimeSpan(0, TreatmentPlanRecordModelUI.RemindBefore, 0);
                            break;

                    }

                    // The event runs ten years from its start and carries a single reminder set
                    // span before the start.
                    var cevent = new CalendarEvent
                    {
                        Name = TreatmentPlanRecordModelUI.RecordName,
                        Start = datetime,
                        End = datetime.AddYears(10),
                        Reminders = new List<CalendarEventReminder>()
                        {
                            new CalendarEventReminder
                            {
                                TimeBefore = span
                            }
                        }
                    };
                    // On Android the first calendar returned is used. On other platforms the
                    // calendar whose AccountName is "Default" is used.
                    var calendar = Device.RuntimePlatform == "Android" ? calendars.FirstOrDefault() : calendars.FirstOrDefault(x => x.AccountName == "Default");
                    // An edited reminder updates the event that its last save added, found by that
                    // save's name and start.
                    if (editedReminder != null)
                    {
                        var editedStart = editedReminder.StartDate.Date + editedReminder.StartTime;
                        // Looks for events at exactly the old start and takes the ExternalID of
                        // the one with the old name. When none matches, the ID stays null.
                        cevent.ExternalID = (await CrossCalendars.Current.GetEventsAsync(calendar, editedStart, editedStart)).FirstOrDefault(e => e.Name == editedReminder.ReminderName && e.Start == editedStart)?.ExternalID;
                    }
                    // Adds the event, or updates the matched one when ExternalID was found above.
                    await CrossCalendars.Current.AddOrUpdateEventAsync(calendar, cevent);

                }
                catch (Exception er)
                {

                LogUnhandledException(er);
            }
        }
        /// <summary>
        /// The sheet arrives as the command parameter. The media helper prepares its options before
        /// the sheet opens, and a null parameter does nothing.
        /// </summary>
        private async Task ShowMediaSheetCommandExecute(object obj)
            {
                if (obj == null)
                {
                    return;
                }
                MediaSheet = (SheetContainer)obj;
                
                _MediaHelper.AddMediaOptions();
                await MediaSheet.OpenSheet();
                
            }

            /// <summary>
            /// Back closes only the topmost open sheet, checked in the order picker, add-plan, plan
            /// list, media. It leaves the page and hides the keyboard only when none is open.
            /// </summary>
            private async Task BackButtonCommandExt(object obj)
            {
                if (PickerSheet != null && PickerSheet.IsOpen)
                {
                    PickerSheet.CloseSheet();
                }
                else if (AddPlanSheet != null && AddPlanSheet.IsOpen)
                {
                    AddPlanSheet.CloseSheet();
                }
                else if(PlanListSheet!=null && PlanListSheet.IsOpen)
                {
                    PlanListSheet.CloseSheet();
                }
                else if (MediaSheet != null && MediaSheet.IsOpen)
                {
                    MediaSheet.CloseSheet();
                }

                else
                {
                    await GoBackAsync();
                    DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                }
}
            
            /// <summary>
            /// Loads the active user's plans. It does nothing without a network connection and
            /// clears IsBusy on both success and failure.
            /// </summary>
            private async Task GetPlans()
            {
               if (!CheckNetworkConnection())
                { return; }
                try
                {
                    IsBusy = true;
                    // A null or empty response leaves the existing PlansList and popup height
                    // unchanged.
                    var responseResult = await _careCalendarContext.GetPlanList(ApplicationProperties.ActiveUserID);
                    if(responseResult != null && responseResult.Count > 0)
                    {
                        this.PlansList = CustomActions.Common.Helpers.ToObservableCollection(Mapper.Map<List<TreatmentPlanModelUI>>(responseResult));
                        // Sizes the plan list popup at 80 per plan plus 110; for example, 3 plans
                        // give 350.
                        PlansPopupHeight = PlansList.Count * 80 + 110;
                        if (PlansList != null && PlansList.Count >= 0)
                        {
                           
                        
                            // The first plan is checked and renamed to Resource.GeneralPlan, and
                            // the same text becomes SelectedTreatmentPlanName. TreatmentPlan
                            // itself is not changed here.
                            PlansList.FirstOrDefault().IsChecked = true;
                            SelectedTreatmentPlanName = PlansList.FirstOrDefault().PlanName = Resource.GeneralPlan;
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
            /// Stores the sheet from the parameter (the AddPlanSheet setter reruns validate) and
            /// opens it. A null parameter does nothing, and errors are logged.
            /// </summary>
            private async Task OpenAddPlanSheetCommandExecute(object obj)
            {
                if (obj == null) { return; }
                try
                {
                    AddPlanSheet = (SheetContainer)obj;
                    await AddPlanSheet.OpenSheet();
                }
                catch (Exception ex)
                {
                    LogUnhandledException(ex);
                }
            }
            /// <summary>
            /// Assigning PlanListSheet flips its IsOpen flag and revalidates before OpenSheet is
            /// awaited. A null parameter does nothing.
            /// </summary>
            private async Task OpenPlanListSheetCommandExecute(object obj)
            {
                if (obj == null) { return; }
                try
                {

                    PlanListSheet = (SheetContainer)obj;
                    await PlanListSheet.OpenSheet();
                }
                catch (Exception ex)
                {
                    LogUnhandledException(ex);
                }
            }

           
            /// <summary>
            /// Resets the add-plan form after a plan is created.
            /// </summary>
            void EmptyUI()
            {
                // Null rather than empty text, so the PlanName setter clears IsInValidPlanName.
                PlanName = null;
                SpecialityName = string.Empty;
                PhysicianName = string.Empty;
                PlanStartDate = DateTime.Now;
                PlanDescription = string.Empty;
              
            }
            /// <summary>
            /// Relies on the newly created plan being the last item in the reloaded list. It checks
            /// only that item, makes it the current plan and closes the add-plan sheet.
            /// </summary>
            void SetSelectedPlan()
            {
                foreach (var item in PlansList)
                {
                    item.IsChecked = false;
                }
                var lastItem = PlansList.LastOrDefault();
                lastItem.IsChecked = true;
                this.TreatmentPlan = lastItem;
                this.SelectedTreatmentPlanName = lastItem.PlanName;
                AddPlanSheet.CloseSheet();
            }

            /// <summary>
            /// Creates a plan from the add-plan form when there is a connection and IsValidPlan
            /// holds. The list is reloaded and its last item selected whether or not the create
            /// succeeded. The finally block clears IsBusy even on the early return.
            /// </summary>
            private async void SaveTeatmentPlanCommandActionMethod(object obj)
            {
                if (!CheckNetworkConnection())
                { return; }
                if (IsValidPlan)
                {
                    IsBusy = true;
                    try
                    {


                        var model = PopulatePlanObject();
                        var isCreated = await _careCalendarContext.CreatePlan(model);
                        if (isCreated)
                        {
                            // The form is cleared only when the server reports the plan was
                            // created, so a failed create keeps the user's input.
                            EmptyUI();
                        }

                        // GetPlans sets IsBusy false on its own, before the finally block here
                        // runs.
                        await GetPlans();
                        SetSelectedPlan();
                        // The new plan's start date may be later than the reminder's start, so the
                        // date rule is checked again.
                        CheckDateOfTreatmentPlan();
                        return;


                    }
                    catch (Exception ex)
                    {
                        LogUnhandledException(ex);
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }
            }

            /// <summary>
            /// UserId falls back to ApplicationProperties.UserID when ActiveUserID is null.
            /// SpecialtyId comes from SelectedSpeciality.
            /// </summary>
            PHR_MVVM.Models.CareCalendar.TreatmentPlan PopulatePlanObject()
        {
            var planModel = new PHR_MVVM.Models.CareCalendar.TreatmentPlan()
            {
                UserId= ApplicationProperties.ActiveUserID??ApplicationProperties.UserID,
                PlanName = PlanName,
                StartDate = PlanStartDate,
                Physician = PhysicianName,
                SpecialtyId = SelectedSpeciality.SpecialityId,
                Description = PlanDescription
            };
            return planModel;
           }

            /// <summary>
            /// Loads specialities in the app language for the current country and keeps only those
            /// with IsHomeCare true. It then shows them in a popup whose selection calls the object
            /// overload below.
            /// </summary>
            private async void SelectSpecialityCommandExecute()
            {
                var connection = CheckNetworkConnection();
                var isArabicLang = ApplicationProperties.Language == "ar" ? true : false;
                if (!connection)
                { return; }
                // A second tap while the popup is open returns here, because IsClicked stays true
                // until the popup ends.
                if (IsClicked) { return; } else
                {
                    try
                    {
                        IsClicked = true;
                        this.IsBusy = true;
                        var result = await _BookingContext.GetSpecialities(isArabicLang, LocationHelpers.GetCountryId());
                        // Busy is cleared as soon as the data arrives, before the list is mapped
                        // and the popup shown.
                        IsBusy = false;
                        result = result.Where(s => s.IsHomeCare.HasValue && s.IsHomeCare.Value).ToList();
                       var list = Mapper.Map<List<SpecialityUIModel>>(result);
                        list.ForEach((SpecialityUIModel spec) =>
                        {
                            if (!string.IsNullOrEmpty(spec.ImagePath))
                            {
                                // A speciality with an image path gets the base speciality URL in
                                // front and ".png" after it. One without a path gets the bundled
                                // default image.
                                spec.ImagePath = URI.BaseURLSpiciality + spec.ImagePath + ".png";
                            }
                            else
                            {
                                spec.ImagePath = "DefaultSpecialty.png";
                            }
                        });
                        await PopupNavigation.Instance.PushAsync(new SpecialitiesListPopup()
                        {
                            SpecialitiesList = list,
                            SelectSpecialityCommand = new Prism.Commands.DelegateCommand<object>(SelectSpecialityCommandExecute),
                            BackgroundClickedCommand = new Prism.Commands.DelegateCommand(() => { IsClicked = false; }),
                        }, true);
                    }
                    catch (Exception e)
                    {
                        IsBusy = false;
                        IsClicked = false;
                        LogUnhandledException(e);
                    }
                }
            }

            /// <summary>
            /// Applies the picked speciality to both the plan form (SelectedSpeciality,
            /// SpecialityName) and the reminder record (SpecialtyId), then clears IsClicked and
            /// closes the popup.
            /// </summary>
            private async void SelectSpecialityCommandExecute(object obj)
            {
                SelectedSpeciality = obj as SpecialityUIModel;
                TreatmentPlanRecordModelUI.SpecialtyId = SelectedSpeciality.SpecialityId;
                SpecialityName = SelectedSpeciality.SpecialtyName;
                IsClicked = false;
                await PopupNavigation.Instance.PopAsync();
            }
        /// <summary>
        /// Recomputes the short-name flag and whether Save is enabled. Most form setters call it,
        /// so it must not change those form properties itself.
        /// </summary>
        private void validate()
        {
            // A name such as "Ab" is flagged. An empty or blank name is not flagged but still
            // keeps Save off.
            if (!string.IsNullOrWhiteSpace(ReminderName) && ReminderName.Length <= 2)
            {
                IsInValidReminderName = true;
            }
            else
            {
                IsInValidReminderName = false;

            }
            // Save turns on only with a name of at least three characters, a plan, start date and
            // time text, a remind-before label, and no plan-date error.
            if (!string.IsNullOrWhiteSpace(ReminderName) && !string.IsNullOrEmpty(SelectedTreatmentPlanName)
                && !string.IsNullOrEmpty(ReminderStartDate)
                && !string.IsNullOrEmpty(ReminderStartTime) && !string.IsNullOrEmpty(ReminderTime)
                && ReminderName.Length >= 3 && !IsDateOfPlanValid)
            {
                IsSaveRecordEnabeled = true;

                // With repeat on, both the repeat-every and end-after labels must be non-empty as
                // well. SelectedEndAfter already holds Endless from initProperties.
                if (IsRepeatSwitchOn)
                {
                    if (!string.IsNullOrEmpty(SelectedRepeatedTime) && !string.IsNullOrEmpty(SelectedEndAfter))
                    {
                        IsSaveRecordEnabeled = true;

                    }
                    else
                    {
                        IsSaveRecordEnabeled = false;
                    }
                }

            }
            else
            {
                IsSaveRecordEnabeled = false;

            }
        }
        /// <summary>
        /// A plan is valid with a name of at least three characters and a non-empty
        /// PlanStartedDate. For example, "Flu" with a start date passes, while "Fl" does not.
        /// </summary>
        bool IsValidatePlan()
        {
            if (!string.IsNullOrEmpty(PlanName) && !string.IsNullOrEmpty(PlanStartedDate) && PlanName.Length >= 3)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

            /// <summary>
            /// Builds the page title from the record type's name, using the edit format when
            /// EditMode is already true.
            /// </summary>
            private void SetTitle(MedicalRecordTypes obj)
            {
               if (!EditMode) PageTitle = string.Format(Resource.AddReminder, obj.Name); else PageTitle = string.Format(Resource.EditReminder, obj.Name);

                // Ids 5, 6, 4, 12, 1 and 13 set both the type label and RecordTypeId. Ids 2 and 3,
                // and any other id, leave both unchanged.
                switch (obj.Id)
                {
                    case 5:
                        ReminderTypeTitle = Resource.LabName;
                        RecordTypeId = 5;
                        break;
                    case 6:
                        ReminderTypeTitle = Resource.RadiationName;
                        RecordTypeId = 6;
                        break;
                    case 4:
                        ReminderTypeTitle = Resource.ProcedureName;
                        RecordTypeId = 4;
                        break;
                    case 12:
                        ReminderTypeTitle = Resource.ExaminationName;
                        RecordTypeId = 12;
                        break;
                    case 1:
                        ReminderTypeTitle = Resource.MedicationRName;
                        RecordTypeId = 1;
                        break;
                    case 13:
                        ReminderTypeTitle = Resource.FollowUpName;
                        RecordTypeId = 13;
                        break;
                    case 2:
                    case 3:
                        break;
                    default:
                        break;
                }
            }

        /// <summary>
        /// Toggles endless end-after. When endless, the picker is dimmed to 0.4 opacity and
        /// disabled; otherwise it is shown at 0.9 and enabled.
        /// </summary>
        private void EndlessSelectedCommandExecute()
        {
            TreatmentPlanRecordModelUI.Endless = !TreatmentPlanRecordModelUI.Endless;
            PickerOpacity = TreatmentPlanRecordModelUI.Endless ? 0.4 : 0.9;
            PickerEnable = !TreatmentPlanRecordModelUI.Endless;

           
        }

        /// <summary>
        /// Turns the three picked strings (hour, minute, AM/PM) into a 24-hour TimeSpan. Each
        /// number goes through DateHelper.ConvertNumberToEnglish before Convert.ToInt32 parses it.
        /// </summary>
        private void TimePickerSelectedItem(IList parm)
        {
            if (parm == null)
            {
                return;
            }


            var hours = Convert.ToInt32(DateHelper.ConvertNumberToEnglish(parm[0].ToString()));
            var minutes = Convert.ToInt32(DateHelper.ConvertNumberToEnglish(parm[1].ToString()));
            // Examples: 3 PM gives 15, 12 PM stays 12, 12 AM gives 0, and 9 AM gives 9.
            var Time = parm[2].ToString() == Resource.PM ? (hours != 12 ? hours + 12 : 12) : (hours == 12 ? 0 : hours);
            var timepicker =new TimeSpan(Time, minutes, 0);
            TreatmentPlanRecordModelUI.StartTime = timepicker;
            // TimeSpan.ToString gives text such as "15:05:00", which is passed through
            // DateHelper.convertEnglishTimeToArabic for display. Setting ReminderStartTime reruns
            // validate.
            ReminderStartTime =DateHelper.convertEnglishTimeToArabic(timepicker.ToString());

        }

        /// <summary>
        /// Receives the picker's selected values as a list and writes them to the field that
        /// EnumPickerValue names, then closes the sheet. A null parameter does nothing.
        /// </summary>
        private void ItemSelectedCommandExecute(object obj)
        {
            if (obj == null)
            {
                return;
            }

            var parm = (IList)obj;
            // The time picker has its own three-column parsing and returns before the unit lookup,
            // which only fits the two-column duration pickers.
            if (EnumPickerValue == ReminderPicker.StartTime)
            {
                TimePickerSelectedItem(parm);
                PickerSheet.CloseSheet();

                return;
            }
            // The unit is matched by its display name in the current NumberUnitList, so the lists
            // must still be the ones SetPickerLists built for this picker.
            var selectedUnitModelSelected = NumberUnitList.FirstOrDefault(x => x.Name == parm[1].ToString());
            var number = NumberUnitList.IndexOf(NumberUnitList.Where(x => x.Name == parm[1]).FirstOrDefault());
            var selectedValue = Convert.ToString(parm[0]) + " " + selectedUnitModelSelected.Name;
            // In Arabic the digits are converted before parsing. In other languages the picked
            // value is handed to Convert.ToInt32 as it is.
            var selectedValueNumber = Convert.ToInt32(ApplicationProperties.Language == "ar" ? DateHelper.ConvertNumberToEnglish(parm[0].ToString()) : parm[0]);
            // For example, picking "2" and Hours in repeat-every stores the label "2 Hours",
            // RepeatEvery 2 and unit id 2.
            switch (EnumPickerValue)
            { case ReminderPicker.RepeatEvery:
                    SelectedRepeatedTime = selectedValue;
                    TreatmentPlanRecordModelUI.RepeatEvery = selectedValueNumber;
                    TreatmentPlanRecordModelUI.RepeatEveryTimeUnit = selectedUnitModelSelected.Id;
                    break;
                case ReminderPicker.EndAfter:
                    // When endless is on, the picked number is ignored: the label shows Endless
                    // and the end-after value and unit are stored as 0.
                    if (TreatmentPlanRecordModelUI.Endless)
                    {
                        SelectedEndAfter = Resource.Endless;
                        TreatmentPlanRecordModelUI.EndAfter = 0;
                        TreatmentPlanRecordModelUI.EndAfterTimeUnit = 0;
                        PickerOpacity = 0.9;
                        PickerEnable = !TreatmentPlanRecordModelUI.Endless;
                    }
                    else
                    {
                        PickerOpacity = 0.4;
                        PickerEnable = !TreatmentPlanRecordModelUI.Endless;
                        SelectedEndAfter = selectedValue;
                        TreatmentPlanRecordModelUI.EndAfter = selectedValueNumber;
                        TreatmentPlanRecordModelUI.EndAfterTimeUnit = selectedUnitModelSelected.Id;
                    }
                    break;
                case ReminderPicker.ReminderBefore:
                    ReminderTime = selectedValue;
                    TreatmentPlanRecordModelUI.RemindBefore = selectedValueNumber;
                    TreatmentPlanRecordModelUI.RemindBeforeTimeUnit = selectedUnitModelSelected.Id;
                    break;
                // The start-time case returned earlier, so this branch only hides the endless
                // option.
                default:
                    EndlessVisible = false;
                    break;
            }
            PickerSheet.CloseSheet();

        }

        /// <summary>
        /// Builds the unit list with the ids that are stored as time units. Remind-before gets
        /// Minute 1, Hours 2 and Day 3. All other pickers get Hours 2, Days 3, Weeks 4, Months 5
        /// and Years 6. AddreminderToCalendar reads ids 1 to 3 with the same meaning.
        /// </summary>
        private void SetDurationUnitObject()
        {
            if (EnumPickerValue == ReminderPicker.ReminderBefore)
            {
                 NumberUnitList = new ObservableCollection<DurationUnitModel>{
                     new DurationUnitModel{
                         Id=1,
                         Name=Resource.Minute

                     },
                      new DurationUnitModel{
                         Id=2,
                         Name=Resource.Hours

                     },
                       new DurationUnitModel{
                        Id=3,
                         Name=Resource.Day

                     }
                    
            };
            }
            else
            {
                 NumberUnitList = new ObservableCollection<DurationUnitModel>{
                      new DurationUnitModel{
                         Id=2,
                         Name=Resource.Hours

                     },
                       new DurationUnitModel{
                        Id=3,
                         Name=Resource.Days

                     }, 
                     new DurationUnitModel{
                        Id=4,
                         Name=Resource.Weeks

                     },
                     new DurationUnitModel{
                        Id=5,
                         Name=Resource.Months

                     },
                     new DurationUnitModel{
                        Id=6,
                         Name=Resource.Years

                     }
                    
            };
            }
        }

            /// <summary>
            /// Fills the two duration columns for the picker named by EnumPickerValue, which must
            /// be set before this runs.
            /// </summary>
            private void SetPickerLists(string headerTxt)
            {
                SetDurationUnitObject();
                var start = EnumPickerValue == ReminderPicker.ReminderBefore ? 15 : 1;
                var end = EnumPickerValue == ReminderPicker.ReminderBefore ? 45 : 100;
                // Enumerable.Range takes a start and a count. Remind-before therefore gets 15
                // through 59 (45 values), and the other pickers get 1 through 100.
                NumberList = new ObservableCollection<string>(Enumerable.Range(start, end).Select(day => DateHelper.ConvertNumberToArabic(day.ToString())));
                PickerItemsSource = new ObservableCollection<ObservableCollection<string>>
            {
                NumberList,
                CustomActions.Common.Helpers.ToObservableCollection(NumberUnitList.Select(x => x.Name))
            };
            PickerHeaderText = headerTxt;

        }

            /// <summary>
            /// Builds the hour (1 to 12), minute (00 to 59) and AM/PM columns. NumberList must hold
            /// the hours before SetPickerIndex looks up the current hour in it.
            /// </summary>
            private void SetTimePickerList(string headertxt)
            {

                NumberList = new ObservableCollection<string>(Enumerable.Range(1, 12).Select(day => DateHelper.ConvertNumberToArabic(day.ToString())));
                // Single-digit minutes are padded with a leading zero, so 5 becomes "05", matching
                // how SetPickerIndex formats the current minute.
                var min = new ObservableCollection<string>(Enumerable.Range(0, 60).Select(day => DateHelper.ConvertNumberToArabic(day.ToString().Length == 1 ? "0"+day.ToString(): day.ToString())));
                var AMPM = new ObservableCollection<string> { Resource.AM, Resource.PM };
                PickerItemsSource = new ObservableCollection<ObservableCollection<string>>
            {
                NumberList,
                min,
               AMPM,
                 
            };
                SetPickerIndex(ReminderPicker.StartTime,min);
            PickerHeaderText = headertxt;

        }

            /// <summary>
            /// Each show command stores the sheet from its parameter and sets EnumPickerValue
            /// before building lists. It sets the preselected indexes only after the lists exist,
            /// because the index lookups search those lists.
            /// </summary>
            private async Task ShowTimePickerCommandExecute(object obj)
            {
                if (obj == null)
                {
                    return;
                }
                PickerSheet = (SheetContainer)obj;
                EnumPickerValue = ReminderPicker.StartTime;
                SetTimePickerList(Resource.SelectTime);
                await PickerSheet.OpenSheet();

            }
            /// <summary>
            /// Remind-before hides the endless option and always leaves the picker enabled at full
            /// opacity.
            /// </summary>
            private async Task ShowReminderBeforePopupCommandExecute(object obj)
            {
                if (obj == null)
                {
                    return;
                }
                PickerSheet = (SheetContainer)obj;
                EnumPickerValue = ReminderPicker.ReminderBefore;
                SetPickerLists(Resource.ReminderBefore);
                SetPickerIndex(ReminderPicker.ReminderBefore);
                EndlessVisible = false;
                PickerOpacity = 0.9;
                PickerEnable = true;
                await PickerSheet.OpenSheet();
            }
            /// <summary>
            /// Only end-after shows the endless option. Its enabled state and opacity follow the
            /// current Endless flag.
            /// </summary>
            private async Task ShowEndAfterPopupCommandExecute(object obj)
            {
                if (obj == null)
                {
                    return;
                }
                PickerSheet = (SheetContainer)obj;
                EnumPickerValue = ReminderPicker.EndAfter;
                SetPickerLists(Resource.EndAfter);
                SetPickerIndex(ReminderPicker.EndAfter);
                EndlessVisible = true;
                PickerEnable = !TreatmentPlanRecordModelUI.Endless;
                PickerOpacity = TreatmentPlanRecordModelUI.Endless ? 0.4 : 0.9;
                await PickerSheet.OpenSheet();
            }
            /// <summary>
            /// Repeat-every hides the endless option and re-enables the picker, which end-after may
            /// have disabled.
            /// </summary>
            private async Task ShowRepeatEveryPopupCommandExecute(object obj)
            {
                if (obj == null)
                {
                    return;
                }
                PickerSheet = (SheetContainer)obj;
                EnumPickerValue = ReminderPicker.RepeatEvery;
                SetPickerLists(Resource.RepeatEvery);
                SetPickerIndex(ReminderPicker.RepeatEvery);
                EndlessVisible = false;
                PickerOpacity = 0.9;
                PickerEnable = true;
                await PickerSheet.OpenSheet();
            }

            /// <summary>
            /// Chooses the initial selected index of each picker column from the values already in
            /// the record. It falls back to fixed defaults when nothing is stored.
            /// </summary>
            private void SetPickerIndex(ReminderPicker Type, ObservableCollection<string> minutes =null)
            {
                switch (Type)
                {
                    case ReminderPicker.RepeatEvery:
                        // RepeatEvery is nullable, and a stored value is matched together with its
                        // unit id.
                        if (TreatmentPlanRecordModelUI.RepeatEvery != null)
                        {
                            handleSelectedIndexPicker(TreatmentPlanRecordModelUI.RepeatEvery.ToString(), TreatmentPlanRecordModelUI.RepeatEveryTimeUnit.Value);
                        }
                        else
                        { PickerSelectedIndex = new ObservableCollection<int> { 0, 0 }; }
                        break;
                    case ReminderPicker.ReminderBefore:
                        // A RemindBefore of 0 counts as unset, so new reminders open on index 0 in
                        // both columns (15, Minute).
                        if (TreatmentPlanRecordModelUI.RemindBefore != 0)
                        {
                            handleSelectedIndexPicker(TreatmentPlanRecordModelUI.RemindBefore.ToString(), TreatmentPlanRecordModelUI.RemindBeforeTimeUnit);

                        }
                        else
                        {
                            PickerSelectedIndex = new ObservableCollection<int> { 0, 0 };
                        }
                        break;
                    case ReminderPicker.EndAfter:
                        if (TreatmentPlanRecordModelUI.EndAfter != null)
                        {
                            handleSelectedIndexPicker(TreatmentPlanRecordModelUI.EndAfter.Value.ToString(), TreatmentPlanRecordModelUI.EndAfterTimeUnit.Value);
                        }
                        else
                        {
                            // With no stored end-after, the 15th number (15) and the third unit
                            // are preselected, which is Weeks in the non-remind-before unit list.
                            PickerSelectedIndex = new ObservableCollection<int> { 14, 2 };
                        }
                        break;
                    case ReminderPicker.StartTime:
                        // A non-null ReminderStartTime means a time was already chosen or loaded,
                        // so the stored StartTime is mapped onto the 12-hour columns.
                        if (ReminderStartTime!=null)
                        {
                            var hours = TreatmentPlanRecordModelUI.StartTime.Hours;
                            bool IsMidnight = hours.ToString() == "0" || hours.ToString()==".";
                            // Hour 0 shows as 12 and hours above 12 lose 12. For example, 15:05
                            // selects hour 3, minute "05" and PM, while 12:30 keeps 12 with PM.
                            var hour = DateHelper.ConvertNumberToArabic(IsMidnight ?12.ToString():hours>12? (hours-12).ToString(): hours.ToString());
                            var starthour = NumberList.FirstOrDefault(x => x == hour);
                            var startAMPMIndex = NumberList.IndexOf(starthour);
                            var mint = TreatmentPlanRecordModelUI.StartTime.Minutes.ToString().Length==1? "0"+ TreatmentPlanRecordModelUI.StartTime.Minutes.ToString(): TreatmentPlanRecordModelUI.StartTime.Minutes.ToString();
                            var fullMintueValue = DateHelper.ConvertNumberToArabic(mint);
                            var startMintue = minutes.FirstOrDefault(x => x == fullMintueValue);
                            var startMintueIndex = minutes.IndexOf(startMintue);
                            // The third index is 0 for AM (hours 0 to 11) and 1 for PM (12 to 23).
                            int AMPM = hours < 12 ? 0 : 1;
                            PickerSelectedIndex = new ObservableCollection<int> { startAMPMIndex, startMintueIndex, AMPM};
                        }
                        else
                        {
                            PickerSelectedIndex = new ObservableCollection<int> { 0, 0,0 };
                        }
                        break;
                }
            }

            /// <summary>
            /// Finds the stored number in NumberList and the stored unit id in NumberUnitList.
            /// IndexOf on the null from an unmatched FirstOrDefault returns -1 for that column.
            /// </summary>
            private void handleSelectedIndexPicker(string Modelvalue, int Modelunit)
            {
                var value = ApplicationProperties.Language == "ar" ? DateHelper.ConvertNumberToArabic(Modelvalue) : Modelvalue;
                var selectedValue = NumberList.FirstOrDefault(x => x == value);
                var index = NumberList.IndexOf(selectedValue);
                var model = NumberUnitList.FirstOrDefault(x => x.Id == Modelunit);
                var unit = NumberUnitList.IndexOf(model);
                PickerSelectedIndex = new ObservableCollection<int> { index, unit };
            }

            /// <summary>
            /// Marks only the plan with the passed plan's id as checked and makes the list item the
            /// current TreatmentPlan. It closes the plan list sheet if it is open and then rechecks
            /// the date rule against the new plan.
            /// </summary>
            private void PlanSelectedCommandActionMethod(object obj)
            {
                TreatmentPlanModelUI plan = obj as TreatmentPlanModelUI;
                foreach (var item in PlansList)
                {
                    item.IsChecked = false;
                }

                // Matching is by id, so SetDetailsViewValues can pass a plan object that carries
                // only the edited reminder's plan id.
                var item1 = PlansList.FirstOrDefault(a => a.id == plan.id);

                item1.IsChecked = true;
                this.TreatmentPlan = item1;
                this.SelectedTreatmentPlanName = item1.PlanName;
                if (PlanListSheet != null && PlanListSheet.IsOpen)
                {
                    PlanListSheet.CloseSheet();
                }
                CheckDateOfTreatmentPlan();
            }
        /// <summary>
        /// Enforces that a reminder does not start before its plan.
        /// </summary>
        private void CheckDateOfTreatmentPlan()
        {

            // Only the date parts are compared. A reminder starting before its plan's start date
            // turns Save off and raises IsDateOfPlanValid, which flags the date error and keeps
            // validate from turning Save on. This runs after validate in the StartDate setter, so
            // a date that is no longer before the plan validates again.
            if (StartDate.Date < TreatmentPlan.startDate.Date)
            {
                IsSaveRecordEnabeled = false;
                IsDateOfPlanValid = true;
                return;
            }
            IsDateOfPlanValid = false;
            validate();

        }

       

        /// <summary>
        /// Saves the reminder. Edit mode updates it and returns to the previous page; add mode
        /// creates it and shows a success popup. IsBusy is cleared in finally once the call or the
        /// popup push finishes.
        /// </summary>
        private async Task SaveRecordCommandExecute(object obj)
            {
                // && binds tighter than ||, so saving stops when Save is off, when the plan list
                // sheet is open, or when the add-plan sheet is open.
                if (!IsSaveRecordEnabeled || PlanListSheet != null && PlanListSheet.IsOpen || AddPlanSheet != null && AddPlanSheet.IsOpen)
                { return; }
                if (!CheckNetworkConnection())
                { return; }
                try
                {
                    PopulateUIModel();
                    var model = Mapper.Map<TreatmentPlanRecordModel>(TreatmentPlanRecordModelUI);
                    // Only reminders without repeat are written to the device calendar, and that
                    // happens before the server call.
                    if (model.Repeat==false)
                    {
                        await AddreminderToCalendar();
                    }                    
                    if (EditMode)
                    {
                        IsBusy = true;
                        await _careCalendarContext.EditRecordForReminder(model);
                        var navParam = new NavigationParameters();
                        // Tells the previous page to keep going back toward the care timeline.
                        // OnNavigatedTo acts on the same key.
                        navParam.Add("BackToCareTimeline", 1);
                    // Both flags are raised before leaving so that the care calendar screens
                    // reload their reminders and records.
                    SingletonCareCalendar.CurrentInstance.SetTodayRemindersNeedUpdateValue(true);
                    SingletonCareCalendar.CurrentInstance.SetRecordsNeedUpdateValue(true);
                    await GoBackAsync(keyValuePairs: navParam);
                    DependencyService.Get<IKeyboardHelper>().HideKeyboard();
                    LogEventsForEditReminder();
                }
                else
                {
                    IsBusy = true;
                    // The value returned by the add call is later passed as RecordId to the
                    // details page.
                    var result = await _careCalendarContext.AddRecordForReminder(model);
                    // The date label is built in the invariant culture, such as "05 March". For
                    // Arabic it uses ar-AE with "dd, MMMM" and DateHelper.ConvertNumberToArabic.
                    // The start time text is then appended after " - ".
                    string dayMonth = StartDate.ToString("dd MMMM", CultureInfo.InvariantCulture);

                    if (ApplicationProperties.Language == "ar")
                    {
                        dayMonth = DateHelper.ConvertNumberToArabic(StartDate.ToString("dd, MMMM", new CultureInfo("ar-AE")));
                    }

                    ReminderDateAndTime = dayMonth + " - " + ReminderStartTime;

                    // The popup shows the date and time label, hides its first button and offers
                    // two ways out, both of which raise the refresh flags before leaving.
                    var popup = new SaveRecordSuccessfullyPopup
                    {
                        BgColor = (Xamarin.Forms.Color)App.Current.Resources["BackgroundLightGrey"],
                        CenteredImage = "ic_calendar",
                        FirstTitle = Resource.ReminderSaved,
                        SecondTitle_1 = Resource.ManageReminder,
                        SecondTitle_2 = Resource.CareReminders,
                        BoldTitle = ReminderDateAndTime,
                        SecondButton = Resource.ViewDetails,
                        ShowFirstButton = false,
                        SecondButtoNStyle = (Xamarin.Forms.Style)App.Current.Resources["btnStyle"],
                        ClosePopUpCommand = new Xamarin.Forms.Command(async () =>
                        {
                            // Closing the popup goes back with BackToCareTimeline, the same as an
                            // edit save.
                            SingletonCareCalendar.CurrentInstance.SetTodayRemindersNeedUpdateValue(true);
                            SingletonCareCalendar.CurrentInstance.SetRecordsNeedUpdateValue(true);
                            await PopupNavigation.Instance.PopAsync();
                            NavigationParameters parm = new NavigationParameters();
                            parm.Add("BackToCareTimeline", 1);
                            await NavigationService.GoBackAsync(parm);

                        }),
                        SecondButtonCommand = new Xamarin.Forms.Command(async () =>
                        {
                            NavigationParameters parm = new NavigationParameters();
                            // View details opens ReminderDetails for the record just created.
                            parm.Add("RecordId", result);
                            SingletonCareCalendar.CurrentInstance.SetTodayRemindersNeedUpdateValue(true);
                            SingletonCareCalendar.CurrentInstance.SetRecordsNeedUpdateValue(true);
                            await PopupNavigation.Instance.PopAsync();
                            await NavigateToAsync("ReminderDetails", parm);

                        })

                    };
                    await PopupNavigation.Instance.PushAsync(popup);
                    LogEventsForAddReminder();
                }
                }
                catch (Exception ex)
                {
                    LogUnhandledException(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            }

        /// <summary>
        /// Sends the edit analytics event for the record type. Types 2, 3 and unknown ids send
        /// nothing.
        /// </summary>
        private void LogEventsForEditReminder()
        {
            switch (RecordTypeId)
            {
                case 5:
                    EventsHelper.TrackEvent("EditLab_Save_Clicked");
                    break;
                case 6:
                    EventsHelper.TrackEvent("EditRad_Save_Clicked");
                    break;
                case 4:
                    EventsHelper.TrackEvent("EditProcedure_Save_Clicked");
                    break;
                case 12:
                    EventsHelper.TrackEvent("EditExamination_Save_Clicked");
                    break;
                case 1:
                    EventsHelper.TrackEvent("EditMedication_Save_Clicked");
                    break;
                case 13:
                    EventsHelper.TrackEvent("EditFollowUp_Save_Clicked");
                    break;
                case 2:
                case 3:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sends the add analytics event for the record type. Types 2, 3 and unknown ids send
        /// nothing.
        /// </summary>
        private void LogEventsForAddReminder()
        {
            switch (RecordTypeId)
            {
                case 5:
                    EventsHelper.TrackEvent("AddLabReminder_Save_Clicked");
                    break;
                case 6:
                    EventsHelper.TrackEvent("AddRadReminder_Save_Clicked");
                    break;
                case 4:
                    EventsHelper.TrackEvent("AddProcedureReminder_Save_Clicked");
                    break;
                case 12:
                    EventsHelper.TrackEvent("AddExaminationReminder_Save_Clicked");
                    break;
                case 1:
                    EventsHelper.TrackEvent("AddMedicationReminder_Save_Clicked");
                    break;
                case 13:
                    EventsHelper.TrackEvent("AddFollowUpReminder_Save_Clicked");
                    break;
                case 2:
                case 3:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Copies the form state into the record right before mapping. Picker values are already in
        /// it from ItemSelectedCommandExecute.
        /// </summary>
        void PopulateUIModel()
            {
                TreatmentPlanRecordModelUI.UserId = ApplicationProperties.ActiveUserID;
                // The plan id is taken from whichever item in PlansList is checked.
                TreatmentPlanRecordModelUI.TreatmentPlanId = PlansList.FirstOrDefault(a => a.IsChecked).id;
                TreatmentPlanRecordModelUI.RecordName = ReminderName;
                TreatmentPlanRecordModelUI.RecordTypeId = RecordTypeId;
                TreatmentPlanRecordModelUI.StartDate = StartDate;
                TreatmentPlanRecordModelUI.Repeat = IsRepeatSwitchOn;
                // Endless is kept only when repeat is on; a reminder without repeat is saved with
                // Endless false.
                TreatmentPlanRecordModelUI.Endless = IsRepeatSwitchOn && TreatmentPlanRecordModelUI.Endless ? true : false;
                // Attachments are read back from the media helper, which holds the collections the
                // user edited.
                TreatmentPlanRecordModelUI.Files = _MediaHelper.GetMediaFileCollection();
                TreatmentPlanRecordModelUI.Documents = _MediaHelper.GetDocsFilesollection();


         
        }



        /// <summary>
        /// Fills the form from an existing reminder. It runs as async void from OnNavigatedTo, so
        /// navigation continues while it waits for the plan load and the attachment downloads.
        /// </summary>
        private async void SetDetailsViewValues(ReminderDetailsModel remiderDetails)
            {
                
                IsBusy = true;
                // Kept so AddreminderToCalendar can find the calendar event written by the
                // previous save.
                editedReminder = remiderDetails;
                // This waits for the plan list before filling the form, as the plan is matched in
                // it. SetDurationUnitObject must run before the lines that look up unit names in
                // NumberUnitList, or those lookups find nothing.
                await plansLoading;
                EnumPickerValue = ReminderPicker.ReminderBefore;
                SetDurationUnitObject();

            TreatmentPlanRecordModelUI.Id = remiderDetails.Id;
            ReminderName = remiderDetails.ReminderName;
                // A stored plan name equal to this literal is shown as Resource.GeneralPlan, the
                // same text GetPlans gives the first plan.
                SelectedTreatmentPlanName = remiderDetails.PlanName == "عام" ? Resource.GeneralPlan : remiderDetails.PlanName;
                // Only the id is set here. PlanSelectedCommandActionMethod then replaces
                // TreatmentPlan with the matching loaded plan.
                this.TreatmentPlan.id = remiderDetails.PlanId;

                PlanSelectedCommandActionMethod(this.TreatmentPlan);

                // The date is set after the plan is selected, so the setter's date check compares
                // against the edited reminder's plan.
                StartDate = remiderDetails.StartDate;
                ReminderStartTime = DateHelper.convertEnglishTimeToArabic(remiderDetails.StartTime.ToString());
                TreatmentPlanRecordModelUI.StartTime = remiderDetails.StartTime;
                TreatmentPlanRecordModelUI.RemindBefore = remiderDetails.RemindBefore;
                TreatmentPlanRecordModelUI.RemindBeforeTimeUnit = remiderDetails.RemindBeforeTimeUnit;
                    // For example, RemindBefore 30 with unit 1 shows 30 followed by the Minute
                    // label from the remind-before unit list built just above.
                    ReminderTime = DateHelper.ConvertNumberToArabic(TreatmentPlanRecordModelUI.RemindBefore.ToString()) + " " + NumberUnitList.FirstOrDefault(x => x.Id == remiderDetails.RemindBeforeTimeUnit).Name;

                // Repeat every and end after are named from the other pickers' units (hours to years).
                EnumPickerValue = ReminderPicker.RepeatEvery;
                SetDurationUnitObject();
                // Setting repeat reruns validate, and it now also requires the repeat and
                // end-after labels.
                IsRepeatSwitchOn = remiderDetails.Repeat;
                TreatmentPlanRecordModelUI.RepeatEvery = remiderDetails.RepeatEvery;
                TreatmentPlanRecordModelUI.RepeatEveryTimeUnit = remiderDetails.RepeatEveryTimeUnit;
                // No stored repeat-every leaves the label null, which keeps Save off while repeat
                // is on.
                SelectedRepeatedTime = remiderDetails.RepeatEvery != null ? (DateHelper.ConvertNumberToArabic(remiderDetails.RepeatEvery.Value.ToString()) + " " + NumberUnitList.Where(x => x.Id == remiderDetails.RepeatEveryTimeUnit).FirstOrDefault().Name) : null;
                TreatmentPlanRecordModelUI.Endless = remiderDetails.Repeat && remiderDetails.EndAfter != null ? true : false;
                TreatmentPlanRecordModelUI.EndAfter = remiderDetails.Repeat && remiderDetails.EndAfter != null ? remiderDetails.EndAfter : 0;
                TreatmentPlanRecordModelUI.EndAfterTimeUnit = remiderDetails.Repeat && remiderDetails.EndAfter != null ? remiderDetails.EndAfterTimeUnit : 0;
                // Without repeat or a stored end-after the label keeps its current text, which is
                // Endless from initProperties.
                SelectedEndAfter = remiderDetails.Repeat && remiderDetails.EndAfter != null ? ((DateHelper.ConvertNumberToArabic(remiderDetails.EndAfter.Value.ToString()) + " " + NumberUnitList.FirstOrDefault(x => x.Id == remiderDetails.EndAfterTimeUnit).Name)) : SelectedEndAfter;
                SpecialityName = remiderDetails.Speciality;
                // A one-off reminder starts endless, as a new one does, to match that label.
                TreatmentPlanRecordModelUI.Endless = remiderDetails.EndLess || !remiderDetails.Repeat;
                // RecordTypeId follows the stored record's type, so the edit analytics event
                // matches the reminder even if SetTitle did not set it.
                TreatmentPlanRecordModelUI.RecordTypeId = RecordTypeId = remiderDetails.RecordTypeId;
                TreatmentPlanRecordModelUI.SpecialtyId = remiderDetails.SpecialityId;
                TreatmentPlanRecordModelUI.Notes = remiderDetails.PersonalNote;

            // Each attachment is downloaded through GetImageBytes while the form is filled, and
            // each one is added to the UI model's collections. A failed download is logged, and the
            // attachments loaded before it are kept.
            try
            {
                foreach (var item in remiderDetails.ImagesFullPath)
                {
                    await ConvertImagetoMediaFile(item);
                }
                if (remiderDetails.PdfFullPath != null)
                {
                    await ConvertFiletoMediaFile(remiderDetails.PdfFullPath);
                }
            }
            catch (Exception ex)
            {
                LogUnhandledException(ex);
            }

            // Hands the filled collections to the media helper, which later supplies Files and
            // Documents to PopulateUIModel on save.
            _MediaHelper.SetCollections(TreatmentPlanRecordModelUI.Files, TreatmentPlanRecordModelUI.Documents);


            IsBusy = false;


        }
        
        /// <summary>
        /// Downloads an image and adds it to Files with its path, file name, bytes and a memory
        /// stream over those bytes. Nothing is added if Files is null.
        /// </summary>
        private async Task ConvertImagetoMediaFile(string path)
        {
            var imagebytes = await GetImageBytes(path);
            var stream = new MemoryStream(imagebytes);
            TreatmentPlanRecordModelUI.Files?.Add(new MediaFileUIModel
            {
                Path = path,
                DocName = System.IO.Path.GetFileName(path),
                ImageStream = stream,
                ImagesBytes = imagebytes
            });
        }
        /// <summary>
        /// Same as the image case, but the downloaded file goes into Documents.
        /// </summary>
        private async Task ConvertFiletoMediaFile(string path)
        {
            var fileBytes = await GetImageBytes(path);
            var stream = new MemoryStream(fileBytes);
            TreatmentPlanRecordModelUI.Documents?.Add(new MediaFileUIModel
            {

                Path = path,
                DocName = System.IO.Path.GetFileName(path),

                ImageStream = stream,
                ImagesBytes = fileBytes
            });
        }
        /// <summary>
        /// Creates a WebClient for each download and returns the downloaded body as bytes. A failed
        /// download surfaces as an exception when the task is awaited.
        /// </summary>
        private Task<byte[]> GetImageBytes(string path)
        {
            WebClient client = new WebClient();
            return client.DownloadDataTaskAsync(path);

        }

        /// <summary>
        /// Reads the parameters in order: EditMode first, so that SetTitle picks the edit or add
        /// title, then the reminder to edit, then the record type.
        /// </summary>
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            
            if (parameters != null && parameters.ContainsKey("EditMode"))
            {
                EditMode = parameters.GetValue<bool>("EditMode");
            }
            if (parameters != null && parameters.ContainsKey("ReminderModel"))
            {
                var recordModelObj = parameters.GetValue<ReminderDetailsModel>("ReminderModel");
                // Not awaited, so the form fills in while the rest of this method runs.
                SetDetailsViewValues(recordModelObj);
            }
            if (parameters != null && parameters.ContainsKey("ReminderType"))
            {
                var recordModelObj = parameters.GetValue<MedicalRecordTypes>("ReminderType");
                SetTitle(recordModelObj);
                // Returning here means the BackToCareTimeline check below applies only when no
                // record type was passed.
                return;
            }
            if (parameters != null && parameters.ContainsKey("BackToCareTimeline"))
            {
                // A BackToCareTimeline value from a later page makes this page go back as well,
                // passing the return along without waiting for it.
                NavigationService.GoBackAsync();

            }
        }


    }
    }
