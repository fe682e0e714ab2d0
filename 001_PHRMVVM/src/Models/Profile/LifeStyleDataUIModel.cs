/*
 * Holds one user's lifestyle answers: an ID, the userID string, and eight categories, each stored
 * as a single LookupInstanceUIModel made of an ID and a Name. Unlike the other profile models, it
 * does not derive from BaseModel.
 */
using PHR_MVVM.Models;

namespace PHR_MVVM.Models.Profile
{
    public class LifeStyleDataUIModel
    {
        public int ID { get; set; }
        public string userID { get; set; }

        public virtual LookupInstanceUIModel SKLP_ActivityLevel { get; set; }
        public virtual LookupInstanceUIModel SKLP_AlcoholConsumption { get; set; }
        public virtual LookupInstanceUIModel SKLP_DietaryHabits { get; set; }
        public virtual LookupInstanceUIModel SKLP_IllicitDrug { get; set; }
        public virtual LookupInstanceUIModel SKLP_OrganDonor { get; set; }
        public virtual LookupInstanceUIModel SKLP_SmokingHabit { get; set; }
        public virtual LookupInstanceUIModel SKLP_UseofCaffeine { get; set; }
        public virtual LookupInstanceUIModel SKLP_Wheelchair { get; set; }
    }
}
