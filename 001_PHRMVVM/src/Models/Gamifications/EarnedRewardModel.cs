/*
 * Carries one earned reward: a bilingual name and message, an image path, the earning date and
 * points. Title and Message pick Arabic when ApplicationProperties.Language is "ar" and English
 * otherwise, and turn a null text into an empty string.
 */
using CustomActions.Common.Cache;
using Newtonsoft.Json;
using System;

namespace PHR_MVVM.Models.Gamifications
{
    public class EarnedRewardModel: BaseModel
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string Title => ApplicationProperties.Language == "ar" ? NameAr ?? string.Empty : NameEn ?? string.Empty;

        public string MessageAr { get; set; }
        public string MessageEn { get; set; }
        public string Message => ApplicationProperties.Language == "ar" ? MessageAr ?? string.Empty : MessageEn ?? string.Empty;

        public string ImagePath { get; set; }
        public DateTime EarnedDate { get; set; }
        public int Points { get; set; }
    }
}
