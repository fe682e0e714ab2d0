using System.Collections.Generic;
using CustomActions.Common;
using CustomActions.Common.Translation.Resx;

namespace PHR_MVVM.Models.CareCalendar
{
    /// <summary>
    /// Holds the details of one reminder for display and editing. Most values come through a field
    /// and SetProperty, so bound views update on each change. Start date, start time, remind-before
    /// and the time units are kept as ready-made strings, not numbers or dates. ReminderTypeName
    /// and Speciality are computed from Arabic and English pairs by reading
    /// ApplicationProperties.Language on each read. NotificationDisabled and RecordTypeId are plain
    /// properties.
    /// </summary>
    public class ReminderDetailsModelUI : BaseModel
    {
        #region Properties

        public int Id { get; set; }
        public string ReminderEnType { get; set; }
        public string ReminderArType { get; set; }
        /// <summary>
        /// Computed on each read. ReminderArType and ReminderEnType are plain properties, so
        /// changing them sends no notice for this name.
        /// </summary>
        public string ReminderTypeName
        {
            get
            {
                return CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? ReminderArType : ReminderEnType;
            }
        }
        /// <summary>
        /// This class raises no change for Speciality by name, so views bound here refresh only
        /// when they re-read it.
        /// </summary>
        public string Speciality
        {
            get
            {
                return CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? SpecialityNameAr : SpecialityNameEn;
            }
        }

        private string _reminderName;
        public string ReminderName
        {
            get => _reminderName;
            set => SetProperty(ref _reminderName, value);
        }

        private int planId;
        public int PlanId
        {
            get { return planId; }
            set => SetProperty(ref planId, value);
        }

        /// <summary>
        /// Kept as preformatted text. Code that needs a DateTime has to parse it.
        /// </summary>
        private string startDate;
        public string StartDate
        {
            get { return startDate; }
            set => SetProperty(ref startDate, value);
        }

        private string startTime;
        public string StartTime
        {
            get { return startTime; }
            set => SetProperty(ref startTime, value);
        }

        /// <summary>
        /// Nullable, so a reminder without a repeat interval keeps null, not 0.
        /// </summary>
        private int? repeatEvery;
        public int? RepeatEvery
        {
            get => repeatEvery;
            set => SetProperty(ref repeatEvery, value);
        }

        private int? endAfter;
        public int? EndAfter
        {
            get => endAfter;
            set => SetProperty(ref endAfter, value);
        }

        private string specialityNameAr;
        public string SpecialityNameAr
        {
            get { return specialityNameAr; }
            set => SetProperty(ref specialityNameAr, value);
        }

        private string specialityNameEn;
        public string SpecialityNameEn
        {
            get { return specialityNameEn; }
            set => SetProperty(ref specialityNameEn, value);
        }

        private string personalNote;
        public string PersonalNote
        {
            get { return personalNote; }
            set => SetProperty(ref personalNote, value);
        }

        private string planName;
        public string PlanName
        {
            get { return planName; }
            set => SetProperty(ref planName, value);
        }

        private bool repeat;
        public bool Repeat
        {
            get { return repeat; }
            set => SetProperty(ref repeat, value);
        }

        /// <summary>
        /// A string here, while CareCalendarRecordModelUI stores remindBefore as an int.
        /// </summary>
        private string remindBefore;
        public string RemindBefore
        {
            get { return remindBefore; }
            set => SetProperty(ref remindBefore, value);
        }

        #endregion

        #region Units

        /// <summary>
        /// The units are display strings, unlike the integer unit codes that
        /// CareCalendarRecordModelUI maps through GetUnitsResource.
        /// </summary>
        private string repeatEveryTimeUnit;
        public string RepeatEveryTimeUnit
        {
            get { return repeatEveryTimeUnit; }
            set => SetProperty(ref repeatEveryTimeUnit, value);
        }

        private string remindBeforeTimeUnit;
        public string RemindBeforeTimeUnit
        {
            get { return remindBeforeTimeUnit; }
            set => SetProperty(ref remindBeforeTimeUnit, value);
        }

        private string endAfterTimeUnit;
        public string EndAfterTimeUnit
        {
            get { return endAfterTimeUnit; }
            set => SetProperty(ref endAfterTimeUnit, value);
        }

        #endregion

        private string pdfFullPath;
        public string PdfFullPath
        {
            get { return pdfFullPath; }
            set => SetProperty(ref pdfFullPath, value);
        }

        /// <summary>
        /// SetProperty notifies only when a new list is assigned. Adding items to the existing
        /// List&lt;string&gt; raises nothing, since List&lt;T&gt; has no change events.
        /// </summary>
        private List<string> imagesFullPath;
        public List<string> ImagesFullPath
        {
            get { return imagesFullPath; }
            set => SetProperty(ref imagesFullPath, value);
        }


        /// <summary>
        /// NotificationDisabled and RecordTypeId are plain auto-properties, so changing them after
        /// binding does not refresh the view.
        /// </summary>
        public bool NotificationDisabled { get; set; }
        public int RecordTypeId { get; set; }

    }
}
