/*
 * Carries a user's complaint: the user id, a reason id and the text.
 */
namespace PHR_MVVM.Business.Models.DTOs.Complain
{
    public class ComplainModel
    {
        public string UserId { get; set; }
        public int ReasonId { get; set; }
        public string CompaintText { get; set; }
    }
}
