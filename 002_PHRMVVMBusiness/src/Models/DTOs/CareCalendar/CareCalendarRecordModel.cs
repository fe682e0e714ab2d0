/*
 * Holds one care-calendar entry as a flat record. It has Arabic and English pairs for the patient,
 * reminder type, reminder name, provider and business unit. It also has the scheduling fields that
 * say when the entry starts, how it repeats and when it ends. It has no behaviour, and every
 * member is a plain auto-property.
 */
using System;

namespace PHR_MVVM.Business.Models.DTOs.CareCalendar
{
    public class CareCalendarRecordModel
    {
        public int id { get; set; }
        public string patientNameAr { get; set; }
        public string patientNameEn { get; set; }
        public string reminderTypeAr { get; set; }
        public string reminderTypeEn { get; set; }
        public string treatmentPlanRecordTypeImage { get; set; }
        public string reminderNameAr { get; set; }
        public string reminderNameEn { get; set; }
        public DateTime startDate { get; set; }
        public TimeSpan startTime { get; set; }
        public int planId { get; set; }
        public string planName { get; set; }
        public bool repeat { get; set; }
        /// <summary>
        /// repeatEvery, endAfter and their time-unit codes are nullable, while repeat, endLess and
        /// remindBefore are not. A record can therefore carry a repeat flag with no interval, and
        /// code that reads these fields must handle null.
        /// </summary>
        public int? repeatEvery { get; set; }
        public int? repeatEveryTimeUnit { get; set; }
        public int? endAfter { get; set; }
        public int? endAfterTimeUnit { get; set; }
        public int remindBefore { get; set; }
        public string specialityProviderNameAr { get; set; }
        public string specialityProviderNameEn { get; set; }
        public bool isManual { get; set; }
        public string businessUnitAr { get; set; }
        public string businessUnitEn { get; set; }
        public bool endLess { get; set; }
        public DateTime? createDate { get; set; }
    }
}
