/*
 * Holds the home-care booking form as the app fills it in. UserId and SMSIsArabic are read-only
 * and recomputed from ApplicationProperties on each read, and the rest are settable.
 * HomeCareSubmitRequest has the same core fields as plain settable properties. It has no
 * counterpart for DiscountPercentage, HomeCareReservationServiceDate or AttachementImages.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PHR_MVVM.Business.Models.DTOs.HomeCare
{
    public class HomeCareReservationModel
    {
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string PatientName { get; set; }
        public string PatientMobile { get; set; }
        public string PatientAddress { get; set; }
        public string Email { get; set; }
        public string UserId
        {
            get
            {
                // Prefers ActiveUserID and falls back to UserID only when ActiveUserID is null. An
                // empty ActiveUserID is returned as it is, not replaced.
                return ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;
            }

        }
        public int Gender { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public bool ForSomeoneElse { get; set; }
        public long? SpecialtyId { get; set; }
        public int? NurseShiftId { get; set; }
        public int? ShiftPeriodId { get; set; }
        public int HomeCareTypeId { get; set; }
        public DateTime HomeCareReservationServiceDate { get; set; }
        public List<string> AttachmentsBase64 { get; set; }
        public bool SMSIsArabic => ApplicationProperties.Language == "ar" ? true : false;
        public bool SMSIsEgypt { get; set; }
        public ObservableCollection<MediaFileDTOModel> AttachementImages { get; set; }
        public int CityId { get; set; }
        public string PromoCode { get; set; }
        public int? DiscountPercentage { get; set; }
        public int CountryId { get; set; }
    }
}
