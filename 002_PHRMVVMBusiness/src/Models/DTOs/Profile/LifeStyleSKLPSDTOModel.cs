using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Profile
{
    /// <summary>
    /// Represents the DTO Model for LifeStyle lookups
    /// </summary>
    public class LifeStyleSKLPSDTOModel
    {
        /// <summary>Gets or sets the SKLP activity level lst.
        ///  ActivityLevel</summary>
        public System.Collections.Generic.ICollection<LookupInstanceDTOModel> SKLP_ActivityLevelLst { get; set; }

        /// <summary>Gets or sets the SKLP alcohol consumption lst.
        ///  AlcoholConsumption</summary>
        public System.Collections.Generic.ICollection<LookupInstanceDTOModel> SKLP_AlcoholConsumptionLst { get; set; }

        /// <summary>Gets or sets the SKLP dietary types lst.
        ///  DietaryHabits</summary>
        public System.Collections.Generic.ICollection<LookupInstanceDTOModel> SKLP_DietaryTypesLst { get; set; }

        /// <summary>Gets or sets the SKLP illicit drug lst.
        ///  IllicitDrug</summary>
        public System.Collections.Generic.ICollection<LookupInstanceDTOModel> SKLP_IllicitDrugLst { get; set; }

        /// <summary>Gets or sets the SKLP organ donor lst.
        ///  OrganDonor</summary>
        public System.Collections.Generic.ICollection<LookupInstanceDTOModel> SKLP_OrganDonorLst { get; set; }

        /// <summary>Gets or sets the SKLP smoking habit lst.
        ///  SmokingHabit</summary>
        public System.Collections.Generic.ICollection<LookupInstanceDTOModel> SKLP_SmokingHabitLst { get; set; }

        /// <summary>Gets or sets the SKLP use of caffeine lst.
        ///  UseofCaffeine</summary>
        public System.Collections.Generic.ICollection<LookupInstanceDTOModel> SKLP_UseofCaffeineLst { get; set; }

        /// <summary>Gets or sets the SKLP wheelchair lst.
        ///  Wheelchair</summary>
        public System.Collections.Generic.ICollection<LookupInstanceDTOModel> SKLP_WheelchairLst { get; set; }
    }
}
