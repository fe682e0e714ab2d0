namespace PHR_MVVM.Business.Models.DTOs.Profile
{
    /// <summary>
    /// Represents the DTO Model for Country
    /// </summary>
    public class SLKP_CountryDTOModel
    {
        /// <summary>
        /// Gets or sets the ID value.
        /// </summary>
        /// <value>
        /// The ID value.
        /// </value>
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the Name value.
        /// </summary>
        /// <value>
        /// The Name value.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the Code value.
        /// </summary>
        /// <value>
        /// The Code value.
        /// </value>
        public string Code { get; set; }
    }
}
