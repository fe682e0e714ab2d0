/*
 * Carries the user, patient, business unit and source identifiers and the patient's names for a
 * hospital file sync request, extending BaseDTOModel.
 */
using CustomActions.Common.Cache;

namespace PHR_MVVM.Business.Models.DTOs.MedicalHistory
{
    public class SyncHospitalFileRequestDTO: BaseDTOModel
    {
        public string UserID { get; set; }
        public long PatientID { get; set; }
        public string PatientCode { get; set; }
        public string PatientMobile { get; set; }
        public int BusinessUnitID { get; set; }
        public int SourceID { get; set; }
        public string PatientNameAr { get; set; }
        public string PatientNameEn { get; set; }
        /// <summary>
        /// IsCareCalender starts as false on every new instance unless it is set.
        /// </summary>
        public bool IsCareCalender { get; set; } = false;
    }
}
