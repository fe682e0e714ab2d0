/*
 * Sends exceptions to the logging endpoint and fetches the accounts related to the cached
 * signed-in user.
 */
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using static CustomActions.Common.Config.URI;

namespace PHR_MVVM.Business.Interfaces
{
    public class LogExceptionContext : BusinessContext
    {
        #region Constructor
        public LogExceptionContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {

        }
        #endregion

        #region Methods
        public async Task<string> LogExceptionAsync(Exception exception)
        {
            // The Exception object itself is the post body. The server's reply is read back as a
            // string.
            var request = new HttpPostRequest(Log, exception, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Post<string>(request);
        }

        /// <summary>
        /// The signed-in user's main and related accounts.
        /// </summary>
        public async Task<List<RelatedAccountResponseDTO>> GetRelatedUsersByUser()
        {
            // The user id is taken from the cached UserID, not ActiveUserID. The list is therefore
            // keyed to the signed-in account even while a related account is active.
            var request = new HttpGetRequest(GetRelatedUsersByUserURL, new { userId = CustomActions.Common.Cache.ApplicationProperties.UserID });
            // Headers are attached before the GET, and the returned request replaces the original.
            request = await AddHeadeToRequest(request);
            return await NetworkProvider.Get<List<RelatedAccountResponseDTO>>(request);
        }
        #endregion
    }
}
