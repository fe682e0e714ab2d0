/*
 * Carries one BMI reading from a visit, together with the hospital, doctor and patient names in
 * Arabic and English.
 */
using System;

namespace PHR_MVVM.Business.Models.DTOs.MedicalHistory
{
    public class DetailsOfBMIModel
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

        /// <summary>
        /// bmiResult, weight and height are plain strings, so this class does no unit handling and
        /// does not compute bmiResult from weight and height.
        /// </summary>
        public string bmiResult { get; set; }
        public string weight { get; set; }
        public string height { get; set; }
    }
}
