/*
 * Holds one procedure record: bilingual names and details, a text perform date, performer and
 * physician, a category, then quantity, frequency and duration amounts with unit names, and
 * finally flags and attachments. As in Medication, every language sits in paired fields and none
 * is chosen here.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Models.InnerPage.Tables
{
    public class Procedure
    {
        /// <summary>
        /// ID is text, while ProviderProcedureID is a nullable number.
        /// </summary>
        public string ID { get; set; }
        public long? ProviderProcedureID { get; set; }
        public string enName { get; set; }
        public string arName { get; set; }
        public string detailsArName { get; set; }
        public string detailsEnName { get; set; }
        public string performDate { get; set; }
        public string performedByEnName { get; set; }
        public string performedByArName { get; set; }
        public string notes { get; set; }
        public long PatientRecordID { get; set; }
        public string RequestingPhysicianEnName { get; set; }
        public string RequestingPhysicianArName { get; set; }
        public string CategoryEnName { get; set; }
        public string CategoryArName { get; set; }
        /// <summary>
        /// Each amount (QTY, Every and DurationFor) is a nullable decimal followed by its English
        /// and Arabic unit names; null means absent, not zero.
        /// </summary>
        public decimal? QTY { get; set; }
        public string QTYEnName { get; set; }
        public string QTYArName { get; set; }
        public decimal? Every { get; set; }
        public string FrequencyEnName { get; set; }
        public string FrequencyArName { get; set; }
        public decimal? DurationFor { get; set; }
        public string DurationEnName { get; set; }
        public string DurationArName { get; set; }
        public bool IsDeleted { get; set; }
        public string CreatedDate { get; set; }
        public bool IsManualAdd { get; set; }
        public List<AttachmentUIModel> attachments { get; set; }
    }
}
