/*
 * Wraps the appointment calls to the server: cancelling a reservation, listing a user's
 * reservations for a country, and fetching a visit's medical report. Each method builds a request
 * from a URI template, sends it through the inherited NetworkProvider, and returns the
 * deserialized response. The three read methods first await CheckDomainsURl(false); the cancel
 * call does not. The plain network variants return raw text, which is then parsed here with
 * Json.NET, while the typed Get returns the model directly.
 */
using AutoMapper;
using CustomActions.Common.Config;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PHR_MVVM.Business.Interfaces
{
    public class AppointementContext : BusinessContext
    {
        public AppointementContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {

        }

        public async Task<NewBaseResponse<object>> CancelAppointementAsync(long reservationId)
        {
            // The reservation id is formatted into the URI template, and the POST carries no body.
            var request = new HttpPostRequest(string.Format(URI.CancelAppointement, reservationId), null);

            var result = await NetworkProvider.PLainPost(request);

            NewBaseResponse<object> dTOModel = JsonConvert.DeserializeObject<NewBaseResponse<object>>(result);
            return dTOModel;
        }

        public async Task<List<UserReservationDTOModel>> GetNextThreeDaysReservationsByUserId(string userId, int countryId)
        {
            await CheckDomainsURl(false);
            // countryId is turned into text before it goes into the parameter object, while userId
            // is passed as given.
            var request = new HttpGetRequest(URI.GetNextThreeDaysReservationsByUserIdURL, new
                {
                    userId = userId,
                    countryId = countryId.ToString()
                });

            List<UserReservationDTOModel> result = await NetworkProvider.Get<List<UserReservationDTOModel>>(request);
            return result;
        }

        public async Task<List<UserReservationDTOModel>> GetAppoinmentByUser(string userId, int countryId)
        {
            await CheckDomainsURl(false);

            var request = new HttpGetRequest(URI.GetReservationByUserId, new
            {
                userId = userId,
                countryId = countryId.ToString()
            });

            var result = await NetworkProvider.Get<List<UserReservationDTOModel>>(request);
            return result;
        }

        public async Task<NewBaseResponse<VisitRecommendMedicalReportDTO>> GetAppointementMedicalReport(long reservationId)
        {
            await CheckDomainsURl(false);

            var request = new HttpGetRequest(URI.GetAppointementMedicalReport, new
            {
                reservationId = reservationId,
            });

            // The plain call's text result is parsed on the next line, so the wrapper type appears
            // twice.
            var result = await NetworkProvider.PlainGet<NewBaseResponse<VisitRecommendMedicalReportDTO>>(request);

            var dTOModel = JsonConvert.DeserializeObject<NewBaseResponse<VisitRecommendMedicalReportDTO>>(result);

            return dTOModel;
        }


    }
}
