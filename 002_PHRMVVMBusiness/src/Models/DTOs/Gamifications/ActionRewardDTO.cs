/*
 * Maps a reward payload through Newtonsoft.Json attributes: the points earned, the triggering
 * action and the list of badges earned. EarnedEncourageBadgesDTO inherits the id, names and
 * messages of ActionDTO and adds an image, an ownership flag and a date.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PHR_MVVM.Business.Models.DTOs.Gamifications
{
    public class ActionRewardDTO
    {

        [JsonProperty("earnedPoint")]
        public int EarnedPoint { get; set; }
        [JsonProperty("action")]
        public ActionDTO EarnedPointsDTO { get; set; }
        [JsonProperty("earnedCourage")]
        public List<EarnedEncourageBadgesDTO> EarnedBadgesListDTO { get; set; }
    }

    public class ActionDTO
    {
        [JsonProperty("id")]
        public int Id { get; set; }
        [JsonProperty("nameAr")]
        public string NameAr { get; set; }
        [JsonProperty("nameEn")]
        public string NameEn { get; set; }
        [JsonProperty("messageAr")]
        public string MessageAr { get; set; }
        [JsonProperty("messageEn")]
        public string MessageEn { get; set; }
    }
    public class EarnedEncourageBadgesDTO : ActionDTO
    {
        [JsonProperty("activeImage")]
        public string ImagePath { get; set; }
        /// <summary>
        /// The JSON key "action" binds a bool here, while in ActionRewardDTO the same key binds an
        /// ActionDTO object.
        /// </summary>
        [JsonProperty("action")]
        public bool IsOwned { get; set; }
        [JsonProperty("earnedDate")]
        public DateTime EarnedDate { get; set; }
    }
}
