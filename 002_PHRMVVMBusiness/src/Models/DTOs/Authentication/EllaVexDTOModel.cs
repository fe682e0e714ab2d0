/*
 * A user account record: email, mobile number and password, language and country, national ID,
 * birth date, and names in up to four parts. It also holds photo, gender and country code IDs, a
 * mobile country code, provider key and type, and the IsVerified, IsInsertedByRelated and IsActive
 * flags.
 */
using System;

namespace PHR_MVVM.Business.Models.DTOs.Authentication
{
    public class EllaVexDTOModel
    {
        public string ID { get; set; }
        public string Email { get; set; }
        public string MobileNumber { get; set; }
        public string Password { get; set; }
        public string Language { get; set; }

        public string Country { get; set; }
        public string NationalID { get; set; }
        /// <summary>
        /// The date fields are nullable, so records without them still deserialize.
        /// </summary>
        public DateTime? DateOfBirth { get; set; }
        public string FirstName { get; set; }
        public string SecondName { get; set; }
        public string ThirdName { get; set; }
        public string FourthName { get; set; }
        public string Photo { get; set; }
        public int? GenderID { get; set; }
        public int? CountryCodeID { get; set; }
        public string MobileCountryCode { get; set; }
        public bool IsVerified { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string ProviderKey { get; set; }
        public string ProviderType { get; set; }
        public bool IsInsertedByRelated { get; set; }
        public bool IsActive { get; set; }
    }
}
