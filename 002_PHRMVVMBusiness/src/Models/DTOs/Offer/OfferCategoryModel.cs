namespace PHR_MVVM.Business.Models.DTOs.Offer
{
    /// <summary>
    /// Represents the DTO Model for OfferCategory
    /// </summary>
    public class OfferCategoryModel
    {
        /// <summary>
        /// Gets or sets the Id value.
        /// </summary>
        /// <value>
        /// The Id value.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the NameAr value.
        /// </summary>
        /// <value>
        /// The NameAr value.
        /// </value>
        public string NameAr { get; set; }

        /// <summary>
        /// Gets or sets the NameEn value.
        /// </summary>
        /// <value>
        /// The NameEn value.
        /// </value>
        public string NameEn { get; set; }

        /// <summary>
        /// Gets or sets the ImageArUrl value.
        /// </summary>
        /// <value>
        /// The ImageArUrl value.
        /// </value>
        public string ImageArUrl { get; set; }

        /// <summary>
        /// Gets or sets the ImageEnUrl value.
        /// </summary>
        /// <value>
        /// The ImageEnUrl value.
        /// </value>
        public string ImageEnUrl { get; set; }
    }
}
