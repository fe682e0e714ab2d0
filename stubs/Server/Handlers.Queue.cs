// Stand-in for the app's backend: hospital queue (endpoints.md §12).
using System.Globalization;

namespace Server
{
    public static partial class Program
    {
        /// <summary>A time as [Arabic, English] text, e.g. ["٠٩:٠٠ ص", "09:00 AM"].</summary>
        static string[] QTimes(TimeSpan t)
        {
            var en = DateTime.Today.Add(t).ToString("hh:mm tt", CultureInfo.InvariantCulture);
            var ar = string.Concat(en.Replace("AM", "ص").Replace("PM", "م").Select(ch => char.IsDigit(ch) ? (char)('٠' + ch - '0') : ch));
            return new[] { ar, en };
        }

        static object QPulled(Store s, QAppointment? a)
        {
            if (a == null) return MrNew(null, false);
            var c = s.QClinics.First(x => x.Id == a.ClinicId);
            return MrNew(new { PulledNumber = c.Code(a.PulledNumber!.Value), IsServed = c.CurrentNumber >= a.PulledNumber });
        }

        static readonly Dictionary<string, Func<Req, Store, object?>> QueueHandlers = new(StringComparer.OrdinalIgnoreCase)
        {
            ["GetQMSHospitalUrl"] = (r, s) => MrNew(s.QHospitals.Where(h => h.CountryId.ToString() == r["countryId"]).Select(h => new
            {
                h.Id, h.ArName, h.EnName, h.IsNewQMS,
                NumberUrlAr = $"{r.Own}queue/number/ar?hospitalId={h.Id}", QueueUrlAr = $"{r.Own}queue/view/ar?hospitalId={h.Id}",
                NumberUrlEn = $"{r.Own}queue/number/en?hospitalId={h.Id}", QueueUrlEn = $"{r.Own}queue/view/en?hospitalId={h.Id}",
            })),
            // Today's appointments of a mobile at a hospital that have no number yet.
            ["GetNumbersQueuingAppointements"] = (r, s) => MrNew(s.QAppointments
                .Where(a => a.PulledNumber == null && Store.SyncKey(a.Mobile) == Store.SyncKey(r["mobileNumber"]))
                .Select(a => (a, c: s.QClinics.First(x => x.Id == a.ClinicId))).Where(x => x.c.HospitalId.ToString() == r["hospitalId"])
                .Select(x =>
                {
                    var (a, c) = x;
                    var h = s.QHospitals.FirstOrDefault(h => h.Id == c.HospitalId);
                    return new
                    {
                        a.AppointmentId_ADS, a.PatientName, c.DoctorNameAr, c.DoctorNameEn, c.DoctorSpecialityAr, c.DoctorSpecialityEn,
                        PatternStartTime = c.PatternStartTime.ToString(@"hh\:mm"), PatternEndTime = c.PatternEndTime.ToString(@"hh\:mm"),
                        SlotStartTime = a.SlotStartTime.ToString(@"hh\:mm"), SlotEndTime = a.SlotEndTime.ToString(@"hh\:mm"),
                        a.VisitTypeNameAr, a.VisitTypeNameEn, HospitalNameAr = h?.ArName, HospitalNameEn = h?.EnName, HospitalLogo = h?.Logo, c.QueueModel,
                        IsRunning = c.IsRunning(DateTime.Now),
                        PatternStartTimeStr = QTimes(c.PatternStartTime), PatternEndTimeStr = QTimes(c.PatternEndTime), SlotStartTimeStr = QTimes(a.SlotStartTime), SlotEndTimeStr = QTimes(a.SlotEndTime),
                        WaitingPatient = c.LastNumber - c.CurrentNumber, ArrivedPatient = (int?)null, OnlineQueuedPatient = s.QAppointments.Count(y => y.ClinicId == c.Id && y.PulledNumber != null),
                        IsArrived = false, RecallStatus = (int?)null, CurrentNumber = c.CurrentNumber,
                    };
                })),
            ["PullNumberUrl"] = (r, s) => QPulled(s, s.QPull(r["appointmentId"], r["userId"])),
            ["PullNumberAppointmentObjectUrl"] = (r, s) => QPulled(s, s.QPull(r["AppointmentId_ADS"], r["UserId"])),
            // The user's appointments today (pulled by the user, or booked for the account's mobile) at a hospital (0 = any).
            // Each call first calls the next number in each of their clinics (CurrentNumber + 1, never past the last pulled number).
            ["GetMonitorQueuingAppointements"] = (r, s) =>
            {
                var uid = r["userId"];
                var mobile = Store.SyncKey(s.FindById(uid)?.MobileNumber);
                var list = s.QAppointments
                    .Where(a => (uid != null && a.PulledByUserId == uid) || (a.PulledNumber == null && mobile.Length > 0 && Store.SyncKey(a.Mobile) == mobile))
                    .Select(a => (a, c: s.QClinics.First(x => x.Id == a.ClinicId))).Where(x => r["hospitalId"] is null or "0" || x.c.HospitalId.ToString() == r["hospitalId"]).ToList();
                foreach (var c in list.Select(x => x.c).Distinct().Where(c => c.CurrentNumber < c.LastNumber)) c.CurrentNumber++;
                return MrNew(list.Select(x =>
                {
                    var (a, c) = x;
                    var h = s.QHospitals.FirstOrDefault(h => h.Id == c.HospitalId);
                    var ahead = a.PulledNumber - c.CurrentNumber;
                    var (en, ar) = ahead switch
                    {
                        null => ("Pull a number to join the queue", "اسحب رقما للانضمام إلى الطابور"),
                        < 0 => ("Your number has been passed", "لقد فات دورك"),
                        0 => ("It is your turn now", "حان دورك الآن"),
                        _ => ($"{ahead} patients before you", $"{ahead} مرضى قبلك"),
                    };
                    return new
                    {
                        a.AppointmentId_ADS, a.PatientName, c.DoctorNameAr, c.DoctorNameEn, c.DoctorSpecialityAr, c.DoctorSpecialityEn,
                        PulledNumber = a.PulledNumber == null ? null : c.Code(a.PulledNumber.Value), CurrentNumber = c.Code(c.CurrentNumber),
                        PulledCode = a.PulledNumber == null || c.QueueModel != 2 ? null : c.Code(a.PulledNumber.Value), c.AvgWaitingTime,
                        c.PatternStartTime, c.PatternEndTime, a.SlotStartTime, a.SlotEndTime, a.VisitTypeNameAr, a.VisitTypeNameEn,
                        HospitalNameAr = h?.ArName, HospitalNameEn = h?.EnName, HospitalLogo = h?.Logo, QueueingModel = c.QueueModel,
                        NumberIsMissed = ahead < 0, c.HospitalId, CanGetNumber = a.PulledNumber == null && c.IsRunning(DateTime.Now),
                        WaitingPatient = ahead is > 0 ? ahead : c.LastNumber - c.CurrentNumber, ArrivedPatient = (int?)null,
                        OnlineQueuedPatient = s.QAppointments.Count(y => y.ClinicId == c.Id && y.PulledNumber != null),
                        IsArrived = a.PulledNumber != null, RecallStatus = (int?)null, Message = en, ArMessage = ar, EnMessage = en,
                    };
                }));
            },
        };
    }
}
