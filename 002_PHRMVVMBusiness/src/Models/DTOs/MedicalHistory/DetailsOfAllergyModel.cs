/*
 * Holds the details of one allergy record as flat properties, with Arabic and English text for the
 * allergy name, patient name, onset, severity, reactions and allergy type.
 */
using System;

namespace PHR_MVVM.Business.Models.DTOs.MedicalHistory
{
    public class DetailsOfAllergyModel
    {
        public long id { get; set; }
        public string allergyNameAr { get; set; }
        public string allergyNameEn { get; set; }
        public string patientNameAr { get; set; }
        public string patientNameEn { get; set; }
        public string onsetEn { get; set; }
        public string onsetAr { get; set; }
        /// <summary>
        /// onsetDate is nullable, so a record can have no date; onsetEn and onsetAr are separate
        /// text properties and are not derived from it.
        /// </summary>
        public DateTime? onsetDate { get; set; }
        public string severityAr { get; set; }
        public string severityEn { get; set; }
        public string reactionsEn { get; set; }
        public string reactionsAr { get; set; }
        public string allergyTypeEnName { get; set; }
        public string allergyTypeArName { get; set; }
    }
}
