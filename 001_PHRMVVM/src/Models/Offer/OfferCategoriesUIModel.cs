/*
 * One offer category with bilingual names and image URLs. Name and Image return the side that
 * matches the app language, or an empty string when that side is null, and never fall back to the
 * other language.
 */
using CustomActions.Common.Cache;

namespace PHR_MVVM.Models.Offer
{
    public class OfferCategoriesUIModel : BaseModel
    {
        public int Id { get; set; }
        public string Name
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? NameAr ?? string.Empty : NameEn ?? string.Empty;
            }
        }

        public string Image
        {
            get
            {
                return ApplicationProperties.Language == "ar" ? ImageArUrl ?? string.Empty : ImageEnUrl ?? string.Empty;

            }
        }


        public string NameAr { get; set; }

        public string NameEn { get; set; }

        public string ImageArUrl { get; set; }

        public string ImageEnUrl { get; set; }
    }
}
