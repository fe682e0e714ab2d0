/*
 * Holds one timeline record's fields as plain settable properties, with English and Arabic
 * versions of the title and of the hospital, doctor and patient names, and builds a grouping key
 * from the month text and the year.
 */
using System;

namespace PHR_MVVM.Business.Models.InnerPage
{
    /// <summary>
    /// One timeline record as the server sends it.
    /// </summary>
    public class MedicalHistoryModel
    {
        public string id { get; set; }
        public long tableID { get; set; }
        public string titleEn { get; set; }
        public string titleAr { get; set; }
        public string month { get; set; }
        public int monthInNumbers { get; set; }
        public int year { get; set; }
        public bool active { get; set; }
        public bool chronic { get; set; }
        public DateTime creationDate { get; set; }
        public string category { get; set; }
        public bool isManualAdd { get; set; }
        public bool hasImageAttachment { get; set; }
        public bool hasPDFAttachment { get; set; }
        public string hospitalNameEn { get; set; }
        public string hospitalNameAr { get; set; }
        public string doctorNameEn { get; set; }
        public string doctorNameAr { get; set; }
        public string patientNameEn { get; set; }
        public string patientNameAr { get; set; }

        /// <summary>
        /// Month text, a space, then the year; records are grouped by it.
        /// </summary>
        public string monthYear
        {
            // With month "March" and year 2024 this gives "March 2024"; a null month still gives "
            // 2024", because string concatenation treats null as empty.
            get { return month + " " + year; }
        }
    }
}
