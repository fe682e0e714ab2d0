/*
 * Bindable copy of a user's personal profile: identity, contact, family and work details, plus
 * three lookup-backed fields for blood type, education and marital status.
 */
using PHR_MVVM.Models;

namespace PHR_MVVM.Models.Profile
{
    public class PersonalDataUIModel : BaseModel
    {
        public string UserName { get; set; }
        public string firstName { get; set; }
        public string secondName { get; set; }
        public string UserPhoto { get; set; }
        public int ID { get; set; }
        public string userID { get; set; }
        /// <summary>
        /// Kept as a string here, with no date parsing in this class; PatientInfoUIModel uses
        /// DateTime? for the same kind of value.
        /// </summary>
        public string DateOfBirth { get; set; }
        public int? GenderID { get; set; }
        public string Email { get; set; }
        public bool IsVerified { get; set; }
        public bool IsPhone { get; set; }
        public string MobileNumber { get; set; }
        public string NationalID { get; set; }
        public int? Numberofchildren { get; set; }
        public string Occupation { get; set; }
        public int? countryCodeID { get; set; }
        public string Country { get; set; }

        /// <summary>
        /// Each holds one LookupInstanceUIModel with ID and Name, or null when unset.
        /// </summary>
        public virtual LookupInstanceUIModel SKLP_BloodType { get; set; }
        public virtual LookupInstanceUIModel SKLP_Education { get; set; }
        public virtual LookupInstanceUIModel SKLP_MaritalStatus { get; set; }

    }
}
