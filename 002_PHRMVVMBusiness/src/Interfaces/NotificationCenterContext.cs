/*
 * Fetches the signed-in user's notifications and their count from the server, keyed by
 * ApplicationProperties.UserID. Both methods return early without sending a request when no user
 * id is stored. Responses come back as raw JSON from PlainGet and are parsed into the
 * NewBaseResponse envelope.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.DTOs.Notification;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PHR_MVVM.Business.Interfaces
{
    public class NotificationCenterContext : BusinessContext
    {
        public NotificationCenterContext(INetworkProvider networkProvider, AutoMapper.IMapper mapper) : base(networkProvider, mapper)
        {
        }

        public async Task<NewBaseResponse<List<NotificationModel>>> GetUserNotifications()
        {
            var accountId = ApplicationProperties.UserID;

            if (string.IsNullOrEmpty(accountId))
                return null;

            // The flag is formatted through bool.ToString, so the language "ar" puts True into the
            // URI.GetUserNotification placeholder and any other language puts False.
            var isArabic = ApplicationProperties.Language == "ar";

            HttpGetRequest httpGetRequest = new HttpGetRequest(string.Format(URI.GetUserNotification, accountId, isArabic));

            return JsonConvert.DeserializeObject<NewBaseResponse<List<NotificationModel>>>
                                                           (await NetworkProvider.PlainGet(httpGetRequest));

        }


        /// <summary>
        /// Zero covers every failure: no user id, an envelope that parses to null, or IsSuccess
        /// being false. Otherwise Data is returned as the count.
        /// </summary>
        public async Task<int> GetUserNotificationCount()
        {
            var accountId = ApplicationProperties.UserID;

            if (string.IsNullOrEmpty(accountId))
                return 0;

            HttpGetRequest httpGetRequest = new HttpGetRequest(string.Format(URI.GetUserNotificationCount, accountId));

            var response = JsonConvert.DeserializeObject<NewBaseResponse<int>>
                                                           (await NetworkProvider.PlainGet(httpGetRequest));

            if (response == null || !response.IsSuccess)
                return 0;

            return response.Data;
        }
    }
}
