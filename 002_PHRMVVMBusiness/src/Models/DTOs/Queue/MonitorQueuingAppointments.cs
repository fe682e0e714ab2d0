/*
 * Holds the live queue state for one appointment. It has the doctor, speciality, visit type and
 * hospital in Arabic and English, the pulled and current numbers, pattern and slot times, average
 * waiting time, and patient counts. It also has flags for a missed number, arrival and whether a
 * number can be taken, plus recall status and messages.
 */
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Queue
{
    public class MonitorQueuingAppointments
    {
        public int AppointmentId_ADS { get; set; }
        public string PatientName { get; set; }

        public string DoctorNameAr { get; set; }

        public string DoctorNameEn { get; set; }

        public string DoctorSpecialityAr { get; set; }

        public string DoctorSpecialityEn { get; set; }

        /// <summary>
        /// PulledNumber and CurrentNumber are strings here, while NumbersQueueAppointment holds
        /// CurrentNumber as int?.
        /// </summary>
        public string PulledNumber { get; set; }
        public string CurrentNumber { get; set; }
        public string PulledCode { get; set; }
        public int AvgWaitingTime { get; set; }

        /// <summary>
        /// Pattern and slot bounds are TimeSpan values, meaning times of day with no date part.
        /// </summary>
        public TimeSpan PatternStartTime { get; set; }

        public TimeSpan PatternEndTime { get; set; }

        public TimeSpan SlotStartTime { get; set; }

        public TimeSpan SlotEndTime { get; set; }

        public string VisitTypeNameAr { get; set; }

        public string VisitTypeNameEn { get; set; }

        public string HospitalNameAr { get; set; }

        public string HospitalNameEn { get; set; }

        public string HospitalLogo { get; set; }

        public int QueueingModel { get; set; }
        public bool NumberIsMissed { get; set; }
        public int HospitalId{ get; set; }

        public bool CanGetNumber { get; set; }

        /// <summary>
        /// The patient counts are nullable, so null means no value was given, which is different
        /// from zero.
        /// </summary>
        public int? WaitingPatient { get; set; }
        public int? ArrivedPatient { get; set; }
        public int? OnlineQueuedPatient { get; set; }

        public bool IsArrived { get; set; }
        public int? RecallStatus { get; set; }
        /// <summary>
        /// Message is a single text field alongside ArMessage and EnMessage; nothing in this class
        /// chooses between them.
        /// </summary>
        public string Message { get; set; }
        public string ArMessage { get; set; }
        public string EnMessage { get; set; }
    }
}
