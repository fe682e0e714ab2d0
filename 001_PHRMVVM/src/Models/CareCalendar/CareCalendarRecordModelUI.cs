/*
 * Shapes one care calendar reminder for display. Raw fields arrive in Arabic and English pairs,
 * and computed getters choose one by reading ApplicationProperties.Language each time they run.
 * Other getters build localized repeat text, start date text and month keys from the raw values.
 * None of the computed getters raise change notifications. Only ReminderExpanded notifies.
 */
using CustomActions.Common;
using System;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Models.MedicalHistory;

namespace PHR_MVVM.Models.CareCalendar
{
    public class CareCalendarRecordModelUI : BaseModel
    {
        #region Fields

        /// <summary>
        /// Backing field for ReminderExpanded.
        /// </summary>
        private bool _reminderExpanded;

        #endregion

        public int id { get; set; }

        //patientName
        public string patientNameAr { get; set; }
        public string patientNameEn { get; set; }
        /// <summary>
        /// "ar" picks the Arabic name; any other language value, including null, picks the English
        /// one.
        /// </summary>
        public string PatientName
        {
            get
            {
                return CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? patientNameAr : patientNameEn;
            }
        }

        //reminderType
        public string reminderTypeAr { get; set; }
        public string reminderTypeEn { get; set; }

        public string ReminderType
        {
            get
            {
                return CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? reminderTypeAr : reminderTypeEn;
            }
        }

        public string treatmentPlanRecordTypeImage { get; set; }

        //reminderName
        public string reminderNameAr { get; set; }
        public string reminderNameEn { get; set; }
        /// <summary>
        /// Chooses a language for the raw name. ReminderName below adds the fallback.
        /// </summary>
        public string reminderName
        {
            get
            {
                return CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? reminderNameAr : reminderNameEn;
            }
        }
        /// <summary>
        /// For a reminder that is not manual, a null or empty name falls back to Speciality. A
        /// manual reminder returns its name unchanged, even when it is empty.
        /// </summary>
        public string ReminderName
        {
            get
            {
                if (!isManual)
                    return !string.IsNullOrEmpty(reminderName) ? reminderName : Speciality;
                return reminderName;

            }
        }

        //startDate & Time
        public DateTime? startDate { get; set; }
        public TimeSpan startTime { get; set; }

        public int planId { get; set; }
        private string _planName;
        // The general plan (id 0) shows its localized name, as on the reminder's details.
        public string planName { get => planId == 0 ? Resource.GeneralPlan : _planName; set => _planName = value; }
        public bool repeat { get; set; }
        public int? repeatEvery { get; set; }
        public int? repeatEveryTimeUnit { get; set; }
        /// <summary>
        /// With repeat set, repeatEvery 2 and unit 3, the text is TodayReminderRepeatevery, a
        /// space, the converted "2", a space, then Resource.Days. A null unit leaves a trailing
        /// space after the number.
        /// </summary>
        public string ReminderRepeat
        {
            get
            {
                if (!repeat) return Resource.NoRepeat;
                return Resource.TodayReminderRepeatevery + " " + DateHelper.ConvertNumberToArabic(repeatEvery?.ToString()) + " " + GetUnitsResource(repeatEveryTimeUnit);
            }
        }

        /// <summary>
        /// Maps unit codes 1 to 6 to minutes, hours, days, weeks, months and years. Null yields an
        /// empty string, and any other number yields the NoRepeat text.
        /// </summary>
        private string GetUnitsResource(int? unit)
        {
            if (!unit.HasValue) return string.Empty;
            switch (unit.Value)
            {
                case 1:
                    return Resource.Minutes;
                case 2:
                    return Resource.Hours;
                case 3:
                    return Resource.Days;
                case 4:
                    return Resource.Weeks;
                case 5:
                    return Resource.Months;
                case 6:
                    return Resource.Years;
                default:
                    return Resource.NoRepeat;
            }
        }

        public int? endAfter { get; set; }
        public int? endAfterTimeUnit { get; set; }
        public int remindBefore { get; set; }

        public string specialityProviderNameAr { get; set; }
        public string specialityProviderNameEn { get; set; }
        public string Speciality
        {
            get
            {
                return CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? specialityProviderNameAr : specialityProviderNameEn;
            }
        }
        public bool isManual { get; set; }

        //businessUnitName
        public string businessUnitAr { get; set; }
        public string businessUnitEn { get; set; }
        /// <summary>
        /// The Getfrom prefix and its space are always added, so a missing business unit name still
        /// yields the prefix.
        /// </summary>
        public string HospitalName
        {
            get
            {
                return CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ?
                    Resource.Getfrom + " " + businessUnitAr : Resource.Getfrom + " " + businessUnitEn;
            }
        }
        public bool endLess { get; set; }
        public DateTime? createDate { get; set; }

        /// <summary>
        /// Formats the month as two digits and parses it back, so month 3 gives "03" and then 3.
        /// With no startDate the string is null, and Convert.ToInt32 returns 0.
        /// </summary>
        public int MonthInNumbers
        {
            get
            {
                return Convert.ToInt32(startDate?.ToString("MM"));
            }
        }

        /// <summary>
        /// Numbers are unpadded, so month 3 gives "3 " followed by the year. With no startDate, the
        /// result is a single space.
        /// </summary>
        public string monthYear
        {
            get
            {
                return $"{startDate?.Month} {startDate?.Year}";
            }
        }

        /// <summary>
        /// Null when there is no start date, so a binding shows nothing instead of a bare prefix.
        /// </summary>
        public string DisplayingStartDate
        {
            get
            {
                return startDate != null ? $"{Resource.Startson} {DateHelper.ConvertDateToString(startDate)}" : null;
            }
        }

        public bool ReminderExpanded
        {
            get => _reminderExpanded;

            set => SetProperty(ref _reminderExpanded, value);
        }
    }
}
