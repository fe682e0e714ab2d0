/*
 * Holds one diagnosis record as stored fields: ids, bilingual names for ICD, active state, chronic
 * state, occurrence, outcome, physician and problem type, plus dates, a note and flags. Dates
 * appear both as strings and as nullable DateTime values, and attachments is a single string
 * rather than a list; nothing here converts between these forms.
 */
using System;

namespace PHR_MVVM.Models.InnerPage.Tables
{
    public class Diagnose
    {
        public string ID { get; set; }
        public bool IsManualAdd { get; set; }
        public string icdCodeICDName { get; set; }
        public string diagnoseICDs { get; set; }
        /// <summary>
        /// These dates are kept as text beside StartDateD and EndDateD, and nothing here keeps the
        /// two forms in step.
        /// </summary>
        public string startDateTimeDiag { get; set; }
        public string endDateTimeDiag { get; set; }
        public string stillActivearName { get; set; }
        public string stillActiveenName { get; set; }
        public string chronicarName { get; set; }
        public string chronicenName { get; set; }
        public string occurenceEnName { get; set; }
        public string occurenceArName { get; set; }
        public string outComeEnName { get; set; }
        public string outComeArName { get; set; }

        public long? PatientRecordID { get; set; }
        public long? ProviderDiagnoseID { get; set; }
        public string note { get; set; }

        public string physicianEnName { get; set; }
        public string physicianArName { get; set; }

        /// <summary>
        /// This is nullable, so a missing date stays null instead of DateTime.MinValue.
        /// </summary>
        public DateTime? AddedDateTime { get; set; }

        public DateTime? StartDateD { get; set; }
        public DateTime? EndDateD { get; set; }

        public string ProblemTypeEnName { get; set; }
        public string ProblemTypeArName { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsFinal { get; set; }
        public DateTime? CreatedDate { get; set; }
        public DateTime? UpdatedDate { get; set; }
        public string attachments { get; set; }
    }
}
