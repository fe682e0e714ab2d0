/*
 * Holds patient codes, mobile, national id, business unit and source; UserID is read on each
 * access from ApplicationProperties, using ActiveUserID and falling back to UserID when that is
 * null.
 */
using CustomActions.Common.Cache;

namespace PHR_MVVM.Business.Models
{
    public class PatientModel
    {
        public string UserID => (ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID);
        public string PatientCode { get; set; }
        public string PatientMobile { get; set; }
        public string NationalID { get; set; }
        public int BusinessUnitID { get; set; }
        public int SourceID { get; set; }
    }
}
