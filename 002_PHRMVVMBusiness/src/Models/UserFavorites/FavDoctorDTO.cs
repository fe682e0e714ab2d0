/*
 * Describes a favorite doctor: id, name, logo, gender-based title, availability and rating.
 * SpecialtyId, GenderId and DoctorAverageRate are nullable, so a missing value is null rather than
 * zero.
 */
using PHR_MVVM.Business.Models;

namespace PHR_MVVM.Business.Models.UserFavorites
{
    public class FavDoctorDTO
    {
        public long DoctorID { get; set; }
        public string DoctorName { get; set; }
        public string Logo { get; set; }
        public int? SpecialtyId { get; set; }
        public string TitleRelatedToGender { get; set; }
        public int? GenderId { get; set; }
        public bool IsAvailable { get; set; }
        public decimal? DoctorAverageRate { get; set; }
        public string NoRatingUser { get; set; }
    }
}
