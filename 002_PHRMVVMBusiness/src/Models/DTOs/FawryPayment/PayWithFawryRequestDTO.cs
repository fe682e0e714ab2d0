/*
 * Carries a reservation id and an isArabic flag that is recomputed from the current application
 * language on each read.
 */
using CustomActions.Common.Cache;

namespace PHR_MVVM.Business.Models.DTOs.FawryPayment
{
    public class PayWithFawryRequestDTO
    {
        public long reservationId { get; set; }
        public bool isArabic => ApplicationProperties.Language == "ar" ? true : false;
    }
}
