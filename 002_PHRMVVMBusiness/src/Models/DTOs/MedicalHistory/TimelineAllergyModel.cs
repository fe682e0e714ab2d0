/*
 * Holds one allergy entry for a timeline: its month and year, Arabic and English titles, category,
 * flags, creation and update times, and the hospital, doctor and patient names in both languages.
 */
using System;

namespace PHR_MVVM.Business.Models.DTOs.MedicalHistory
{
    public class TimelineAllergyModel
    {
        public int id { get; set; }
        public string month { get; set; }
        public int monthInNumbers { get; set; }
        public int year { get; set; }
        /// <summary>
        /// monthYear is computed on each read by joining month and year with one space, so month
        /// "May" and year 1 give "May 1"; it has no setter.
        /// </summary>
        public string monthYear => month + " " + year;
        public string titleEn { get; set; }
        /// <summary>
        /// type and startDate are dynamic, so their shape is decided at runtime and member access
        /// on them is not checked at compile time.
        /// </summary>
        public dynamic type { get; set; }
        public string titleAr { get; set; }
        public bool active { get; set; }
        public string category { get; set; }
        public dynamic startDate { get; set; }
        public DateTime creationDate { get; set; }
        public DateTime updatedDate { get; set; }
        public bool isManualAdd { get; set; }
        public string hospitalNameEn { get; set; }
        public string hospitalNameAr { get; set; }
        public string doctorNameEn { get; set; }
        public string doctorNameAr { get; set; }
        public string patientNameAr { get; set; }
        public string patientNameEn { get; set; }
    }
}
