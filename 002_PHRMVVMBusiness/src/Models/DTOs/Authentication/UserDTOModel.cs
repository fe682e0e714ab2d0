/*
 * A user account record with contact and login fields, personal details, login provider fields and
 * a JWT string. It shares most fields with EllaVexDTOModel but has two name parts instead of four
 * and no mobile country code, IsInsertedByRelated or IsActive. It adds IsPhone and
 * JwtSecurityToken.
 */
using System;

namespace PHR_MVVM.Business.Models.DTOs.Authentication
{
    public class UserDTOModel
    {
        public string ID { get; set; }
        public string Email { get; set; }
        public string MobileNumber { get; set; }
        public string Password { get; set; }
        public string Language { get; set; }

        public string Country { get; set; }
        public string NationalID { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string FirstName { get; set; }
        public string SecondName { get; set; }
        public string Photo { get; set; }
        public int? GenderID { get; set; }
        public int? CountryCodeID { get; set; }
        public bool IsVerified { get; set; }
        public bool IsPhone { get; set; }
        public string JwtSecurityToken { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string ProviderKey { get; set; }
        public string ProviderType { get; set; }
    }
}
