/*
 * Lists rateable services, each with an ID and Arabic and English names, wrapped by RateTopics.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Rating
{
    public class ServiceRateList
    {
        public int ServiceId { get; set; }
        public string ServiceNameAr { get; set; }
        public string ServiceNameEn { get; set; }
    }

    public class RateTopics
    {
        public List<ServiceRateList> ServiceRateList { get; set; }
    }
}
