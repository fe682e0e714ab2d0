using System.Collections.Generic;

namespace Infrastructure.Requests
{
    /// <summary>
    /// A POST call. An object Body is sent as JSON; a string Body is sent as it is.
    /// </summary>
    public class HttpPostRequest
    {
        public HttpPostRequest(string url) : this(url, null, null)
        {
        }

        public HttpPostRequest(string url, object body) : this(url, body, null)
        {
        }

        public HttpPostRequest(string url, object body, List<KeyValuePair<string, string>> ContentTypeHtppRequestList)
        {
            Url = url;
            Body = body;
            Headers = ContentTypeHtppRequestList ?? new List<KeyValuePair<string, string>>();
        }

        public string Url { get; set; }

        public object Body { get; set; }

        public List<KeyValuePair<string, string>> Headers { get; set; }
    }
}
