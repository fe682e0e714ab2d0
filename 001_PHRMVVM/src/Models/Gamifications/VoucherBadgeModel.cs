/*
 * Extends BadgeModel with a required-points value kept in two forms: the text passed to the setter
 * is stored after DateHelper.ConvertNumberToArabic, and a parsed number is put in
 * BarMaxRequiredPoints. CanbeRedeemed drives the computed RedeemPointsFrameBorderColor the same
 * way as in RedeemBadgesModels.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using Newtonsoft.Json;

namespace PHR_MVVM.Models.Gamifications
{
    public class VoucherBadgeModel : BadgeModel
    {
        private string _requiredPoints;
        /// <summary>
        /// Newtonsoft.Json fills this through the setter, so deserializing a badge produces both
        /// the stored text and BarMaxRequiredPoints.
        /// </summary>
        [JsonProperty("requiredPoints")]
        public string requiredPoints
        {
            get
            {
                return _requiredPoints;
            }
            set
            {
                // BarMaxRequiredPoints is set first, from the text run through
                // ConvertNumberToEnglish. A null value throws at ToString, and if double.Parse
                // throws, the stored text is left unchanged.
                BarMaxRequiredPoints = double.Parse(DateHelper.ConvertNumberToEnglish(value.ToString()));
                SetProperty(ref _requiredPoints, DateHelper.ConvertNumberToArabic(value));
            }
        }

        private bool canBeRedeemed;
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

        public double BarMaxRequiredPoints { get; set; }
    }
}
