/*
 * Holds a reservation summary for display: doctor, specialty, hospital and visit type names in
 * Arabic and English, patient name, date, consultation type, doctor gender id and a list of
 * service ratings.
 */
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.DTOs.Rating;
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models
{
    public class LatestAppointement
    {
        public int ReservationId { get; set; }
        public string DoctorNameAr { get; set; }
        public string DoctorNameEn { get; set; }
        /// <summary>
        /// Newtonsoft.Json maps the JSON key DoctorLogo to DoctorPhoto when reading and writing, so
        /// the property name and the wire name can differ.
        /// </summary>
        [JsonProperty("DoctorLogo")]
        public string DoctorPhoto { get; set; }
        public string SpecialityNameAr { get; set; }
        public string SpecialityNameEn { get; set; }
        public string HospitalNameAr { get; set; }
        public string HospitalNameEn { get; set; }
        public string PatientName { get; set; }
        public string VisitTypeNameAr { get; set; }
        public string VisitTypeNameEn { get; set; }
        public DateTime ReservationDate { get; set; }

        public int ConsultaionTypeId { get; set; }

        public int DoctorGenderID { get; set; }

        public List<ServiceRateList> ServiceRateList { get; set; }
    }
}
