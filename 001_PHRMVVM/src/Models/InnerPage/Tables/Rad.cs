/*
 * Holds one imaging record: bilingual names, requesting physician names, text result and created
 * dates, an imaging note, a hospital name, ids, flags and attachments.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Models.InnerPage.Tables
{
    public class Rad
    {
        public string ID { get; set; }
        public long? PatientRecordID { get; set; }
        public string requestingPhysicianEnName { get; set; }
        public string requestingPhysicianArName { get; set; }
        public string enName { get; set; }
        public string arName { get; set; }
        public string resultDate { get; set; }
        public string imagingNote { get; set; }
        public string hospitalName { get; set; }
        public long? ProviderInvestigationID { get; set; }
        /// <summary>
        /// Unlike in the other record types here, IsDeleted is nullable, so it can be true, false
        /// or unset; PatientRecordID is nullable as well.
        /// </summary>
        public bool? IsDeleted { get; set; }
        public string CreatedDate { get; set; }
        public bool IsManualAdd { get; set; }
        public List<AttachmentUIModel> attachments { get; set; }
    }
}
