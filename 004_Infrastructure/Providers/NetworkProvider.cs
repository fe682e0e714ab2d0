/*
 * Sends this provider's calls over one HttpClient shared by all instances. Each request path
 * builds an HttpRequestMessage and hands it to Send, which adds the headers and waits for the
 * reply. Send returns the body as text, or null on an error status, a network failure or a
 * cancellation, and it disposes the message. Get, Post and PostMultimedia pass that text to
 * ReadResult, which unwraps the envelope's Result or gives default(T). ResolveHttpResponse reads a
 * response that has already been received.
 */
using Infrastructure.Interfaces;
using Infrastructure.Models;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Infrastructure.Providers
{
    public class NetworkProvider : INetworkProvider
    {
        /// <summary>
        /// Headers go on each message and never on the shared client, so one call's headers do not
        /// carry over to another.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        public NetworkProvider()
        {
        }

        public Task<string> PLainPost(HttpPostRequest request)
        {
            var message = new HttpRequestMessage(HttpMethod.Post, request.Url);
            // A string body is sent unchanged and is not quoted again. Any other object is
            // serialized, so a null body goes out as the text null.
            var body = request.Body as string ?? JsonConvert.SerializeObject(request.Body);
            message.Content = new StringContent(body, Encoding.UTF8, "application/json");
            return Send(message, request.Headers);
        }

        public Task<string> PlainGet(HttpGetRequest request)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, request.Url), request.Headers);
        }

        public Task<string> PlainGet<T>(HttpGetRequest request)
        {
            return PlainGet(request);
        }

        /// <summary>
        /// A failed call's null body becomes default(T) in ReadResult, so a failure and an empty
        /// Result look alike.
        /// </summary>
        public async Task<T> Get<T>(HttpGetRequest request)
        {
            return ReadResult<T>(await PlainGet(request));
        }

        public async Task<T> Post<T>(HttpPostRequest request)
        {
            return ReadResult<T>(await PLainPost(request));
        }

        /// <summary>
        /// Posts the files (each as a "Files" part) and the data as JSON (the "Model" part) in one
        /// multipart request, with the token in the "Authentication" header.
        /// </summary>
        public async Task<T> PostMultimedia<T>(List<UploadFile> files, object data, string url, string token)
        {
            var form = new MultipartFormDataContent();
            // Each stream is read when the request is sent and is disposed with the message
            // afterwards. "/x/y/photo.jpg" gives the part name photo.jpg.
            foreach (var file in files)
                form.Add(new StreamContent(file.ImageStream), "Files", System.IO.Path.GetFileName(file.Path));
            form.Add(new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json"), "Model");
            var message = new HttpRequestMessage(HttpMethod.Post, url) { Content = form };
            // The token is sent exactly as given; no scheme prefix is added.
            var headers = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("Authentication", token) };
            return ReadResult<T>(await Send(message, headers));
        }

        /// <summary>
        /// Reads a BaseResponse envelope from a response; a failed or unreadable response gives an
        /// envelope carrying only the HTTP status.
        /// </summary>
        public async Task<BaseResponse<T>> ResolveHttpResponse<T>(HttpResponseMessage response, JsonSerializerSettings settings)
        {
            // Every failing branch returns this envelope, so StatusCode still shows the server's
            // answer, e.g. NotFound, while Result stays default(T).
            var failed = new BaseResponse<T> { StatusCode = response.StatusCode };
            if (!response.IsSuccessStatusCode)
                return failed;
            try
            {
                var body = await response.Content.ReadAsStringAsync();
                // A body of "null" falls back to the failed envelope. For a parsed envelope,
                // StatusCode comes from the JSON (0 when absent), not from the response.
                return JsonConvert.DeserializeObject<BaseResponse<T>>(body, settings) ?? failed;
            }
            catch (JsonException)
            {
                return failed;
            }
        }

        private static async Task<string> Send(HttpRequestMessage message, List<KeyValuePair<string, string>> headers)
        {
            // A reply never arrives at once, as over a phone's network: the caller always gets
            // back control before the reply (a loopback server could answer before the await).
            await Task.Yield();
            // A content header such as Content-Type is refused by the request headers (the call
            // returns false) and so is dropped.
            foreach (var header in headers)
                message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            try
            {
                using (var response = await Client.SendAsync(message))
                {
                    // Any non-2xx status, e.g. 401 or 500, gives null, the same as a network
                    // failure.
                    if (!response.IsSuccessStatusCode)
                        return null;
                    return await response.Content.ReadAsStringAsync();
                }
            }
            catch (HttpRequestException)
            {
                return null;
            }
            catch (TaskCanceledException)
            {
                // HttpClient's timeout (100 seconds by default) surfaces as TaskCanceledException,
                // so a timed-out call also gives null.
                return null;
            }
            finally
            {
                // This runs on every path, so the message and its content are always disposed once
                // the call ends.
                message.Dispose();
            }
        }

        private static T ReadResult<T>(string body)
        {
            // Null or empty text gives default(T): null for classes, 0 for int.
            if (string.IsNullOrEmpty(body))
                return default(T);
            try
            {
                var envelope = JsonConvert.DeserializeObject<BaseResponse<T>>(body);
                // Only Result is returned, so the envelope's StatusCode is dropped.
                return envelope == null ? default(T) : envelope.Result;
            }
            catch (JsonException)
            {
                // A body that is not JSON of this shape, e.g. an HTML page, gives default(T)
                // instead of throwing.
                return default(T);
            }
        }
    }
}
