/*
 * Holds the details of one visit: raw bilingual hospital, patient, visit-type and physician names,
 * the visit's timeline entries, and computed names that pick Arabic when
 * ApplicationProperties.Language is "ar" and English otherwise. Only VisitDate stores display text
 * of its own and notifies bindings.
 */
using CustomActions.Common.Cache;
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Models.MedicalHistory
{
    public class VisitDetailsUIModel:BaseModel
    {
        public int id { get; set; }
        public DateTime visitDate { get; set; }
        public string hospitalNameEn { get; set; }
        public string hospitalNameAr { get; set; }
        public string patientNameEn { get; set; }
        public string patientNameAr { get; set; }

        public int providerVisitID { get; set; }
        public string patientRecordID { get; set; }
        public string visitTypeNameEn { get; set; }
        public string visitTypeNameAr { get; set; }
        public string physicianNameEn { get; set; }
        public string physicianNameAr { get; set; }
        public string chiefComplaint { get; set; }
        /// <summary>
        /// The visit's medical-history entries, each with its own language-dependent Title and
        /// labels. The list stays null until it is assigned.
        /// </summary>
        public List<MedicalHistoryUIModel> timelineModelList { get; set; }

        //attributes which is not returned from api ,needed for ui
        public string VisitTypeName { get { return ApplicationProperties.Language == "ar" ? visitTypeNameAr : visitTypeNameEn; } set { } }
        public string HospitalName { get { return ApplicationProperties.Language == "ar" ? hospitalNameAr : hospitalNameEn; } set { } }
        public string PatientName { get { return ApplicationProperties.Language == "ar" ? patientNameAr : patientNameEn; } set { } }
        public string PhysicianName { get { return ApplicationProperties.Language == "ar" ? physicianNameAr : physicianNameEn; } set { } }
        private string _visitDate;
        /// <summary>
        /// Separate from visitDate and not derived from it. Each assignment raises a change
        /// notification for "VisitDate".
        /// </summary>
        public string VisitDate
        {
            get
            {
                return _visitDate;
            }
            set
            {
                _visitDate = value;
                RaisePropertyChanged("VisitDate");
            }
        }
    }
  
}
