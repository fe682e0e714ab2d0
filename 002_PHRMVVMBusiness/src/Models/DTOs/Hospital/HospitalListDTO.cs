/*
 * Models a hospital entry and its schedule patterns. Hospital carries two naming sets,
 * ID/Name/Logo and HospitalID/HospitalName/HospitalLogo, plus display-ready strings for dates,
 * currency and price. Nothing here keeps the two sets equal. PatternContract likewise carries both
 * string StartTime/EndTime and TimeSpan TimeFrom/TimeTo. All members are plain auto-properties.
 */
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Hospital
{
    public class Hospital
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Logo { get; set; }
        public string Address { get; set; }
        public List<PatternContract> Patterns { get; set; }
        public DefaultImagesModel DefaultImagesModel { get; set; }
        public bool ShowLogo { get; set; }
        public bool IsSelected { get; set; }
        public string Currency { get; set; }
        /// <summary>
        /// CountryID is a long here, while DoctorList_HospitalDTOModel uses int, so copying between
        /// them needs a narrowing cast.
        /// </summary>
        public long CountryID { get; set; }
        public string CountryName { get; set; }
        /// <summary>
        /// HospitalID and HospitalName duplicate ID and Name as independent properties, so setting
        /// one leaves the other unchanged.
        /// </summary>
        public int HospitalID { get; set; }
        public string HospitalName { get; set; }
        public string HospitalLogo { get; set; }
        public string DisplayingAppointmentDates { get; set; }
        public string DisplayingCurrency { get; set; }
        public string DisplayingPrice { get; set; }
        public string HospitalStreet { get; set; }
        public string HopspitalPhoneNumber { get; set; }
        public bool IsFree { get; set; }
        public bool ShowPrice { get; set; }
    }
    //Patterns
    public class PatternContract
    {
        /// <summary>
        /// PatternID is an int and ID is a long, two separate identifiers. ADS_ID is nullable and
        /// may be absent.
        /// </summary>
        public int PatternID { get; set; }
        public bool IsVisitingPattern { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string NearestAppoiment { get; set; }
        public bool IsAvailableNow { get; set; }
        public bool isArabic { get; set; }
        public long ID { get; set; }
        public string DayofWeek { get; set; }
        public DateTime? Date { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// TimeFrom and TimeTo default to TimeSpan.Zero when unset, unlike the string StartTime and
        /// EndTime, which default to null.
        /// </summary>
        public TimeSpan TimeFrom { get; set; }
        public TimeSpan TimeTo { get; set; }
        public string Time { get; set; }
        public string HospitalName { get; set; }
        public int HospitalID { get; set; }
        public string HospitalDescription { get; set; }
        public string HospitalAddress { get; set; }
        public string HospitalLogo { get; set; }
        public long DoctorID { get; set; }
        public long? ADS_ID { get; set; }
        public bool ForIntegration { get; set; }
        public bool IsNextAvailablePattern { get; set; }
        public bool IsSinglePattern { get; set; }
        public double? Price { get; set; }
        public string Currency { get; set; }
        public int ConsultaionTypeID { get; set; }
        public string CountryName { get; set; }
        public long CountryID { get; set; }
    }
}
