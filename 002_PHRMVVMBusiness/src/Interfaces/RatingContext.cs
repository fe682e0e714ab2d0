/*
 * Reads and submits appointment ratings, feedback, missed-appointment reasons and complaints.
 * Every method fetches the raw body as a string through NetworkProvider and deserializes the
 * NewBaseResponse envelope itself. Posts go through AddHeadeToRequest first; gets do not. The bool
 * submitters report a null envelope as false, and GetLatestAppointementList returns null when the
 * body is null.
 */
using AutoMapper;
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs.RelatedAccounts;
using PHR_MVVM.Business.Models.DTOs.Rating;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PHR_MVVM.Business.Interfaces
{
    public class RatingContext : BusinessContext
    {
        public RatingContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {
        }

        public async Task<LatestAppointement> GetRatingReservation(int appointmentId)
        {
            HttpGetRequest request = new HttpGetRequest(string.Format(URI.GetRateTopics, appointmentId));

            // The body is fetched with an object-typed envelope but parsed as
            // NewBaseResponse<LatestAppointement>, so only the JSON shape matters; Data is read
            // without a null check.
            string result = await NetworkProvider.PlainGet<NewBaseResponse<object>>(request);

            return JsonConvert.DeserializeObject<NewBaseResponse<LatestAppointement>>(result).Data;
        }

        public async Task<object> SubmitFeedBack(object Payload)
        {
            HttpPostRequest request = new HttpPostRequest(URI.SubmitFeedBack, Payload);

            request = await AddHeadeToRequest(request);
            string result = await NetworkProvider.PLainPost(request);

            // The whole envelope is returned as object, so callers must cast it to read status or
            // data.
            return JsonConvert.DeserializeObject<NewBaseResponse<object>>(result);
        }

        public async Task<bool> SumbitMissedAppointmentReason(MissedAppointmentReasonDTO requestModel)
        {
            HttpPostRequest request = new HttpPostRequest(URI.MissedApointmentReasonUrl, requestModel);

            request = await AddHeadeToRequest(request);

            NewBaseResponse<bool> result =
                         JsonConvert.DeserializeObject<NewBaseResponse<bool>>(await NetworkProvider.PLainPost(request));

            // A body that deserializes to null is reported as false, the same as a server reply
            // whose Data is false.
            return result != null ? result.Data : false;
        }

        public async Task<bool> SumbitComplain(object requestModel)
        {
            HttpPostRequest request = new HttpPostRequest(URI.SubmitComplainUrl, requestModel);

            request = await AddHeadeToRequest(request);

            NewBaseResponse<bool> result =
                         JsonConvert.DeserializeObject<NewBaseResponse<bool>>(await NetworkProvider.PLainPost(request));

            return result != null ? result.Data : false;
        }

        public async Task<List<LatestAppointement>> GetLatestAppointementList(string userId)
        {
            HttpGetRequest request = new HttpGetRequest(string.Format(URI.GetHomeScreenLatestAppoitements, userId));

            string result =
                 await NetworkProvider.PlainGet<NewBaseResponse<List<LatestAppointement>>>(request);

            // A null body is returned as null before it reaches the deserializer.
            if (result == null)
                return null;

            NewBaseResponse<List<LatestAppointement>> temp = JsonConvert.DeserializeObject<NewBaseResponse<List<LatestAppointement>>>(result);

            return temp?.Data;
        }

        public async Task<bool> SkipRatingItem(int AppointmentId)
        {
            // The appointment id goes in the URL and the body is null.
            HttpPostRequest request = new HttpPostRequest(string.Format(URI.SkipApointmentRateUrl, AppointmentId), null);

             request = await AddHeadeToRequest(request);

            NewBaseResponse<bool> result =
                         JsonConvert.DeserializeObject<NewBaseResponse<bool>>(await NetworkProvider.PLainPost(request));

            return result != null ? result.Data : false;
        }
    }
}
