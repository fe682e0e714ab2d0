/*
 * Bindable model for a patient's queue appointment, including pulled and current numbers, average
 * waiting time and patient counts. Bilingual raw fields are switched by
 * ApplicationProperties.Language on each read, with "ar" choosing Arabic and anything else
 * English. Times are TimeSpan values formatted on demand, and the QueueingModel integer decides
 * which times are shown and whether numbers or codes are visible.
 */
using CustomActions.Common.Cache;
using CustomActions.Common;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace PHR_MVVM.Models.Queue
{
    public class QueueAppointmentsUI : BaseModel
    {
        public int AppointmentId_ADS { get; set; }
        public string PatientName { get; set; }
        public string DoctorNameAr { get; set; }
        public string DoctorNameEn { get; set; }
        public string DoctorSpecialityAr { get; set; }
        public string DoctorSpecialityEn { get; set; }
        public string PulledNumber { get; set; }
        public string CurrentNumber { get; set; }
        public string PulledCode { get; set; }
        public int AvgWaitingTime { get; set; }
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
        /// <summary>
        /// 12-hour clock with an AM/PM designator taken from the current culture; for example,
        /// 14:30 renders as "02:30 PM" in an English culture.
        /// </summary>
        string format = "hh:mm tt";
        public int? DoctorGender { get; set; }

        string DoctorLogo { get; set; }
        public string DoctorImage
        {
            get
            {
                // Only a null DoctorLogo falls through to the gender defaults; an empty or
                // whitespace logo is returned as it is. Gender 2 gives FemaleDoctor.png, and
                // anything else gives MaleDoctor.png.
                if (DoctorLogo != null) return DoctorLogo;

                if (DoctorGender != null) return DoctorGender.GetValueOrDefault() == 2 ? "FemaleDoctor.png" : "MaleDoctor.png";
                return "MaleDoctor.png";
            }
            set => DoctorLogo = value;
        }
        public string HospitalName => ApplicationProperties.Language == "ar" ? HospitalNameAr : HospitalNameEn;
        public string Hospitalimage { get => !string.IsNullOrWhiteSpace(HospitalLogo) ? HospitalLogo : "DefaultHospital.png"; set => HospitalLogo = value; }
        public string SpecialityName => ApplicationProperties.Language == "ar" ? DoctorSpecialityAr : DoctorSpecialityEn;
        public string VisitTypeName => ApplicationProperties.Language == "ar" ? VisitTypeNameAr : VisitTypeNameEn;
        public string DoctorName => ApplicationProperties.Language == "ar" ? DoctorNameAr : DoctorNameEn;
        /// <summary>
        /// Adds the span to the default DateTime, so only the time of day is formatted:
        /// SlotStartTime 09:05 becomes "09:05 AM" and is then passed to ConvertNumberToArabic
        /// whatever the language. Slot times are used unless QueueingModel is AppointmentQueue,
        /// which uses pattern times. A negative span throws, because it would go below
        /// DateTime.MinValue.
        /// </summary>
        public string FromTimeTxt => QueueingModel != (int)CustomActions.Common.QueueingModel.AppointmentQueue ? CustomActions.Common.DateHelper.ConvertNumberToArabic((new DateTime().Add(SlotStartTime)).ToString(format)) : CustomActions.Common.DateHelper.ConvertNumberToArabic((new DateTime().Add(PatternStartTime)).ToString(format));
        public string ToTimeTxt => QueueingModel != (int)CustomActions.Common.QueueingModel.AppointmentQueue ? CustomActions.Common.DateHelper.ConvertNumberToArabic((new DateTime().Add(SlotEndTime)).ToString(format)) : CustomActions.Common.DateHelper.ConvertNumberToArabic((new DateTime().Add(PatternEndTime)).ToString(format));
        public string Consulationtypetxt => "Hospital.png";
        /// <summary>
        /// For AppointmentQueue only IsNumbersVisible is true, for Codes only IsCodesVisible is
        /// true, and for any other model both are false.
        /// </summary>
        public bool IsNumbersVisible => this.QueueingModel == (int)CustomActions.Common.QueueingModel.AppointmentQueue;
        public bool IsCodesVisible => this.QueueingModel == (int)CustomActions.Common.QueueingModel.Codes;
        public bool IsMonitorBtnVisible { get; set; } = true;
        public int HospitalId { get; set; }
        /// <summary>
        /// Compares the two number strings by value. The result is Green when they match, including
        /// when both are null.
        /// </summary>
        public string FrameBorderColor { get => CurrentNumber == PulledNumber ? "Green" : "Transparent"; }

        public bool CanGetNumber { get; set; }

        public int? WaitingPatient { get; set; }

        public int? ArrivedPatient { get; set; }
        public int? OnlineQueuedPatient { get; set; }
        public bool IsArrived { get; set; }
        public int? RecallStatus { get; set; }

        public string Message => CustomActions.Common.Cache.ApplicationProperties.Language == "ar" ? ArMessage : EnMessage;
        public string ArMessage { get; set; }
        public string EnMessage { get; set; }
    }
}
