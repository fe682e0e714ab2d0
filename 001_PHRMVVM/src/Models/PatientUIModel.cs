/*
 * Holds patient identifiers; UserID is read live from ApplicationProperties, taking ActiveUserID
 * when it is not null and UserID otherwise, so it follows whichever account is active.
 */
using CustomActions.Common.Cache;

namespace PHR_MVVM.Models
{
    public class PatientUIModel
    {
        public string UserID => ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;

        public string PatientCode { get; set; }
        public string PatientMobile { get; set; }
        public string NationalID { get; set; }
        public int BusinessUnitID { get; set; }
        public int SourceID { get; set; }
    }
}
