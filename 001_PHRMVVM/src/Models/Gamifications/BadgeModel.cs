/*
 * Holds one badge with names and messages in two languages, an ownership flag and an image path,
 * and derives display text and frame colors from them. The display getters read
 * ApplicationProperties.Language on each access, so they follow the current language without
 * storing any state.
 */
using Newtonsoft.Json;
using CustomActions.Common.Cache;

namespace PHR_MVVM.Models.Gamifications
{
    public class BadgeModel : BaseModel
    {
        public string nameAr { get; set; }
        public string nameEn { get; set; }
        public int id { get; set; }
        public string messageEn { get; set; }
        public string messageAr { get; set; }
        public bool isOwned { get; set; }
        private string _imagePath;
        public string imagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                SetProperty(ref _imagePath, value);
            }
        }

        /// <summary>
        /// The owned and unowned colors share their last six hex digits and differ only in the
        /// leading pair.
        /// </summary>
        public string FrameBorderColor => isOwned ? "#BF045DAD" : "#3D045DAD";
        public string FrameBackgroundColor => isOwned ? "#e2f1ff" : "#eff5f9";

        /// <summary>
        /// Arabic is chosen only when Language equals "ar" exactly; any other value, including
        /// null, gives English, and a null name becomes an empty string.
        /// </summary>
        public string DisplayingName =>
            ApplicationProperties.Language == "ar" ? nameAr ?? string.Empty : nameEn ?? string.Empty;

        public string Message =>
            ApplicationProperties.Language == "ar" ? messageAr ?? string.Empty : messageEn ?? string.Empty;
    }
}
