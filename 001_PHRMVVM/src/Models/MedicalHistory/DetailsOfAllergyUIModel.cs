/*
 * Holds the details of one allergy for display. Each text is stored in Arabic and English, and one
 * computed property per pair picks a side by the current app language. Only DateOfOnSet stores a
 * value of its own, and it notifies bindings when set.
 */
using CustomActions.Common.Cache;
using System;

namespace PHR_MVVM.Models.MedicalHistory
{
    public class DetailsOfAllergyUIModel : BaseModel
    {
        public long id { get; set; }
        public string allergyNameAr { get; set; }
        public string allergyNameEn { get; set; }

        /// <summary>
        /// Each of these getters returns the Arabic field only when ApplicationProperties.Language
        /// equals "ar" exactly, with case counting, and returns the English field for any other
        /// value, including null. Their empty setters discard assignments.
        /// </summary>
        public string allergyName { get { return ApplicationProperties.Language == "ar" ? allergyNameAr : allergyNameEn; } set { } }
        public string patientName { get { return ApplicationProperties.Language == "ar" ? patientNameAr : patientNameEn; } set { } }
        public string allergyTypeName { get { return ApplicationProperties.Language == "ar" ? allergyTypeArName : allergyTypeEnName; } set { } }
        public string onset { get { return ApplicationProperties.Language == "ar" ? onsetAr : onsetEn; } set { } }
        public string patientNameAr { get; set; }
        public string patientNameEn { get; set; }
        public string onsetEn { get; set; }
        public string onsetAr { get; set; }
        public DateTime? onsetDate { get; set; }

        private string _dateOfOnSet;
        /// <summary>
        /// Kept apart from onsetDate, and neither is derived from the other, so whoever fills the
        /// model must set both.
        /// </summary>
        public string DateOfOnSet
        {
            get
            {
                return _dateOfOnSet;
            }
            set
            {
                _dateOfOnSet = value;
                RaisePropertyChanged("DateOfOnSet");
            }
        }
        public string reactions { get { return ApplicationProperties.Language == "ar" ? reactionsAr : reactionsEn; } set { } }
        public string severity { get { return ApplicationProperties.Language == "ar" ? severityAr : severityEn; } set { } }
        public string severityAr { get; set; }
        public string severityEn { get; set; }
        public string reactionsEn { get; set; }
        public string reactionsAr { get; set; }
        public string allergyTypeEnName { get; set; }
        public string allergyTypeArName { get; set; }
    }
}
