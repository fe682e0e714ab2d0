/*
 * Describes one visit recommendation: a type ID with Arabic and English type names, and the
 * recommended item with its dose and duration.
 */
namespace PHR_MVVM.Business.Models.DTOs.Reservation
{
    public class VisitRecommendList
    {
        public int VisitRecommendTypeId { get; set; }
        public string VisitRecommendTypeNameEn { get; set; }
        public string VisitRecommendTypeNameAr { get; set; }
        public string RecommendName { get; set; }
        public string RecommendDose { get; set; }
        public string RecommendDuration { get; set; }
    }
}
