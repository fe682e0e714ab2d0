/*
 * Holds one lab investigation record: ids, bilingual names, result and created dates as text,
 * hospital and physician names, a category, flags and attachments. Unlike in Diagnose, attachments
 * here is a list of AttachmentUIModel.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Models.InnerPage.Tables
{
    public class Lab
    {
        public string ID { get; set; }
        public long PatientRecordID { get; set; }
        public string enName { get; set; }
        public string arName { get; set; }
        public string resultDate { get; set; }
        public string hospitalName { get; set; }
        public string hospitalNameArName { get; set; }
        public string hospitalNameEnName { get; set; }
        public string requestingPhysicianArName { get; set; }
        public string requestingPhysicianEnName { get; set; }
        public string investigationCategoryEnName { get; set; }
        public string investigationCategoryArName { get; set; }
        public long? ProviderInvestigationID { get; set; }
        public bool IsDeleted { get; set; }
        public string createdDate { get; set; }
        /// <summary>
        /// labTable is kept as one string; nothing here splits it into LabComponentUIModel rows.
        /// </summary>
        public string labTable { get; set; }
        public bool IsManualAdd { get; set; }
        /// <summary>
        /// This list is not created here and stays null until assigned.
        /// </summary>
        public List<AttachmentUIModel> attachments { get; set; }
    }
}
