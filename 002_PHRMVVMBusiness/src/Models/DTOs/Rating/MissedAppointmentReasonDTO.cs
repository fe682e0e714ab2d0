/*
 * Carries a user's reason for missing a reservation, as a reason ID plus free text.
 */
namespace PHR_MVVM.Business.Models.DTOs.Rating
{
    public class MissedAppointmentReasonDTO
    {
        public int ReservationId { get; set; }
        public string UserId { get; set; }
        public int ReasonId { get; set; }
        public string ReasonText { get; set; }
    }
}
