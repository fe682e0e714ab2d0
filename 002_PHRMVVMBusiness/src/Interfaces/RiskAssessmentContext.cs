/*
 * Fetches and submits risk-assessment data: specialities, the assessments of a speciality, a
 * question set, answer submission and a single result. Each method fills a Config.URI template
 * with string.Format and adds the app-name and app-version headers from Config.AppConfiguration.
 * It then reads the raw JSON through PlainGet or PLainPost. The text is deserialized as
 * SecondBaseResponse of the expected type, and only its Data is returned. The wrapper's other
 * fields are dropped.
 */
using AutoMapper;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.DTOs;
using PHR_MVVM.Business.Models.RiskAssessment;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CustomActions.Common;
using Config = CustomActions.Common.Config;
using PHR_MVVM.Business.Models;

namespace PHR_MVVM.Business.Interfaces
{

    public class RiskAssessmentContext : BusinessContext
    {
        #region Public Constructors

        public RiskAssessmentContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {
        }

        public async Task<ObservableCollection<SpecialityDTOModel>> GetSpecialities(string countryId, string appType, string language)
        {

            // string.Format fills {0}, {1} and {2} with countryId, appType and language; a
            // template with more placeholders than arguments throws FormatException.
            HttpGetRequest request = new HttpGetRequest(string.Format(Config.URI.GetSpecialities, countryId, appType, language), null, new List<KeyValuePair<string, string>>());

            // These two configured headers go on every request in this class.
            request.Headers.Add(new KeyValuePair<string, string>(Config.AppConfiguration.RiskAppNameKey, Config.AppConfiguration.RiskAppName));
            request.Headers.Add(new KeyValuePair<string, string>(Config.AppConfiguration.RiskAppVersionKey, Config.AppConfiguration.RiskAppVersion));

            // The provider's result is used as JSON text and deserialized on the next line.
            var json = await NetworkProvider.PlainGet<SecondBaseResponse<ObservableCollection<SpecialityDTOModel>>>(request);
            var result = JsonConvert.DeserializeObject<SecondBaseResponse<ObservableCollection<SpecialityDTOModel>>>(json);
            // If the body deserializes to null, reading Data throws NullReferenceException; the
            // same holds in every method here.
            return result.Data;

        }

        public async Task<RiskAssessmentQuesstionsModel> GetRiskAssessmentQuestionsById(int RiskAssessmentId, string language, string AppName, string AppVersion)
        {
            // RiskAssessmentId fills {0} and language fills {1}.
            HttpGetRequest request = new HttpGetRequest(string.Format(Config.URI.GetQuestionsById, RiskAssessmentId, language), null, new List<KeyValuePair<string, string>>());

            // The header values come from Config.AppConfiguration.
            request.Headers.Add(new KeyValuePair<string, string>(Config.AppConfiguration.RiskAppNameKey, Config.AppConfiguration.RiskAppName));
            request.Headers.Add(new KeyValuePair<string, string>(Config.AppConfiguration.RiskAppVersionKey, Config.AppConfiguration.RiskAppVersion));

            var json = await NetworkProvider.PlainGet<SecondBaseResponse<RiskAssessmentQuesstionsModel>>(request);
            var result = JsonConvert.DeserializeObject<SecondBaseResponse<RiskAssessmentQuesstionsModel>>(json);
            return result.Data;

        }

        public async Task<ObservableCollection<AssessmentOfSpeciality>> GetAssessmentOfSpeciality(string specialityId, string appType, string language, int country_id)
        {

            // country_id is the fourth format argument, {3}, after specialityId, appType and
            // language.
            HttpGetRequest request = new HttpGetRequest(string.Format(Config.URI.GetAssessmentOfSpeciality, specialityId, appType, language, country_id), null, new List<KeyValuePair<string, string>>());

            request.Headers.Add(new KeyValuePair<string, string>(Config.AppConfiguration.RiskAppNameKey, Config.AppConfiguration.RiskAppName));
            request.Headers.Add(new KeyValuePair<string, string>(Config.AppConfiguration.RiskAppVersionKey, Config.AppConfiguration.RiskAppVersion));


            var json = await NetworkProvider.PlainGet<SecondBaseResponse<ObservableCollection<AssessmentOfSpeciality>>>(request);
            var result = JsonConvert.DeserializeObject<SecondBaseResponse<ObservableCollection<AssessmentOfSpeciality>>>(json);
            return result.Data;

        }

        public async Task<ReturnSubmitAnswersModel> SumbitAssessmentsAnswers(SubmitAssessmentAnswersModel requestModel, string language)
        {


            // Only language goes into the URI; requestModel becomes the POST body.
            HttpPostRequest request = new HttpPostRequest(string.Format(Config.URI.SubmitAssessmentAnswers, language), requestModel, new List<KeyValuePair<string, string>>());

            request.Headers.Add(new KeyValuePair<string, string>(Config.AppConfiguration.RiskAppNameKey, Config.AppConfiguration.RiskAppName));
            request.Headers.Add(new KeyValuePair<string, string>(Config.AppConfiguration.RiskAppVersionKey, Config.AppConfiguration.RiskAppVersion));
            // PLainPost returns text, so the SecondBaseResponse type is chosen only at
            // deserialization.
            var json = await NetworkProvider.PLainPost(request);
            var result = JsonConvert.DeserializeObject<SecondBaseResponse<ReturnSubmitAnswersModel>>(json);
            return result.Data;
        }
        public async Task<SingleRiskAssessmentResult> GetSingleRiskAssessmentResult(string riskId,string leadId,string language)
        {
            // riskId, leadId and language fill {0}, {1} and {2}.
            HttpGetRequest request = new HttpGetRequest(string.Format(Config.URI.GetSingleRiskAssessmentResult, riskId,leadId,language), null, new List<KeyValuePair<string, string>>());

            request.Headers.Add(new KeyValuePair<string, string>(Config.AppConfiguration.RiskAppNameKey, Config.AppConfiguration.RiskAppName));
            request.Headers.Add(new KeyValuePair<string, string>(Config.AppConfiguration.RiskAppVersionKey, Config.AppConfiguration.RiskAppVersion));

            var json = await NetworkProvider.PlainGet<SecondBaseResponse<SingleRiskAssessmentResult>>(request);
            var result = JsonConvert.DeserializeObject<SecondBaseResponse<SingleRiskAssessmentResult>>(json);
            return result.Data;
        }
        #endregion Public Constructors

    }


}
