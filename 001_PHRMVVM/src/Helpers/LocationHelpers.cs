/*
 * Maps the cached location string to a country id, a city id and a dialing prefix. Exactly "ksa"
 * gives 2, 3 and "+966"; anything else, including null, gives 1, 1 and "+020".
 */
using Xamarin.Forms;

namespace PHR_MVVM.Helpers
{
    public static class LocationHelpers
    {
       public static int GetCountryId()
       {
            return CustomActions.Common.Cache.ApplicationProperties.Location == "ksa" ? 2 : 1;
        }
        public static int GetCityId()
        {
            return CustomActions.Common.Cache.ApplicationProperties.Location == "ksa" ? 3 : 1;
        }
        public static string GetCountryCode()
        {
            return CustomActions.Common.Cache.ApplicationProperties.Location == "ksa" ? "+966" : "+020";
        }
    }
}
