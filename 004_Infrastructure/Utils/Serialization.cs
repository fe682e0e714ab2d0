using Infrastructure.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Infrastructure.Utils
{
    public static class Serialization
    {
        /// <summary>
        /// Serializes to JSON with property names in the given case (PascalCase keeps them as
        /// declared).
        /// </summary>
        public static string ObjectToJsonString(object value, CaseStrategy caseStrategy)
        {
            var settings = new JsonSerializerSettings();
            if (caseStrategy == CaseStrategy.CamelCase)
                settings.ContractResolver = new CamelCasePropertyNamesContractResolver();
            return JsonConvert.SerializeObject(value, settings);
        }
    }
}
