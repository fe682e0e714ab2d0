/*
 * Wraps a list of timeline allergy entries under the allergiesHistoryList property.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.MedicalHistory
{
    public class TimelineAllergyModelList
    {
        public List<TimelineAllergyModel> allergiesHistoryList { get; set; }
    }
}
