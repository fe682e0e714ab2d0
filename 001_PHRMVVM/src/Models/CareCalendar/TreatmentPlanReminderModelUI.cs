/*
 * Collects the input for one treatment plan reminder. Most values are plain properties. Endless,
 * Files, Notes and Documents go through SetProperty. The defaults describe an endless reminder
 * that fires 15 of unit 1 before its start, and CountryId is read from LocationHelpers each time
 * it is used.
 */
using PHR_MVVM.Helpers;
using System.Collections.ObjectModel;
using System;

namespace PHR_MVVM.Models.CareCalendar
{
    public class TreatmentPlanReminderModelUI : BaseModel
    {
        /// <summary>
        /// Starts as true, so a new reminder has no end until the caller turns this off and sets
        /// EndAfter.
        /// </summary>
        private bool endless = true;
        private ObservableCollection<MediaFileUIModel> files = new ObservableCollection<MediaFileUIModel>();

        public int Id { get; set; }
        public string UserId { get; set; }
        public int RecordTypeId { get; set; }
        public string RecordName { get; set; }
        public int? SpecialtyId { get; set; }
        public DateTime StartDate { get; set; }
        public int TreatmentPlanId { get; set; }
        public TimeSpan StartTime { get; set; }
        public bool Repeat { get; set; }
        public int? RepeatEvery { get; set; }
        public int? RepeatEveryTimeUnit { get; set; }

        public bool Endless
        {
            get { return endless; }
            set => SetProperty(ref endless, value);
        }
        public int? EndAfter { get; set; }
        public int? EndAfterTimeUnit { get; set; }
        /// <summary>
        /// RemindBefore defaults to 15 and RemindBeforeTimeUnit to unit code 1. Both apply unless
        /// the caller changes them.
        /// </summary>
        public int RemindBefore { get; set; } = 15;
        public int RemindBeforeTimeUnit { get; set; } = 1;
        public ObservableCollection<MediaFileUIModel> Files
        {
            get { return files; }
            set => SetProperty(ref files, value);
        }


        /// <summary>
        /// Has no setter and no stored value. Each read asks LocationHelpers, so the result follows
        /// the current location setting.
        /// </summary>
        public int CountryId
        {
            get { return LocationHelpers.GetCountryId(); }
        }
        
        private string _notes;
        public string Notes
        {
            get => _notes;
            set => SetProperty(ref _notes, value);
        }

        /// <summary>
        /// A separate collection from Files. Both start empty, so neither is null on a new
        /// instance.
        /// </summary>
        private ObservableCollection<MediaFileUIModel> _Documents = new ObservableCollection<MediaFileUIModel>();
        public ObservableCollection<MediaFileUIModel> Documents
        {
            get { return _Documents; }
            set => SetProperty(ref _Documents, value);
        }
    }
}
