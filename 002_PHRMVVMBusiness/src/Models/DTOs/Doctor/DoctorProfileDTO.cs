/*
 * Shapes a doctor profile as a tree: the doctor, their hospitals, and each hospital's patterns.
 * Every member is an auto-property except NoRatingUser, which wraps a private field and never
 * returns null.
 */
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Doctor
{
    public class DoctorProfileDTOModel
    {
        public long ID { get; set; }
        public string Name { get; set; }
        public string Role { get; set; }
        public string MarketingTips { get; set; }
        public string MainSpeciality { get; set; }
        public string SupervisoryLevel { get; set; }
        public int? GenderID { get; set; }
        public bool IsVisiting { get; set; }
        /// <summary>
        /// Private backing field for NoRatingUser despite its PascalCase name; only that property
        /// reads or writes it.
        /// </summary>
        private string NumberOfRatedUsers;
        public DefaultImagesModel DefaultImagesModel { get; set; }
        public List<DoctorProfile_HospitalDTOModel> Hospitals { get; set; }
        public int SpecialityId { get; set; }
        public decimal? DoctorAverageRate { get; set; }
        /// <summary>
        /// Reading the property normalizes the field: a null value is replaced with "" and written
        /// back. The first read after setting null therefore changes stored state, and every later
        /// read returns "". An empty string is left as it is.
        /// </summary>
        public string NoRatingUser { get {

                if (string.IsNullOrEmpty (NumberOfRatedUsers))
                {
                    NumberOfRatedUsers = "";
                }

                return NumberOfRatedUsers; } set { NumberOfRatedUsers = value; } }
    }
    public class DoctorProfile_HospitalDTOModel
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Address { get; set; }
        public string BusinessUnitPhoneNumber { get; set; }
        public bool ForIntegration { get; set; }
        public DefaultImagesModel DefaultImagesModel { get; set; }
        public List<DoctorProfile_PatternDTOModel> Patterns { get; set; }
      
    }
    public class DoctorProfile_PatternDTOModel
    {
        public long ID { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
        /// <summary>
        /// Date is a non-nullable DateTime while the other dates are nullable, so an unset Date
        /// holds DateTime.MinValue rather than null.
        /// </summary>
        public DateTime Date { get; set; }
        public string Time { get; set; }
        public long? ADS_ID { get; set; }
        public double? Price { get; set; }
        public double? FlowUpPrice { get; set; }
        public string Currency { get; set; }
        public int? ClinicTypeID { get; set; }
        public int? QueueingModelId { get; set; }
    }
}
