/*
 * Runs the free-text doctor and specialty searches for a country. Each method first awaits
 * CheckDomainsURl(false) from the base class. It then builds a GET with its arguments as the
 * parameter object and returns the typed list from NetworkProvider.Get.
 */
using AutoMapper;
using Infrastructure;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.DTOs.Search;
using System.Collections.Generic;
using System.Threading.Tasks;
using CustomActions.Common;
using Config = CustomActions.Common.Config;

namespace PHR_MVVM.Business.Interfaces
{
    public class SearchContext : BusinessContext
    {
        #region Public Constructors

        public SearchContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {
        }

        #endregion Public Constructors

        public async Task<List<SearchDoctorDTOReturnModel>> getSearchDoctor(int CountryId, string Text, bool isArabic, string userId)
        {
            // Awaited before the request is built, so Config.URI.GetSearchDoctor is read only
            // after it completes.
            await CheckDomainsURl(false);
            // CountryId is sent as a string; Text, isArabic and userId go through unchanged.
            var request = new HttpGetRequest(Config.URI.GetSearchDoctor, new
            {
                CountryId = CountryId.ToString(),
                Text = Text,
                isArabic = isArabic,
                userId = userId,
            }, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<List<SearchDoctorDTOReturnModel>>(request);
        }

        /// <summary>
        /// Same flow as getSearchDoctor, without language or user.
        /// </summary>
        public async Task<List<SearchSpecialtyDTOReturnModel>> getSearchSpecialty(int CountryId, string Text)
        {
            await CheckDomainsURl(false);
            var request = new HttpGetRequest(Config.URI.GetSearchSpecialty, new
            {
                CountryId = CountryId.ToString(),
                Text = Text,
            }, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<List<SearchSpecialtyDTOReturnModel>>(request);
        }

    }
}
