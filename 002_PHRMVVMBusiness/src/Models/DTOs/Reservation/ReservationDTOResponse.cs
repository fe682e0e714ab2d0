/*
 * Returns the outcome of a reservation: status, ID, ticket number, SMS message, state and a popup
 * model describing steps.
 */
using CustomActions.Common.Cache;

namespace PHR_MVVM.Business.Models.DTOs.Reservation
{
    public class ReservationDTOResponse
    {
        public int ReservationStatus { get; set; }
        public long ReservationID { get; set; }
        public string TicketNumber { get; set; }
        public string SMSMsg { get; set; }
        public StepPopupDTOModel StepsModel { get; set; }
        public int State { get; set; }


    }
}
