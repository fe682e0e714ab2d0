/*
 * Bundles a user's lifestyle and personal data together with the lookup lists that offer the
 * choices for those values.
 */
namespace PHR_MVVM.Business.Models.DTOs.Profile
{
    public class ProfileDataDTOModels
    {
        public LifeStyleSKLPSDTOModel LifeStyleLookups { get; set; }
        public LifeStyleDataDTOModel UserLifeStyleData { get; set; }
        public PersonalSKLPSDTOModel PersonalLookups { get; set; }
        public PersonalDataDTOModel PersonalDataModel { get; set; }
    }
}
