/*
 * Handles sign-in, social sign-in, push-notification registration, password reset and account
 * verification. Successful logins write shared ApplicationProperties state: IsGuest becomes false,
 * UserID and ActiveUserID get the returned id, and the JWT goes through SetToken. ResetPassword
 * later reads that UserID. Most methods parse the raw reply into a BaseResponse here and turn
 * status codes into a bool or a small dictionary keyed by outcome name. An empty dictionary means
 * an unrecognised or failed outcome.
 */
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using System;
using System.Collections.Generic;
using System.Net;
using System.Security;
using System.Threading.Tasks;
using AutoMapper;
using static CustomActions.Common.Cache.ApplicationProperties;
using static CustomActions.Common.Config.URI;
using PHR_MVVM.Business.Models.Authentication;
using CustomActions.Common.Translation.Resx;

namespace PHR_MVVM.Business.Interfaces
{
    public class LoginContext : BusinessContext
    {
        #region Constructor
        public LoginContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {

        }
        #endregion

        #region Methods
        public async Task<bool> FirebaseRegisterationToServer(NotifyRegisterModel model)
        {
            var request = new HttpPostRequest(NotifyRegisterURL, model, new List<KeyValuePair<string, string>>());
            request = await AddHeadeToRequest(request);
            var response = await NetworkProvider.PLainPost(request);
            var result = JsonConvert.DeserializeObject<BaseResponse<object>>(response);
            // Success needs both an OK status and a non-null Result. An OK reply with an empty
            // Result counts as failure.
            if (result.Result != null && result.StatusCode == HttpStatusCode.OK)
                return true;
            else
                return false;
        }

        public async Task<Dictionary<string, string>> LoginAsync(LoginDTOModel model)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            var request = new HttpPostRequest(LoginURL, model, new List<KeyValuePair<string, string>>());
            request = await AddHeadeToRequest(request);
            var response = await NetworkProvider.PLainPost(request);
            BaseResponse<UserDTOModel> result = JsonConvert.DeserializeObject<BaseResponse<UserDTOModel>>(response);
            if (result.StatusCode == HttpStatusCode.OK)
            {
                if (result != null)
                {
                    // The new login becomes both the main and the active account. The gamification
                    // calls rely on this, because they use ActiveUserID first.
                    IsGuest = false;
                    UserID = result.Result.ID;
                    ActiveUserID = result.Result.ID;
                    // The token from the response is stored only after the ids are set. The method
                    // returns only once SetToken has completed.
                    await SetToken(result.Result.JwtSecurityToken);
                    dic.Add("IsLoggedIn", "Success");
                    return dic;
                }
            }
            else if (result.StatusCode == HttpStatusCode.BadRequest)
            {
                // A BadRequest body is parsed a second time as BaseResponse<LoginDTOModel> to read
                // IsPasswordError and Message. For example, IsPasswordError true with message "m"
                // yields {"passwordError": "m"}. Otherwise the message is stored under
                // "mobilePhoneOrEmailError".
                BaseResponse<LoginDTOModel>  err = JsonConvert.DeserializeObject<BaseResponse<LoginDTOModel>>(response);
                if (err.Result != null)
                {
                    if (err.Result.IsPasswordError)
                        dic.Add("passwordError", err.Result.Message);
                    else 
                        dic.Add("mobilePhoneOrEmailError", err.Result.Message);
                    return dic;
                }
            }
            // Any other status, or a BadRequest without a Result, ends here with an empty
            // dictionary.
            return new Dictionary<string, string>();
        }

        public async Task<string> ForgetPassword(UserVerifyModel userVerifyModel)
        {
            var request = new HttpPostRequest(ForgetPass1Url, userVerifyModel, new List<KeyValuePair<string, string>>());
            var response = await NetworkProvider.PLainPost(request);
            BaseResponse<string> result = JsonConvert.DeserializeObject<BaseResponse<string>>(response);
            // Only the inner Result string is returned, so the caller cannot see the status code.
            return result.Result;
        }

