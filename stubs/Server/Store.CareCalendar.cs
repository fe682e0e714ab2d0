// Stand-in for the app's backend: care calendar: plans and reminders (store).
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    public class CcPlan
    {
        public int id { get; set; }
        public string? UserId { get; set; }
        public string? planName { get; set; }
        public int? specialtyId { get; set; }
        public DateTime? startDate { get; set; }
        public string? Physician { get; set; }
        public string? Description { get; set; }
    }

    /// <summary>A reminder: the app's TreatmentPlanRecordModel fields and what the server keeps beside them.</summary>
    public class CcReminder
    {
        public int Id { get; set; }
        public string? UserId { get; set; }
        /// <summary>5 lab, 6 rad, 4 procedure, 12 examination, 1 medication, 13 follow-up.</summary>
        public int RecordTypeId { get; set; }
        public string? RecordName { get; set; }
        public int SpecialtyId { get; set; }
        public DateTime StartDate { get; set; }
        public int TreatmentPlanId { get; set; }
        public TimeSpan StartTime { get; set; }
        public int RemindBefore { get; set; }
        public int RemindBeforeTimeUnit { get; set; }
        public bool Repeat { get; set; }
        public int RepeatEvery { get; set; }
        /// <summary>Time units (all unit fields): 1 minute, 2 hour, 3 day, 4 week, 5 month, 6 year.</summary>
        public int RepeatEveryTimeUnit { get; set; }
        public bool Endless { get; set; }
        public int CountryId { get; set; }
        public int EndAfter { get; set; }
        public int EndAfterTimeUnit { get; set; }
        public string? Notes { get; set; }
        public bool NotificationDisabled { get; set; }
        public bool IsManual { get; set; } = true;
        public DateTime? CreateDate { get; set; }
        /// <summary>Stored file names (served under files/records/images/ and files/records/documents/).</summary>
        public List<string> Images { get; set; } = new();
        public string? Pdf { get; set; }
        public string? BusinessUnitEn { get; set; }
        public string? BusinessUnitAr { get; set; }
        public string? PatientNameEn { get; set; }
        public string? PatientNameAr { get; set; }
    }

    public partial class Store
    {
        public static readonly string[] CcUnitsEn = { "", "Minutes", "Hours", "Days", "Weeks", "Months", "Years" };
        public static readonly string[] CcUnitsAr = { "", "دقائق", "ساعات", "أيام", "أسابيع", "شهور", "سنوات" };

        List<CcPlan>? _ccPlans;
        List<CcReminder>? _ccReminders;
        public List<CcPlan> CcPlans => _ccPlans ??= Seed["CarePlans"]?.Deserialize<List<CcPlan>>(Json) ?? new();
        public List<CcReminder> CcReminders => _ccReminders ??= Seed["CareReminders"]?.Deserialize<List<CcReminder>>(Json) ?? new();
        public JsonNode? CcRecordType(int id) => Seed["CareRecordTypes"]?.AsArray().FirstOrDefault(t => (int)t!["Id"]! == id);

        /// <summary>The user's plans, the general plan (id 0, "عام", made on first use) first.</summary>
        public List<CcPlan> CcPlansOf(string? userId)
        {
            if (!CcPlans.Any(p => p.UserId == userId))
                CcPlans.Add(new CcPlan { id = 0, UserId = userId, planName = "عام" });
            return CcPlans.Where(p => p.UserId == userId).ToList();
        }

        public static DateTime CcAdd(DateTime t, int unit, int n) => unit switch
        {
            1 => t.AddMinutes(n), 2 => t.AddHours(n), 3 => t.AddDays(n), 4 => t.AddDays(7 * n), 5 => t.AddMonths(n), _ => t.AddYears(n),
        };

        /// <summary>
        /// A reminder's occurrences in [from, to): the first at StartDate + StartTime, then every RepeatEvery units while
        /// Repeat; they end EndAfter units after the first one unless Endless.
        /// </summary>
        public static IEnumerable<DateTime> CcOccurrences(CcReminder m, DateTime from, DateTime to)
        {
            var start = m.StartDate.Date + m.StartTime;
            DateTime? end = !m.Repeat ? start : m.Endless ? null : CcAdd(start, m.EndAfterTimeUnit, m.EndAfter);
            for (var k = 0; ; k++)
            {
                var t = CcAdd(start, m.RepeatEveryTimeUnit, m.RepeatEvery * k);
                if (t >= to || t > end) yield break;
                if (t >= from) yield return t;
                if (!m.Repeat || m.RepeatEvery <= 0) yield break;
            }
        }
    }
}
