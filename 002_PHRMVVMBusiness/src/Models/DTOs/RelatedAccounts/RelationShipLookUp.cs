/*
 * Gives a relationship lookup entry with an id and Arabic and English names, plus a display name
 * chosen by the app language.
 */
using CustomActions.Common.Cache;

namespace PHR_MVVM.Business.Models.DTOs.RelatedAccounts
{
    public class RelationShipLookUp
    {
        public int id { get; set; }
        public string arName { get; set; }
        public string enName { get; set; }
        /// <summary>
        /// Returns enName only when ApplicationProperties.Language equals "en"; any other value
        /// returns arName. It is recomputed on each read.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (ApplicationProperties.Language == "en")
                {
                    return enName;
                }
                return arName;
            }

        }
    }
}
