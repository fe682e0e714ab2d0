/*
 * Shapes a paged doctor-list result as a tree. DoctorListDTOModel carries the total count, a
 * MinDate string, a flat hospital menu and a List of doctors. Each doctor holds its hospitals, and
 * each hospital holds its schedule patterns. The menu entries and the per-doctor hospitals are
 * different types with their own ID, Name, ShowLogo and IsSelected fields. All members are plain
 * auto-properties with no logic.
 */
using CustomActions.Common;
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Doctor
{
    public class DoctorListDTOModel
    {
        public string MinDate { get; set; }
        /// <summary>
        /// TotalCount is an independent value, not computed from List, so nothing here makes the
        /// two agree.
        /// </summary>
        public int TotalCount { get; set; }
        public List<DoctorList_HospitalMenuDTOModel> HospitalsList { get; set; }
        public List<DoctorList_DoctorHospitalsDTOModel> List { get; set; }
    }
    public class DoctorList_HospitalMenuDTOModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public bool ShowLogo { get; set; }
        public bool IsSelected { get; set; }
        public DefaultImagesModel DefaultImagesModel { get; set; }
    }
    public class DoctorList_DoctorHospitalsDTOModel
    {
        public long DoctorID { get; set; }
        public string DoctorName { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Title { get; set; }
        public string MarketingTips { get; set; }
        public int? GenderID { get; set; }
        public string ChevronIcon { get; set; }
        public bool ISExclusive { get; set; }
        public string SpecialtyName { get; set; }
        public int CountryId { get; set; }
        public string CountryName { get; set; }
        public int? SupervisorLevelId { get; set; }
        /// <summary>
        /// IsArabic is a string here but a bool in DoctorList_PatternDTOModel, so the two cannot be
        /// compared or copied directly.
        /// </summary>
        public string IsArabic { get; set; }
        public string MainSpeciality { get; set; }
        public string TitleRelatedToGender { get; set; }
        public string GroupTitle { get; set; }
        public bool IsVisiting { get; set; }
        /// <summary>
        /// PatternIDs holds pattern ids as one string, separate from the typed Patterns lists under
        /// Hospitals. None of these types parses it.
        /// </summary>
        public string PatternIDs { get; set; }
        public string AppointmentDateString { get; set; }
        public double? Price { get; set; }
        public string Currency { get; set; }
        public string BusinessUnitName { get; set; }
        public string BusinessUnitAddress { get; set; }
        public string BusinessUnitPhoneNumber { get; set; }
        public string BusinessUnitLogo { get; set; }
        /// <summary>
        /// Typed as ConsultationTypeEnum here, whereas DoctorList_PatternDTOModel stores
        /// ConsultaionTypeID as a plain int.
        /// </summary>
        public ConsultationTypeEnum ConsultaionTypeID { get; set; }
        public List<DoctorList_HospitalDTOModel> Hospitals { get; set; }
        public DefaultImagesModel DefaultImagesModel { get; set; }
    }

    public class DoctorList_HospitalDTOModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Logo { get; set; }
        public string Address { get; set; }
        public bool ShowLogo { get; set; }
        public bool IsSelected { get; set; }
        public string Currency { get; set; }
        public string CountryName { get; set; }
        public int CountryID { get; set; }
        public DefaultImagesModel DefaultImagesModel { get; set; }
        public List<DoctorList_PatternDTOModel> Patterns { get; set; }

    }
    public class DoctorList_PatternDTOModel
    {
        public bool IsArabic { get; set; }
        public long ID { get; set; }
        public string DayofWeek { get; set; }
        public DateTime? Date { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        /// <summary>
        /// TimeFrom and TimeTo are non-nullable TimeSpan values that default to zero when unset.
        /// They sit beside a separate preformatted Time string, and nothing here keeps the three in
        /// sync.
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
        /// <summary>
        /// ID is a non-nullable long, so an unset ID holds 0, while ADS_ID is nullable and may be
        /// absent.
        /// </summary>
        public long? ADS_ID { get; set; }

        public bool ForIntegration { get; set; }
        public bool IsNextAvailablePattern { get; set; }
        public bool IsSinglePattern { get; set; }
        public double? Price { get; set; }
        public string Currency { get; set; }
        public string CountryName { get; set; }
        public int CountryID { get; set; }
        public int ConsultaionTypeID { get; set; }
    }
   
}
