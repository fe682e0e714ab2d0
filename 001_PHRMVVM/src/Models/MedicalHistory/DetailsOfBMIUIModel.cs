/*
 * Holds one BMI measurement for display: raw bilingual names, a DateTime visit date, and computed
 * properties that choose the Arabic or English name by app language.
 */
using CustomActions.Common.Cache;
using System;

namespace PHR_MVVM.Models.MedicalHistory
{
    public class DetailsOfBMIUIModel : BaseModel
    {
        public long id { get; set; }
        public DateTime visitDate { get; set; }
        public string userId { get; set; }
        public string hospitalNameEn { get; set; }
        public string hospitalNameAr { get; set; }
        public string doctorNameAr { get; set; }
        public string doctorNameEn { get; set; }
        public string patientNameEn { get; set; }
        public string patientNameAr { get; set; }
        public string bmiResult { get; set; }
        /// <summary>
        /// Computed on each read by passing bmiResult through DateHelper.ConvertNumberToArabic, so
        /// assigning BmiResult has no effect.
        /// </summary>
        public string BmiResult { get { return CustomActions.Common.DateHelper.ConvertNumberToArabic(bmiResult); } set { } }
        public string weight { get; set; }
        /// <summary>
        /// Weight and Height are independent of weight and height, and nothing copies values
        /// between the two pairs.
        /// </summary>
        public string Weight { get; set; }
        public string height { get; set; }
        public string Height { get; set; }

        private string _visitDate;
        /// <summary>
        /// Display text for the visit date, kept apart from visitDate. It raises a change
        /// notification on every assignment, even when the text is the same.
        /// </summary>
        public string VisitDate
        {
            get
            {
                return _visitDate;
            }
            set
            {
                _visitDate = value;
                RaisePropertyChanged("VisitDate");
            }
        }
        public string HospitalName { get { return ApplicationProperties.Language == "ar" ? hospitalNameAr : hospitalNameEn; } set { } }
        public string DoctorName { get { return ApplicationProperties.Language == "ar" ? doctorNameAr : doctorNameEn; } set { } }
        public string PatientName { get { return ApplicationProperties.Language == "ar" ? patientNameAr : patientNameEn; } set { } }
    }
}