        public async Task<Dictionary<string, string>> IsVerifiedUser(string userID, string verificationCode, bool isVerified)
        {
            await CheckDomainsURl(true);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // The user id, code and isVerified flag are sent as request parameters.
            var request = new HttpGetRequest(VerifyAccount, new { UserId = userID, verificationCode = verificationCode, isVerified = isVerified }, new List<KeyValuePair<string, string>>());
            var response = await NetworkProvider.PlainGet<bool>(request);
            BaseResponse<bool> result = JsonConvert.DeserializeObject<BaseResponse<bool>>(response);
            if (result == null)
            {
                return dic;

            }
            else if (result.StatusCode == HttpStatusCode.OK && result.Result == true)
            {
                dic.Add("Verified", "True");
            }
            else if (result.StatusCode == HttpStatusCode.NotFound && result.Result == false)
            {
                // The NotVerified value is the localized resource text, not the server's message.
                dic.Add("NotVerified", Resource.VerificationCodeNotAvailable);
            }
            else
            {
                dic.Add("error", "error");
            }
            return dic;
        }

        public async Task<Dictionary<string, string>> ResendVerificationCode(string userID)
        {
            await CheckDomainsURl(false);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            var request = new HttpGetRequest(CustomActions.Common.Config.URI.ResendVerificationCode, new { UserId = userID }, new List<KeyValuePair<string, string>>());
            var response = await NetworkProvider.PlainGet<string>(request);
            BaseResponse<string> result = JsonConvert.DeserializeObject<BaseResponse<string>>(response);
            // OK always gives "Success". NotFound or BadRequest with a message is stored under the
            // status name with the server's text. Any other case returns an empty dictionary.
            if (result.StatusCode == HttpStatusCode.OK)
            {
                dic.Add("Success", "success");
            }
            else if (result.StatusCode == HttpStatusCode.NotFound && result.Result != null)
            {
                dic.Add("NotFound", result.Result);
            }
            else if (result.StatusCode == HttpStatusCode.BadRequest && result.Result != null)
            {
                dic.Add("BadRequest", result.Result);
            }
            return dic;
        }

        public async Task<bool> ResetPassword(string newPassword)
        {
            // The user comes from the cached UserID, so it must already hold the target account,
            // for example after login or verification.
            var request = new HttpPostRequest(SetNewPassword, new { userId = UserID, newPassWord = newPassword }, new List<KeyValuePair<string, string>>());
            var response = await NetworkProvider.PLainPost(request);
            BaseResponse<string> result = JsonConvert.DeserializeObject<BaseResponse<string>>(response);
            if (result.StatusCode == HttpStatusCode.OK)
                return true;
            else
                return false;
        }

        public async Task<Dictionary<string, string>> SocialLoginAsync(SocialLoginModel model)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            var request = new HttpPostRequest(CreateSocialUserUrl, model, new List<KeyValuePair<string, string>>());
            request = await AddHeadeToRequest(request);
            var response = await NetworkProvider.PLainPost(request);
            BaseResponse<UserDTOModel> result = JsonConvert.DeserializeObject<BaseResponse<UserDTOModel>>(response);
            // Unlike LoginAsync, the null Result check is part of the success test. Any failure
            // returns an empty dictionary with no error details.
            if (result.StatusCode == HttpStatusCode.OK && result.Result !=null)
            {
                IsGuest = false;
                UserID = result.Result.ID;
                ActiveUserID = result.Result.ID;
                // Social login also records the provider type in UserType, which LoginAsync leaves
                // unchanged.
                UserType = result.Result.ProviderType;
                await SetToken(result.Result.JwtSecurityToken);
                dic.Add("IsLoggedIn", "Success");
                return dic;
            }
            else
            {
                return new Dictionary<string, string>();
            }
        }
        #endregion

    }
}
