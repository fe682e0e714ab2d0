/*
 * Links a patient to a provider's hospital records. It lists business units, syncs patient data or
 * a hospital file, looks up files by phone number, and orders and checks OTP codes. The entity,
 * sync and file calls pass through AddHeadeToRequest, while the OTP calls build their query string
 * by concatenation and add no headers. Both sync calls turn a returned code of 0 into
 * NotRegisteredByThistOpdProvider.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AutoMapper;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs.MedicalHistory;
using CustomActions.Common;
using Cache = CustomActions.Common.Cache;
using Config = CustomActions.Common.Config;

namespace PHR_MVVM.Business.Interfaces
{
    public class SyncPatientByProviderContext : BusinessContext
    {
        public SyncPatientByProviderContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {
        }
        public async Task<List<BusinessUnitModel>> GetAllEntities(string PreferedCountry, string orderbyLanguage)
        {
            bool isArabic = Cache.ApplicationProperties.Language == "ar";
            // The parameter names become the property names of the query object, PreferedCountry
            // and orderbyLanguage.
            HttpGetRequest request = new HttpGetRequest(Config.URI.GetAllEntities, new { PreferedCountry, orderbyLanguage });
            request = await AddHeadeToRequest(request);
            return await NetworkProvider.Get<List<BusinessUnitModel>>(request);
        }

        /// <summary>
        /// Posts a PatientModel to the same URI that SyncPatientFileByProvider uses.
        /// </summary>
        [Obsolete]
        public async Task<int> SyncPatientDataByProvider(PatientModel model)
        {
            var request = new HttpPostRequest(Config.URI.SyncPatientDataByProvider, model);
            request = await AddHeadeToRequest(request);
            var code = await NetworkProvider.Post<int>(request);
            // Example: a server code of 0 becomes the int value of
            // NotRegisteredByThistOpdProvider; a code of 3 is returned as 3.
            return code == 0 ? (int)PhoneVerificationEnum.NotRegisteredByThistOpdProvider : code;
        }

        public async Task<int> SyncPatientFileByProvider(SyncHospitalFileRequestDTO model)
        {
            var request = new HttpPostRequest(Config.URI.SyncPatientDataByProvider, model);
            request = await AddHeadeToRequest(request);
            // Same zero mapping as SyncPatientDataByProvider, with a SyncHospitalFileRequestDTO as
            // the body.
            var code = await NetworkProvider.Post<int>(request);
            return code == 0 ? (int)PhoneVerificationEnum.NotRegisteredByThistOpdProvider : code;
        }

        public async Task<NewBaseResponse<List<PatientHospitalFileDTO>>> GetPatientHospitalFiles(string phoneNumber, int BuId)
        {
            // phoneNumber and BuId fill {0} and {1} of the file-list template.
            var request = new HttpGetRequest(string.Format(Config.URI.GetPatientHospitalFilesURL, phoneNumber, BuId));
            request = await AddHeadeToRequest(request);
            var result = await NetworkProvider.PlainGet<NewBaseResponse<List<PatientHospitalFileDTO>>>(request);
            var resultDeserialized = JsonConvert.DeserializeObject<NewBaseResponse<List<PatientHospitalFileDTO>>>(result);
            return resultDeserialized;
        }

        public async Task<NewBaseResponse<object>> OrderOTPMessageAsync(int CountryId, string MobileNumber)
        {
            // CountryId is appended as decimal text and MobileNumber as given. The body is null,
            // so all data travels in the query string.
            var request = new HttpPostRequest(Config.URI.SendOTPMessage + "?countryId=" + CountryId + "&mobileNumber=" + MobileNumber, null, new List<KeyValuePair<string, string>>());
            var result = await NetworkProvider.PLainPost(request);
            var resultDeserialized = JsonConvert.DeserializeObject<NewBaseResponse<object>>(result);
            return resultDeserialized;
        }

        public async Task<NewBaseResponse<object>> CheckOTPAsync(int CountryId, string mobileNumber, string OTP)
        {
            // Unlike OrderOTPMessageAsync, this awaits CheckDomainsURl(false) before reading
            // Config.URI.CheckOTP.
            await CheckDomainsURl(false);
            var request = new HttpPostRequest(Config.URI.CheckOTP + "?countryId=" + CountryId + "&mobileNumber=" + mobileNumber + "&code=" + OTP, null, new List<KeyValuePair<string, string>>());
            var result = await NetworkProvider.PLainPost(request);
            var resultDeserialized = JsonConvert.DeserializeObject<NewBaseResponse<object>>(result);
            return resultDeserialized;
        }
    }
}
