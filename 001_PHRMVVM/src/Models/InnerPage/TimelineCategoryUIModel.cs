/*
 * Flattens one timeline record into display strings: name, physician, dates, details, medication
 * fields, chronic and occurrence text, hospital and operation fields, plus a list of lab rows and
 * a list of attachments. Dates and flags such as StillActive are already text, so this class does
 * no formatting.
 */
using PHR_MVVM.Business.Models;
using System.Collections.Generic;

namespace PHR_MVVM.Models.InnerPage
{
    public class TimelineCategoryUIModel : BaseModel
    {
        public string RecordName { get; set; }
        public string PhysicianName { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Details { get; set; }
        public string MedicationUrgencyName { get; set; }
        public string StillActive { get; set; }
        public string IsItChronic { get; set; }
        public string MedicationNotes { get; set; }
        public string MedicationState { get; set; }
        public string HospitalName { get; set; }
        public bool IsManaulAdd { get; set; }
        public string OccurrenceName { get; set; }
        public string SurgeonAssistant { get; set; }
        public string AnesthesiaType { get; set; }
        public List<LabComponentUIModel> LabTable { get; set; }
        public List<AttachmentDTOModel> attachments { get; set; }

        /// <summary>
        /// Both lists start empty rather than null, so readers can enumerate them without a check
        /// unless null is assigned later.
        /// </summary>
        public TimelineCategoryUIModel()
        {
            LabTable = new List<LabComponentUIModel>();
            attachments = new List<AttachmentDTOModel>();
        }
    }

}
