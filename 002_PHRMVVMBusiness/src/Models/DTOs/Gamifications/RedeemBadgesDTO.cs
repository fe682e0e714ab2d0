/*
 * Describes a redeemable badge with bilingual names and messages, active and inactive images, a
 * redeemed flag and a point requirement. A second type carries a reply message and a success flag.
 */
namespace PHR_MVVM.Business.Models.DTOs.Gamifications
{
   public class RedeemBadgesDTO
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public int Id { get; set; }
        public string ActiveImagePath { get; set; }
        public string InActiveImagePath { get; set; }
        public bool IsRedeemed { get; set; }
        public string BenefitMessageEn { get; set; }
        public string BenefitMessageAr { get; set; }
        public bool IsActive { get; set; }
        public int RequiredPoints { get; set; }
    }

    public class RedeemResponseDTO
    {
        public string message { get; set; }
        public bool isSuccesss { get; set; }
    }
}
