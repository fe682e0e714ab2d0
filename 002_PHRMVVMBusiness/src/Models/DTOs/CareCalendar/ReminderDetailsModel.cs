/*
 * Describes a single reminder in detail. It mixes one-language fields, such as ReminderName and
 * PlanName, with Arabic and English pairs. Speciality is the only derived member and picks one of
 * its pair from the current application language.
 */
using CustomActions.Common.Cache;
using System;

namespace PHR_MVVM.Business.Models.DTOs.CareCalendar
{
    public class ReminderDetailsModel
    {
        public int Id { get; set; }
        public string ReminderEnType { get; set; }
        public string ReminderArType { get; set; }
        public string ReminderName { get; set; }
        public string PlanName { get; set; }
        public int PlanId { get; set; }
        public DateTime StartDate { get; set; }
        public TimeSpan StartTime { get; set; }
        public bool Repeat { get; set; }
        public int? RepeatEvery { get; set; }
        public int? RepeatEveryTimeUnit { get; set; }
        public int RemindBeforeTimeUnit { get; set; }
        public int? EndAfter { get; set; }
        public int? EndAfterTimeUnit { get; set; }
        public int RemindBefore { get; set; }
        public string SpecialityNameAr { get; set; }
        public string SpecialityNameEn { get; set; }
        /// <summary>
        /// Evaluated on each access. Only the exact value "ar" selects SpecialityNameAr, because
        /// the comparison is case-sensitive. Any other language value, including null or "AR",
        /// falls through to SpecialityNameEn. The class raises no change notification, so a
        /// language switch is not pushed to bindings.
        /// </summary>
        public string Speciality
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? SpecialityNameAr :  SpecialityNameEn;
            }
        }
        public string PersonalNote { get; set; }
        public System.Collections.Generic.List<string> ImagesFullPath { get; set; }
        public string PdfFullPath { get; set; }
        public bool NotificationDisabled { get; set; }
        public bool EndLess { get; set; }
        public int? SpecialityId { get; set; }
        public int RecordTypeId { get; set; }
        public bool IsManual { get; set; }  
    }
}
