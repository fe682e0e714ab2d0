/*
 * Describes one redeemable badge: a bilingual name and benefit text, two image paths, required
 * points and two flags. Every display member is computed on read: IsRedeemed selects the frame
 * colors and which image shows, the language selects the text, and CanbeRedeemed selects the
 * points frame color.
 */
using CustomActions.Common.Cache;
using Newtonsoft.Json;

namespace PHR_MVVM.Models.Gamifications
{
    public class RedeemBadgesModels: BaseModel
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public int Id { get; set; }
        public string ActiveImagePath { get; set; }
        public string InActiveImagePath { get; set; }
        public bool IsRedeemed { get; set; }

        public string FrameBorderColor => IsRedeemed ? "#BF045DAD" : "#3D045DAD";
        public string FrameBackgroundColor => IsRedeemed ? "#e2f1ff" : "#eff5f9";
        private bool canBeRedeemed;
        /// <summary>
        /// Setting this also raises a change for RedeemPointsFrameBorderColor, because that getter
        /// reads this flag rather than a field of its own.
        /// </summary>
        public bool CanbeRedeemed
        {
            get
            {
                return canBeRedeemed;
            }
            set
            {
                SetProperty(ref canBeRedeemed, value);
                RaisePropertyChanged(nameof(RedeemPointsFrameBorderColor));
            }
        }

        private string redeemPointsFrameBorderColor;
        public string RedeemPointsFrameBorderColor
        {
            get
            {
                return CanbeRedeemed ? "#99c051" : "#1196d8";
            }
            set
            {
                SetProperty(ref redeemPointsFrameBorderColor, value);
            }
        }


        public string DisplayingName => ApplicationProperties.Language == "ar" ? NameAr ?? string.Empty : NameEn ?? string.Empty;
        /// <summary>
        /// A redeemed badge shows ActiveImagePath and an unredeemed one shows InActiveImagePath; a
        /// missing path becomes an empty string.
        /// </summary>
        public string DisplayingImage => IsRedeemed ? ActiveImagePath ?? string.Empty : InActiveImagePath ?? string.Empty;
        public string BenefitMessageEn { get; set; }
        public string BenefitMessageAr { get; set; }
        /// <summary>
        /// Arabic benefit text is used only when Language is exactly "ar"; a null or other language
        /// value falls back to English.
        /// </summary>
        public string Benifit => ApplicationProperties.Language == "ar" ? BenefitMessageAr ?? string.Empty : BenefitMessageEn ?? string.Empty;


        public int RequiredPoints { get; set; }
    }
}
