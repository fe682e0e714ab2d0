/*
 * UI model for one doctor in a list, carrying the doctor's names, specialty names, image path,
 * gender and hospital entries. The read-only derived properties choose Arabic or English text from
 * the current app language each time they are read, so a language change shows up on the next read
 * without rebuilding the model. They also supply a fallback image.
 */
using CustomActions.Common.Cache;
using PHR_MVVM.Business.Models.DTOs;
using System.Collections.Generic;

namespace PHR_MVVM.Models.RiskAssessment
{
    public class RiskDoctorListUIModel: BaseModel
    {
        public int DoctorID { get; set; }
        public string DoctorNameAr { get; set; }
        public string DoctorNameEn { get; set; }

        public List<DoctorHospitalDataDTOUIModel> DoctorHospitalDataDTO { get; set; }
        public string ImagePath { get; set; }
        public int? GenderID { get; set; }
        public string SpecialtyNameEn { get; set; }
        public string SpecialtyNameAr { get; set; }

        #region deriveProperties
        public string DoctorName
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? DoctorNameAr : DoctorNameEn;
                
            }
        }
        public string DoctorImage
        {
            get
            {
                // A null or empty ImagePath yields the resource name "VisitingDoctorDefaultImg",
                // so the view always gets a non-empty image source.
                return !string.IsNullOrEmpty(ImagePath) ? ImagePath : "VisitingDoctorDefaultImg";
            }
        }
        public string SpecialtyName
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? SpecialtyNameAr : SpecialtyNameEn;
            }
        }
        #endregion
    }
}
