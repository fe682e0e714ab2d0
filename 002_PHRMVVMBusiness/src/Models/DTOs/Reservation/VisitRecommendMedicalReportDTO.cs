/*
 * Combines a medical report text with the list of visit recommendations that go with it.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Reservation
{
    public class VisitRecommendMedicalReportDTO
    {
        public string MedicalReport { get; set; }

        /// <summary>
        /// Starts as an empty list on every new instance, so it is only null if null is assigned.
        /// </summary>
        public List<VisitRecommendList> VisitRecommendList { get; set; } = new List<VisitRecommendList>();
    }
}
