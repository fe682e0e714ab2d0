/*
 * Reply to a home-care submission: a status code, a ticket number and a message.
 */
namespace PHR_MVVM.Business.Models.DTOs.HomeCare
{
    public class HomeCareSubmitResponse
    {
        public int ReservationStatus { get; set; }
        public string TicketNumber { get; set; }
        public string Message { get; set; }
    }
}
