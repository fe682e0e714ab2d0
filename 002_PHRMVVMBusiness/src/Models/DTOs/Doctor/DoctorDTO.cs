/*
 * Defines the doctor card model with its nested hospital and schedule entries. A DoctorDTO owns a
 * collection of HospitalsDTO, and each hospital owns a list of PatternDTO time slots. DoctorDTO
 * and HospitalsDTO derive from BaseDTOModel and raise OnPropertyChanged for the flags a view
 * toggles: favourite, separator, price and free. The other members are plain properties. Two
 * members are derived on read: Logo falls back to a default image key, and HospitalName comes from
 * the first hospital.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using PHR_MVVM.Business.Models.DTOs.Gamifications;
using PHR_MVVM.Business.Models.DTOs.HomeCare;
using CustomActions.Common;
using CustomActions.Common.Cache;

namespace PHR_MVVM.Business.Models.DTOs.Doctor
{
    public class DoctorDTO : BaseDTOModel
    {
        public long DoctorID { get; set; }
        public string DoctorName { get; set; }
        public int? SpecialtyId { get; set; }
        public string SpecialtyName { get; set; }
        private string logo;
        /// <summary>
        /// The setter stores the value as given, but the getter returns "VisitingDoctorDefaultImg"
        /// when the stored value is null or empty. Setting "" therefore reads back the default key,
        /// not an empty string.
        /// </summary>
        public string Logo { get { return string.IsNullOrEmpty(logo) ? "VisitingDoctorDefaultImg" : logo; } set { logo = value; } }
         private bool isFavorite;
      
        /// <summary>
        /// Raises IsFavorite on every assignment, even when the value does not change.
        /// </summary>
        public bool IsFavorite { get { return isFavorite; } set { isFavorite = value; OnPropertyChanged(nameof(IsFavorite)); } }
        public bool IsExlusive { get; set; }
        public bool? IsVisiting { get; set; }
        public int? SupervisorLevelId { get; set; }
        /// <summary>
        /// IsExlusive and ISExclusive are separate auto-properties, so setting one leaves the other
        /// unchanged.
        /// </summary>
        public bool ISExclusive { get; set; }
        public string SupervisorLevelName { get; set; }
        public int? GenderID { get; set; }
        public string TitleRelatedToGender { get; set; }
        public string MarketingTips { get; set; }
        public ObservableCollection<HospitalsDTO> Hospitals { get; set; }
        public string GroupTitle { get; set; }
        public decimal? DoctorAverageRate { get; set; }
        public string NoRatingUser { get; set; }
        /// <summary>
        /// Recomputed on every read from the first entry in Hospitals. A null or empty collection,
        /// or a first entry with a null name, yields string.Empty. It raises no change notification
        /// of its own, so a binding refreshes only when something else causes a re-read.
        /// </summary>
        public string HospitalName => Hospitals?.FirstOrDefault()?.HospitalName ?? string.Empty;
    }

    public class HospitalsDTO : BaseDTOModel
    {
        public int HospitalID { get; set; }
        public string HospitalName { get; set; }
        public string HospitalLogo { get; set; }
        public string HospitalStreet { get; set; }
        public bool ForIntegration { get; set; }
        public string HopspitalPhoneNumber { get; set; }
        public string HospitalAddress { get; set; }
        public List<PatternDTO> Patterns { get; set; }
        /// <summary>
        /// Defaults to true, so a new hospital shows its separator until a caller sets it to false.
        /// </summary>
        private bool _ShowSeparator = true;
        public bool ShowSeparator
        {
            get { return _ShowSeparator; }
            set
            {
                _ShowSeparator = value;
                OnPropertyChanged(nameof(ShowSeparator));
            }
        }
        private bool _ShowPrice;
        public bool ShowPrice
        {
            get { return _ShowPrice; }
            set
            {
                _ShowPrice = value;
                OnPropertyChanged(nameof(ShowPrice));
            }
        } 
        private bool _IsFree;
        public bool IsFree
        {
            get { return _IsFree; }
            set
            {
                _IsFree = value;
                OnPropertyChanged(nameof(IsFree));
            }
        }
        public string DisplayingCurrency { get; set; }
        public string DisplayingPrice { get; set; }
        public string DisplayingAppointmentDates { get; set; }
    }

    public class PatternDTO
    {
        public int PatternID { get; set; }
        public int ADSPatternID { get; set; }
        public int HospitalID { get; set; }
        public string HospitalName { get; set; }
        public string HospitalAddress { get; set; }
        public string HospitalLogo { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? SendDate { get; set; }
        public DateTime? EndDate { get; set; }
        public TimeSpan? StartTime { get; set; }
        public TimeSpan? EndTime { get; set; }
        public DateTime? Date { get; set; }
        public int? DayofWeek { get; set; }
        public bool IsVisitingPattern { get; set; }
        public bool IsAvailableNow { get; set; }
        public string NearestAppoiment { get; set; }
        public bool isArabic { get; set; }
        public int ConsultaionTypeID { get; set; }
        public double? Price { get; set; }
        public string Currency { get; set; }
        public int? ClinicTypeID { get; set; }
        public int? QueueingModelId { get; set; }
    }

}
