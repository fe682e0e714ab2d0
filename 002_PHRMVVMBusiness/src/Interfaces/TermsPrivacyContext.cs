/*
 * Each getter fetches both language versions of the terms and privacy links in one GET, without
 * the token headers. It then returns the Arabic link when ApplicationProperties.Language is
 * exactly "ar" and the English one otherwise.
 */
using AutoMapper;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using PHR_MVVM.Business.Models;
using System.Threading.Tasks;

namespace PHR_MVVM.Business.Interfaces
{
    /// <summary>
    /// Links of the terms and privacy pages, in the app language; null when the server sends none.
    /// </summary>
    public class TermsPrivacyContext : BusinessContext
    {
        public TermsPrivacyContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {
        }

        public async Task<string> GetTermsURL()
        {
            var urls = await GetTermsPrivacyURLs();
            // The null-conditional turns a null reply into a null result instead of an exception.
            // Each getter calls the server again, because nothing is cached here.
            return ApplicationProperties.Language == "ar" ? urls?.TermsArURL : urls?.TermsEnURL;
        }

        public async Task<string> GetPrivacyURL()
        {
            var urls = await GetTermsPrivacyURLs();
            return ApplicationProperties.Language == "ar" ? urls?.PrivacyArURL : urls?.PrivacyEnURL;
        }

        private Task<TermsPrivacyURLModel> GetTermsPrivacyURLs()
        {
            return NetworkProvider.Get<TermsPrivacyURLModel>(new HttpGetRequest(URI.GetTermsPrivacyURL));
        }
    }
}
