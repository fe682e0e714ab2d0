/*
 * Builds a doctor's profile view model: identity, rating, speciality data and the hospitals the
 * doctor works at. Each hospital holds a flat Patterns list and a notifying Daylist of DayUIModel,
 * and each day in turn holds the patterns for that date. Filling Daylist from Patterns is left to
 * the caller.
 */
using CustomActions.Common;

using Prism.Mvvm;
using System.Collections.Generic;

namespace PHR_MVVM.Models.Booking
{
    public class DoctorProfileUIModel : BaseModel
    {

        public int SpecialityId { get; set; }

        public long ID { get; set; }

        public string Name { get; set; }

        public string Role { get; set; }

        public string MarketingTips { get; set; }

        public decimal? DoctorAverageRate { get; set; }
        /// <summary>
        /// A read-only alias of DoctorAverageRate, so it is null whenever no average is set.
        /// </summary>
        public decimal? DoctorRate
        {
            get
            {
                return DoctorAverageRate;
            }
        }

        public string NoRatingUser { get; set; }

        /// <summary>
        /// Defaults to true, so the rating area counts as visible until something sets it to false.
        /// </summary>
        public bool RateFromVisible { get; set; } = true;
        public string MainSpeciality { get; set; }

        public string SupervisoryLevel { get; set; }

        public int? GenderID { get; set; }

        public bool IsVisiting { get; set; }

        public DefaultImagesUIModel DefaultImagesModel { get; set; }

        public List<DoctorHospitalUIModel> Hospitals { get; set; }

    }

    public class DoctorHospitalUIModel : BindableBase
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Address { get; set; }
        public bool ForIntegration { get; set; }
        public string BusinessUnitPhoneNumber { get; set; }
        public DefaultImagesUIModel DefaultImagesModel { get; set; }
        /// <summary>
        /// Starts as an empty collection, so Daylist is non-null until someone assigns null.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<DayUIModel> _daylist = new System.Collections.ObjectModel.ObservableCollection<DayUIModel>();
        public System.Collections.ObjectModel.ObservableCollection<DayUIModel> Daylist
        {
            get
            {
                return _daylist;
            }
            set => SetProperty(ref _daylist, value);
        }
        /// <summary>
        /// A plain List that raises no change events, unlike Daylist.
        /// </summary>
        public List<DoctorHospitalPatternUIModel> Patterns { get; set; }
      
    }

    public class DoctorHospitalPatternUIModel
    {
        public long ID { get; set; }
        public System.DateTime? StartDate { get; set; }
        public System.DateTime? EndDate { get; set; }
        public System.TimeSpan? StartTime { get; set; }
        public System.TimeSpan? EndTime { get; set; }
        public System.DateTime Date { get; set; }
        public string Time { get; set; }
        public long? ADS_ID { get; set; }
        public double? Price { get; set; }
        public double? FollowUpPrice { get; set; }
        public string Currency { get; set; }
        public ConsultationTypeEnum ConsultationTypeID { get; set; }
        /// <summary>
        /// Only code in this assembly can set IsClosed; outside callers can only read it.
        /// </summary>
        public bool IsClosed { get;internal set; }
        public int? ClinicTypeID { get; set; }
        public int? QueueingModelId { get; set; }
    }
}
