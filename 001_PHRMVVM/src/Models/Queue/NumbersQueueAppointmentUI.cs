/*
 * Read model for one queue appointment in the numbers queue view. Raw fields come in Arabic and
 * English pairs, and the computed properties pick one side on every read from
 * ApplicationProperties.Language: "ar" selects Arabic, and any other value, null included, selects
 * English. Time text comes from pre-formatted string arrays, and QueueModel decides whether slot
 * or pattern times are shown. It does not derive from BaseModel.
 */
using CustomActions.Common.Cache;
using CustomActions.Common;

using System.Collections.Generic;

namespace PHR_MVVM.Models.Queue
{
    public class NumbersQueueAppointmentUI
    {
        public int AppointmentId_ADS { get; set; }
        public string PatientName { get; set; }
        public string DoctorNameAr { get; set; }
        public string DoctorNameEn { get; set; }
        public string DoctorSpecialityAr { get; set; }
        public string DoctorSpecialityEn { get; set; }
        public string PatternStartTime { get; set; }
        public string PatternEndTime { get; set; }
        public string SlotStartTime { get; set; }
        public string SlotEndTime { get; set; }
        public string VisitTypeNameAr { get; set; }
        public string VisitTypeNameEn { get; set; }
        public string HospitalNameAr { get; set; }
        public string HospitalNameEn { get; set; }
        public string HospitalLogo { get; set; }
        public int QueueModel { get; set; }
        public bool IsRunning { get; set; }
        /// <summary>
        /// Each array holds the Arabic text at index 0 and the English text at index 1. FromTimeTxt
        /// and ToTimeTxt read those indexes, so any array they use must be non-null with at least
        /// two elements.
        /// </summary>
        public string[] PatternStartTimeStr { get; set; }
        public string[] PatternEndTimeStr { get; set; }
        public string[] SlotStartTimeStr { get; set; }
        public string[] SlotEndTimeStr { get; set; }
        public int? DoctorGender { get; set; }
        public string DoctorLogo { get; set; }
        public int? CurrentNumber { get; set; }

        /// <summary>
        /// Uses DoctorLogo unless it is null, empty or whitespace. Otherwise DoctorGender 2 gives
        /// FemaleDoctor.png, and any other value or null gives MaleDoctor.png. For example,
        /// DoctorLogo " " with gender 2 yields FemaleDoctor.png. The setter writes DoctorLogo.
        /// </summary>
        public string DoctorImage
        { get => !string.IsNullOrWhiteSpace(DoctorLogo) ? DoctorLogo : (DoctorGender != null ? (DoctorGender.GetValueOrDefault() == 2 ? "FemaleDoctor.png" : "MaleDoctor.png") : "MaleDoctor.png"); set => DoctorLogo = value; }

        public string HospitalName => CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? HospitalNameAr : HospitalNameEn;
        public string Hospitalimage { get => !string.IsNullOrWhiteSpace(HospitalLogo) ? HospitalLogo : "DefaultHospital.png"; set => HospitalLogo = value; }
        public string SpecialityName => CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? DoctorSpecialityAr : DoctorSpecialityEn;
        public string VisitTypeName => CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? VisitTypeNameAr : VisitTypeNameEn;
        public string DoctorName => CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? DoctorNameAr : DoctorNameEn;
        /// <summary>
        /// For any QueueModel other than AppointmentQueue the slot arrays are read; for
        /// AppointmentQueue the pattern arrays are read.
        /// </summary>
        public string FromTimeTxt => (QueueModel != (int)QueueingModel.AppointmentQueue) ? (CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? SlotStartTimeStr[0] : SlotStartTimeStr[1]) : (CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? PatternStartTimeStr[0] : PatternStartTimeStr[1]);
        public string ToTimeTxt => (QueueModel != (int)QueueingModel.AppointmentQueue) ? (CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? SlotEndTimeStr[0] : SlotEndTimeStr[1]) : (CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? PatternEndTimeStr[0] : PatternEndTimeStr[1]);
        public string Consulationtypetxt => "Hospital.png";

        /// <summary>
        /// Requires both the AppointmentQueue model and a running queue; either alone hides the
        /// metadata.
        /// </summary>
        public bool IsAppointementQueueMetaDataVisible => QueueModel == (int)QueueingModel.AppointmentQueue && IsRunning;

        public bool IsMonitorBtnVisible { get; set; }

        public int? WaitingPatient { get; set; }

        public int? ArrivedPatient { get; set; }
        public int? OnlineQueuedPatient { get; set; }

        public bool IsArrived { get; set; }
        public int? RecallStatus { get; set; }
    }
}
