// Stand-in for the app's backend: home care requests (endpoints.md §11).
using System.Text.Json.Nodes;

namespace Server
{
    public static partial class Program
    {
        static bool HcArabic(Req r) => bool.TryParse(r["IsArabic"], out var ar) && ar;

        static readonly Dictionary<string, Func<Req, Store, object?>> HomeCareHandlers = new(StringComparer.OrdinalIgnoreCase)
        {
            ["GetHomeCareTypesURL"] = (r, s) => Ok(s.HcSection("HomeCareTypes")
                .Where(t => t!["CountryIds"]!.AsArray().Any(c => c!.ToString() == r["CountryId"]))
                .OrderBy(t => (int)t!["OrderNum"]!)
                .Select(t => new { Id = (int)t!["Id"]!, VisitTypeName = (string?)t[HcArabic(r) ? "NameAr" : "NameEn"], OrderNum = (int)t["OrderNum"]!, ActionCode = (string?)t["ActionCode"] })),
            ["NurseShiftDurationURl"] = (r, s) => Ok(s.HcSection("HomeCareNurseShifts")
                .Select(t => new { Id = (int)t!["Id"]!, NurseShiftName = (string?)t[HcArabic(r) ? "NameAr" : "NameEn"], IsChecked = false })),
            ["GetHomeCareShiftPeriod"] = (r, s) => Ok(s.HcSection("HomeCareShiftPeriods")),
            // The city's hotline, or null (the app then shows its own number).
            ["GetHotlineByCityId"] = (r, s) => Ok((string?)s.HcSection("HomeCareHotlines").FirstOrDefault(h => h!["CityId"]!.ToString() == r["cityId"])?["Phone"]),
            // Confirmed (2) with a ticket number, or InvalidPromocode (6) when the promo code is not one of the seed's
            // BookingPromoCodes for the country and for home care (consultation type 4) or any type.
            ["SubmitHomeCareRequest"] = (r, s) =>
            {
                var promo = r["PromoCode"];
                var valid = string.IsNullOrEmpty(promo) || s.HcSection("BookingPromoCodes").Any(p => string.Equals((string?)p!["Code"], promo.Trim(), StringComparison.OrdinalIgnoreCase)
                    && p["CountryId"]?.ToString() == r["CountryId"] && (p["ConsultationTypeId"] == null || p["ConsultationTypeId"]!.ToString() == "4"));
                var ar = bool.TryParse(r["SMSIsArabic"], out var a) && a;
                var req = new HcRequest { Request = r.Body?.DeepClone(), ReservationStatus = valid ? 2 : 6, CreatedAt = DateTime.Now };
                if (valid) req.TicketNumber = $"HC-{1001 + s.HomeCareRequests.Count(x => x.TicketNumber != null)}";
                req.Message = valid
                    ? (ar ? $"تم استلام طلبك برقم {req.TicketNumber} وسنتواصل معك قريبا" : $"Your request {req.TicketNumber} has been received; we will call you soon.")
                    : (ar ? "كود الخصم غير صحيح" : "Invalid promo code");
                s.HomeCareRequests.Add(req);
                return Ok(new { req.ReservationStatus, req.TicketNumber, req.Message });
            },
        };
    }
}
