/*
 * Plain data holders for a doctor with Arabic and English names, specialty, image and gender, plus
 * the hospitals linked to that doctor.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.RiskAssessment
{
    public class RiskDoctorList
    {

        public int DoctorID { get; set; }

        public string DoctorNameAr { get; set; }

        public string DoctorNameEn { get; set; }


        /// <summary>
        /// Not initialized here, so it stays null until assigned.
        /// </summary>
        public List<DoctorHospitalDataDTO> DoctorHospitalDataDTO { get; set; }

        public string ImagePath { get; set; }
        /// <summary>
        /// Nullable, so a doctor may carry no gender value.
        /// </summary>
        public int? GenderID { get; set; }
        public string SpecialtyNameEn { get; set; }
        public string SpecialtyNameAr { get; set; }


    }
    public class DoctorHospitalDataDTO
    {
        
       
        public string Hospitallogo { get; set; }
        public string HospitalNameAr { get; set; }

        public string HospitalEnName { get; set; }
    }
}
