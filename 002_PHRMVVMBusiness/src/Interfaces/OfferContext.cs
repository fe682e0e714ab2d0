/*
 * Reads offers from the server and books or deletes them. Categories, hot offers per country,
 * offers by category, the user's own offers and related offers are fetched by GET, while booking
 * and deletion are POSTs. Each method takes the raw response text from NetworkProvider and parses
 * it into a NewBaseResponse itself. It then returns Data or, for deletion, IsSuccess. Only the two
 * POSTs pass through AddHeadeToRequest before sending.
 */
using CustomActions.Common.Config;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.DTOs.Offer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using CustomActions.Common.Cache;

namespace PHR_MVVM.Business.Interfaces
{
    public class OfferContext : BusinessContext
    {
        public OfferContext(INetworkProvider networkProvider, AutoMapper.IMapper mapper) : base(networkProvider, mapper)
        {
        }

        /// <summary>
        /// A body that parses to null yields null through the null-conditional Data access.
        /// </summary>
        public async Task<List<OfferCategoryModel>> GetOfferCategories()
        {
            HttpGetRequest httpGetRequest = new HttpGetRequest(URI.GetOfferCategoriesURL);

            var response = JsonConvert.DeserializeObject<NewBaseResponse<List<OfferCategoryModel>>>
                                                           (await NetworkProvider.PlainGet<NewBaseResponse<List<OfferCategoryModel>>>(httpGetRequest));

            return response?.Data;
        }

        /// <summary>
        /// CountryId fills the single placeholder of URI.GetHotOfferURL, and the envelope's Data is
        /// returned as an ObservableCollection.
        /// </summary>
        public async Task<ObservableCollection<OfferModel>> GetHotOffer(int CountryId)
        {
            HttpGetRequest httpGetRequest = new HttpGetRequest(string.Format(URI.GetHotOfferURL, CountryId));

            var response = JsonConvert.DeserializeObject<NewBaseResponse<ObservableCollection<OfferModel>>>
                                                           (await NetworkProvider.PlainGet<NewBaseResponse<ObservableCollection<OfferModel>>>(httpGetRequest));

            return response.Data;
        }

        /// <summary>
        /// CountryId and CategoryId fill the first and second placeholders, in that order.
        /// </summary>
        public async Task<List<OfferModel>> GetOfferByCategory(int CountryId, int CategoryId)
        {
            HttpGetRequest httpGetRequest = new HttpGetRequest(string.Format(URI.GetOfferByCategoryURL, CountryId, CategoryId));

            var response = JsonConvert.DeserializeObject<NewBaseResponse<List<OfferModel>>>
                                                           (await NetworkProvider.PlainGet<NewBaseResponse<List<OfferModel>>>(httpGetRequest));

            return response.Data;
        }


        public async Task<List<MyOfferModel>> GetMyOffer()
        {
            // The URL uses ActiveUserID when it is non-null, otherwise UserID.
            HttpGetRequest httpGetRequest = new HttpGetRequest(string.Format(URI.GetMyOfferURL, ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID));

            var response = JsonConvert.DeserializeObject<NewBaseResponse<List<MyOfferModel>>>
                                                           (await NetworkProvider.PlainGet<NewBaseResponse<List<MyOfferModel>>>(httpGetRequest));

            return response.Data;
        }



        /// <summary>
        /// The format arguments are CountryId then OfferId, the reverse of the parameter order.
        /// With OfferId 7 and CountryId 2, for example, {0} becomes 2 and {1} becomes 7.
        /// </summary>
        public async Task<List<OfferModel>> GetRecommandedOffer(int OfferId, int CountryId)
        {
            HttpGetRequest httpGetRequest = new HttpGetRequest(string.Format(URI.GetRelatedOfferURL, CountryId, OfferId));
            var response = JsonConvert.DeserializeObject<NewBaseResponse<List<OfferModel>>>
                                                           (await NetworkProvider.PlainGet<NewBaseResponse<List<OfferModel>>>(httpGetRequest));
            return response?.Data;
        }


        /// <summary>
        /// The request model is sent as the POST body. The envelope's Data integer is returned, or
        /// 0 when the body parses to null.
        /// </summary>
        public async Task<int> BookOffer(OfferReservationRequestModel requestModel)
        {
            HttpPostRequest httpGetRequest = new HttpPostRequest(URI.BookOfferURL,requestModel);

            httpGetRequest = await AddHeadeToRequest(httpGetRequest);

            var response = JsonConvert.DeserializeObject<NewBaseResponse<int>>
                                                           (await NetworkProvider.PLainPost(httpGetRequest));

            return response != null ? response.Data : 0;
        }

        /// <summary>
        /// BookedOfferId goes into the URL and the POST carries no model. The result is the
        /// envelope's IsSuccess flag rather than its Data.
        /// </summary>
        public async Task<bool> DeleteOffer(long BookedOfferId)
        {
            HttpPostRequest httpGetRequest = new HttpPostRequest(string.Format(URI.DeleteOfferURL , BookedOfferId));

            httpGetRequest = await AddHeadeToRequest(httpGetRequest);

            var response = JsonConvert.DeserializeObject<NewBaseResponse<bool>>
                                                           (await NetworkProvider.PLainPost(httpGetRequest));

            return response.IsSuccess;
        }

    }
}
