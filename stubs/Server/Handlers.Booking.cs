// Stand-in for the app's backend: specialities, doctors, search, slots (endpoints.md §4).
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    public static partial class Program
    {
        static readonly CultureInfo BkEn = CultureInfo.GetCultureInfo("en-US");
        static bool BkBool(string? v) => string.Equals(v, "true", StringComparison.OrdinalIgnoreCase);
        static int BkInt(string? v) => int.TryParse(v, out var n) ? n : 0;
        static long BkLong(string? v) => long.TryParse(v, out var n) ? n : 0;
        static DateTime BkDay(string? v) => DateTime.TryParse(v, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.Date : DateTime.Today;
        static string BkTime(TimeSpan t) => DateTime.Today.Add(t).ToString("hh:mm tt", BkEn);
        static object BkNew(object? data, bool ok = true, string? error = null) => new { IsSuccess = ok, Data = data, UserErrorMessage = error };

        static string? BkCurrency(Store s, int countryId, bool ar) =>
            s.PfCountries.FirstOrDefault(c => c!["ID"]!.GetValue<int>() == countryId)?[ar ? "CurrencyAr" : "CurrencyEn"]?.GetValue<string>();

        static string? BkSpecName(Store s, long id, bool ar) => s.BkSpecialityOf(id) is { } x ? (ar ? x.NameAr : x.NameEn) : null;

        static object BkImage(int type, string? path) => new { ImageType = type, ImagePath = path };

        /// <summary>A doctor's or hospital's image as the app reads it: an absolute address.</summary>
        static string? BkUrl(Req r, string? path) => path == null ? null : r.Own + path;

        /// <summary>A doctor as the lists show it (DoctorDTO): per hospital, each pattern on its next day from the given day (visiting patterns on their visit dates).</summary>
        static object? BkListDoctor(Req r, Store s, BkDoctor d, int countryId, int type, DateTime day, bool ar, List<int>? hospitalIds)
        {
            var hospitals = s.BkPatternsIn(d, countryId, type)
                .Where(p => hospitalIds == null || hospitalIds.Count == 0 || hospitalIds.Contains(p.HospitalID))
                .Select(p => (p, on: d.IsVisiting ? (p.VisitEnd >= DateTime.Today ? p.VisitStart : null) : Store.BkNextDay(p, day)))
                .Where(x => x.on != null)
                .GroupBy(x => x.p.HospitalID)
                .Select(g =>
                {
                    var h = s.BkHospitalOf(g.Key)!;
                    return new
                    {
                        HospitalID = h.ID, HospitalName = h.Name(ar), HospitalLogo = h.Logo, HospitalStreet = ar ? h.StreetAr : h.StreetEn, h.ForIntegration,
                        HopspitalPhoneNumber = h.Phone, HospitalAddress = h.Address(ar),
                        Patterns = g.OrderBy(x => x.on).ThenBy(x => x.p.StartTime).Select(x => new
                        {
                            PatternID = x.p.ID, ADSPatternID = h.ForIntegration ? x.p.ID + 5000 : 0, HospitalID = h.ID, HospitalName = h.Name(ar), HospitalAddress = h.Address(ar),
                            HospitalLogo = h.Logo, StartDate = x.p.VisitStart, SendDate = x.on, EndDate = x.p.VisitEnd, x.p.StartTime, x.p.EndTime, Date = x.on,
                            DayofWeek = (int)x.on!.Value.DayOfWeek, IsVisitingPattern = d.IsVisiting, IsAvailableNow = d.IsVisiting || x.on == day,
                            NearestAppoiment = x.on.Value.ToString("ddd dd/MM", ar ? CultureInfo.GetCultureInfo("ar-EG") : BkEn), isArabic = ar,
                            ConsultaionTypeID = x.p.ConsultationTypeID, x.p.Price, Currency = BkCurrency(s, countryId, ar), x.p.ClinicTypeID, x.p.QueueingModelId,
                        }).ToList(),
                        Available = g.Any(x => x.on == day),
                    };
                }).ToList();
            if (hospitals.Count == 0) return null;
            return new
            {
                DoctorID = d.ID, DoctorName = d.Name(ar), SpecialtyId = (int)d.SpecialityId, SpecialtyName = BkSpecName(s, d.SpecialityId, ar), Logo = BkUrl(r, d.Logo), IsFavorite = false,
                IsExlusive = false, IsVisiting = d.IsVisiting, d.SupervisorLevelId, ISExclusive = false, SupervisorLevelName = d.Title(ar), d.GenderID,
                TitleRelatedToGender = d.Title(ar), MarketingTips = ar ? d.TipsAr : d.TipsEn, Hospitals = hospitals, DoctorAverageRate = d.Rate, NoRatingUser = d.Raters.ToString(),
            };
        }

        /// <summary>A page of doctors (DoctorListResponseDTO); those free on the day come first.</summary>
        static object BkDoctorPage(IEnumerable<object?> doctors, int page, int size, DateTime day, object? hospitalsList, bool withList = true)
        {
            var all = doctors.Where(x => x != null).Select(x => JsonSerializer.SerializeToNode(x, Store.Json)!.AsObject())
                .Select(x => (x, free: x["Hospitals"]!.AsArray().Count(h => h!.AsObject().Remove("Available", out var a) && a!.GetValue<bool>()) > 0))
                .OrderByDescending(t => t.free).ThenBy(t => t.x["DoctorName"]!.GetValue<string>()).Select(t => t.x).ToList();
            if (page < 1) page = 1;
            if (size < 1) size = Math.Max(all.Count, 1);
            return new
            {
                minDate = all.SelectMany(x => x["Hospitals"]!.AsArray().SelectMany(h => h!["Patterns"]!.AsArray())).Select(p => p!["SendDate"]!.GetValue<DateTime>())
                    .DefaultIfEmpty(day).Min().ToString("yyyy-MM-dd"),
                totalCount = all.Count,
                List = withList ? all.Skip((page - 1) * size).Take(size) : Enumerable.Empty<JsonObject>(),
                HospitalsList = hospitalsList,
                showMore = all.Count > page * size,
            };
        }

        static readonly Dictionary<string, Func<Req, Store, object?>> BookingHandlers = new(StringComparer.OrdinalIgnoreCase)
        {
            // The specialities offered in a country: in clinic / online when a doctor there has such a pattern.
            ["GetSpecs"] = (r, s) =>
            {
                var ar = BkBool(r["isArabic"]);
                var country = BkInt(r["countryID"]);
                bool Has(BkSpeciality x, int type) => s.BkDoctors.Any(d => d.SpecialityId == x.SpecialityId && s.BkPatternsIn(d, country, type).Any());
                return Ok(s.BkSpecialities.Select(x => new
                {
                    x.SpecialityId, SpecialtyName = ar ? x.NameAr : x.NameEn, x.ImagePath, IsPhysical = Has(x, 1), IsOnline = Has(x, 2), IsHomeCare = x.IsHomeCare,
                }));
            },
            ["GetDoctorsListBySpeciality"] = (r, s) =>
            {
                var ar = BkBool(r["IsArabic"]);
                var country = BkInt(r["CountryID"]);
                var type = BkInt(r["ConsultaionTypeID"]);
                var spec = BkLong(r["SpecialityID"]);
                var day = BkDay(r["Date"]);
                var ids = r.Body?.AsObject().FirstOrDefault(p => p.Key.Equals("HospitalIds", StringComparison.OrdinalIgnoreCase)).Value?.Deserialize<List<int>>();
                var doctors = s.BkDoctors.Where(d => d.SpecialityId == spec && (!d.IsVisiting || BkBool(r["GetVisitingDoctors"])))
                    .Select(d => BkListDoctor(r, s, d, country, type, day, ar, ids));
                var hospitals = !BkBool(r["GetHospitalsList"]) ? null : s.BkHospitals
                    .Where(h => h.CountryId == country && s.BkDoctors.Any(d => d.SpecialityId == spec && d.Patterns.Any(p => p.HospitalID == h.ID && p.ConsultationTypeID == type)))
                    .Select(h => new { h.ID, Name = h.Name(ar), ShowLogo = true, IsSelected = ids?.Contains(h.ID) == true, DefaultImagesModel = BkImage(3, h.Logo) });
                return Ok(BkDoctorPage(doctors, BkInt(r["Page"]), BkInt(r["PageSize"]), day, hospitals));
            },
            ["GetVisitingDoctorsByCountryWidget"] = (r, s) =>
            {
                var ar = BkBool(r["isArabic"]);
                var country = BkInt(r["countryId"]);
                // getList=False asks only for the count.
                return Ok(BkDoctorPage(s.BkDoctors.Where(d => d.IsVisiting).Select(d => BkListDoctor(r, s, d, country, BkInt(r["consultaionTypeId"]), DateTime.Today, ar, null)),
                    BkInt(r["pageNumber"]), BkInt(r["pageSize"]), DateTime.Today, null, r["getList"] == null || BkBool(r["getList"])));
            },
            // The doctor's hospitals with the pattern days of one more week: countDays 7 = the next 7 days, 14 = the 7 after them, ...
            ["GetProfile"] = (r, s) =>
            {
                var d = s.BkDoctorOf(BkLong(r["doctorId"]));
                if (d == null) return Env(404, null);
                var ar = BkBool(r["isArabic"]);
                var country = BkInt(r["countryId"]);
                var count = BkInt(r["countDays"]) is > 0 and var n ? n : 7;
                var days = Enumerable.Range(Math.Max(count - 7, 0), Math.Min(count, 7)).Select(i => DateTime.Today.AddDays(i)).ToList();
                var hospitals = s.BkPatternsIn(d, country, BkInt(r["consultationTypeID"])).GroupBy(p => p.HospitalID).Select(g =>
                {
                    var h = s.BkHospitalOf(g.Key)!;
                    var on = d.IsVisiting
                        ? g.Where(p => p.VisitEnd >= DateTime.Today).Select(p => (p, day: p.VisitStart!.Value))
                        : days.SelectMany(day => g.Where(p => p.RunsOn(day)).Select(p => (p, day)));
                    return new
                    {
                        h.ID, Name = h.Name(ar), Description = ar ? h.NeighborhoodAr : h.NeighborhoodEn, Address = h.Address(ar), BusinessUnitPhoneNumber = h.Phone,
                        h.ForIntegration, DefaultImagesModel = BkImage(3, BkUrl(r, h.Logo)),
                        Patterns = on.OrderBy(x => x.day).ThenBy(x => x.p.StartTime).Select(x => new
                        {
                            x.p.ID, StartDate = x.p.VisitStart, EndDate = x.p.VisitEnd, x.p.StartTime, x.p.EndTime, Date = x.day, Time = $"{BkTime(x.p.StartTime)} - {BkTime(x.p.EndTime)}",
                            ADS_ID = h.ForIntegration ? x.p.ID + 5000 : (long?)null, x.p.Price, FlowUpPrice = x.p.FollowUpPrice, Currency = BkCurrency(s, country, ar),
                            x.p.ClinicTypeID, x.p.QueueingModelId,
                        }).ToList(),
                    };
                }).ToList();
                return Ok(new
                {
                    d.ID, Name = d.Name(ar), Role = d.Title(ar), MarketingTips = ar ? d.TipsAr : d.TipsEn, MainSpeciality = BkSpecName(s, d.SpecialityId, ar),
                    SupervisoryLevel = d.Title(ar), d.GenderID, d.IsVisiting, DefaultImagesModel = BkImage(d.GenderID == 2 ? 2 : 1, BkUrl(r, d.Logo)), Hospitals = hospitals,
                    SpecialityId = (int)d.SpecialityId, DoctorAverageRate = d.Rate, NoRatingUser = d.Raters.ToString(),
                });
            },
            // The pattern's slots on a day; a slot booked by anyone is not available.
            ["GetDividePatternSlots"] = (r, s) =>
            {
                var p = s.BkPatternOf(BkLong(r["patternId"]));
                var day = BkDay(r["reservationDate"]);
                if (p == null || !p.RunsOn(day)) return Ok(new { Status = "NoSlots", Slots = Array.Empty<object>() });
                var taken = s.RvActive(p.ID, day).Select(x => x.SlotId).ToHashSet();
                return Ok(new { Status = "Success", Slots = p.Slots().Select(x => new { slot_Id = x.Id, Start_Date = x.Start, End_Date = x.End, isAvailable = !taken.Contains(x.Id) }) });
            },
            ["CheckPatternIsFullyBooked"] = (r, s) =>
            {
                var p = s.BkPatternOf(BkLong(r["patternId"]));
                return p == null ? BkNew(false, false, "No such clinic") : BkNew(s.RvFullyBooked(p, BkDay(r["reservationDate"])));
            },
            ["GetCitiesByCountryId"] = (r, s) => Ok(s.BkCities.Where(c => c.CountryId == BkInt(r["countryId"]))),
            ["GetHospitalByCountry"] = (r, s) => Ok(s.BkHospitals.Where(h => h.CountryId == BkInt(r["countryId"])).Select(h => new
            {
                BU_ID = h.ID, h.CountryId, h.ArName, h.EnName, BusinessUnitName = h.EnName, IsActive = true, CallCenterEmail = h.Email, DigitalMarketEmail = h.Email,
                h.ArShortName, h.EnShortName, MapLink = $"https://maps.google.com/?q={h.Latitude.ToString(CultureInfo.InvariantCulture)},{h.Longitude.ToString(CultureInfo.InvariantCulture)}",
                HospitalLogoPath = h.Logo, h.NeighborhoodEn, h.NeighborhoodAr, h.StreetEn, h.StreetAr, h.ForIntegration, OnlineConsultationCoordinatorEmail = h.Email,
            })),
            ["GetRecommendedDocs"] = (r, s) =>
            {
                var country = BkInt(r["countryId"]);
                return BkNew(s.BkDoctors.Where(d => d.SpecialityId == BkLong(r["specialtyId"]) && s.BkPatternsIn(d, country, 0).Any()).Select(d => new
                {
                    DoctorID = (int)d.ID, DoctorNameAr = d.NameAr, DoctorNameEn = d.NameEn, ImagePath = d.Logo, d.GenderID,
                    SpecialtyNameEn = BkSpecName(s, d.SpecialityId, false), SpecialtyNameAr = BkSpecName(s, d.SpecialityId, true),
                    DoctorHospitalDataDTO = s.BkPatternsIn(d, country, 0).Select(p => s.BkHospitalOf(p.HospitalID)!).Distinct()
                        .Select(h => new { Hospitallogo = h.Logo, HospitalNameAr = h.ArName, HospitalEnName = h.EnName }),
                }));
            },
            // Doctors with a clinic in the country whose English or Arabic name holds the text.
            ["GetSearchDoctor"] = (r, s) =>
            {
                var ar = BkBool(r["isArabic"]);
                var country = BkInt(r["CountryId"]);
                var text = (r["Text"] ?? "").Trim();
                var favorites = s.BkFavoritesOf(r["userId"]);
                return Ok(s.BkDoctors.Where(d => s.BkPatternsIn(d, country, 0).Any() && (d.NameEn!.Contains(text, StringComparison.OrdinalIgnoreCase) || d.NameAr!.Contains(text)))
                    .Select(d => new
                    {
                        IsFavorite = favorites.Contains(d.ID), DoctorId = d.ID, DoctorName = d.Name(ar), ImagePath = BkUrl(r, d.Logo), Title = d.Title(ar), d.GenderID,
                        icon = s.BkSpecialityOf(d.SpecialityId)?.ImagePath, DoctorAverageRate = d.Rate, NoRatingUser = d.Raters.ToString(),
                        DefaultImagesModel = BkImage(d.GenderID == 2 ? 2 : 1, BkUrl(r, d.Logo)),
                        HospitalDataList = s.BkPatternsIn(d, country, 0).Select(p => s.BkHospitalOf(p.HospitalID)!).Distinct().Select(h => new { Hospitallogo = h.Logo, HospitalName = h.Name(ar) }),
                        IsActive = true, IsDeleted = false,
                    }));
            },
            ["GetSearchSpecialty"] = (r, s) =>
            {
                var country = BkInt(r["CountryId"]);
                var text = (r["Text"] ?? "").Trim();
                return Ok(s.BkSpecialities.Where(x => s.BkDoctors.Any(d => d.SpecialityId == x.SpecialityId && s.BkPatternsIn(d, country, 0).Any())
                        && (x.NameEn!.Contains(text, StringComparison.OrdinalIgnoreCase) || x.NameAr!.Contains(text)))
                    .Select(x => new { SpecialtyId = x.SpecialityId, SpecialtyArName = x.NameAr, SpecialtyEnName = x.NameEn, x.ImagePath }));
            },
            ["GetPaymentMetods"] = (r, s) => Ok(s.Seed["BookingPaymentMethods"]!.AsArray()
                .Where(m => m!["CountryId"]!.GetValue<int>() == BkInt(r["CountryID"]) && m["ConsultationTypeId"]!.GetValue<int>() == BkInt(r["ConsultationTypeID"]))),
            // Data = the discount percentage; an unknown code (or one for another country or consultation type) is not a success.
            ["CheckPromocode"] = (r, s) =>
            {
                var discount = s.BkPromoDiscount(r["PromoCode"], BkInt(r["CountryId"]), BkInt(r["ConsultaionTypeId"]));
                return BkNew(discount, discount > 0, discount > 0 ? null : "Invalid promo code");
            },
        };
    }
}
