// Stand-in for the app's backend: offers (endpoints.md §8).
namespace Server
{
    public static partial class Program
    {
        /// <summary>An offer as the app's OfferModel, with its category names, discount and hospitals.</summary>
        static object OfferModel(Store s, OfferItem o, string own)
        {
            var c = s.OfferCategories.FirstOrDefault(x => x.Id == o.CategoryId);
            return new
            {
                o.Id, o.NameAr, o.NameEn, o.DescriptionAr, o.DescriptionEn,
                ImageArUrl = own + o.ImageArUrl, ImageEnUrl = own + o.ImageEnUrl,
                o.CategoryId, CategoryNameAr = c?.NameAr, CategoryNameEn = c?.NameEn,
                o.FromDate, o.ToDate, o.OldPrice, o.NewPrice,
                DiscountPercentage = OfferDiscount(o), o.IsTopOffer,
                Hospitals = s.BkHospitals.Where(h => o.HospitalIds.Contains(h.ID)).Select(h => new { Id = h.ID, NameAr = h.ArName, NameEn = h.EnName, ShortNameAr = h.ArShortName, ShortNameEn = h.EnShortName }).ToList(),
            };
        }

        static float OfferDiscount(OfferItem o) => o.OldPrice > 0 ? MathF.Round((o.OldPrice - o.NewPrice) * 100 / o.OldPrice) : 0;

        /// <summary>The running offers of a country.</summary>
        static IEnumerable<OfferItem> RunningOffers(Store s, int countryId) =>
            s.Offers.Where(o => o.CountryId == countryId && o.FromDate <= DateTime.Now && o.ToDate >= DateTime.Today);

        static readonly Dictionary<string, Func<Req, Store, object?>> OfferHandlers = new(StringComparer.OrdinalIgnoreCase)
        {
            ["GetOfferCategoriesURL"] = (r, s) => EngNew(s.OfferCategories.Select(c => new { c.Id, c.NameAr, c.NameEn, ImageArUrl = r.Own + c.ImageArUrl, ImageEnUrl = r.Own + c.ImageEnUrl })),
            ["GetHotOfferURL"] = (r, s) => EngNew(RunningOffers(s, EngInt(r["countryId"])).Where(o => o.IsTopOffer).Select(o => OfferModel(s, o, r.Own))),
            ["GetOfferByCategoryURL"] = (r, s) => EngNew(RunningOffers(s, EngInt(r["countryId"])).Where(o => o.CategoryId == EngInt(r["categoryId"])).Select(o => OfferModel(s, o, r.Own))),
            // The offer's related offers, or else the others of its category.
            ["GetRelatedOfferURL"] = (r, s) =>
            {
                var offer = s.Offers.FirstOrDefault(o => o.Id == EngInt(r["offerId"]));
                if (offer == null) return EngNew(null, false, "Offer not found");
                var others = RunningOffers(s, EngInt(r["countryId"])).Where(o => o.Id != offer.Id).ToList();
                var related = others.Where(o => offer.RelatedOfferIds.Contains(o.Id)).ToList();
                if (related.Count == 0) related = others.Where(o => o.CategoryId == offer.CategoryId).ToList();
                return EngNew(related.Select(o => OfferModel(s, o, r.Own)));
            },
            // Answers the new booking's id; 0 when the offer or hospital is unknown.
            ["BookOfferURL"] = (r, s) =>
            {
                var offer = s.Offers.FirstOrDefault(o => o.Id == EngInt(r["OfferId"]));
                var bu = EngInt(r["BusinessUnitId"]);
                if (offer == null || !offer.HospitalIds.Contains(bu)) return EngNew(0, false, "This offer is not available at the chosen hospital");
                var b = new OfferBooking
                {
                    Id = s.OfferBookings.Select(x => x.Id).DefaultIfEmpty(0).Max() + 1,
                    OfferId = offer.Id, UserId = r["UserId"], PatientName = r["PatientName"], PatientPhone = r["PatientPhone"],
                    CountryId = EngInt(r["CountryId"]), BusinessUnitId = bu, BookingDate = DateTime.Now,
                };
                s.OfferBookings.Add(b);
                s.AddNotification(b.UserId, 3, "Offer", "Offer booked", "تم حجز العرض",
                    $"Your booking of \"{offer.NameEn}\" is confirmed.", $"تم تأكيد حجزك لعرض \"{offer.NameAr}\".", "files/notifications/offer.png");
                return EngNew(b.Id);
            },
            ["GetMyOfferURL"] = (r, s) => EngNew(s.OfferBookings.Where(b => b.UserId == r["userId"]).OrderByDescending(b => b.BookingDate).Select(b =>
            {
                var o = s.Offers.First(x => x.Id == b.OfferId);
                var h = s.BkHospitalOf(b.BusinessUnitId);
                return new
                {
                    b.Id, b.OfferId, OfferData = OfferModel(s, o, r.Own), b.PatientName, b.PatientPhone, b.BookingDate,
                    PaymentMethodID = b.PriceStateID == 1 ? (int?)1 : null, b.PaymentDateTime,
                    o.OldPrice, o.NewPrice, DiscountPercentage = OfferDiscount(o), b.PriceStateID, b.CountryId,
                    IsEnded = o.ToDate < DateTime.Today,
                    BusinessUnitArName = h?.ArName, BusinessUnitEnName = h?.EnName,
                    BusinessUnitArShortName = h?.ArShortName, BusinessUnitEnShortName = h?.EnShortName,
                };
            })),
            ["DeleteOfferURL"] = (r, s) =>
            {
                var removed = s.OfferBookings.RemoveAll(b => b.Id == EngInt(r["bookedOfferId"])) > 0;
                return EngNew(removed, removed, removed ? null : "Booking not found");
            },
        };
    }
}
