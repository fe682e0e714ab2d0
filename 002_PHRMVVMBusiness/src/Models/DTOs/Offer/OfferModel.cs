using System;
using System.Collections.Generic;
using CustomActions.Common.Cache;

namespace PHR_MVVM.Business.Models.DTOs.Offer
{
    /// <summary>
    /// Represents the DTO Model for Offers
    /// </summary>
    public class OfferModel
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
        /// Gets or sets the DescriptionAr value.
        /// </summary>
        /// <value>
        /// The DescriptionAr value.
        /// </value>
        public string DescriptionAr { get; set; }

        /// <summary>
        /// Gets or sets the DescriptionEn value.
        /// </summary>
        /// <value>
        /// The DescriptionEn value.
        /// </value>
        public string DescriptionEn { get; set; }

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

        /// <summary>
        /// Gets or sets the CategoryId value.
        /// </summary>
        /// <value>
        /// The CategoryId value.
        /// </value>
        public int CategoryId { get; set; }

        /// <summary>
        /// Gets or sets the CategoryNameAr value.
        /// </summary>
        /// <value>
        /// The CategoryNameAr value.
        /// </value>
        public string CategoryNameAr { get; set; }

        /// <summary>
        /// Gets or sets the CategoryNameEn value.
        /// </summary>
        /// <value>
        /// The CategoryNameEn value.
        /// </value>
        public string CategoryNameEn { get; set; }

        /// <summary>
        /// Gets or sets the FromDate value.
        /// </summary>
        /// <value>
        /// The FromDate value.
        /// </value>
        public DateTime FromDate { get; set; }

        /// <summary>
        /// Gets or sets the ToDate value.
        /// </summary>
        /// <value>
        /// The ToDate value.
        /// </value>
        public DateTime ToDate { get; set; }

        /// <summary>
        /// Gets or sets the OldPrice value.
        /// </summary>
        /// <value>
        /// The OldPrice value.
        /// </value>
        public float OldPrice { get; set; }

        /// <summary>
        /// Gets or sets the NewPrice value.
        /// </summary>
        /// <value>
        /// The NewPrice value.
        /// </value>
        public float NewPrice { get; set; }

        /// <summary>
        /// Gets or sets the DiscountPercentage value.
        /// </summary>
        /// <value>
        /// The DiscountPercentage value.
        /// </value>
        public float DiscountPercentage { get; set; }

        /// <summary>
        /// Gets or sets the IsTopOffer value.
        /// </summary>
        /// <value>
        /// The IsTopOffer value.
        /// </value>
        public bool IsTopOffer { get; set; }

        /// <summary>
        /// Gets or sets the list of Hospitals value.
        /// </summary>
        /// <value>
        /// The sub Hospitals value.
        /// </value>
        public List<Hospital> Hospitals { get; set; }
    }
}

namespace PHR_MVVM.Business.Models.DTOs.Offer
{
    /// <summary>
    /// Represents the DTO Model for offers details
    /// </summary>
    public class Hospital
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
        /// Gets or sets the ShortNameAr value.
        /// </summary>
        /// <value>
        /// The ShortNameAr value.
        /// </value>
        public string ShortNameAr { get; set; }

        /// <summary>
        /// Gets or sets the ShortNameEn value.
        /// </summary>
        /// <value>
        /// The ShortNameEn value.
        /// </value>
        public string ShortNameEn { get; set; }
    }
}

namespace PHR_MVVM.Business.Models.DTOs.Offer
{
    /// <summary>
    /// Request to book an offer at one business unit for the named patient.
    /// </summary>
    public class OfferReservationRequestModel
    {
        public int OfferId { get; set; }
        public int CountryId { get; set; }
        public string UserId { get; set; }
        public string PatientName { get; set; }
        public string PatientPhone { get; set; }
        public int BusinessUnitId { get; set; }
    }
}
