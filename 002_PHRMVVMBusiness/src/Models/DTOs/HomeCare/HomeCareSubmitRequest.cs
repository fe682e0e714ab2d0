/*
 * Flat request body for a home-care booking. Unlike HomeCareReservationModel, UserId and
 * SMSIsArabic are plain settable values here, so whoever builds the request must set them
 * explicitly. FromDate and ToDate stay strings, and AttachmentsBase64 is a list of strings.
 */
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.HomeCare
{
    public class HomeCareSubmitRequest
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string PatientName { get; set; }
        public string PatientAddress { get; set; }
        public string PatientMobile { get; set; }
        public string Email { get; set; }
        public string UserId { get; set; }
        public int Gender { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public bool ForSomeoneElse { get; set; }
        public long? SpecialtyId { get; set; }
        public int? NurseShiftId { get; set; }
        public int? ShiftPeriodId { get; set; }
        public int HomeCareTypeId { get; set; }
        public List<string> AttachmentsBase64 { get; set; }
        public bool SMSIsArabic { get; set; }
        public bool SMSIsEgypt { get; set; }
        public int CityId { get; set; }
        public string PromoCode { get; set; }
        public int CountryId { get; set; }
    }
}
