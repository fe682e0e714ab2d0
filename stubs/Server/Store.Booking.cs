// Stand-in for the app's backend: specialities, hospitals, doctors and their weekly patterns (store).
using System.Text.Json;

namespace Server
{
    public class BkSpeciality
    {
        public long SpecialityId { get; set; }
        public string? NameEn { get; set; }
        public string? NameAr { get; set; }
        public string? ImagePath { get; set; }
        public bool IsHomeCare { get; set; }
    }

    public class BkCity
    {
        public int Id { get; set; }
        public string? EnName { get; set; }
        public string? ArName { get; set; }
        public int CountryId { get; set; }
    }

    public class BkHospital
    {
        public int ID { get; set; }
        public int CountryId { get; set; }
        public int CityId { get; set; }
        public string? EnName { get; set; }
        public string? ArName { get; set; }
        public string? EnShortName { get; set; }
        public string? ArShortName { get; set; }
        public string? StreetEn { get; set; }
        public string? StreetAr { get; set; }
        public string? NeighborhoodEn { get; set; }
        public string? NeighborhoodAr { get; set; }
        public string? Phone { get; set; }
        public string? Logo { get; set; }
        public string? Email { get; set; }
        public bool ForIntegration { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Name(bool ar) => (ar ? ArName : EnName)!;
        public string Address(bool ar) => ar ? $"{StreetAr}، {NeighborhoodAr}" : $"{StreetEn}, {NeighborhoodEn}";
    }

    /// <summary>A doctor's weekly clinic at a hospital: days of the week (0 = Sunday), hours, fee and slot length. A visiting pattern runs only between its visit dates.</summary>
    public class BkPattern
    {
        public int ID { get; set; }
        public int HospitalID { get; set; }
        public int ConsultationTypeID { get; set; }
        public List<int> Days { get; set; } = new();
        public TimeSpan StartTime { get; set; }
        public TimeSpan EndTime { get; set; }
        public double Price { get; set; }
        public double FollowUpPrice { get; set; }
        public int SlotMinutes { get; set; }
        public int? ClinicTypeID { get; set; }
        public int? QueueingModelId { get; set; }
        public int? VisitStartInDays { get; set; }
        public int? VisitEndInDays { get; set; }
        public DateTime? VisitStart => VisitStartInDays == null ? null : DateTime.Today.AddDays(VisitStartInDays.Value);
        public DateTime? VisitEnd => VisitEndInDays == null ? null : DateTime.Today.AddDays(VisitEndInDays.Value);
        public int Capacity => (int)((EndTime - StartTime).TotalMinutes / SlotMinutes);
        public bool RunsOn(DateTime d) => Days.Contains((int)d.DayOfWeek) && (VisitStart == null || (d.Date >= VisitStart && d.Date <= VisitEnd));
        /// <summary>The slots of one day: (slot id, start, end).</summary>
        public IEnumerable<(int Id, TimeSpan Start, TimeSpan End)> Slots() =>
            Enumerable.Range(0, Capacity).Select(i => (i + 1, StartTime + TimeSpan.FromMinutes(i * SlotMinutes), StartTime + TimeSpan.FromMinutes((i + 1) * SlotMinutes)));
    }

    public class BkDoctor
    {
        public long ID { get; set; }
        public string? NameEn { get; set; }
        public string? NameAr { get; set; }
        public long SpecialityId { get; set; }
        public int GenderID { get; set; }
        public string? TitleEn { get; set; }
        public string? TitleAr { get; set; }
        public int SupervisorLevelId { get; set; }
        public decimal? Rate { get; set; }
        public int Raters { get; set; }
        public string? TipsEn { get; set; }
        public string? TipsAr { get; set; }
        public string? Logo { get; set; }
        public bool IsVisiting { get; set; }
        public List<BkPattern> Patterns { get; set; } = new();
        public string Name(bool ar) => (ar ? NameAr : NameEn)!;
        public string? Title(bool ar) => ar ? TitleAr : TitleEn;
    }

    public class BkPromoCode
    {
        public string? Code { get; set; }
        public int CountryId { get; set; }
        public int Discount { get; set; }
        public int? ConsultationTypeId { get; set; }
    }

    public partial class Store
    {
        List<BkSpeciality>? _bkSpecialities;
        List<BkCity>? _bkCities;
        List<BkHospital>? _bkHospitals;
        List<BkDoctor>? _bkDoctors;
        List<BkPromoCode>? _bkPromoCodes;
        public List<BkSpeciality> BkSpecialities => _bkSpecialities ??= Seed["BookingSpecialities"]?.Deserialize<List<BkSpeciality>>(Json) ?? new();
        public List<BkCity> BkCities => _bkCities ??= Seed["BookingCities"]?.Deserialize<List<BkCity>>(Json) ?? new();
        public List<BkHospital> BkHospitals => _bkHospitals ??= Seed["BookingHospitals"]?.Deserialize<List<BkHospital>>(Json) ?? new();
        public List<BkDoctor> BkDoctors => _bkDoctors ??= Seed["BookingDoctors"]?.Deserialize<List<BkDoctor>>(Json) ?? new();
        public List<BkPromoCode> BkPromoCodes => _bkPromoCodes ??= Seed["BookingPromoCodes"]?.Deserialize<List<BkPromoCode>>(Json) ?? new();

        public BkHospital? BkHospitalOf(int id) => BkHospitals.FirstOrDefault(h => h.ID == id);
        public BkSpeciality? BkSpecialityOf(long id) => BkSpecialities.FirstOrDefault(x => x.SpecialityId == id);
        public BkDoctor? BkDoctorOf(long id) => BkDoctors.FirstOrDefault(d => d.ID == id);
        public BkDoctor? BkDoctorOfPattern(long patternId) => BkDoctors.FirstOrDefault(d => d.Patterns.Any(p => p.ID == patternId));
        public BkPattern? BkPatternOf(long patternId) => BkDoctorOfPattern(patternId)?.Patterns.First(p => p.ID == patternId);

        /// <summary>A doctor's patterns in a country, of a consultation type (0 = any).</summary>
        public IEnumerable<BkPattern> BkPatternsIn(BkDoctor d, int countryId, int consultationType) =>
            d.Patterns.Where(p => BkHospitalOf(p.HospitalID)?.CountryId == countryId && (consultationType == 0 || p.ConsultationTypeID == consultationType));

        /// <summary>The first day from the given date (up to 60 days on) on which the pattern runs.</summary>
        public static DateTime? BkNextDay(BkPattern p, DateTime from) =>
            Enumerable.Range(0, 60).Select(i => from.Date.AddDays(i)).Cast<DateTime?>().FirstOrDefault(d => p.RunsOn(d!.Value));

        /// <summary>The promo code's discount percentage for a country and consultation type; 0 when the code is unknown or does not apply.</summary>
        public int BkPromoDiscount(string? code, int countryId, int consultationType) =>
            BkPromoCodes.FirstOrDefault(c => string.Equals(c.Code, code?.Trim(), StringComparison.OrdinalIgnoreCase) && c.CountryId == countryId
                && (c.ConsultationTypeId == null || c.ConsultationTypeId == consultationType))?.Discount ?? 0;
    }
}
