using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Profile
{
    /// <summary>
    /// Represents the DTO Model for personal data lookups
    /// </summary>
    public class PersonalSKLPSDTOModel
    {
        /// <summary>Gets or sets the SKLP blood type lst.
        ///  BloodType</summary>
        public System.Collections.Generic.ICollection<LookupInstanceDTOModel> SKLP_BloodTypeLst { get; set; }

        /// <summary>Gets or sets the SKLP education lst.
        ///  Education</summary>
        public System.Collections.Generic.ICollection<LookupInstanceDTOModel> SKLP_EducationLst { get; set; }

        /// <summary>Gets or sets the SKLP marital status lst.
        ///  MaritalStatus</summary>
        public System.Collections.Generic.ICollection<LookupInstanceDTOModel> SKLP_MaritalStatusLst { get; set; }

        /// <summary>Gets or sets the SKLP gender lst.
        ///  Gender</summary>
        public System.Collections.Generic.ICollection<LookupInstanceDTOModel> SKLP_GenderLst { get; set; }

        /// <summary>Gets or sets the SLKP_CountryLst
        ///  Country</summary>
        public System.Collections.Generic.ICollection<SLKP_CountryDTOModel> SLKP_CountryLst { get; set; }
    }
}
