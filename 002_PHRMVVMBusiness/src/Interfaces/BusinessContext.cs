/*
 * A shared base for the network-calling contexts. A subclass builds an HttpGetRequest or
 * HttpPostRequest, passes it through AddHeadeToRequest to attach the token and language, and sends
 * it with NetworkProvider. Server-sent addresses are written into the static
 * ApplicationProperties, and URI's online-booking addresses read them from there. So
 * SetDomainURLsFromServer, or CheckDomainsURl, must have run before those addresses are built.
 */
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using PHR_MVVM.Business.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PHR_MVVM.Business.Interfaces
{
    /// <summary>
    /// Base of every context: holds the network provider and the mapper, adds the token and
    /// language headers, and keeps the server-provided service addresses loaded.
    /// </summary>
    public class BusinessContext
    {
        public BusinessContext(INetworkProvider networkProvider, IMapper mapper)
        {
            NetworkProvider = networkProvider;
            Mapper = mapper;
        }

        protected INetworkProvider NetworkProvider { get; }

        protected IMapper Mapper { get; }

        /// <summary>
        /// Adds to the given request's own header list and returns that same instance, so callers
        /// may use either. GetHeaders awaits the token on every call, so each request gets the
        /// value current at that moment.
        /// </summary>
        protected async Task<HttpGetRequest> AddHeadeToRequest(HttpGetRequest request)
        {
            request.Headers.AddRange(await GetHeaders());
            return request;
        }

        protected async Task<HttpPostRequest> AddHeadeToRequest(HttpPostRequest request)
        {
            request.Headers.AddRange(await GetHeaders());
            return request;
        }

        private async Task<List<KeyValuePair<string, string>>> GetHeaders()
        {
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Authentication", await ApplicationProperties.GetToken()),
                new KeyValuePair<string, string>("Language", ApplicationProperties.Language)
            };
        }

        /// <summary>
        /// Loads the service addresses from the server when none is known yet, or always when
        /// forceUpdate is true.
        /// </summary>
        protected async Task CheckDomainsURl(bool forceUpdate = false)
        {
            // A null or empty OnlineBookingBaseURL is taken to mean the addresses were never
            // loaded. Once it is set, later calls skip the network unless forceUpdate is passed.
            if (forceUpdate || string.IsNullOrEmpty(ApplicationProperties.OnlineBookingBaseURL))
                await SetDomainURLsFromServer();
        }

        public async Task SetDomainURLsFromServer()
        {
            // This request does not go through AddHeadeToRequest, so it carries no token or
            // language header.
            var array = await this.NetworkProvider.Get<DomainURLModel>(new HttpGetRequest(URI.GetDomainsURL));
            // On a null reply every stored address keeps its old value. If the booking base is
            // still empty, the next CheckDomainsURl call tries again.
            if (array != null)
            {
                ApplicationProperties.OnlineBookingBaseURL = array.OnlineBookingBaseURL;
                ApplicationProperties.OnlineBookingUIDomain = array.OnlineBookingUIDomain;
                ApplicationProperties.PaymentURL = array.PaymentURL;

                // The queue addresses are chosen once, at load time: exactly "ar" picks the Arabic
                // address and any other language the English one. After a language change they
                // keep the old choice until this method runs again, for example through
                // CheckDomainsURl(true).
                ApplicationProperties.ShowQueueURL = ApplicationProperties.Language == "ar" ? array.viewQueueArURL : array.viewQueueEnURL;
                ApplicationProperties.QueueHomePageURL = array.queueHomePageURL;
                ApplicationProperties.QueueNumberURL = ApplicationProperties.Language == "ar" ? array.queueNumberArURL : array.queueNumberEnURL;
            }
        }

        /// <summary>
        /// Saves the user's language and country on the server.
        /// </summary>
        public async Task SetUserConfiguration(string userId, string language, int countryId)
        {
            // The bool reply is awaited but not returned, so callers get no result back from this
            // call.
            var request = new HttpPostRequest(URI.SetUserConfiguration, new { UserId = userId, Language = language, CountryId = countryId });
            request = await AddHeadeToRequest(request);
            await NetworkProvider.Post<bool>(request);
        }
    }
}
