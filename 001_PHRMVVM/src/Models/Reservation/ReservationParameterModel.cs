/*
 * Plain property bag holding a doctor ID, a speciality, a consultation type, a root page name,
 * search text and two nullable prices, with no logic or validation of its own.
 */
namespace PHR_MVVM.Models.Reservation
{
    using CustomActions.Common;

    public class ReservationParameterModel
    {
        public long doctorID { get; set; }
        public int specialityID { get; set; }
        public string specialityName { get; set; }
        public ConsultationTypeEnum consultationType { get; set; }
        public string rootPage { get; set; }
        public string SearchText { get; set; }
        public double? Price { get; set; }
        public double? FollowUpPrice { get; set; }
    }
}
