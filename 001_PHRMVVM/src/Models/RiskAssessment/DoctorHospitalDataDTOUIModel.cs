/*
 * Holds one hospital's logo and names in two languages; HospitalName returns the Arabic name when
 * the app language is exactly "ar", and the English one otherwise.
 */
using CustomActions.Common.Cache;

namespace PHR_MVVM.Models.RiskAssessment
{
    public class DoctorHospitalDataDTOUIModel
    {
        public string Hospitallogo { get; set; }
        public string HospitalNameAr { get; set; }

        public string HospitalEnName { get; set; }
        #region deriveProperties
        public string HospitalName
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? HospitalNameAr : HospitalEnName;
            }
        }
        #endregion
    }
}
