using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Infrastructure.Requests
{
    /// <summary>
    /// A GET call. The query object's public properties are appended to the url as a query
    /// string (after "?", or "&" when the url already has a query); a null value is sent empty.
    /// </summary>
    public class HttpGetRequest
    {
        public HttpGetRequest(string url) : this(url, null, null)
        {
        }

        public HttpGetRequest(string url, object query) : this(url, query, null)
        {
        }

        public HttpGetRequest(string url, object query, List<KeyValuePair<string, string>> headers)
        {
            Url = query == null ? url : url + (url.Contains("?") ? "&" : "?") + ToQueryString(query);
            Headers = headers ?? new List<KeyValuePair<string, string>>();
        }

        public string Url { get; set; }

        public List<KeyValuePair<string, string>> Headers { get; set; }

        private static string ToQueryString(object query)
        {
            return string.Join("&", query.GetType().GetProperties().Select(p =>
                Uri.EscapeDataString(p.Name) + "=" + Uri.EscapeDataString(Convert.ToString(p.GetValue(query), CultureInfo.InvariantCulture) ?? string.Empty)));
        }
    }
}
