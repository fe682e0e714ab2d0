// Stand-in for the app's backend: offers (store).
using System.Text.Json;

namespace Server
{
    public class OfferCategory
    {
        public int Id { get; set; }
        public string? NameAr { get; set; }
        public string? NameEn { get; set; }
        public string? ImageArUrl { get; set; }
        public string? ImageEnUrl { get; set; }
    }

    public class OfferItem
    {
        public int Id { get; set; }
        public int CountryId { get; set; }
        public int CategoryId { get; set; }
        public string? NameAr { get; set; }
        public string? NameEn { get; set; }
        public string? DescriptionAr { get; set; }
        public string? DescriptionEn { get; set; }
        public string? ImageArUrl { get; set; }
        public string? ImageEnUrl { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }
        public float OldPrice { get; set; }
        public float NewPrice { get; set; }
        public bool IsTopOffer { get; set; }
        /// <summary>Booking hospitals (BookingHospitals ids) where the offer is given.</summary>
        public List<int> HospitalIds { get; set; } = new();
        public List<int> RelatedOfferIds { get; set; } = new();
    }

    /// <summary>An offer booked by a user. PriceStateID: 1 paid, 2 not paid yet.</summary>
    public class OfferBooking
    {
        public int Id { get; set; }
        public int OfferId { get; set; }
        public string? UserId { get; set; }
        public string? PatientName { get; set; }
        public string? PatientPhone { get; set; }
        public int CountryId { get; set; }
        public int BusinessUnitId { get; set; }
        public DateTime BookingDate { get; set; }
        public int PriceStateID { get; set; } = 2;
        public DateTime PaymentDateTime { get; set; }
    }

    public partial class Store
    {
        List<OfferCategory>? _offerCategories;
        List<OfferItem>? _offers;
        public List<OfferCategory> OfferCategories => _offerCategories ??= Seed["OfferCategories"]?.Deserialize<List<OfferCategory>>(Json) ?? new();
        public List<OfferItem> Offers => _offers ??= Seed["Offers"]?.Deserialize<List<OfferItem>>(Json) ?? new();
        public List<OfferBooking> OfferBookings { get; } = new();

        /// <summary>Marks a booked offer paid (for a test's own call: the payment page is not processed here).</summary>
        public bool MarkOfferPaid(int bookedOfferId)
        {
            lock (this)
            {
                var b = OfferBookings.FirstOrDefault(x => x.Id == bookedOfferId);
                if (b == null) return false;
                b.PriceStateID = 1;
                b.PaymentDateTime = DateTime.Now;
                return true;
            }
        }
    }
}
