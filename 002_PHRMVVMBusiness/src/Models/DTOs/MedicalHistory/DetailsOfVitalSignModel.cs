/*
 * Carries the vital signs recorded at one visit, plus the hospital name in Arabic and English.
 */
using System;

namespace PHR_MVVM.Business.Models.DTOs.MedicalHistory
{
    public class DetailsOfVitalSignModel
    {
        public long id { get; set; }
        public DateTime visitDate { get; set; }
        /// <summary>
        /// Every reading, blood pressure included, is kept as a string exactly as set, so this
        /// class checks no numeric range or format.
        /// </summary>
        public string temp { get; set; }
        public string bloodPressure { get; set; }
        public string pulseRate { get; set; }
        public string respiratoryRate { get; set; }
        public string loc { get; set; }
        public string cvp { get; set; }
        public string spO2 { get; set; }
        public string pain { get; set; }

        public string hospitalNameAr { get; set; }
        public string hospitalNameEn { get; set; }
    }
}
