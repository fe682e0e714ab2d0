/*
 * Carries the option lists for the lifestyle categories: one collection of LookupInstanceUIModel
 * per category, on a BaseModel.
 */
using PHR_MVVM.Models;
using System.Collections.Generic;

namespace PHR_MVVM.Models.Profile
{
    public class LifeStyleSKLPSUIModel : BaseModel
    {

        /// <summary>
        /// Each list matches by name a single-value property of LifeStyleDataUIModel, except that
        /// the dietary list is DietaryTypesLst while its counterpart there is SKLP_DietaryHabits.
        /// No list is initialised, so each is null until assigned.
        /// </summary>
        public ICollection<LookupInstanceUIModel> SKLP_ActivityLevelLst { get; set; }
        public ICollection<LookupInstanceUIModel> SKLP_AlcoholConsumptionLst { get; set; }

        public ICollection<LookupInstanceUIModel> SKLP_DietaryTypesLst { get; set; }

        public ICollection<LookupInstanceUIModel> SKLP_IllicitDrugLst { get; set; }

        public ICollection<LookupInstanceUIModel> SKLP_OrganDonorLst { get; set; }

        public ICollection<LookupInstanceUIModel> SKLP_SmokingHabitLst { get; set; }

        public ICollection<LookupInstanceUIModel> SKLP_UseofCaffeineLst { get; set; }

        public ICollection<LookupInstanceUIModel> SKLP_WheelchairLst { get; set; }

    }
}
