/*
 * Carries a string ID, a patient record ID, an attachment list and an Updated flag. Attachments is
 * not created here and stays null until it is assigned.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Models.InnerPage
{
    public class InnerPageManageReturn
    {
        public string ID { get; set; }
        public long PatientRecordID { get; set; }
        public List<AttachmentUIModel> Attachments { get; set; }
        public bool Updated { get; set; }

    }
}
