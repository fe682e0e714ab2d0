// Stand-in for the app's backend: hospital queue (store).
using System.Text.Json;

namespace Server
{
    public class QHospital
    {
        public int Id { get; set; }
        public string? ArName { get; set; }
        public string? EnName { get; set; }
        public bool IsNewQMS { get; set; }
        public int CountryId { get; set; }
        public string? Logo { get; set; }
    }

    /// <summary>A clinic's queue for today: numbers 1..LastNumber are pulled, 1..CurrentNumber are called.</summary>
    public class QClinic
    {
        public int Id { get; set; }
        public int HospitalId { get; set; }
        public string? DoctorNameAr { get; set; }
        public string? DoctorNameEn { get; set; }
        public string? DoctorSpecialityAr { get; set; }
        public string? DoctorSpecialityEn { get; set; }
        public TimeSpan PatternStartTime { get; set; }
        public TimeSpan PatternEndTime { get; set; }
        /// <summary>QueueingModel: 1 appointment queue, 2 codes (numbers shown with CodePrefix).</summary>
        public int QueueModel { get; set; }
        public string? CodePrefix { get; set; }
        public int AvgWaitingTime { get; set; }
        public int CurrentNumber { get; set; }
        public int LastNumber { get; set; }
        public bool IsRunning(DateTime now) => now.TimeOfDay >= PatternStartTime && now.TimeOfDay <= PatternEndTime;
        public string Code(int n) => QueueModel == 2 ? CodePrefix + n : n.ToString();
    }

    /// <summary>Today's appointment of a patient (by mobile) in a clinic; PulledNumber is set once a number is pulled.</summary>
    public class QAppointment
    {
        public int AppointmentId_ADS { get; set; }
        public int ClinicId { get; set; }
        public string? Mobile { get; set; }
        public string? PatientName { get; set; }
        public TimeSpan SlotStartTime { get; set; }
        public TimeSpan SlotEndTime { get; set; }
        public string? VisitTypeNameAr { get; set; }
        public string? VisitTypeNameEn { get; set; }
        public int? PulledNumber { get; set; }
        public string? PulledByUserId { get; set; }
    }

    public partial class Store
    {
        List<QHospital>? _qHospitals;
        List<QClinic>? _qClinics;
        List<QAppointment>? _qAppointments;
        public List<QHospital> QHospitals => _qHospitals ??= Seed["QueueHospitals"]?.Deserialize<List<QHospital>>(Json) ?? new();
        public List<QClinic> QClinics => _qClinics ??= Seed["QueueClinics"]?.Deserialize<List<QClinic>>(Json) ?? new();
        public List<QAppointment> QAppointments => _qAppointments ??= Seed["QueueAppointments"]?.Deserialize<List<QAppointment>>(Json) ?? new();

        /// <summary>Pulls the clinic's next number for an appointment (the same number again if already pulled).</summary>
        public QAppointment? QPull(string? appointmentId, string? userId)
        {
            var a = QAppointments.FirstOrDefault(x => x.AppointmentId_ADS.ToString() == appointmentId);
            var c = a == null ? null : QClinics.FirstOrDefault(x => x.Id == a.ClinicId);
            if (a == null || c == null) return null;
            if (a.PulledNumber == null) { a.PulledNumber = ++c.LastNumber; a.PulledByUserId = userId; }
            return a;
        }
    }
}
