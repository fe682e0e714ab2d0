/*
 * Groups a year and month of medical history: visitsUIModel entries in one list and manual entries
 * in another, with an expand flag. The month number and month name are taken from the first visit,
 * or from the first manual entry when there are no visits, so every item in a group is assumed to
 * share one month. visitsUIModel holds one visit with bilingual fields and picks the language on
 * each read.
 */
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Newtonsoft.Json;
using PHR_MVVM.Helpers;
using System;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Models.MedicalHistory
{
    public class VisitsAndManualResponseUIModel : BaseModel
    {
        private bool isExpanded;

        public int year { get; set; }
        public string month { get; set; }

        public ObservableCollection<visitsUIModel> visits { get; set; }

        public ObservableCollection<MedicalHistoryUIModel> manualMedicalHistoryList { get; set; }

        /// <summary>
        /// Visits take precedence over manual entries. With one visit whose monthInNumbers is 3 and
        /// manual entries in month 4, the result is 3; when both lists are null or empty, it is 0.
        /// </summary>
        public int monthInNumbers
        {
            get
            {
                if (visits != null && visits.Count > 0)
                    return visits[0].monthInNumbers;
                else
                if (manualMedicalHistoryList != null && manualMedicalHistoryList.Count > 0)
                    return manualMedicalHistoryList[0].monthInNumbers;

                return 0;
            }
        }

        public bool IsExpanded
        {
            set
            {
                SetProperty(ref isExpanded, value);
            }
            get
            {
                return isExpanded;
            }
        }

        /// <summary>
        /// The null-conditional count is null when the list is null, and null &gt; 0 evaluates to
        /// false, so a missing list gives false.
        /// </summary>
        public bool HaveManual => (manualMedicalHistoryList?.Count > 0);

        /// <summary>
        /// A null list makes the count text null before DigitsLocalizationHandler receives it. For
        /// five entries the handler receives "5", and its result is placed in parentheses after
        /// Resource.ManualEntries.
        /// </summary>
        public string CountOfManualEntries =>
            Resource.ManualEntries + " (" + GeneralHelpers.DigitsLocalizationHandler(manualMedicalHistoryList?.Count.ToString()) + ")";

        public string FormattedMonth
        {
            get
            {
                string monthName = string.Empty;
                // The month number is used as a resource key, so month 3 looks up the string named
                // "3" in the culture from ApplicationProperties.Language, or "en" when that is
                // null. A missing key or an empty group gives an empty string, and an unknown
                // culture name makes the CultureInfo constructor throw.
                if (visits != null && visits.Count > 0)
                    monthName = Resource.ResourceManager.GetString(visits[0].monthInNumbers.ToString(),
                        new System.Globalization.CultureInfo(ApplicationProperties.Language ?? "en")) ?? string.Empty;
                else if (manualMedicalHistoryList != null && manualMedicalHistoryList.Count > 0)
                    monthName = Resource.ResourceManager.GetString(manualMedicalHistoryList[0].monthInNumbers.ToString(),
                        new System.Globalization.CultureInfo(ApplicationProperties.Language ?? "en")) ?? string.Empty;

                return monthName;
            }
        }
    }

    /// <summary>
    /// Holds one visit as received, with English and Arabic fields in pairs; the display getters
    /// pick one of each pair on every read.
    /// </summary>
    public class visitsUIModel
    {
        public int id { get; set; }

        public string visitTypeNameEn { get; set; }
        public string visitTypeNameAr { get; set; }

        public string physicianNameEn { get; set; }
        public string physicianNameAr { get; set; }
        
        public string patientNameAr { get; set; }
        public string patientNameEn { get; set; }

        public string hospitalNameAr { get; set; }
        public string hospitalNameEn { get; set; }

        public string month { get; set; }
        public int monthInNumbers { get; set; }
        public string year { get; set; }

        /// <summary>
        /// Joins the month and year texts with a single space; a null part leaves that side empty.
        /// </summary>
        public string monthYear => month + " " + year;

        public string MonthAndDay => GeneralHelpers.ConvertDateToMonthNameAndDay(visitDate);
        public DateTime visitDate { get; set; }
        public string noRecords { get; set; }
        /// <summary>
        /// Unlike in the badge models, these getters return null when the chosen field is null,
        /// because there is no ?? fallback; Arabic is used only when Language is exactly "ar".
        /// </summary>
        public string VisitTypeName => ApplicationProperties.Language == "ar" ? visitTypeNameAr : visitTypeNameEn;
        
        public string HospitalName => ApplicationProperties.Language == "ar" ? hospitalNameAr : hospitalNameEn;
        
        public string PhysicianName => ApplicationProperties.Language == "ar" ? physicianNameAr : physicianNameEn;
        
        public string PatientName => ApplicationProperties.Language == "ar" ? patientNameAr : patientNameEn;

    }
}
