/*
 * Registers email or mobile accounts in two steps and social accounts in one, and offers lookups
 * for social users and related-account relationships. Registration reports its outcome as a string
 * dictionary keyed "error", "UserExistError" or "success", with "IsVerified" added for related
 * accounts, instead of throwing. On success a main account's new ID becomes both UserID and
 * ActiveUserID and its JWT is stored through SetToken, while a related account only sets
 * RelatedUserID. AddRelatedAccountInof and the lookups return deserialized models without the
 * header step.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using Infrastructure.Enums;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Infrastructure.Utils;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using PHR_MVVM.Business.Models.DTOs.RelatedAccounts;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace PHR_MVVM.Business.Interfaces
{
    public class RegisterationContext : BusinessContext
    {
        public RegisterationContext(INetworkProvider networkProvider, AutoMapper.IMapper mapper)
            : base(networkProvider, mapper)
        {

        }

        public async Task<Dictionary<string, string>> RegisterNewUser(EllaVexDTOModel model, bool isRelated = false)
        {
            // The existence check uses the email when one is present and otherwise the mobile
            // number, so a model with both is checked by email only.
            HttpPostRequest request = new HttpPostRequest(URI.IsUserExistUrl, new UserVerifyDTOModel { MobilePhoneOrEmail = string.IsNullOrEmpty(model.Email) ? model.MobileNumber : model.Email });
            request = await AddHeadeToRequest(request);

            var output = new Dictionary<string, string>();

            //************ Check For Existing User **************//
            string resultStr = await NetworkProvider.PLainPost(request);
            // A null response is reported as an error before deserializing.
            if (resultStr == null)
            {
                output.Add("error", "SomethingWentWrong");
                return output;
            }
            BaseResponse<bool> result = JsonConvert.DeserializeObject<BaseResponse<bool>>(resultStr);

            // A user counts as taken only when the status is OK and Result is true; any other
            // status, or a false result, goes on to account creation.
            if (result.StatusCode == HttpStatusCode.OK && result.Result == true)
            {
                output.Add("UserExistError", "AlreadyUsed");
                return output;
            }

            // The request object returned by AddHeadeToRequest is reused, and only its URL and its
            // body change: the body becomes the full model serialized in camel case.
            request.Url = URI.CreateUserUrl;
            request.Body = Serialization.ObjectToJsonString(model, CaseStrategy.CamelCase);

            resultStr = await NetworkProvider.PLainPost(request);
            if (resultStr == null)
            {
                output.Add("error", "SomethingWentWrong");
                return output;
            }

            var regisResult = JsonConvert.DeserializeObject<BaseResponse<UserDTOModel>>(resultStr);
            // Any status other than OK, including a parsed error body, adds the "error" entry.
            if (regisResult.StatusCode == HttpStatusCode.OK)
            {
                // Check If It's The Main Account Or Related
                if (!isRelated)
                {// Store the ID and The Token
                    ApplicationProperties.UserID = regisResult.Result.ID;
                    ApplicationProperties.ActiveUserID = regisResult.Result.ID;
                    await ApplicationProperties.SetToken(regisResult.Result.JwtSecurityToken);
                }
                else
                { //Store the Related ID and off course the Varification "We Need To Varifay The Mobile OR Email"
                    ApplicationProperties.RelatedUserID = regisResult.Result.ID;
                    // bool.ToString gives "True" or "False", so callers compare against those
                    // strings.
                    output.Add("IsVerified", regisResult.Result.IsVerified.ToString());
                }

                // Added in both branches, so a related registration returns two entries:
                // "IsVerified" and "success".
                output.Add("success", "NewUserRegistered");
            }
            else
            {
                output.Add("error", "SomethingWentWrong");
            }

            return output;
        }

        public async Task<Dictionary<string, string>> RegisterNewSocialUser(EllaVexDTOModel model, bool isAddRelated = false)
        {
            string requestData = Serialization.ObjectToJsonString(model, CaseStrategy.CamelCase);
            HttpPostRequest request = new HttpPostRequest(URI.CreateSocialUserUrl);
            request.Body = requestData;
            Dictionary<string, string> output = new Dictionary<string, string>();
            request = await AddHeadeToRequest(request);
            string result = await NetworkProvider.PLainPost(request);
            // IsNullOrEmpty already covers null, so an empty body is also reported as
            // "SomethingWentWrong".
            if (result == null || string.IsNullOrEmpty(result))
            {
                output.Add("error", "SomethingWentWrong");
                return output;
            }

            BaseResponse<UserDTOModel> registerationResult = JsonConvert.DeserializeObject<BaseResponse<UserDTOModel>>(result);

            if (registerationResult.StatusCode == HttpStatusCode.OK)
            {
                if (isAddRelated)
                {
                    // The null-conditionals leave RelatedUserID null if Result is missing, whereas
                    // the main-account branch reads Result directly.
                    ApplicationProperties.RelatedUserID = registerationResult?.Result?.ID;
                }
                else
                {
                    // Only a main social account clears the guest flag and records the provider
                    // type next to the IDs and token.
                    ApplicationProperties.IsGuest = false;
                    ApplicationProperties.UserID = registerationResult.Result.ID;
                    ApplicationProperties.ActiveUserID = registerationResult.Result.ID;
                    ApplicationProperties.UserType = registerationResult.Result.ProviderType;
                    await ApplicationProperties.SetToken(registerationResult.Result.JwtSecurityToken);
                }

                output.Add("success", "NewUserRegistered");

            }
            else
            {
                output.Add("error", "SomethingWentWrong");
            }


            return output;
        }

        public async Task<IsSocialUserModel> IsSocialUser(string ProviderKey, string ProviderType)
        {
            // The provider key and type are sent as query values named Key and pType.
            HttpGetRequest request = new HttpGetRequest(URI.CheckIfSocialUserExist, new
            {
                Key = ProviderKey,
                pType = ProviderType
            });

            return await NetworkProvider.Get<IsSocialUserModel>(request);
        }


        public async Task<MainAccountWithRelated> AddRelatedAccountInof(RelatedAccountRequestDTO relatedAccountDTO)
        {
            // Uses JsonConvert's default naming, not the camel-case helper used for registration,
            // and the request gets no header step.
            string requestData = JsonConvert.SerializeObject(relatedAccountDTO);
            HttpPostRequest request = new HttpPostRequest(URI.AddRelatedAccountInfoURL);
            request.Body = requestData;

            string response = await NetworkProvider.PLainPost(request);

            // A null response is passed through as null rather than deserialized.
            if (response == null)
                return null;


            return JsonConvert.DeserializeObject<MainAccountWithRelated>(response);
        }

        public async Task<List<RelationShipLookUp>> GetRelationShipLookupList()
        {
            HttpGetRequest request = new HttpGetRequest(URI.GetRelationShipLookup);

            return await NetworkProvider.Get<List<RelationShipLookUp>>(request);
        }
    }
}
