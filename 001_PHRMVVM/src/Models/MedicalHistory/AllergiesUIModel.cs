/*
 * Holds one allergy entry for display and groups such entries under a year-month header.
 * AllergiesUIModel carries raw bilingual fields plus a computed DisplayingDate, and
 * AllergiesGroupListUIModel is itself the list of entries, with its YearMonth as the header.
 */
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Models.MedicalHistory
{
    public class AllergiesUIModel : BaseModel
    {
        public int id { get; set; }
        public string month { get; set; }
        public int monthInNumbers { get; set; }
        public string year { get; set; }
        public string MonthYear { get; set; }
        public string titleEn { get; set; }
        public string Title { get; set; }
        public object type { get; set; }
        public string titleAr { get; set; }
        public bool active { get; set; }
        public string category { get; set; }
        public object startDate { get; set; }
        public DateTime creationDate { get; set; }
        public DateTime updatedDate { get; set; }
        public bool isManualAdd { get; set; }

        public string hospitalNameEn { get; set; }
        public string hospitalNameAr { get; set; }
        public string doctorNameEn { get; set; }
        public string doctorNameAr { get; set; }
        public string patientNameAr { get; set; }
        public string patientNameEn { get; set; }
        public string PatientName { get; set; }

        /// <summary>
        /// Formats creationDate with the "en" culture as "dd MMM", so day 5 of March becomes "05
        /// Mar", and passes that text to GeneralHelpers.DateTextHandler. The year and the time are
        /// dropped, and the value is recomputed on every read.
        /// </summary>
        public string DisplayingDate
        {
            get
            {
                var cultureInfo = new System.Globalization.CultureInfo("en");
                var dateValue = Convert.ToDateTime(creationDate, cultureInfo);
                string date = dateValue.Date.ToString("dd MMM", cultureInfo).ToString();
                return PHR_MVVM.Helpers.GeneralHelpers.DateTextHandler(date);
            }
        }
        public string activeChronicText { get; set; }

    }

    public class AllergiesGroupListUIModel : List<AllergiesUIModel>
    {
        public YearMonth YearMonth { get; set; }
        /// <summary>
        /// Returns the list itself, so binding to Groups shows the same items that were added to
        /// the group.
        /// </summary>
        public List<AllergiesUIModel> Groups { get => this; }
    }
}
