/*
 * Describes one appointment in a numbered queue, with doctor, speciality, visit type and hospital
 * in Arabic and English, pattern and slot times, queue model, a running flag, patient counts,
 * arrival, recall status and the current number.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Queue
{
    public class NumbersQueueAppointment
    {
        public int AppointmentId_ADS { get; set; }

        public string PatientName { get; set; }

        public string DoctorNameAr { get; set; }

        public string DoctorNameEn { get; set; }

        public string DoctorSpecialityAr { get; set; }

        public string DoctorSpecialityEn { get; set; }

        /// <summary>
        /// Pattern and slot times are strings here, unlike the TimeSpan fields in
        /// MonitorQueuingAppointments; the Str arrays below are separate properties and are not
        /// filled from these strings by this class.
        /// </summary>
        public string PatternStartTime { get; set; }

        public string PatternEndTime { get; set; }

        public string SlotStartTime { get; set; }

        public string SlotEndTime { get; set; }

        public string VisitTypeNameAr { get; set; }

        public string VisitTypeNameEn { get; set; }

        public string HospitalNameAr { get; set; }

        public string HospitalNameEn { get; set; }

        public string HospitalLogo { get; set; }

        /// <summary>
        /// Named QueueModel here but QueueingModel in MonitorQueuingAppointments.
        /// </summary>
        public int QueueModel { get; set; }

        public bool IsRunning { get; set; }

        public string[] PatternStartTimeStr { get; set; }

        public string[] PatternEndTimeStr { get; set; }

        public string[] SlotStartTimeStr { get; set; }

        public string[] SlotEndTimeStr { get; set; }

        public int? WaitingPatient { get; set; }
        public int? ArrivedPatient { get; set; }
        public int? OnlineQueuedPatient { get; set; }

        public bool IsArrived { get; set; }
        public int? RecallStatus { get; set; }
        /// <summary>
        /// CurrentNumber is a nullable int here, while MonitorQueuingAppointments holds it as a
        /// string.
        /// </summary>
        public int? CurrentNumber { get; set; }
    }
}
