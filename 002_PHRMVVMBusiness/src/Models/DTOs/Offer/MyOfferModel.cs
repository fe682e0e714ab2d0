using System;

namespace PHR_MVVM.Business.Models.DTOs.Offer
{
    /// <summary>
    /// Represents the DTO Model for Offers
    /// </summary>
    public class MyOfferModel
    {
        /// <summary>
        /// Gets or sets the Id value.
        /// </summary>
        /// <value>
        /// The Id value.
        /// </value>
        public int Id { get; set; }

        /// <summary>
        /// Gets or sets the OfferId value.
        /// </summary>
        /// <value>
        /// The OfferId value.
        /// </value>
        public int OfferId { get; set; }

        /// <summary>
        /// Gets or sets the OfferData value.
        /// </summary>
        /// <value>
        /// The OfferData value.
        /// </value>
        public OfferModel OfferData { get; set; }

        /// <summary>
        /// Gets or sets the PatientName value.
        /// </summary>
        /// <value>
        /// The PatientName value.
        /// </value>
        public string PatientName { get; set; }

        /// <summary>
        /// Gets or sets the PatientPhone value.
        /// </summary>
        /// <value>
        /// The PatientPhone value.
        /// </value>
        public string PatientPhone { get; set; }

        /// <summary>
        /// Gets or sets the BookingDate value.
        /// </summary>
        /// <value>
        /// The BookingDate value.
        /// </value>
        public DateTime BookingDate { get; set; }

        /// <summary>
        /// Gets or sets the PaymentMethodID value.
        /// </summary>
        /// <value>
        /// The PaymentMethodID value.
        /// </value>
        public dynamic PaymentMethodID { get; set; }

        /// <summary>
        /// Gets or sets the PaymentDateTime value.
        /// </summary>
        /// <value>
        /// The PaymentDateTime value.
        /// </value>
        public DateTime PaymentDateTime { get; set; }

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
        /// Gets or sets the PriceStateID value.
        /// </summary>
        /// <value>
        /// The PriceStateID value.
        /// </value>
        public int PriceStateID { get; set; }

        /// <summary>
        /// Gets or sets the CountryId value.
        /// </summary>
        /// <value>
        /// The CountryId value.
        /// </value>
        public int CountryId { get; set; }

        /// <summary>
        /// Gets or sets the IsEnded value.
        /// </summary>
        /// <value>
        /// The IsEnded value.
        /// </value>
        public bool IsEnded { get; set; }

        /// <summary>
        /// Gets or sets the BusinessUnitArName value.
        /// </summary>
        /// <value>
        /// The BusinessUnitArName value.
        /// </value>
        public string BusinessUnitArName { get; set; }

        /// <summary>
        /// Gets or sets the BusinessUnitEnName value.
        /// </summary>
        /// <value>
        /// The BusinessUnitEnName value.
        /// </value>
        public string BusinessUnitEnName { get; set; }

        /// <summary>
        /// Gets or sets the BusinessUnitArShortName value.
        /// </summary>
        /// <value>
        /// The BusinessUnitArShortName value.
        /// </value>
        public string BusinessUnitArShortName { get; set; }

        /// <summary>
        /// Gets or sets the BusinessUnitEnShortName value.
        /// </summary>
        /// <value>
        /// The BusinessUnitEnShortName value.
        /// </value>
        public string BusinessUnitEnShortName { get; set; }
    }
}
