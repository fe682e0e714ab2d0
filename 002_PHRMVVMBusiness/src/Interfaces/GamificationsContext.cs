/*
 * Wraps the gamification endpoints for redeeming points on a badge, rewarding a user action, and
 * reading a user's health score, profile progress and badge lists. Each method fills a URL
 * template with ids and sends it through the inherited NetworkProvider. The two POST calls pick
 * the user from ActiveUserID, falling back to UserID, and deserialize the raw reply into a
 * BaseResponse themselves. The GET calls take the user id as an argument and let the provider
 * deserialize the typed result.
 */
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.DTOs.Gamifications;
using System;
using System.Threading.Tasks;
using Infrastructure.Interfaces;
using AutoMapper;
using System.Collections.Generic;
using static CustomActions.Common.Cache.ApplicationProperties;
using static CustomActions.Common.Config.URI;
using static CustomActions.Common.Enums.Enums;

namespace PHR_MVVM.Business.Interfaces
{
    public class GamificationsContext : BusinessContext
    {
        #region Public Methods
        public GamificationsContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {
        }

        public async Task<BaseResponse<RedeemResponseDTO>> RedeemPointsAsync(int BadgeId)
        {
            // The URL uses ActiveUserID when it is set and UserID only when ActiveUserID is null.
            // For example, with ActiveUserID "42" and BadgeId 7, the template's first two
            // placeholders become "42" and "7".
            string url = string.Format(RedeemPointsUrl, ActiveUserID ?? UserID, BadgeId);
            // The id values travel only in the URL, so the request has no body and no extra
            // headers.
            var request = new HttpPostRequest(url, null, new List<KeyValuePair<string, string>>());
            var response = await NetworkProvider.PLainPost(request);
            // The raw text is parsed here, not by the provider, so callers get the status code as
            // well as the result. A malformed reply throws from JsonConvert.
            return JsonConvert.DeserializeObject<BaseResponse<RedeemResponseDTO>>(response);
        }

        public async Task<HealthScoreDTO> GetHealthScoreByUserId(string userId)
        {
            string url = string.Format(GetUserHealthScoreURL, userId);
            // The userId argument fills the template directly. Unlike the POST methods, this call
            // does not fall back to ActiveUserID or UserID.
            return await NetworkProvider.Get<HealthScoreDTO>(new HttpGetRequest(url, null, new List<KeyValuePair<string, string>>()));
        }

        public async Task<int> GetProfileProgressByUserId(string userId)
        {
            string url = string.Format(GetProfileProgressURL, userId);
            return await NetworkProvider.Get<int>(new HttpGetRequest(url, null, new List<KeyValuePair<string, string>>()));
        }

        public async Task<List<VoucherBadgeDTO>> GetAllUserVoucherBadge(string userId)
        {
            string url = string.Format(GetAllUserVoucherBadgeURL, userId);
            return await NetworkProvider.Get<List<VoucherBadgeDTO>>(new HttpGetRequest(url, null, new List<KeyValuePair<string, string>>()));
        }

        public async Task<List<EncourageBadgeDTO>> GetAllUserCourageBadge(string userId)
        {
            string url = string.Format(GetAllUserCourageBadgeURL, userId);
            return await NetworkProvider.Get<List<EncourageBadgeDTO>>(new HttpGetRequest(url, null, new List<KeyValuePair<string, string>>()));
        }

        public async Task<List<VoucherBadgeDTO>> GetAllVoucherBadgeToRedeemAsync(string userId)
        {
            // This uses a different template from GetAllUserVoucherBadge, but the reply is parsed
            // as the same VoucherBadgeDTO list type.
            string url = string.Format(GetRedeemVoucherBages, userId);
            return await NetworkProvider.Get<List<VoucherBadgeDTO>>(new HttpGetRequest(url, null, new List<KeyValuePair<string, string>>()));
        }

        public async Task<BaseResponse<ActionRewardDTO>> UserActionRewardAsync(string userId, int actionId)
        {
            try
            {
                // Like RedeemPointsAsync, the user segment comes from ActiveUserID ?? UserID, and
                // actionId fills the second placeholder.
                string url = string.Format(AssignActionsToUser, ActiveUserID ?? UserID, actionId);
                var request = new HttpPostRequest(url, null, new List<KeyValuePair<string, string>>());
                var response = await NetworkProvider.PLainPost(request);
                return JsonConvert.DeserializeObject<BaseResponse<ActionRewardDTO>>(response);
            }
            catch (Exception)
            {
            }
            // Any exception from the request or from parsing is swallowed and the method returns
            // null. Callers must therefore check for null before reading the response's status or
            // result.
            return null;
        }
        #endregion

    }
}
