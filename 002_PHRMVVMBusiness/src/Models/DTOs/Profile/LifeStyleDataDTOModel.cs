namespace PHR_MVVM.Business.Models.DTOs.Profile
{
    /// <summary>
    /// Represents the DTO Model for LifeStyleData
    /// </summary>
    public class LifeStyleDataDTOModel
    {


        /// <summary>
        /// Gets or sets the ID value.
        /// </summary>
        /// <value>
        /// The ID value.
        /// </value>
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the userID value.
        /// </summary>
        /// <value>
        /// The userID value.
        /// </value>
        public string userID { get; set; }

        /// <summary>
        /// Gets or sets the virtual SKLP_ActivityLevel value.
        /// </summary>
        /// <value>
        /// The virtual SKLP_ActivityLevel value.
        /// </value>
        public virtual LookupInstanceDTOModel SKLP_ActivityLevel { get; set; }

        /// <summary>
        /// Gets or sets the virtual SKLP_AlcoholConsumption value.
        /// </summary>
        /// <value>
        /// The virtual SKLP_AlcoholConsumption value.
        /// </value>
        public virtual LookupInstanceDTOModel SKLP_AlcoholConsumption { get; set; }

        /// <summary>
        /// Gets or sets the virtual SKLP_DietaryHabits value.
        /// </summary>
        /// <value>
        /// The virtual SKLP_DietaryHabits value.
        /// </value>
        public virtual LookupInstanceDTOModel SKLP_DietaryHabits { get; set; }

        /// <summary>
        /// Gets or sets the virtual SKLP_IllicitDrug value.
        /// </summary>
        /// <value>
        /// The virtual SKLP_IllicitDrug value.
        /// </value>
        public virtual LookupInstanceDTOModel SKLP_IllicitDrug { get; set; }

        /// <summary>
        /// Gets or sets the virtual SKLP_OrganDonor value.
        /// </summary>
        /// <value>
        /// The virtual SKLP_OrganDonor value.
        /// </value>
        public virtual LookupInstanceDTOModel SKLP_OrganDonor { get; set; }

        /// <summary>
        /// Gets or sets the virtual SKLP_SmokingHabit value.
        /// </summary>
        /// <value>
        /// The virtual SKLP_SmokingHabit value.
        /// </value>
        public virtual LookupInstanceDTOModel SKLP_SmokingHabit { get; set; }

        /// <summary>
        /// Gets or sets the virtual SKLP_UseofCaffeine value.
        /// </summary>
        /// <value>
        /// The virtual SKLP_UseofCaffeine value.
        /// </value>
        public virtual LookupInstanceDTOModel SKLP_UseofCaffeine { get; set; }

        /// <summary>
        /// Gets or sets the virtual SKLP_Wheelchair value.
        /// </summary>
        /// <value>
        /// The virtual SKLP_Wheelchair value.
        /// </value>
        public virtual LookupInstanceDTOModel SKLP_Wheelchair { get; set; }
    }
}
