// Stand-in for the app's backend: care calendar: plans and reminders (endpoints.md §7).
using System.Text.Json;

namespace Server
{
    public static partial class Program
    {
        static CcReminder? CcFind(Store s, string? id) => s.CcReminders.FirstOrDefault(m => m.Id.ToString() == id);

        /// <summary>A speciality's English and Arabic names (the seed's BookingSpecialities).</summary>
        static (string? En, string? Ar) CcSpeciality(Store s, int id)
        {
            var sp = s.HcSection("BookingSpecialities").FirstOrDefault(x => x?["SpecialityId"]?.ToString() == id.ToString());
            return ((string?)sp?["NameEn"], (string?)sp?["NameAr"]);
        }

        static object CcRecord(Store s, CcReminder m)
        {
            var type = s.CcRecordType(m.RecordTypeId);
            var (specEn, specAr) = CcSpeciality(s, m.SpecialtyId);
            return new
            {
                id = m.Id, patientNameAr = m.PatientNameAr, patientNameEn = m.PatientNameEn, reminderTypeAr = (string?)type?["NameAr"], reminderTypeEn = (string?)type?["NameEn"],
                treatmentPlanRecordTypeImage = (string?)type?["Image"], reminderNameAr = m.RecordName, reminderNameEn = m.RecordName, startDate = m.StartDate.Date, startTime = m.StartTime,
                planId = m.TreatmentPlanId, planName = s.CcPlans.FirstOrDefault(p => p.id == m.TreatmentPlanId)?.planName, repeat = m.Repeat,
                repeatEvery = m.Repeat ? m.RepeatEvery : (int?)null, repeatEveryTimeUnit = m.Repeat ? m.RepeatEveryTimeUnit : (int?)null,
                endAfter = m.Repeat && !m.Endless ? m.EndAfter : (int?)null, endAfterTimeUnit = m.Repeat && !m.Endless ? m.EndAfterTimeUnit : (int?)null,
                remindBefore = m.RemindBefore, specialityProviderNameAr = specAr, specialityProviderNameEn = specEn, isManual = m.IsManual,
                businessUnitAr = m.BusinessUnitAr, businessUnitEn = m.BusinessUnitEn, endLess = m.Endless, createDate = m.CreateDate,
            };
        }

        /// <summary>Multipart "Model" (TreatmentPlanRecordModel) with "files" (images) and "documents" (PDFs).</summary>
        static (CcReminder Model, List<MrAttachment> Files) CcUpload(Req r, Store s, int id)
        {
            var parts = Store.MultipartParts(r);
            var model = MrModel(r, parts);
            var m = model.As<CcReminder>() ?? new CcReminder();
            m.StartDate = MrDate(model["StartDate"]) ?? m.StartDate;
            return (m, s.MrSaveAttachments(parts, 0, id));
        }

        static void CcSetFiles(CcReminder m, List<MrAttachment> files)
        {
            if (files.Count == 0) return;
            m.Images = files.Where(a => a.FileType == "Image").Select(a => a.Path!).ToList();
            m.Pdf = files.FirstOrDefault(a => a.FileType == "Pdf")?.Path;
        }

