/*
 * Describes a recommended doctor: id, Arabic and English names and specialty names, image path and
 * an optional gender id. DoctorHospitalDataDTO, declared alongside, holds the logo and Arabic and
 * English names of each hospital in the doctor's list.
 */
using PHR_MVVM.Business.Models;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models
{
    public class RecommendedDoctorList
    {
        public int DoctorID { get; set; }
        public string DoctorNameAr { get; set; }
        public string DoctorNameEn { get; set; }
        public List<DoctorHospitalDataDTO> DoctorHospitalDataDTO { get; set; }
        public string ImagePath { get; set; }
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
