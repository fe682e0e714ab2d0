/*
 * Represents one entry in the medical-history timeline. Raw bilingual fields are stored as set,
 * and computed properties choose Arabic or English text by ApplicationProperties.Language, join
 * month and year for a header, derive an image key from Category, and turn the chronic and active
 * flags into a code and a label. BoxViewVisible is the only stored value that notifies bindings on
 * change.
 */
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using System;
using Xamarin.Forms;

namespace PHR_MVVM.Models.MedicalHistory
{
    public class MedicalHistoryUIModel:BaseModel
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
        public string startDate { get; set; }
        public DateTime creationDate { get; set; }
        public string updatedDate { get; set; }
        public string Category { get; set; }
        public bool isManualAdd { get; set; }
        public bool hasImageAttachment { get; set; }
        public bool hasPDFAttachment { get; set; }
        public string hospitalNameEn { get; set; }
        public string hospitalNameAr { get; set; }
        public string doctorNameEn { get; set; }
        public string doctorNameAr { get; set; }
        public string patientNameAr { get; set; }
        public string patientNameEn { get; set; }
        /// <summary>
        /// Joins month, one space and the digits of year, so a null month gives a leading space
        /// before the year.
        /// </summary>
        public string monthYear { get { return month + " " + year.ToString(); } set { } }

        /// <summary>
        /// Starts true, so the box view shows until a caller hides it.
        /// </summary>
        private bool boxViewVisible = true;
        public bool BoxViewVisible
        {
            get { return boxViewVisible; }
            set
            {
                SetProperty(ref boxViewVisible, value);
            }
        }
        public ImageSource CategoryImgSrc { get; set; }
        /// <summary>
        /// Lowercases Category with the current culture. Category must be set before this is read,
        /// because ToLower on null throws.
        /// </summary>
        public string ImageOfCategory { get { return string.Format("{0}", Category.ToLower()); } set { } }
        public string PatientName { get { return ApplicationProperties.Language == "ar" ? patientNameAr : patientNameEn; } set { } }
        public string Title { get { return ApplicationProperties.Language == "ar" ? titleAr : titleEn; } set { } }
        public string HospitalName { get { return ApplicationProperties.Language == "ar" ? hospitalNameAr : hospitalNameEn; } set { } }
        public string DoctorName { get { return ApplicationProperties.Language == "ar" ? doctorNameAr : doctorNameEn; } set { } }
        public int ActiveChronicFlag
        {
            // Chronic takes precedence over active, so an entry that is both chronic and active
            // still gives 1.
            get
            {
                //" 1 means for chronic history, 2 mean active history, 3 means inactive history"
                if (chronic == true)
                    return 1;
                else if (active == true)
                    return 2;
                else return 3;
            }
            set { }
        }
        /// <summary>
        /// Uses the same precedence as ActiveChronicFlag, and an entry that is neither chronic nor
        /// active gets an empty string.
        /// </summary>
        public string activeChronicText { get { return chronic == true ? Resource.Chronic : active == true ? Resource.Active : string.Empty; } set { } }




    }
}
