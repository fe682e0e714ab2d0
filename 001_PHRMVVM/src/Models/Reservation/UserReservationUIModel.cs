/*
 * Bindable view model for one of the user's reservations, holding reservation data plus display
 * text, colour strings and visibility flags for its card. Most display state is a private field
 * behind a property whose setter calls SetProperty, while identifiers, language variants and raw
 * times are plain auto-properties. Only three properties compute anything here: the two slot-time
 * display strings and the rounded rate. Every other value is whatever callers assign.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using System;
using static CustomActions.Common.Cache.ApplicationProperties;

namespace PHR_MVVM.Models.Reservation
{
    public class UserReservationUIModel : BaseModel
    {
        /// <summary>
        /// Backing field for AppoinmentDate; it keeps a string, and no date parsing happens in this
        /// class.
        /// </summary>
        private string _AppoinmentDate;
        public long ReservationId { get; set; }
        public string PatientName { get; set; }
        /// <summary>
        /// DoctorName sits beside DoctorEnName and DoctorArName, but nothing here picks between
        /// them, so the text DoctorName shows must be assigned directly.
        /// </summary>
        public string DoctorName { get; set; }
        public string DoctorEnName { get; set; }
        public int DoctorId { get; set; }
        public string DoctorArName { get; set; }
        public string AppoinmentDate
        {
            get { return _AppoinmentDate; }
            set { SetProperty(ref _AppoinmentDate, value); }
        }
        public string FromTime { get; set; }
        public string ToTime { get; set; }
        private double? _Price;
        /// <summary>
        /// Price, PriceState and RecordState are nullable, so a missing value stays null instead of
        /// becoming zero.
        /// </summary>
        public double? Price { get { return _Price; } set { SetProperty(ref _Price, value); } }
        public int? VisitType { get; set; }
        public int? PaymentMethod { get; set; }
        public int? ConsultaionType { get; set; }
        private int? _PriceState;
        public int? PriceState { get { return _PriceState; } set { SetProperty(ref _PriceState, value); } }
        /// <summary>
        /// Currency has no language switch here; CurrencyEn and CurrencyAr are only stored
        /// alongside it.
        /// </summary>
        public string Currency { get; set; }
        public string CurrencyEn { get; set; }
        public string CurrencyAr { get; set; }

        private int? _RecordState;
        private string _Note;

        public int? RecordState { get { return _RecordState; } set { SetProperty(ref _RecordState, value); } }
        public string Note
        {
            get { return _Note; }
            set { SetProperty(ref _Note, value); }
        }

        /// <summary>
        /// NoteEn and NoteAr are plain auto-properties; Note, which goes through SetProperty, is
        /// not derived from them in this class.
        /// </summary>
        public string NoteEn { get; set; }
        public string NoteAr { get; set; }

        private string _ColorCode;
        private string _ZoomId;
        private string _HospitalName;

        public string ColorCode { get { return _ColorCode; } set { SetProperty(ref _ColorCode, value); } }
        public string ZoomId
        {
            get { return _ZoomId; }
            set { SetProperty(ref _ZoomId, value); }
        }

        public string HospitalName
        {
            get { return _HospitalName; }
            set { SetProperty(ref _HospitalName, value); }
        }
        /// <summary>
        /// HospitalName is the settable, SetProperty-backed text; the English and Arabic names
        /// beside it are not consulted by it.
        /// </summary>
        public string HospitalENName { get; set; }
        public string HospitalARName { get; set; }

        public string HospitalLog { get; set; }
        public string HospitalNumber { get; set; }
        /// <summary>
        /// Hospital coordinates as plain doubles, which default to 0 when never assigned.
        /// </summary>
        public double Langitude { get; set; }
        public double Latitude { get; set; }

        /// <summary>
        /// Backing fields for the meeting details, button states and ids below; each property using
        /// one of them routes its setter through SetProperty.
        /// </summary>
        private string _ZoomMeetingId;
        private string _ZoomMeetingPassword;
        private bool _IsPayButtonVisible;
        private bool _IsPayButtonEnabled;
        private bool _IsFawryBtnVisible;
        private bool _IsFawryBtnEnabled;
        private bool _IsJoinButtonVisible;
        private bool isFileUploadBtnVisible;
        private bool _IsJoinButtonEnabled;
        private bool _IsCancelButtonVisible;
        private int _StateId;
        private int _PatternId;
        public string ZoomMeetingId { get { return _ZoomMeetingId; } set { SetProperty(ref _ZoomMeetingId, value); } }
        public string ZoomMeetingPassword { get { return _ZoomMeetingPassword; } set { SetProperty(ref _ZoomMeetingPassword, value); } }
        /// <summary>
        /// The pay, join, upload and other payment button flags are independent; none is derived
        /// from StateId or PriceState here.
        /// </summary>
        public bool IsPayButtonVisible { get { return _IsPayButtonVisible; } set { SetProperty(ref _IsPayButtonVisible, value); } }
        public bool IsPayButtonEnabled { get { return _IsPayButtonEnabled; } set { SetProperty(ref _IsPayButtonEnabled, value); } }
        public bool IsFawryBtnVisible { get { return _IsFawryBtnVisible; } set { SetProperty(ref _IsFawryBtnVisible, value); } }
        public bool IsFawryBtnEnabled { get { return _IsFawryBtnEnabled; } set { SetProperty(ref _IsFawryBtnEnabled, value); } }
        public bool IsJoinButtonVisible { get { return _IsJoinButtonVisible; } set { SetProperty(ref _IsJoinButtonVisible, value); } }
        public bool IsFileUploadBtnVisible { get { return isFileUploadBtnVisible; } set { SetProperty(ref isFileUploadBtnVisible, value); } }
        public bool IsJoinButtonEnabled { get { return _IsJoinButtonEnabled; } set { SetProperty(ref _IsJoinButtonEnabled, value); } }
        /// <summary>
        /// CanCancel stores its value in the field named _IsCancelButtonVisible.
        /// </summary>
        public bool CanCancel { get { return _IsCancelButtonVisible; } set { SetProperty(ref _IsCancelButtonVisible, value); } }
        public int StateId { get { return _StateId; } set { SetProperty(ref _StateId, value); } }
        public int PatternId { get { return _PatternId; } set { SetProperty(ref _PatternId, value); } }
        public int? GenderID { get; set; }
        public string IMG_Path { get; set; }

        private bool _IsHold;
        public bool IsHold
        {
            get { return _IsHold; }
            set { SetProperty(ref _IsHold, value); }
        }

        private bool _IsChanged;
        public bool IsChanged
        {
            get { return _IsChanged; }
            set { SetProperty(ref _IsChanged, value); }
        }


        private int? _ExceptionTypeID;
        /// <summary>
        /// ExceptionTypeID, ExceptionTypeVisible and ExceptionTypeTxt are set independently; none
        /// is computed from another here.
        /// </summary>
        public int? ExceptionTypeID
        {
            get { return _ExceptionTypeID; }
            set { SetProperty(ref _ExceptionTypeID, value); }
        }


        private bool _Upcoming;

        public string SpecialityArName { get; set; }
        public string SpecialityEnName { get; set; }

        /// <summary>
        /// DisplayingSpecialityName is a plain property and is not chosen from the Arabic and
        /// English speciality names in this class.
        /// </summary>
        public string DisplayingSpecialityName { get; set; }

        public bool DisplayingSpecialityVisible { get; set; }
        public bool Upcoming
        {
            get { return _Upcoming; }
            set { SetProperty(ref _Upcoming, value); }
        }

        private string _ConsultationTypeTxt;

        public string ConsultationTypeTxt
        {
            get { return _ConsultationTypeTxt; }
            set { SetProperty(ref _ConsultationTypeTxt, value); }
        }


        private bool _ExceptionTypeVisible;

        public bool ExceptionTypeVisible
        {
            get { return _ExceptionTypeVisible; }
            set { SetProperty(ref _ExceptionTypeVisible, value); }
        }

        private string _ExceptionTypeTxt;

        public string ExceptionTypeTxt
        {
            get { return _ExceptionTypeTxt; }
            set { SetProperty(ref _ExceptionTypeTxt, value); }
        }

        private string _VisitTypeTxt;

        public string VisitTypeTxt
        {
            get { return _VisitTypeTxt; }
            set { SetProperty(ref _VisitTypeTxt, value); }
        }
        /// <summary>
        /// The time and AM/PM texts are assigned by other code; nothing here links them to
        /// SlotStartTime or SlotEndTime.
        /// </summary>
        public string FromTimeTxt { get; set; }
        public string AMPMTimeFromTxt { get; set; }
        public string ToTimeTxt { get; set; }
        public string AMPMTimeToTxt { get; set; }

        public bool IsHospitalDetailsVisible
        {
            get => _IsHospitalDetailsVisible;
            set => SetProperty(ref _IsHospitalDetailsVisible, value);
        }

        private bool _IsHospitalDetailsVisible;



        public bool IsHospitalMapIconVisible
        {
            get => _IsHospitalMapIconVisible;
            set => SetProperty(ref _IsHospitalMapIconVisible, value);
        }

        private bool _IsHospitalMapIconVisible;



        public bool PaymentRowVisible
        { get { return _PaymentRowVisible; } set { SetProperty(ref _PaymentRowVisible, value); } }
        private bool _PaymentRowVisible;

        /// <summary>
        /// Unlike the queue models, DoctorImage here has no gender fallback; it returns exactly
        /// what was assigned.
        /// </summary>
        public string DoctorImage { get; set; }


        /// <summary>
        /// Returns empty unless both SlotStartTime and SlotEndTime are non-empty, so a start time
        /// with no end time shows nothing. With Language "ar" the start is trimmed and passed to
        /// ConvertNumberToArabic; otherwise it is returned untrimmed. For example, start " 10:00 "
        /// with end "10:30" in English gives " 10:00 ".
        /// </summary>
        public string DisplayingSlotStartTime
        {
            get
            {
                if (!string.IsNullOrEmpty(SlotStartTime) && !string.IsNullOrEmpty(SlotEndTime))
                {
                    if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar")
                    {
                        return CustomActions.Common.DateHelper.ConvertNumberToArabic(SlotStartTime?.Trim());
                    }
                    else
                    {
                        return SlotStartTime;
                    }
                }
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// Same rule as DisplayingSlotStartTime but returns the end time; both properties need both
        /// times set.
        /// </summary>
        public string DisplayingSlotEndTime
        {
            get
            {
                if (!string.IsNullOrEmpty(SlotStartTime) && !string.IsNullOrEmpty(SlotEndTime))
                {
                    if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar")
                    {
                        return CustomActions.Common.DateHelper.ConvertNumberToArabic(SlotEndTime?.Trim());
                    }
                    else
                    {
                        return SlotEndTime;
                    }
                }
                else
                    return string.Empty;
            }
        }


        public string PaymentStateTxt
        {
            get { return _PaymentStateTxt; }

            set { SetProperty(ref _PaymentStateTxt, value); }
        }

        private string _PaymentStateTxt;

        /// <summary>
        /// A free string; no colour value is checked in this class.
        /// </summary>
        public string PaymentStateTxtColor
        {
            get { return _PaymentStateTxtColor; }

            set { SetProperty(ref _PaymentStateTxtColor, value); }
        }

        private string _PaymentStateTxtColor;

        /// <summary>
        /// Separate from IsPayButtonVisible and IsJoinButtonVisible; none of the three sets
        /// another.
        /// </summary>
        public bool IsPayAndJoinButtonsVisible
        {
            get { return _IsPayAndJoinButtonsVisible; }
            set { SetProperty(ref _IsPayAndJoinButtonsVisible, value); }
        }

        private bool _IsPayAndJoinButtonsVisible;

        public bool IsNotesVisible
        {
            get { return _IsNotesVisible; }

            set { SetProperty(ref _IsNotesVisible, value); }
        }

        private bool _IsNotesVisible;

        /// <summary>
        /// Raw slot times as strings, read by the two Displaying properties above on each get.
        /// </summary>
        public string SlotStartTime { get; set; }
        public string SlotEndTime { get; set; }

        public bool IsPriceVisible
        {
            get { return _IsPriceVisible; }
                set { SetProperty(ref _IsPriceVisible, value); }
        }

        private bool _IsPriceVisible;

        public string ConsultationTypeIcon {
            get => _consultationTypeIcon;
            set => SetProperty(ref _consultationTypeIcon, value);
        }

        /// <summary>
        /// Defaults to inclinicHomeIcon.png until another icon is assigned.
        /// </summary>
        private string _consultationTypeIcon = "inclinicHomeIcon.png";
        public int? SpecialityId { get; set; }
        
        public bool IsSlotsVisible
        {
            get { return _isSlotsVisible; }
            set { SetProperty(ref _isSlotsVisible, value); }
        }
        private bool _isSlotsVisible;

        public bool IsRecommendationsBtnVisible
        {
            get { return isRecommendationsBtnVisible; }
            set { SetProperty(ref isRecommendationsBtnVisible, value); }
        }
        private bool isRecommendationsBtnVisible;

        /// <summary>
        /// DiscountPercentage and DiscountAmount are separate stored values; this class does not
        /// compute one from the other or from Price.
        /// </summary>
        public int DiscountPercentage { get; set; }
        public float DiscountAmount { get; set; }

        public string PromoCode { get; set; }

        /// <summary>
        /// Defaults to true, unlike the other boolean flags in this class, which start false.
        /// </summary>
        public bool IsRateBarVisible { get; set; } = true;
        public bool IsRatingSectionVisible
        {
            get { return _isRatingSectionVisible; }
            set { SetProperty(ref _isRatingSectionVisible, value); }
        }
        private bool _isRatingSectionVisible;
        /// <summary>
        /// The header text and its visibility flag are set separately; whether the header shows
        /// does not depend on the text here.
        /// </summary>
        public string RatingHeadertxt
        {
            get { return _RatingHeadertxt; }
            set { SetProperty(ref _RatingHeadertxt, value); }
        }
        private string _RatingHeadertxt;

        public bool RatingHeadertxtVisible
        {
            get { return _RatingHeadertxtVisible; }
            set { SetProperty(ref _RatingHeadertxtVisible, value); }
        }
        private bool _RatingHeadertxtVisible;
        public int? RateActionStatus { get; set; }
        public decimal? AverageRate { get; set; }
        /// <summary>
        /// Rounds AverageRate to one decimal with the default banker's rounding for decimal: 4.25
        /// becomes 4.2 and 4.35 becomes 4.4. A null AverageRate gives null.
        /// </summary>
        public decimal? Rate => AverageRate.HasValue ? Math.Round(AverageRate.Value, 1) : (decimal?)null;
        /// <summary>
        /// Stored separately and not derived from AverageRate or Rate.
        /// </summary>
        public bool IsRated { get; set; }
        /// <summary>
        /// Typed as object, so any value, such as a number or text, can be assigned here.
        /// </summary>
        public object PriceBeforeDiscount { get; set; }
    }
}
