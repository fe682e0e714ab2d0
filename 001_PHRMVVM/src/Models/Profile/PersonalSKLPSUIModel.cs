/*
 * Bundles the lookup lists behind the personal profile form: blood types, education levels,
 * marital statuses and genders as LookupInstanceUIModel items, and countries as
 * SLKP_CountryUIModel items.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Models.Profile
{
    public class PersonalSKLPSUIModel : BaseModel
    {
        public ICollection<LookupInstanceUIModel> SKLP_BloodTypeLst { get; set; }
        public ICollection<LookupInstanceUIModel> SKLP_EducationLst { get; set; }
        public ICollection<LookupInstanceUIModel> SKLP_MaritalStatusLst { get; set; }
        public ICollection<LookupInstanceUIModel> SKLP_GenderLst { get; set; }
        public ICollection<SLKP_CountryUIModel> SLKP_CountryLst { get; set; }
    }
}
