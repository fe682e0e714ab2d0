/*
 * Holds one operation record: bilingual names for the operation, anesthesia type, surgeon,
 * assistant and category, text start and end dates, a patient record id, flags and attachments.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Models.InnerPage.Tables
{
    public class Operation
    {
        public string ID { get; set; }
        public string enName { get; set; }
        public string arName { get; set; }
        /// <summary>
        /// Dates are kept as strings, and nothing here parses them.
        /// </summary>
        public string startDate { get; set; }
        public string endDate { get; set; }
        public string anesthesiaTypeEnName { get; set; }
        public string anesthesiaTypeArName { get; set; }
        public string surgeonEnName { get; set; }
        public string surgeonArName { get; set; }
        public string surgeonAssistantEnName { get; set; }
        public string surgeonAssistantArName { get; set; }
        public long PatientRecordID { get; set; }
        public string CategoryEnName { get; set; }
        public string CategoryArName { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// This is nullable, so a record without this id holds null rather than zero.
        /// </summary>
        public long? ProviderOperationID { get; set; }
        public string CreatedDate { get; set; }
        public bool IsManualAdd { get; set; }
        public List<AttachmentUIModel> attachments { get; set; }
    }
}
