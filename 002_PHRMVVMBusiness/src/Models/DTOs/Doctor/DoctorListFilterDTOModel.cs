/*
 * Collects the filters for requesting a doctor list: paging, country, specialty, date,
 * consultation type and hospitals.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Doctor
{
   public class DoctorListFilterDTOModel
    {
        public int CountryID { get; set; }
        public bool IsArabic { get; set; }
        /// <summary>
        /// The date appears twice, as the string Date and as the DateTime SendDateFormat, and
        /// nothing here derives one from the other.
        /// </summary>
        public string Date { get; set; }
        public long SpecialityID { get; set; }
        public int Page { get; set; }
        public int PageSize { get; set; }
        public bool GetVisitingDoctors { get; set; }
        public bool GetHospitalsList { get; set; }
        public List<int> HospitalIds { get; set; }
        public ConsultationTypeEnum ConsultaionTypeID { get; set; }
        public DateTime SendDateFormat { get; set; }
    }
}
