/*
 * Loads home-care reference data (care types, nurse shift durations, shift periods and a city's
 * hotline) and submits a home-care request. The lookups are plain GETs: some pass their values as
 * an anonymous parameter object, others format them into the URL. Submission adds headers, posts,
 * parses the raw BaseResponse here, and never hands back a null result object to the caller.
 */
using AutoMapper;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs.HomeCare;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using static CustomActions.Common.Config.URI;
using static CustomActions.Common.Enums.Enums;

namespace PHR_MVVM.Business.Interfaces
{
    public class HomeCareContext : BusinessContext
    {
        #region Constructor
        public HomeCareContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {

        }
        #endregion

        #region Methods

        public async Task<ObservableCollection<HomeCareType>> GetHomeCareTypes(int CountryId, bool IsArabic)
        {
            // The anonymous object carries CountryId and IsArabic under those exact property
            // names. The server therefore receives them with that casing.
            var request = new HttpGetRequest(GetHomeCareTypesURL, new { CountryId, IsArabic }, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<ObservableCollection<HomeCareType>>(request);
        }

        public async Task<ObservableCollection<NurseShiftDuration>> GetNurseShiftsDuration(bool IsArabic)
        {
            // Only the language flag is sent; shift durations are not filtered by country.
            var request = new HttpGetRequest(NurseShiftDurationURl, new { IsArabic }, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<ObservableCollection<NurseShiftDuration>>(request);
        }

        public async Task<string> GetHotlineByCityId(int cityId)
        {
            // The fully qualified name is used because this method's own name, GetHotlineByCityId,
            // would otherwise hide the URI constant.
            var request = new HttpGetRequest(string.Format(CustomActions.Common.Config.URI.GetHotlineByCityId, cityId), null, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<string>(request);
        }

        public async Task<List<HomeCareShiftPeriodDTO>> GetHomeCareShiftPeriodAsync()
        {
            var request = new HttpGetRequest(string.Format(GetHomeCareShiftPeriod), null, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<List<HomeCareShiftPeriodDTO>>(request);
        }

        public async Task<HomeCareSubmitResponse> SendHomeCareRequest(HomeCareSubmitRequest requestModel)
        {
            var request = new HttpPostRequest(SubmitHomeCareRequest, requestModel, new List<KeyValuePair<string, string>>());
            // Headers must be added before the post, because AddHeadeToRequest returns the request
            // that is actually sent.
            request = await AddHeadeToRequest(request);
            var response = await NetworkProvider.PLainPost(request);
            var result = JsonConvert.DeserializeObject<BaseResponse<HomeCareSubmitResponse>>(response);
            // When the wrapper's Result is null, a substitute response with ReservationStatus 3 is
            // returned instead. This lets callers branch on ReservationStatus without a null
            // check.
            return result.Result == null ? new HomeCareSubmitResponse { ReservationStatus = 3 } : result.Result;
        }
        #endregion
    }
}
