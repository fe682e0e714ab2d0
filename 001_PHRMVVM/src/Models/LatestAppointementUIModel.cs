/*
 * Holds a reservation for a latest-appointment card and derives display values: names follow
 * ApplicationProperties.Language, the photo falls back to a gender default, the date becomes short
 * day-month text and the consultation type picks an icon.
 */
using CustomActions.Common.Cache;
using PHR_MVVM.Helpers;
using PHR_MVVM.Models.Rating;
using System;
using System.Collections.Generic;
using System.Globalization;


namespace PHR_MVVM.Models
{
    public class LatestAppointementUIModel
    {
        private string photo;

        public int ReservationId { get; set; }
        public string DoctorNameAr { get; set; }
        public string DoctorNameEn { get; set; }

        /// <summary>
        /// Returns the stored photo when not null; otherwise DoctorGenderID 2 gives
        /// FemaleDoctor.png, and any other id, or a null one, gives MaleDoctor.png. An empty string
        /// photo is returned as is.
        /// </summary>
        public string DoctorPhoto
        {
            get
            {
                if (photo == null)
                {
                    if (DoctorGenderID != null)
                    {
                        return DoctorGenderID == 2 ? "FemaleDoctor.png" : "MaleDoctor.png";
                    }
                    return "MaleDoctor.png";
                }

                return photo;
            }
            set { photo = value; }
        }

        public string SpecialityNameAr { get; set; }
        public string SpecialityNameEn { get; set; }
        public string HospitalNameAr { get; set; }
        public string HospitalNameEn { get; set; }
        public string PatientName { get; set; }
        public string VisitTypeNameAr { get; set; }
        public string VisitTypeNameEn { get; set; }
        public DateTime ReservationDate { get; set; }
        public string SpecialityName
        {
            get { return ApplicationProperties.Language == "ar" ? SpecialityNameAr : SpecialityNameEn ; }
        }
        public string VisitTypeName
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? VisitTypeNameAr : VisitTypeNameEn;

            }
        }
        public string DoctorName
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? DoctorNameAr : DoctorNameEn;

            }
        }
        /// <summary>
        /// Uses the "en" culture so month names stay English whatever the device culture: 5 March,
        /// any time, becomes "05 Mar" after .Date drops the time, and
        /// GeneralHelpers.DateTextHandler then turns that into the final text.
        /// </summary>
        public string AppointementDate
        {
            get
            {
                var culture = new CultureInfo("en");
                var convert = Convert.ToDateTime(ReservationDate, culture).Date;

                return GeneralHelpers.DateTextHandler(convert.ToString("dd MMM", culture));
            }
        }
        public int ConsultaionTypeId { get; set; }
        public int? DoctorGenderID { get; set; }
        /// <summary>
        /// Ids 1 and 3 give Hospital.png; every other id, including 0 when unset, gives
        /// VideoCamera.png.
        /// </summary>
        public string Consulationtypetxt
        {
            get
            {
                return ConsultaionTypeId == 1 || ConsultaionTypeId == 3 ? "Hospital.png" : "VideoCamera.png";
            }
        }
        public List<UIRatingTopicModel> ServiceRateList { get; set; }
    }
}
