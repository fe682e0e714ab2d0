// Stand-in for the app's backend: reservations, favourite doctors, reservation files and sent SMS (store).
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>A booked appointment on one day of a doctor's pattern.</summary>
    public class RvReservation
    {
        public long ReservationId { get; set; }
        public string? UserId { get; set; }
        public long DoctorId { get; set; }
        public int PatternId { get; set; }
        public DateTime Date { get; set; }
        /// <summary>Seed only: the day relative to today.</summary>
        public int? DayOffset { get; set; }
        public int? SlotId { get; set; }
        public TimeSpan? SlotStart { get; set; }
        public TimeSpan? SlotEnd { get; set; }
        public string? PatientName { get; set; }
        public string? PatientPhone { get; set; }
        public string? Email { get; set; }
        public int? Gender { get; set; }
        public int ConsultationType { get; set; }
        public int VisitType { get; set; }
        public int PaymentMethod { get; set; }
        public int PaymentType { get; set; }
        public bool ForSomeoneElse { get; set; }
        public string? PromoCode { get; set; }
        public int Discount { get; set; }
        public long SpecialityId { get; set; }
        public bool IsArabic { get; set; }
        public bool Cancelled { get; set; }
        /// <summary>Made while the clinic was full: it holds no place and shows only once the user joins the waiting list.</summary>
        public bool Full { get; set; }
        public bool WaitingList { get; set; }
        public bool Paid { get; set; }
        public string? MedicalReport { get; set; }
        public JsonArray? VisitRecommendList { get; set; }
        /// <summary>RateActionStatusEnum; null = Open once the visit is past.</summary>
        public int? RateActionStatus { get; set; }
    }

    public class RvFile
    {
        public int Id { get; set; }
        public long ReservationId { get; set; }
        public string? Name { get; set; }
    }

    public enum RvResult { Booked, NoClinic, Full, SlotTaken, Duplicate, InvalidPromo }

    public partial class Store
    {
        List<RvReservation>? _reservations;
        /// <summary>Every reservation (the seeded past ones, then those booked).</summary>
        public List<RvReservation> Reservations => _reservations ??= RvSeed();
        public Dictionary<string, HashSet<long>> BkFavorites { get; } = new();
        public List<RvFile> RvFiles { get; } = new();
        Dictionary<string, string> RvSms { get; } = new();

        List<RvReservation> RvSeed()
        {
            var list = Seed["BookingReservations"]?.Deserialize<List<RvReservation>>(Json) ?? new();
            foreach (var x in list)
            {
                var d = BkDoctorOfPattern(x.PatternId)!;
                x.ReservationId = 1000 + list.IndexOf(x) + 1;
                x.Date = DateTime.Today.AddDays(x.DayOffset ?? 0);
                x.DoctorId = d.ID;
                x.SpecialityId = d.SpecialityId;
                if (x.ConsultationType == 0) x.ConsultationType = BkPatternOf(x.PatternId)!.ConsultationTypeID;
            }
            return list;
        }

        /// <summary>The reservations that hold a place on a pattern's day.</summary>
        public IEnumerable<RvReservation> RvActive(int patternId, DateTime day) =>
            Reservations.Where(x => x.PatternId == patternId && x.Date == day.Date && !x.Cancelled && !x.Full);

        public bool RvFullyBooked(BkPattern p, DateTime day) => RvActive(p.ID, day).Count() >= p.Capacity;

        /// <summary>Books a reservation (its pattern, day, slot and patient set): a taken slot, the same patient twice on a day, an unknown promo code or a day the clinic does not run are refused; a full clinic gives a held reservation (Full).</summary>
        public RvResult RvBook(RvReservation x)
        {
            var d = BkDoctorOfPattern(x.PatternId);
            var p = BkPatternOf(x.PatternId);
            if (d == null || p == null || !p.RunsOn(x.Date)) return RvResult.NoClinic;
            var country = BkHospitalOf(p.HospitalID)!.CountryId;
            x.Discount = BkPromoDiscount(x.PromoCode, country, p.ConsultationTypeID);
            if (!string.IsNullOrWhiteSpace(x.PromoCode) && x.Discount == 0) return RvResult.InvalidPromo;
            var active = RvActive(p.ID, x.Date).ToList();
            if (Reservations.Any(r => r.UserId == x.UserId && r.PatternId == p.ID && r.Date == x.Date.Date && !r.Cancelled
                && string.Equals(r.PatientName?.Trim(), x.PatientName?.Trim(), StringComparison.OrdinalIgnoreCase))) return RvResult.Duplicate;
            if (x.SlotId != null && active.Any(r => r.SlotId == x.SlotId)) return RvResult.SlotTaken;
            x.Full = !d.IsVisiting && active.Count >= p.Capacity;
            x.ReservationId = Reservations.Select(r => r.ReservationId).DefaultIfEmpty(1000).Max() + 1;
            x.Date = x.Date.Date;
            x.DoctorId = d.ID;
            x.ConsultationType = p.ConsultationTypeID;
            if (x.SpecialityId <= 0) x.SpecialityId = d.SpecialityId;
            Reservations.Add(x);
            return x.Full ? RvResult.Full : RvResult.Booked;
        }

        /// <summary>Marks a reservation paid (for a test's own call: the app's payment never pays).</summary>
        public bool MarkPaid(long reservationId)
        {
            lock (this)
            {
                var x = Reservations.FirstOrDefault(r => r.ReservationId == reservationId);
                if (x == null) return false;
                x.Paid = true;
                return true;
            }
        }

        /// <summary>"Sends" an SMS by printing it.</summary>
        public void RvSendSms(string? phone, string? text)
        {
            RvSms[Key(phone)] = text ?? "";
            Log.WriteLine($"SMS to {phone}: {text}");
            Log.Flush();
        }

        /// <summary>The last booking SMS sent to a mobile number (for tests).</summary>
        public string? ReservationSms(string phone)
        {
            lock (this) return RvSms.TryGetValue(Key(phone), out var t) ? t : null;
        }

        public HashSet<long> BkFavoritesOf(string? userId)
        {
            if (!BkFavorites.TryGetValue(userId ?? "", out var f)) BkFavorites[userId ?? ""] = f = new HashSet<long>();
            return f;
        }
    }
}
