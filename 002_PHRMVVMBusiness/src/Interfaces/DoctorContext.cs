/*
 * Fetches a page of visiting doctors for a country through the NetworkProvider, awaiting the base
 * CheckDomainsURl first.
 */
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs;
using PHR_MVVM.Business.Models.DTOs.Doctor;
using Infrastructure.Requests;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Infrastructure.Interfaces;
using AutoMapper;
using CustomActions.Common.Config;

namespace PHR_MVVM.Business.Interfaces
{
    public class DoctorContext : BusinessContext
    {
        public DoctorContext(INetworkProvider networkProvider, IMapper mapper)
            :base(networkProvider, mapper)
        { }

        public async Task<DoctorListResponseDTO> GetVisitingDoctorsByCountryWidgetAsync(int countryId, bool isArabic,
            bool getList, int pageNumber, int pageSize, int? ConsultaionTypeID)
        {
            await CheckDomainsURl();

            // The six arguments fill the URI placeholders in order. Bools format as "True" or
            // "False" and a null ConsultaionTypeID as an empty string; for example, pageNumber 1
            // and pageSize 10 become "1" and "10".
            var request = new HttpGetRequest(string.Format(URI.GetVisitingDoctorsByCountryWidget,
                countryId, isArabic, getList, pageNumber, pageSize, ConsultaionTypeID), null, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<DoctorListResponseDTO>(request);
        }
    }
}
