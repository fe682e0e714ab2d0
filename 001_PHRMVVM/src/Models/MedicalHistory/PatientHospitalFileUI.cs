/*
 * Holds one patient's hospital file record, with the name picked by app language and a border
 * color string that bindings observe.
 */
using CustomActions.Common.Cache;

namespace PHR_MVVM.Models.MedicalHistory
{
    public class PatientHospitalFileUI : BaseModel
    {
        public long patientID { get; set; }
        public string patientCode { get; set; }
        public int sourceID { get; set; }
        public string patientMobile { get; set; }
        public string PatientName { get { return ApplicationProperties.Language == "ar" ? patientNameAr : patientNameEn; } }
        public string patientNameAr { get; set; }
        public string patientNameEn { get; set; }
        private string _displayingFrameBorderColor;

        /// <summary>
        /// Stores the color text as given and raises a change notification on every set, even when
        /// the value is unchanged.
        /// </summary>
        public string DisplayingFrameBorderColor
        {
            get { return _displayingFrameBorderColor; }
            set
            {
                _displayingFrameBorderColor = value;
                RaisePropertyChanged("DisplayingFrameBorderColor");
            }
        }
    }
}
