/*
 * One rated service: an id, Arabic and English names, and the integer rate given.
 */
using CustomActions.Common.Cache;

namespace PHR_MVVM.Models.Rating
{
    public class UIRatingTopicModel
    {
        public int ServiceId { get; set; }
        public string ServiceNameAr { get; set; }
        public string ServiceNameEn { get; set; }
        /// <summary>
        /// Read-only; returns ServiceNameAr when ApplicationProperties.Language is "ar" and
        /// ServiceNameEn for any other value, including null.
        /// </summary>
        public string ServiceName
        {
            get
            {
                if (CustomActions.Common.Cache.ApplicationProperties.Language == "ar")
                {
                    return ServiceNameAr;
                }
                else
                {
                    return ServiceNameEn;
                }
            }
        }
        public int ServiceRate { get; set; }
    }
}
