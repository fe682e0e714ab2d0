/*
 * Represents one offer booking the user has made, with the booked offer's data, its prices and a
 * payment state. Computed properties derive the discount text, currency, status label, border
 * color and whether payment is allowed from DiscountPercentage, CountryId, IsEnded and
 * PriceStateID. None of them notify bindings, because the class has no base type.
 */
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using System;
using Xamarin.Forms;

namespace PHR_MVVM.Models.Offer
{
    public class MyOfferUIModel
    {
        private string patientName;

        /// <summary>
        /// Formats DiscountPercentage with the current culture, passes the result through
        /// ConvertNumberToArabic and appends "%". For example, 15 is converted as "15" before the
        /// percent sign is added.
        /// </summary>
        public string Discount { get { return CustomActions.Common.DateHelper.ConvertNumberToArabic(DiscountPercentage.ToString()) + "%"; } }
        public long Id { get; set; }

        public int OfferId { get; set; }

        public OfferUIModel OfferData { get; set; }

        public string PatientName { get => patientName; set => patientName = value; }
        public string PatientPhone { get; set; }

        public DateTime BookingDate { get; set; }

        public object PaymentMethodID { get; set; }

        public DateTime PaymentDateTime { get; set; }

        public float OldPrice { get; set; }

        public float NewPrice { get; set; }

        public float DiscountPercentage { get; set; }

        public string Currency
        {
            get
            {
                // CountryId 2 gives SAR, and any other value, including the default 0, gives EGP.
                if (CountryId != 2)
                    return Resource.EGP;
                return Resource.SAR;

            }
        }

        public string PriceStateTxt
        {
            get
            {
                // An ended offer shows Expired whatever its PriceStateID. Otherwise state 1 shows
                // Paid, state 2 shows Pay, and any other state shows Resource.Empty.
                if (IsEnded)
                    return Resource.Expired;
                switch (PriceStateID)
                {
                    case 1:
                        return Resource.Paid;
                    case 2:
                        return Resource.Pay;
                    default:
                        return Resource.Empty;
                }
            }
        }

        public Color BorderColor
        {
            get
            {
                // Paid bookings, state 1, get the fixed hex color, and every other state uses the
                // theme's App_Light_Main.
                if (PriceStateID == 1)
                    return Color.FromHex("#9cc257");
                return Theme.XConfig.Instasnce.App_Light_Main;
            }
        }


        public int PriceStateID { get; set; }

        public int CountryId { get; set; }

        public bool IsEnded { get; set; }

        public bool CanPay => !IsEnded && PriceStateID == 2;//2 => Not Paid yet



        public int BusinessUnitId { get; set; }

        public string BusinessUnitArName { get; set; }

        public string BusinessUnitEnName { get; set; }

        public string BusinessUnitArShortName { get; set; }

        public string BusinessUnitEnShortName { get; set; }


        /// <summary>
        /// Uses the short business unit names, not the full ones.
        /// </summary>
        public string HospitalName
        {
            get
            {
                if (ApplicationProperties.Language == "ar")
                    return BusinessUnitArShortName;
                else
                    return BusinessUnitEnShortName;
            }
        }
    }
}
