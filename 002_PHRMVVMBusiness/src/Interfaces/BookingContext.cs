/*
 * Wraps the booking-related server calls. Each public method builds an HttpGetRequest or
 * HttpPostRequest against a URI constant and sends it through the NetworkProvider inherited from
 * BusinessContext. Some methods first await the base CheckDomainsURl, and some pass the request
 * through AddHeadeToRequest before sending. Results from Get or Post come back already typed.
 * Results from PlainGet and PLainPost are deserialized here with Json.NET into a NewBaseResponse
 * envelope.
 */
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs;
using Infrastructure.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Infrastructure.Requests;
using PHR_MVVM.Business.Models.DTOs.Doctor;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using CustomActions.Common.Config;
using System.Collections.ObjectModel;
using CustomActions.Common.Cache;

namespace PHR_MVVM.Business.Interfaces
{
    public class BookingContext : BusinessContext
    {
       
        public BookingContext(INetworkProvider networkProvider, IMapper mapper)
            : base(networkProvider, mapper)
        { }

        /// <summary>
        /// The six arguments go as properties of an anonymous object instead of being formatted
        /// into the URI. specialityId may be null.
        /// </summary>
        public async Task<DoctorProfileDTOModel> GetDoctorProfile(long doctorID, int countDays, int countryId,
            int consultationType, bool isArabic, int? specialityId)
        {
            await CheckDomainsURl();

            var request = new HttpGetRequest(CustomActions.Common.Config.URI.GetProfile,
                new 
                {
                    doctorId = doctorID,
                    countryId = countryId,
                    countDays = countDays,
                    consultationTypeID = consultationType,
                    isArabic = isArabic,
                    specialityId = specialityId
                }, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<DoctorProfileDTOModel>(request);
        }

        public async Task<DoctorListResponseDTO> GetDoctorsListBySpeciality(DoctorListFilterDTOModel model)
        {
            await CheckDomainsURl();
            // The filter model itself is the POST body, and the reply is read straight into a
            // DoctorListResponseDTO.
            var request = new HttpPostRequest(URI.GetDoctorsListBySpeciality, model, new List<KeyValuePair<string, string>>());
           return await NetworkProvider.Post<DoctorListResponseDTO>(request);
        }

        public async Task<List<SpecialityDTOModel>> GetSpecialities(bool isArabic, int countryID)
        {
            await CheckDomainsURl();
            // isArabic is sent as its string form, "True" or "False", while countryID stays an
            // int.
            var request = new HttpGetRequest(URI.GetSpecs,new { isArabic = isArabic.ToString(),countryID = countryID }, new List<KeyValuePair<string, string>>());
            // AddHeadeToRequest returns a request, and the returned object is the one that gets
            // sent, so the reassignment is needed.
            request = await AddHeadeToRequest(request);
            return await NetworkProvider.Get<List<SpecialityDTOModel>>(request);
        }

        public async Task<SlotDTOModel> GetDividePatternSlots(string patternId, string reservationDate)
        {
            // patternId fills the first placeholder of the URI format and reservationDate the
            // second.
            var request = new HttpGetRequest(string.Format(CustomActions.Common.Config.URI.GetDividePatternSlots, patternId, reservationDate), null, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<SlotDTOModel>(request);
        }

        public async Task<List<CityDTO>> GetCitiesByCountryId(int CountryId)
        {
            var request = new HttpGetRequest(string.Format(CustomActions.Common.Config.URI.GetCitiesByCountryId, CountryId), null, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<List<CityDTO>>(request);
        }

        public async Task<NewBaseResponse<object>> CheckPatternIsFullyBooked(string reservationDate, string patternId)
        {
            // Here the date fills the first placeholder and the pattern id the second, matching
            // this URI. The whole envelope is returned, so the caller gets IsSuccess as well as
            // Data.
            var request = new HttpGetRequest(string.Format(CustomActions.Common.Config.URI.CheckPatternIsFullyBooked, reservationDate, patternId), null, new List<KeyValuePair<string, string>>());
            var response = await NetworkProvider.PlainGet<NewBaseResponse<object>>(request);
            return JsonConvert.DeserializeObject<NewBaseResponse<object>>(response);
        }

        public async Task<ObservableCollection<GeneralHospitalModelDTO>> GetHospitalByCountry(int CountryId)
        {
            var request = new HttpGetRequest(string.Format(CustomActions.Common.Config.URI.GetHospitalByCountry, CountryId), null, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<ObservableCollection<GeneralHospitalModelDTO>>(request);
        }
        
        public async Task<List<RecommendedDoctorList>> GetRecommendedDocs(long specialtyId, int countryId)
        {
            // This POST has a null body and both ids travel in the URI. For example, specialtyId 7
            // and countryId 2 fill the first and second placeholders.
            var request = new HttpPostRequest(string.Format(URI.GetRecommendedDocs, specialtyId, countryId), null, new List<KeyValuePair<string, string>>());
            request = await AddHeadeToRequest(request);
            var response = await NetworkProvider.PLainPost(request);
            // Only Data is returned, so if the body deserializes to null, reading Data throws.
            return JsonConvert.DeserializeObject<NewBaseResponse<List<RecommendedDoctorList>>>(response).Data;
        }
    }
}
