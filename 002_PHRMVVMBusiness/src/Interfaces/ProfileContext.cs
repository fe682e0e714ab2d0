/*
 * Wraps the profile and lifestyle endpoints for the current patient. Each method builds an
 * HttpGetRequest or HttpPostRequest from a URI template and hands it to the inherited
 * NetworkProvider; most requests first pass through the inherited AddHeadeToRequest. The target
 * user comes from ApplicationProperties, preferring ActiveUserID and falling back to UserID, so
 * each call acts on whichever account is active when it runs. Typed Get and Post calls return
 * deserialized models, while the PLainPost results here are never read. The profile image upload
 * skips NetworkProvider and posts multipart form data through its own HttpClient with its own
 * token header.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using Infrastructure.Requests;
using Infrastructure.Utils;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.DTOs.Profile;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PHR_MVVM.Business.Interfaces
{
    public class ProfileContext : BusinessContext
    {
        public ProfileContext(
            Infrastructure.Interfaces.INetworkProvider networkProvider,
            AutoMapper.IMapper mapper)
            : base(networkProvider, mapper)
        {

        }

        public async Task<LifeStyleSKLPSDTOModel> GetLifesStyleLookupsModel()
        {
            // Unlike most calls in this class, no header step runs before this lookup request is
            // sent.
            HttpGetRequest getRequest = new HttpGetRequest(URI.LifeStyleLookups, null, new List<KeyValuePair<string, string>>());

            LifeStyleSKLPSDTOModel model = await NetworkProvider.Get<LifeStyleSKLPSDTOModel>(getRequest);

            return model;
        }

        public async Task<LifeStyleDataDTOModel> GetLifesStyleUserData()
        {
            // The ?? operator falls back only on null, so an empty ActiveUserID is still sent as
            // the id, unlike the IsNullOrEmpty check in UpdatePersonalUserDataPerSingleEntry.
            string userId = ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;
            HttpGetRequest request = new HttpGetRequest(URI.LifeStyleDataUser, new
            {
                id = userId
            });

            LifeStyleDataDTOModel model = await NetworkProvider.Get<LifeStyleDataDTOModel>(request);
            return model;
        }

        public async Task UpdateUserName(string fName, string sname)
        {
            // Arguments go to string.Format in the order user id, first name, second name, so the
            // template's placeholder indices must follow that order; the names travel in the URL,
            // not in a body.
            HttpPostRequest request = new HttpPostRequest(string.Format(URI.UpdateUserName,
                                                          ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID, fName, sname));
            // The awaited header step returns a request that replaces the local one, so the post
            // uses whatever AddHeadeToRequest hands back.
            request  = await AddHeadeToRequest(request);

            await NetworkProvider.Post<string>(request);
        }

        public async Task UpdateUserProfilePhoto(string newPhoto)
        {
            HttpPostRequest request = new HttpPostRequest(string.Format(URI.UpdateUserPhoto,
                                                          ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID, newPhoto));
            request = await AddHeadeToRequest(request);

            await NetworkProvider.Post<string>(request);
        }

        public async Task<bool> UpdatePersonalDataLookup(string PropertyName,int PropertyValue)
        {
            // Format order is property name, property value, then user id. An empty string is sent
            // as the body, and the server's bool reply is returned as is.
            HttpPostRequest request = new HttpPostRequest(string.Format(URI.UpdatePersonalDataPerSingleEntry,
                                                          PropertyName,
                                                          PropertyValue,
                                                          ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID), string.Empty);
            request  = await AddHeadeToRequest(request);

            return await NetworkProvider.Post<bool>(request);
        }

        public async Task UpdatePersonalUserDataPerSingleEntry(string PropertyName,string PropertyValue)
        {
            // IsNullOrEmpty means an empty ActiveUserID also falls back to UserID here, not only a
            // null one.
            string userId = !string.IsNullOrEmpty(ApplicationProperties.ActiveUserID) ? ApplicationProperties.ActiveUserID: ApplicationProperties.UserID;
            // The URL is concatenated rather than formatted: with userId "42" and PropertyValue
            // "A" it becomes URI.UpdatePersonalUserDataPerSingleEntry + "/42/A", and the property
            // name goes as the body.
            HttpPostRequest request = new HttpPostRequest(URI.UpdatePersonalUserDataPerSingleEntry + "/" + userId + "/"+ PropertyValue, PropertyName, new List<KeyValuePair<string, string>>());
            request  = await AddHeadeToRequest(request);

            var result = await NetworkProvider.PLainPost(request);
        }

        public async Task UpdateLifeStyleLookup(string lookupTypeName, int lookupIdValue)
        {
            // Same concatenation pattern: for lookupIdValue 7 the URL ends in "/{user}/7", and the
            // lookup type name is the body.
            HttpPostRequest request = new HttpPostRequest(URI.UpdateLifeStyleLookup + "/" + (ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID) + "/" + lookupIdValue.ToString(), lookupTypeName);
            request  = await AddHeadeToRequest(request);

            string response = await NetworkProvider.PLainPost(request);
        }

        public async Task<PHR_MVVM.Models.Profile.PatientInfoDTOModel> GetMainPersonalDataPerUser(int businessUnitID)
        {
            // The user id fills the first format argument and businessUnitID the second.
            HttpGetRequest getRequest = new HttpGetRequest(string.Format(URI.GetMainPersonalDataPerUser, ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID, businessUnitID));
            getRequest = await AddHeadeToRequest(getRequest);

            return await NetworkProvider.Get<PHR_MVVM.Models.Profile.PatientInfoDTOModel>(getRequest);
        }


        public async Task StopUserNotification(string DeviceId)
        {
            // The device id is formatted into the URL with an empty body, and the plain response
            // is discarded.
            HttpPostRequest postRequest = new HttpPostRequest(string.Format(URI.StopNotifyURL, DeviceId), string.Empty);
            postRequest = await AddHeadeToRequest(postRequest);
            await NetworkProvider.PLainPost(postRequest);
        }

        public void LogOutUser()
        {
            // Logging out only clears the cached application properties; no request is sent to the
            // server.
            ApplicationProperties.ClearChache();
        }

        public async Task<ProfileDataDTOModels> GetProfileData(string User_ID)
        {
            // A null or empty User_ID falls back to ActiveUserID alone; UserID is not consulted
            // here.
            string userID = string.IsNullOrEmpty(User_ID) ? ApplicationProperties.ActiveUserID : User_ID;
            HttpGetRequest request = new HttpGetRequest(URI.GetProfileData, new
            {
                UserID = userID
            });

            request = await AddHeadeToRequest(request);

            var profile = await NetworkProvider.Get<ProfileDataDTOModels>(request);

            return profile;
        }


        public async Task<object> UpdateUserProfileImage(Stream image, string fileName)
        {
            Uri url = new Uri(string.Format(URI.StreamFileUrl));

            // The stream is wrapped as a form part named "file" with the caller's file name and an
            // octet-stream content type.
            HttpContent httpContent = new StreamContent(image);
            httpContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
            {
                Name = "file",
                FileName = fileName
            };

            httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

            using (HttpClient httpClient = new HttpClient())
            {
                using (MultipartFormDataContent formData = new MultipartFormDataContent())
                {
                    // Once added, the part belongs to formData, so disposing formData at the end
                    // of the using block also disposes this StreamContent and the caller's stream
                    // with it.
                    formData.Add(httpContent);

                    // The token from ApplicationProperties.GetToken is set under the header name
                    // "Authentication" on this one client only, not through AddHeadeToRequest.
                    httpClient.DefaultRequestHeaders.Add("Authentication", await ApplicationProperties.GetToken());

                    var uploadResponse = await httpClient.PostAsync(url, formData);

                    // A null or non-success response falls through to return null. On success the
                    // body is parsed as BaseResponse<object> and only its Result is returned.
                    if (uploadResponse != null && uploadResponse.IsSuccessStatusCode)
                    {
                        string resultStr = await uploadResponse.Content.ReadAsStringAsync();
                        Infrastructure.Responses.BaseResponse<object> result = JsonConvert.DeserializeObject<Infrastructure.Responses.BaseResponse<object>>(resultStr);
                        return result.Result;
                    }
                }
            }

            return null;

        }


        public async Task UpdateUserData(UpdateUserDataModel model)
        {
            // The model is the request body; the bool returned by Post is not used.
            HttpPostRequest request = new HttpPostRequest(URI.UpdateUserData, model);

            request = await AddHeadeToRequest(request);

            await NetworkProvider.Post<bool>(request);
        }
    }
}
