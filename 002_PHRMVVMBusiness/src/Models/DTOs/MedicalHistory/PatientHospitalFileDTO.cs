/*
 * Describes a patient's file at one hospital source, extending BaseDTOModel with the patient's ID,
 * code, source ID, mobile number and Arabic and English names.
 */
namespace PHR_MVVM.Business.Models.DTOs.MedicalHistory
{
    public class PatientHospitalFileDTO : BaseDTOModel
    {
        public long patientID { get; set; }
        public string patientCode { get; set; }
        public int sourceID { get; set; }
        public string patientMobile { get; set; }
        public string patientNameAr { get; set; }
        public string patientNameEn { get; set; }
    }
}
