/*
 * Holds a numeric ID, a patientRecordID, an attachment list, an Updated flag and a record count.
 * Attachments starts null.
 */
using CustomActions.Common.Cache;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace PHR_MVVM.Models.InnerPage
{
    public class MedicationReturnUIModel: BaseModel
    {
        public long ID { get; set; }
        public long patientRecordID { get; set; }
        public List<AttachmentUIModel> Attachments { get; set; }
        public bool Updated { get; set; }
        public int NoOfRecord { get; set; }
    }
}
