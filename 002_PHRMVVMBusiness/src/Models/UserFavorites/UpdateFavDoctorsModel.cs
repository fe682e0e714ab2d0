/*
 * Sets or clears a doctor as favorite for a user through IsFavorite.
 */
using PHR_MVVM.Business.Models;

namespace PHR_MVVM.Business.Models.UserFavorites
{
    public class UpdateFavDoctorsModel
    {
        public string UserId { get; set; }
        public long DoctorId { get; set; }
        public bool IsFavorite { get; set; }
    }
}
