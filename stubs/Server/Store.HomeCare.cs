// Stand-in for the app's backend: home care requests (store).
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>A submitted home-care request (the app's HomeCareSubmitRequest) with the answer given.</summary>
    public class HcRequest
    {
        public JsonNode? Request { get; set; }
        public int ReservationStatus { get; set; }
        public string? TicketNumber { get; set; }
        public string? Message { get; set; }
        public DateTime CreatedAt { get; set; }
    }

    public partial class Store
    {
        public List<HcRequest> HomeCareRequests { get; } = new();
        public JsonArray HcSection(string name) => Seed[name]?.AsArray() ?? new();
    }
}
