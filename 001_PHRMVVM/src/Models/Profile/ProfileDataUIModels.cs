/*
 * Bundles the lifestyle and personal lookup lists with the user's own lifestyle and personal data
 * for one profile view.
 */
namespace PHR_MVVM.Models.Profile
{
    public class ProfileDataUIModels
    {
        public LifeStyleSKLPSUIModel LifeStyleLookups { get; set; }
        public LifeStyleDataUIModel UserLifeStyleData { get; set; }
        public PersonalSKLPSUIModel PersonalLookups { get; set; }
        public PersonalDataUIModel PersonalDataModel { get; set; }
    }
}
