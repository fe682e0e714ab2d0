namespace PHR_MVVM.Business.Models.DTOs.Profile
{
    /// <summary>
    /// Represents the DTO Model for LookupInstance
    /// </summary>
    public class LookupInstanceDTOModel
    {
        /// <summary>
        /// Gets or sets the ID value.
        /// </summary>
        /// <value>
        /// The ID value.
        /// </value>
        public int ID { get; set; }


        /// <summary>
        /// Gets or sets the Name_Ar value.
        /// </summary>
        /// <value>
        /// The Name_Ar value.
        /// </value>
        public string Name_Ar { get; set; }

        /// <summary>
        /// Gets or sets the Name_En value.
        /// </summary>
        /// <value>
        /// The Name_En value.
        /// </value>
        public string Name_En { get; set; }
    }
}
