/*
 * Holds one user reservation as returned for display. It covers doctor, hospital and speciality
 * names in several language forms, date and time strings, price, discount and currency, visit,
 * payment and consultation types, video meeting details, map location, state flags and rating
 * data. Most IDs and numeric values are nullable, so null stands for a value that was not given.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using System;

namespace PHR_MVVM.Business.Models.DTOs.Reservation
{
    public class UserReservationDTOModel
    {
        public long ReservationId { get; set; }

        /// <summary>
        /// DoctorName sits beside separate DoctorEnName and DoctorArName; this class does not pick
        /// between them by language.
        /// </summary>
        public string DoctorName { get; set; }
        public string DoctorEnName { get; set; }
        public int? DoctorId { get; set; }
        public string DoctorArName { get; set; }

        /// <summary>
        /// The appointment date and times are strings, so they keep whatever format they were
        /// given; ReservationDate below is a real DateTime.
        /// </summary>
        public string AppoinmentDate { get; set; }
        public string FromTime { get; set; }
        public string ToTime { get; set; }

        /// <summary>
        /// Price is nullable, so null means no price was given, which is different from zero.
        /// </summary>
        public double? Price { get; set; }

        public int? VisitType { get; set; }

        public int? PaymentMethod { get; set; }

        public int? ConsultaionType { get; set; }

        public int? PriceState { get; set; }

        public string Currency { get; set; }
        public string CurrencyEn { get; set; }
        public string CurrencyAr { get; set; }
        public int? RecordState { get; set; }
        public string Note { get; set; }
        public string NoteEn { get; set; }
        public string NoteAr { get; set; }
        public string ColorCode { get; set; }
        public string ZoomId { get; set; }
        public string HospitalNumber { get; set; }
        public string HospitalName { get; set; }
        public string HospitalENName { get; set; }
        public string HospitalARName { get; set; }
        public string HospitalLog { get; set; }
        /// <summary>
        /// Langitude is spelled as it stands; together with Latitude it forms the hospital
        /// location, and both are null when no location is given.
        /// </summary>
        public double? Langitude { get; set; }
        public double? Latitude { get; set; }
        public string ZoomMeetingId { get; set; }
        public string ZoomMeetingPassword { get; set; }
        public string PatientName { get; set; }
        public int StateId { get; set; }
        public int PatternId { get; set; }
        public int? GenderID { get; set; }
        public string IMG_Path { get; set; }
        public int? ExceptionTypeID { get; set; }
        public bool Upcoming { get; set; }
        public string SlotStartTime { get; set; }
        public string SlotEndTime { get; set; }
        public int? SpecialityId { get; set; }
        public string SpecialityArName { get; set; }
        public string SpecialityEnName { get; set; }
        public bool CanCancel { get; set; }
        /// <summary>
        /// DiscountPercentage is an int and DiscountAmount a float, while PriceBeforeDiscount is
        /// dynamic, so its type is known only at runtime.
        /// </summary>
        public int DiscountPercentage { get; set; }
        public float DiscountAmount { get; set; }
        public string PromoCode { get; set; }
        public string MapLink { get; set; }
        /// <summary>
        /// HospitalLogmodel and DefaultImagesModel are dynamic as well, so member access on them is
        /// not checked at compile time.
        /// </summary>
        public dynamic HospitalLogmodel { get; set; }
        public string PatientPhone { get; set; }
        public DateTime ReservationDate { get; set; }
        public dynamic PriceBeforeDiscount { get; set; }
        public dynamic DefaultImagesModel { get; set; }
        public int? SlotId { get; set; }

        /// <summary>
        /// AverageRate is a nullable decimal and is null when no rating exists.
        /// </summary>
        public int RateActionStatus { get; set; }
        public decimal? AverageRate { get; set; }


    }
}
