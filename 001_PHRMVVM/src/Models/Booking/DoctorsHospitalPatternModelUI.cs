/*
 * Defines the view models used to list doctors and the hospitals and time patterns under each
 * doctor. A grouped list of DoctorDTO items carries a title, and flat doctor entries carry display
 * data. Hospital entries each hold their own pattern list, and a small holder pairs a pattern with
 * a doctor. Only the hospital entry raises a change notification, and only for IsSelected; every
 * other property is a plain auto-property.
 */
using CustomActions.Common;

using PHR_MVVM.Business.Models.DTOs;
using PHR_MVVM.Business.Models.DTOs.Doctor;
using PHR_MVVM.Business.Models.DTOs.Hospital;
using System.Collections.Generic;

namespace PHR_MVVM.Models.Booking
{
    /// <summary>
    /// Because the group is itself a List&lt;DoctorDTO&gt;, a grouped list view can treat it as the
    /// item source and read GroupTitle from the same object.
    /// </summary>
    public class DoctorsListGroupUIModel : List<DoctorDTO>
    {
        public string GroupTitle { get; set; }

        /// <summary>
        /// Returns this same instance, not a copy, so changes through Doctors are changes to the
        /// group.
        /// </summary>
        public List<DoctorDTO> Doctors => this;
    }

    /// <summary>
    /// All properties are plain auto-properties, so changing one after binding does not refresh the
    /// view.
    /// </summary>
    public class DoctorsListUIModel : BaseModel
    {
        ///<summary>
        ///  search text 
        ///</summary>
        public string SearchTextUI { get; set; }

        public long DoctorID { get; set; }

        public string DoctorName { get; set; }

        /// <summary>
        /// Several pattern ids are kept together as one string; how they are separated is left to
        /// whoever builds it.
        /// </summary>
        public string PatternIDs { get; set; }

        public System.DateTime? EndDate { get; set; }

        public System.DateTime? StartDate { get; set; }

        public int? BusinessUnitID { get; set; }

        public long PatternID { get; set; }

        public string Logo { get; set; }

        public string BusinessUnitName { get; set; }

        public string BusinessUnitLogo { get; set; }

        public string BusinessUnitAddress { get; set; }

        public string ImagePath { get; set; }

        public string Title { get; set; }

        public string MarketingTips { get; set; }

        public int? GenderID { get; set; }

        public bool ISExclusive { get; set; }

        public string SpecialtyName { get; set; }

        public int CountryId { get; set; }


        public string CountryName { get; set; }


        public int? SupervisorLevelId { get; set; }

        /// <summary>
        /// This is a string here, while DoctorList_PatternUIModel keeps IsArabic as a bool.
        /// </summary>
        public string IsArabic { get; set; }


        public string MainSpeciality { get; set; }

        public int HospitalsCount { get; set; }
        /// <summary>
        /// Gennder and language related to the doctors
        /// </summary>

        public string TitleRelatedToGender { get; set; }

        public string AppointmentDateString { get; set; }

        public string ChevronIcon { get; set; }

        public string GroupTitle { get; set; }


        #region start removable code 

        public bool? IsVisiting { get; set; }

        public bool ForIntegration { get; set; }

        public string BusinessUnitPhoneNumber { get; set; }

        public double? Price { get; set; }

        public string Currency { get; set; }

        public List<Hospital> Hospitals { get; set; }

        #endregion end removable code
        
        public DefaultImagesUIModel DefaultImagesModel { get; set; }

        /// <summary>
        /// Typed as ConsultationTypeEnum here, while DoctorList_PatternUIModel stores the same
        /// concept as a plain int.
        /// </summary>
        public ConsultationTypeEnum ConsultaionTypeID { get; set; }
        
    }

    public class DoctorList_HospitalUIModel : BaseDTOModel
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Logo { get; set; }

        public string Address { get; set; }

        public bool ShowLogo { get; set; }

        /// <summary>
        /// This private auto-property backs IsSelected. Setting it directly raises no notification.
        /// </summary>
        private bool _isSelected { get; set; }

        /// <summary>
        /// The setter raises "IsSelected" on every assignment, even when the value is unchanged,
        /// because it does not compare old and new values first.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public string Currency { get; set; }

        public string CountryName { get; set; }

        public int CountryID { get; set; }
        public DefaultImagesUIModel DefaultImagesModel { get; set; }
        public List<DoctorList_PatternUIModel> Patterns { get; set; }
    }
    /// <summary>
    /// TimeFrom and TimeTo are non-nullable TimeSpans, so an unset value reads as 00:00:00, not
    /// null. Time is a separate string the caller must fill.
    /// </summary>
    public class DoctorList_PatternUIModel
    {
        public bool IsArabic { get; set; }

        public long ID { get; set; }

        public string DayofWeek { get; set; }

        public System.DateTime? Date { get; set; }

        public System.DateTime? StartDate { get; set; }

        public System.DateTime? EndDate { get; set; }

        public System.TimeSpan TimeFrom { get; set; }

        public System.TimeSpan TimeTo { get; set; }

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

        public string CountryName { get; set; }

        public int CountryID { get; set; }

        public int ConsultaionTypeID { get; set; }
    }

    /// <summary>
    /// A lighter hospital entry for menus. Here IsSelected is a plain property, so changing it does
    /// not notify bound views.
    /// </summary>
    public class DoctorList_HospitalMenuUIModel
    {
        public int ID { get; set; }

        public string Name { get; set; }

        public bool ShowLogo { get; set; }

        public bool IsSelected { get; set; }
        public DefaultImagesUIModel DefaultImagesModel { get; set; }
    }

    /// <summary>
    /// Bundles a pattern and its doctor into one object, so a single command parameter can carry
    /// both.
    /// </summary>
    public class HospitalPatternCommandParamter
    {
        public PatternDTO Pattern { get; set; }
        public DoctorDTO Doctor { get; set; }
    }
}
