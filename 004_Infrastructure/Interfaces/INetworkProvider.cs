using Infrastructure.Models;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Infrastructure.Interfaces
{
    /// <summary>
    /// Sends the app's HTTP calls. The Plain* calls return the raw body (null when the call
    /// fails); Get, Post and PostMultimedia read a BaseResponse envelope and return its Result.
    /// </summary>
    public interface INetworkProvider
    {
        Task<string> PLainPost(HttpPostRequest request);
        Task<string> PlainGet(HttpGetRequest request);
        Task<string> PlainGet<T>(HttpGetRequest request);
        Task<T> Get<T>(HttpGetRequest request);
        Task<T> Post<T>(HttpPostRequest request);
        Task<T> PostMultimedia<T>(List<UploadFile> files, object data, string url, string token);
        Task<BaseResponse<T>> ResolveHttpResponse<T>(HttpResponseMessage response, JsonSerializerSettings settings);
    }
}