        static readonly Dictionary<string, Func<Req, Store, object?>> CareCalendarHandlers = new(StringComparer.OrdinalIgnoreCase)
        {
            ["GetPlanList"] = (r, s) => MrNew(s.CcPlansOf(r["userId"]).Select(p => new { p.id, p.planName, p.specialtyId, p.startDate })),
            ["CreatePlan"] = (r, s) =>
            {
                var uid = r["UserId"];
                s.CcPlansOf(uid);
                s.CcPlans.Add(new CcPlan
                {
                    id = s.CcPlans.Max(p => p.id) + 1, UserId = uid, planName = r["PlanName"], specialtyId = int.TryParse(r["SpecialtyId"], out var sp) && sp != 0 ? sp : null,
                    startDate = MrDate(r["StartDate"]), Physician = r["Physician"], Description = r["Description"],
                });
                return MrNew(true);
            },
            ["AddRecordForReminder"] = (r, s) =>
            {
                var id = s.CcReminders.Select(m => m.Id).DefaultIfEmpty(0).Max() + 1;
                var (m, files) = CcUpload(r, s, id);
                m.Id = id;
                m.IsManual = true;
                m.CreateDate = DateTime.Now;
                // The patient is the reminder's user (the account or a family member).
                var u = s.Users.FirstOrDefault(x => x.ID == m.UserId);
                m.PatientNameEn = m.PatientNameAr = u == null ? null : $"{u.FirstName} {u.SecondName}".Trim();
                CcSetFiles(m, files);
                s.CcReminders.Add(m);
                return MrNew((long)id);
            },
            // Replaces the reminder's settings; its files are replaced only when new ones are sent.
            ["EditRecordForReminder"] = (r, s) =>
            {
                var (m, files) = CcUpload(r, s, 0);
                var old = CcFind(s, m.Id.ToString());
                if (old == null) return MrNew(false, false);
                (m.UserId, m.IsManual, m.CreateDate, m.NotificationDisabled, m.Images, m.Pdf) = (old.UserId ?? m.UserId, old.IsManual, old.CreateDate, old.NotificationDisabled, old.Images, old.Pdf);
                m.PatientNameEn = old.PatientNameEn; m.PatientNameAr = old.PatientNameAr; m.BusinessUnitEn = old.BusinessUnitEn; m.BusinessUnitAr = old.BusinessUnitAr;
                CcSetFiles(m, files);
                s.CcReminders[s.CcReminders.IndexOf(old)] = m;
                return MrNew(true);
            },
            ["GetReminderDetails"] = (r, s) =>
            {
                var m = CcFind(s, r["id"]);
                if (m == null) return MrNew(null, false);
                var type = s.CcRecordType(m.RecordTypeId);
                var (specEn, specAr) = CcSpeciality(s, m.SpecialtyId);
                return MrNew(new
                {
                    m.Id, ReminderEnType = (string?)type?["NameEn"], ReminderArType = (string?)type?["NameAr"], ReminderName = m.RecordName,
                    PlanName = s.CcPlans.FirstOrDefault(p => p.id == m.TreatmentPlanId)?.planName, PlanId = m.TreatmentPlanId, StartDate = m.StartDate.Date, m.StartTime, m.Repeat,
                    RepeatEvery = m.Repeat ? m.RepeatEvery : (int?)null, RepeatEveryTimeUnit = m.Repeat ? m.RepeatEveryTimeUnit : (int?)null, m.RemindBeforeTimeUnit,
                    EndAfter = m.Repeat && !m.Endless ? m.EndAfter : (int?)null, EndAfterTimeUnit = m.Repeat && !m.Endless ? m.EndAfterTimeUnit : (int?)null, m.RemindBefore,
                    SpecialityNameAr = specAr, SpecialityNameEn = specEn, PersonalNote = m.Notes,
                    ImagesFullPath = m.Images.Select(i => r.Own + "files/records/images/" + i), PdfFullPath = m.Pdf == null ? null : r.Own + "files/records/documents/" + m.Pdf,
                    m.NotificationDisabled, EndLess = m.Endless, SpecialityId = m.SpecialtyId == 0 ? (int?)null : m.SpecialtyId, m.RecordTypeId, m.IsManual,
                });
            },
            ["DeleteReminder"] = (r, s) =>
            {
                var m = CcFind(s, r["id"]);
                return MrNew(m != null && s.CcReminders.Remove(m), m != null);
            },
            // Toggles the reminder's notifications.
            ["EnableNotificationReminder"] = (r, s) =>
            {
                var m = CcFind(s, r["reminderId"]);
                if (m != null) m.NotificationDisabled = !m.NotificationDisabled;
                return MrNew(m != null, m != null);
            },
            ["GetTreatmentPlanRecords"] = (r, s) => MrNew(s.CcReminders.Where(m => m.UserId == r["userId"]).OrderByDescending(m => m.StartDate).Select(m => CcRecord(s, m))),
            // One entry per occurrence that falls today (local time).
            ["GetTodayActions"] = (r, s) => MrNew(s.CcReminders.Where(m => m.UserId == r["userId"])
                .SelectMany(m => Store.CcOccurrences(m, DateTime.Today, DateTime.Today.AddDays(1)).Select(t => (m, t))).OrderBy(x => x.t)
                .Select(x =>
                {
                    var (m, t) = x;
                    var type = s.CcRecordType(m.RecordTypeId);
                    return new
                    {
                        treatmentPlanRecordId = m.Id, treatmentPlanRecordTypeId = m.RecordTypeId, treatmentPlanRecordTypeImage = (string?)type?["Image"],
                        reminderNameEn = m.RecordName, reminderNameAr = m.RecordName, reminderTypeNameEn = (string?)type?["NameEn"], reminderTypeAr = (string?)type?["NameAr"],
                        reminderStartDate = m.StartDate.Date, reminderStartTime = t.TimeOfDay, reminderStartDateTime = t, repeat = m.Repeat,
                        repeatEvery = m.Repeat ? m.RepeatEvery : (int?)null, repeatEveryTimeUnit = m.Repeat ? m.RepeatEveryTimeUnit : (int?)null,
                        repeatEveryNameEn = m.Repeat ? Store.CcUnitsEn[Math.Clamp(m.RepeatEveryTimeUnit, 0, 6)] : null, repeatEveryNameAr = m.Repeat ? Store.CcUnitsAr[Math.Clamp(m.RepeatEveryTimeUnit, 0, 6)] : null,
                        endAfter = m.Repeat && !m.Endless ? m.EndAfter : (int?)null, endAfterTimeUnit = m.Repeat && !m.Endless ? m.EndAfterTimeUnit : (int?)null,
                    };
                })),
        };
    }
}
