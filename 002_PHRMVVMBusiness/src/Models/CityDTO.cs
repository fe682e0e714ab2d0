/*
 * Holds a city's id, country id and its Arabic and English names.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;

namespace PHR_MVVM.Business.Models
{
    public class CityDTO
    {
        public int Id { get; set; }
        public string ArName { get; set; }
        public string EnName { get; set; }
     
        /// <summary>
        /// Evaluated on each read: EnName only when ApplicationProperties.Language is exactly "en",
        /// ArName for any other value, null included.
        /// </summary>
        public string Name
        {
            get
            {
           
                return ApplicationProperties.Language == "en"
                    ? EnName
                    : ArName;
            }
        }
        public int CountryId { get; set; }

    }
}
