/*
 * Loads the home screen cards with one GET through the NetworkProvider, after awaiting the base
 * CheckDomainsURl.
 */
using CustomActions.Common.Config;
using PHR_MVVM.Business.Models.DTOs.DynamicUI;
using Infrastructure.Requests;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Infrastructure.Interfaces;
using PHR_MVVM.Business.Models;
using AutoMapper;
using PHR_MVVM.Business.Models.DTOs.Doctor;

namespace PHR_MVVM.Business.Interfaces
{
    public class DynamicUIContext : BusinessContext
    {
        public DynamicUIContext(INetworkProvider networkProvider, IMapper mapper)
            :base(networkProvider, mapper)
        { }

        public async Task<List<HomeCard>> GetHomeCards()
        {
            await CheckDomainsURl();
            // The URI takes no arguments and no query object, and the reply is read straight into
            // a list of HomeCard.
            var request = new HttpGetRequest(URI.GetHomeCard, null, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<List<HomeCard>>(request);
        }
    }


}
