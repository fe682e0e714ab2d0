/*
 * Serves as one flat return shape for several kinds of medical record. It has groups of fields for
 * procedures (anesthesia, surgeon and assistant), investigations and imaging, performed details,
 * requests with urgency and requesting physician, a lab table, and diagnoses with ICD name,
 * still-active, chronic, occurrence and outcome values. Nothing in the class ties a group to a
 * record kind, so any property that is not set keeps its default of null or false. Dates and times
 * are all held as strings, and most names come in Arabic and English pairs.
 */
using CustomActions.Common.Cache;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.MedicalHistory
{
    public class MedicalRecordReturnModel
    {
        public long ID { get; set; }

        public string ArName { get; set; }
        public string EnName { get; set; }

        /// <summary>
        /// StartDate and EndDate are strings rather than DateTime, so values keep whatever text
        /// format they are given; StartDateTime, EndDateTime and the Diag variants are separate
        /// strings and are not computed from them.
        /// </summary>
        public string StartDate { get; set; }

        public string EndDate { get; set; }


        public string AnesthesiaTypeArName { get; set; }
        public string AnesthesiaTypeEnName { get; set; }

        public string SurgeonArName { get; set; }
        public string SurgeonEnName { get; set; }


        public string SurgeonAssistantArName { get; set; }

        public string SurgeonAssistantEnName { get; set; }

        /// <summary>
        /// attachments is not initialised here, so it stays null unless a list is assigned.
        /// </summary>
        public List<AttachmentDTOModel> attachments { get; set; }

        public bool IsManualAdd { get; set; }

        public string investigationArName { get; set; }
        public string investigationEnName { get; set; }
        public string resultDate { get; set; }
        public string imagingNote { get; set; }
        public string hospitalName { get; set; }
        public string DetailsArName { get; set; }
        public string DetailsEnName { get; set; }
        public string PerformDate { get; set; }
        public string PerformedByArName { get; set; }
        public string PerformedByEnName { get; set; }
        public string Notes { get; set; }

        public string StartDateTime { get; set; }
        public string EndDateTime { get; set; }

        public string UrgencyArName { get; set; }
        public string UrgencyEnName { get; set; }
        /// <summary>
        /// RequestingPhysicianArName and requestingPhysicianArName, and the matching En pair,
        /// differ only in letter case; they are four separate properties, and a value set on one is
        /// not seen through the other.
        /// </summary>
        public string RequestingPhysicianArName { get; set; }

        public string RequestingPhysicianEnName { get; set; }
        public string State { get; set; }

        public string requestingPhysicianArName { get; set; }
        public string requestingPhysicianEnName { get; set; }

        public string labTable { get; set; }

        public string icdCodeICDName { get; set; }
        public string StartDateTimeDiag { get; set; }
        public string EndDateTimeDiag { get; set; }
        public string StillActivearName { get; set; }
        public string StillActiveenName { get; set; }
        public string ChronicarName { get; set; }
        public string ChronicenName { get; set; }
        public string occurenceArName { get; set; }
        public string occurenceEnName { get; set; }
        public string outComeArName { get; set; }
        public string outComeEnName { get; set; }
        /// <summary>
        /// Note is a separate property from Notes above.
        /// </summary>
        public string Note { get; set; }
        public string PhysicianEnName { get; set; }
        public string PhysicianArName { get; set; }
        /// <summary>
        /// hospitalNameArName and hospitalNameEnName are separate from the single hospitalName
        /// property above.
        /// </summary>
        public string hospitalNameArName { get; set; }
        public string hospitalNameEnName { get; set; }

    }
}
