/*
 * Models the gamification score: HealthScoreDTO holds the user's point total and two badge lists.
 * Both badge kinds share the fields of BadgeDTO. Voucher badges add requiredPoints, and encourage
 * badges add nothing.
 */
using System.Collections.Generic;

namespace PHR_MVVM.Business.Models.DTOs.Gamifications
{
    public class BadgeDTO : BaseDTOModel
    {
        public string nameAr { get; set; }
        public string nameEn { get; set; }
        public int id { get; set; }
        public string messageEn { get; set; }
        public string messageAr { get; set; }
        public bool isOwned { get; set; }
        public string imagePath { get; set; }
    }
    public class VoucherBadgeDTO : BadgeDTO
    {
        /// <summary>
        /// Only voucher badges carry a point requirement.
        /// </summary>
        public int requiredPoints { get; set; }

    }
    public class EncourageBadgeDTO : BadgeDTO
    {
    }
    public class HealthScoreDTO
    {
        public int userTotalPoint { get; set; }
        public List<VoucherBadgeDTO> voucherBadges { get; set; }
        public List<EncourageBadgeDTO> courageBadges { get; set; }
    }

}
