/*
 * Holds a recommended doctor with a list of hospital entries; names and specialty choose Arabic
 * when ApplicationProperties.Language is "ar" and English otherwise, without change notification.
 */
using System.Collections.Generic;
using CustomActions.Common.Cache;

namespace PHR_MVVM.Models
{
    public class RecommendedDoctorListUIModel : BaseModel
    {

        public int DoctorID { get; set; }
        public string DoctorNameAr { get; set; }
        public string DoctorNameEn { get; set; }
        public string DoctorName
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? DoctorNameAr : DoctorNameEn;

            }
        }
        public List<DoctorHospitalDataDTOUIModel> DoctorHospitalDataDTO { get; set; }
        public string ImagePath { get; set; }

        /// <summary>
        /// Returns ImagePath when it is neither null nor empty, otherwise the
        /// VisitingDoctorDefaultImg resource; GenderID plays no part in this choice.
        /// </summary>
        public string DoctorImage
        {
            get
            {
                if(!string.IsNullOrEmpty(ImagePath))
                {
                    return ImagePath;
                }
                return "VisitingDoctorDefaultImg";
            }
        }


        public int? GenderID { get; set; }
        public string SpecialtyNameEn { get; set; }
        public string SpecialtyNameAr { get; set; }
        public string SpecialtyName
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? SpecialtyNameAr : SpecialtyNameEn;

            }
        }
    }

    /// <summary>
    /// One hospital entry for a doctor: logo and names, with HospitalName picking HospitalNameAr
    /// for "ar" and HospitalEnName for any other language.
    /// </summary>
    public class DoctorHospitalDataDTOUIModel
    {
        public string Hospitallogo { get; set; }
        public string HospitalNameAr { get; set; }
        public string HospitalEnName { get; set; }
        public string HospitalName
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? HospitalNameAr : HospitalEnName;

            }
        }
    }

}
