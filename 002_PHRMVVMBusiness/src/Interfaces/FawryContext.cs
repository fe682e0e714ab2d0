/*
 * Starts a Fawry payment for a reservation by posting to a URI built from the request model and
 * returning the server's envelope.
 */
using PHR_MVVM.Business.Models.DTOs.FawryPayment;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using AutoMapper;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;

namespace PHR_MVVM.Business.Interfaces
{
    public class FawryContext : BusinessContext
    {
        public FawryContext(INetworkProvider networkProvider, IMapper mapper)
            : base(networkProvider, mapper)
        { }
        public async Task<NewBaseResponse<PayWithFawryResponseDTO>> PayWithFawry(PayWithFawryRequestDTO requestModel)
        {
            // The POST has no body, because reservationId and isArabic are formatted into the URI.
            // requestModel must therefore not be null.
            var request = new HttpPostRequest(string.Format(CustomActions.Common.Config.URI.PayWithFawryURI, requestModel.reservationId, requestModel.isArabic));
            var response = await NetworkProvider.PLainPost(request);
            return JsonConvert.DeserializeObject<NewBaseResponse<PayWithFawryResponseDTO>>(response);
        }
    }

}
