/*
 * Sends personal health record data to the server and reads it back. Medication and general
 * medical records are uploaded as multipart forms with their media and document attachments,
 * diagnoses go as an ordinary POST, and timeline cards, visits, allergy, BMI, vital-sign and
 * chronic lists are fetched by GET. The uploads share PrepareMultipartFormDocsDataAsyncRequest,
 * which builds its own HttpClient and hands the raw response to
 * NetworkProvider.ResolveHttpResponse. The other calls go through NetworkProvider, some after
 * AddHeadeToRequest. Several readers take raw JSON from PlainGet and parse it themselves into a
 * BaseResponse, whose payload is in Result, or a NewBaseResponse, whose payload is in Data.
 */
using Xamarin.Forms;
using PHR_MVVM.Business.Models;
using System.Threading.Tasks;
using System.Collections.Generic;
using PHR_MVVM.Business.Models.InnerPage;
using CustomActions.Common.Config;
using CustomActions.Common.Cache;
using Infrastructure.Interfaces;
using Infrastructure.Responses;
using Infrastructure.Requests;
using PHR_MVVM.Business.Models.DTOs.MedicalHistory;
using System;
using System.IO;
using System.Net.Http.Headers;
using System.Net.Http;
using Newtonsoft.Json;
using CustomActions.Common;
using System.Collections.ObjectModel;
using CustomActions.Common.Enums;
using CustomActions.Common.Translation.Resx;
using System.Linq;
using System.Net;

namespace PHR_MVVM.Business.Interfaces
{
    public class MedicalRecordContext : BusinessContext
    {
        public MedicalRecordContext(INetworkProvider networkProvider, AutoMapper.IMapper mapper) : base(networkProvider, mapper)
        {
        }

        #region Add manual Medication 

        /// <summary>
        /// Returns whatever AddMedicationToServer produced, so a failed upload that yields null
        /// reaches the caller as null and must be checked there.
        /// </summary>
        public async Task<SaveRecordReturnModel> SaveMedicationRecord(MedicationModel record)
        {
            SaveRecordReturnModel saveRecordModel = await AddMedicationToServer(record);
            if (saveRecordModel == null)
            {
                return null;
            }

            return saveRecordModel;
        }

        /// <summary>
        /// The token is read here because the multipart path sets its own header instead of going
        /// through AddHeadeToRequest. The medication model becomes the JSON Model part, and its
        /// MediaFiles and DocsFiles become the file parts.
        /// </summary>
        private async Task<SaveRecordReturnModel> AddMedicationToServer(MedicationModel MedicationeModel)
        {
            var token = await ApplicationProperties.GetToken();
            var saveRecordModel = await PrepareMultipartFormDocsDataAsyncRequest<SaveRecordReturnModel>(MedicationeModel.MediaFiles, MedicationeModel.DocsFiles,
                                                            MedicationeModel, URI.AddMedication, token);
            return saveRecordModel;

        }

        #endregion


        #region Add manual Diagnose 

        /// <summary>
        /// Passes AddDiagnoseToServer's result through unchanged, null included.
        /// </summary>
        public async Task<SaveRecordReturnModel> SaveDiagnoseRecord(DiagnoseModel record)
        {
            var SaveRecordReturnModel = await AddDiagnoseToServer(record);
            if (SaveRecordReturnModel == null)
            {
                return null;
            }

            return SaveRecordReturnModel;
        }

        /// <summary>
        /// Diagnoses carry no attachment lists, so they are sent as a plain HttpPostRequest through
        /// NetworkProvider.Post instead of the multipart upload. An empty
        /// ContentTypeHtppRequestList is passed explicitly.
        /// </summary>
        private async Task<SaveRecordReturnModel> AddDiagnoseToServer(DiagnoseModel diagnoseModel)
        {
            var addDiagnoseHttpRequest = new HttpPostRequest(URI.AddDiagnose,
           diagnoseModel, ContentTypeHtppRequestList: new List<KeyValuePair<string, string>>());

            // AddHeadeToRequest hands back a request, and that returned request replaces the local
            // one, so the assignment is what makes the posted request the decorated one.
            addDiagnoseHttpRequest = await AddHeadeToRequest(addDiagnoseHttpRequest);

            var saveRecordResult = await NetworkProvider.Post<SaveRecordReturnModel>(addDiagnoseHttpRequest);
            return saveRecordResult;
        }

        #endregion


        #region Add manual medical record

        /// <summary>
        /// Reduces the upload to a flag. It is false when AddRecordToServer yields null and true
        /// for any non-null SaveRecordReturnModel, whatever that model contains.
        /// </summary>
        public async Task<bool> SaveMedicalRecordModel(MedicalRecordModel record)
        {
            if (await AddRecordToServer(record) == null)
            {
                return false;
            }

            
            return true;
        }

        /// <summary>
        /// Uses the same multipart path as medications, but posts to URI.SaveInnnerPageRecord with
        /// the record's own MediaFiles and DocsFiles.
        /// </summary>
        private async Task<SaveRecordReturnModel> AddRecordToServer(MedicalRecordModel innerPageModel)
        {
            var token = await ApplicationProperties.GetToken();

            var result  = await PrepareMultipartFormDocsDataAsyncRequest<SaveRecordReturnModel>(innerPageModel.MediaFiles, innerPageModel.DocsFiles,
                                                            innerPageModel, URI.SaveInnnerPageRecord,token);

            return result;
        }

        #endregion

        /// <summary>
        /// Builds one multipart/form-data POST: first every document, then every media file, each
        /// as an octet-stream part, then the JSON model under the name Model. The token goes in an
        /// Authentication header. A fresh HttpClient is created and disposed on each call, so
        /// headers and timeout never carry over between uploads. Null or empty lists add no file
        /// parts. Only the Result of what ResolveHttpResponse returns reaches the caller.
        /// </summary>
        public async Task<T> PrepareMultipartFormDocsDataAsyncRequest<T>(List<MediaFileDTOModel> files, List<MediaFileDTOModel> docs,
                                               object model, string uriModel, string token)
        {
          
            using (var client = new HttpClient())
            using (var formData = new MultipartFormDataContent())
            {
                // Replaces HttpClient's 100-second default, so one upload may run up to 15 minutes
                // before it fails with a timeout.
                client.Timeout = TimeSpan.FromMinutes(15);

            

                if (docs != null && docs.Count > 0)
                {
                    foreach (var document in docs)
                    {
                        // The opened stream is stored back on the DTO and wrapped by
                        // StreamContent. Disposing formData at the end of the using block disposes
                        // these streams as well.
                        document.ImageStream = document.GetStream();
                        // CreateFileContent already sets Content-Disposition, and
                        // MultipartFormDataContent fills that header only when it is missing. The
                        // name sent is therefore "documents" from CreateFileContent, not the
                        // Documents argument.
                        formData.Add(CreateFileContent(document.ImageStream, document.FileName, "documents"), "Documents");
                    }
                }

                if (files != null && files.Count > 0)
                {
                    foreach (var file in files)
                    {
                        file.ImageStream = file.GetStream();
                        // As with documents, the part is named "files" by CreateFileContent rather
                        // than by the Files argument.
                        formData.Add(CreateFileContent(file.ImageStream, file.FileName, "files"), "Files");
                    }

                }

                // Ignoring reference loops means a cyclic object graph is written with the
                // repeated back-reference left out, instead of Json.NET throwing.
                var serialModel = JsonConvert.SerializeObject(model, new JsonSerializerSettings()
                {
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                });

                formData.Add(new StringContent(serialModel), "Model");

                client.DefaultRequestHeaders.Add("Authentication", token);
                // The single-argument Uri constructor needs an absolute address, because this
                // client has no BaseAddress to resolve against.
                HttpResponseMessage httpResponse = await client.PostAsync(new Uri(string.Format(uriModel)), formData);

                return (await NetworkProvider.ResolveHttpResponse<T>(httpResponse, null)).Result;
            }
        }


        /// <summary>
        /// Wraps one stream as an application/octet-stream form part. The part name and file name
        /// are put inside literal double quotes before being set on the header.
        /// </summary>
        private StreamContent CreateFileContent(Stream stream, string fileName, string typeName)
        {
            var fileContent = new StreamContent(stream);
            fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
            {
                Name = "\"" + typeName + "\"",
                FileName = "\"" + fileName + "\""
            };
            fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

            return fileContent;
        }

        #region Get timeline details



        /// <summary>
        /// Enum.Parse throws ArgumentException when cardType is not the name of a CategoriesEnum
        /// member, so an unknown card type fails before any request is sent. The fetched record is
        /// wrapped with its ID, the original cardType string as EntityName, and the record itself
        /// as Data. DeleteRecord later casts that Data back to MedicalRecordReturnModel.
        /// </summary>
        public async Task<TimelineCategoryReturnModel> getRecord(long id, string cardType)
        {
            CategoriesEnum categoryType = (CategoriesEnum)Enum.Parse(typeof(CategoriesEnum), cardType);

            var recordReturnModel = await GetRecordFromServer(id, cardType);

            return new TimelineCategoryReturnModel()
            {
                Id = recordReturnModel.ID,
                EntityName = cardType,
                Data = recordReturnModel
            };
        }

        /// <summary>
        /// The query carries the ID as a string, the entity name, and the current
        /// ApplicationProperties.Language as AppLanguage.
        /// </summary>
        private async Task<MedicalRecordReturnModel> GetRecordFromServer(long ID, string EntityName)
        {
            var Language = ApplicationProperties.Language;
            HttpGetRequest getRecordDataRequest = new HttpGetRequest(URI.GetCardUrl, new 
            {
                ID = ID.ToString(),
                EntityName = EntityName,
                AppLanguage = Language
            });

            getRecordDataRequest = await AddHeadeToRequest(getRecordDataRequest);

            var recordResult = await NetworkProvider.Get<MedicalRecordReturnModel>(getRecordDataRequest);
            return recordResult;
        }

        /// <summary>
        /// Takes the body as raw text, so a null or empty body returns null before parsing.
        /// Otherwise the BaseResponse envelope is parsed and its Result, which may itself be null,
        /// is returned.
        /// </summary>
        public async Task<DetailsOfAllergyModel> GetAllergiesById(long Id)
        {
            // This request skips AddHeadeToRequest, as do the BMI and vital-sign lookups below.
            HttpGetRequest httpGetRequest = new HttpGetRequest(string.Format(URI.GetAllergiesById, Id));

            var allergyJson = await NetworkProvider.PlainGet<BaseResponse<DetailsOfAllergyModel>>(httpGetRequest);
            if (string.IsNullOrEmpty(allergyJson))
                return null;

            return JsonConvert.DeserializeObject<BaseResponse<DetailsOfAllergyModel>>(allergyJson)?.Result;
        }

        /// <summary>
        /// Follows GetAllergiesById but has no empty-body check: the raw JSON goes straight to
        /// JsonConvert and the envelope's Result is returned.
        /// </summary>
        public async Task<DetailsOfBMIModel> GetDetailsOfBMI(long Id)
        {
            HttpGetRequest httpGetRequest = new HttpGetRequest(string.Format(URI.GetDetailsOfBMIUrl, Id));

            return JsonConvert.DeserializeObject<BaseResponse<DetailsOfBMIModel>>(await NetworkProvider.PlainGet<BaseResponse<DetailsOfBMIModel>>(httpGetRequest)).Result;
        }


        /// <summary>
        /// Same pattern as the BMI lookup: Id is formatted into URI.GetDetailsOfVitalSignsUrl, the
        /// body is parsed as BaseResponse, and Result is returned.
        /// </summary>
        public async Task<DetailsOfVitalSignModel> GetDetailsOfVitalSigns(long Id)
        {
            HttpGetRequest httpGetRequest = new HttpGetRequest(string.Format(URI.GetDetailsOfVitalSignsUrl, Id));

            return JsonConvert.DeserializeObject<BaseResponse<DetailsOfVitalSignModel>>(await NetworkProvider.PlainGet<BaseResponse<DetailsOfVitalSignModel>>(httpGetRequest)).Result;
        }

        /// <summary>
        /// A new collection is built on every call, so a caller can change it without touching
        /// other callers. Items keep their insertion order rather than Id order; Medication is
        /// first with Id 5, and Lab is third with Id 1. Names are read from the Resx Resource
        /// class, so they follow the UI culture current at the time of the call.
        /// </summary>
        public ObservableCollection<MedicalRecordTypes> GetManualRecordTypesList()
        {
            ObservableCollection<MedicalRecordTypes> medicalRecordsTypesList = new ObservableCollection<MedicalRecordTypes>
                                                                               {
                                                                                   new MedicalRecordTypes{ Id = 5, Name = Resource.Floating_Medication, Image = "medication.png", EntityName = "Medication" },
                                                                                   new MedicalRecordTypes{ Id = 2, Name = Resource.Floating_Rad, Image = "rad.png", EntityName = "Rad" },
                                                                                   new MedicalRecordTypes{ Id = 1, Name = Resource.Floating_Lab, Image = "lab.png", EntityName = "Lab" },
                                                                                   new MedicalRecordTypes{ Id = 4, Name = Resource.Floating_Procedure, Image = "procedure.png", EntityName = "Procedure" },
                                                                                   new MedicalRecordTypes{ Id = 6, Name = Resource.Floating_Problem, Image = "diagnose.png", EntityName = "Diagnose" },
                                                                                   new MedicalRecordTypes{ Id = 3, Name = Resource.Floating_Operation, Image = "operation.png", EntityName = "Operation" },
                                                                             };

            return medicalRecordsTypesList;
        }
        #endregion


        #region Timeline Data Base Table

        /// <summary>
        /// This method gets timeline data from the server
        /// </summary>
        public async Task<TimelineResponseModel> SyncTimelineData(string userID)
        {
            // userID goes into the query object as userId. The request then passes through
            // AddHeadeToRequest before NetworkProvider.Get parses the response into
            // TimelineResponseModel.
            HttpGetRequest getTimelineDataRequest = new HttpGetRequest(URI.SyncTimelineData, new
            {
                userId = userID,
            });

             getTimelineDataRequest = await AddHeadeToRequest(getTimelineDataRequest);

            var timelineResponseModel = await NetworkProvider.Get<TimelineResponseModel>(getTimelineDataRequest);


            return timelineResponseModel;
        }
       
    /// <summary>
    /// isManual is formatted through bool.ToString, so true puts True into the URI.ViewVisit
    /// placeholder that follows the user id. A null or empty body returns null, and so does an
    /// envelope that parses to null; otherwise the NewBaseResponse Data collection is returned.
    /// </summary>
    public async Task<ObservableCollection<VistsAndManualResponseModel>> GetUserVists(string userID , bool isManual)
        {
            var httpGetRequest = new HttpGetRequest(string.Format(URI.ViewVisit, userID , isManual));

            var vistsJson = await NetworkProvider.PlainGet<NewBaseResponse<ObservableCollection<VistsAndManualResponseModel>>>(httpGetRequest);
            if (string.IsNullOrEmpty(vistsJson))
                return null;

            var response = JsonConvert.DeserializeObject<NewBaseResponse<ObservableCollection<VistsAndManualResponseModel>>>
                                         (vistsJson);


            return response?.Data;
        }

        /// <summary>
        /// id is formatted into URI.VisitDetails, the BaseResponse envelope is parsed, and its
        /// Result is returned with no empty-body check.
        /// </summary>
        public async Task<VisitDetailsModel> GetVisitDetails(int id)
        {
            var httpGetRequest = new HttpGetRequest(string.Format(URI.VisitDetails, id));

            return JsonConvert.DeserializeObject<BaseResponse<VisitDetailsModel>>
                                         (await NetworkProvider.PlainGet<BaseResponse<VisitDetailsModel>>(httpGetRequest)).Result;
        }

        /// <summary>
        /// Returns false without any request when the card or its Data is null. Data must be a
        /// MedicalRecordReturnModel, as getRecord sets it, or the cast throws InvalidCastException.
        /// The result is the server's Deleted flag whenever the response has a Result, and false
        /// when the response or its Result is missing.
        /// </summary>
        public async Task<bool> DeleteRecord(TimelineCategoryReturnModel timelineCategoryReturnModel)
        {
            if (timelineCategoryReturnModel == null || timelineCategoryReturnModel.Data == null)
                return false;

            var medicalRecordReturnModel = (MedicalRecordReturnModel)timelineCategoryReturnModel.Data;

            var recordId = medicalRecordReturnModel.ID;

            var releaseResult = await DeleteRecordFromServer(timelineCategoryReturnModel.EntityName, recordId);

            if (releaseResult != null && 
                releaseResult.StatusCode == HttpStatusCode.OK &&
                releaseResult.Result != null && releaseResult.Result.Deleted)
            {
                return releaseResult.Result.Deleted;
            }
            return releaseResult?.Result != null ? releaseResult.Result.Deleted : false;

        }
        public async Task<BaseResponse<DeleteInnerPageDTOReturnModel>> DeleteRecordFromServer(string entityName, long recordId)
        {
            // ActiveUserID is used when it is non-null; otherwise UserID is used.
            var accountId = ApplicationProperties.ActiveUserID ?? ApplicationProperties.UserID;

            // Starts as an empty envelope, so a null body from PlainGet still gives the caller a
            // non-null object.
            BaseResponse<DeleteInnerPageDTOReturnModel> baseResponse = new BaseResponse<DeleteInnerPageDTOReturnModel>();

            HttpGetRequest getRecordDataRequest = new HttpGetRequest(URI.DeleteInnerPageRecord, new
            {
                EntityName = entityName,
                recordId = recordId,
                userId = accountId
            });


             getRecordDataRequest = await AddHeadeToRequest(getRecordDataRequest);

            var result = await NetworkProvider.PlainGet<DeleteInnerPageDTOReturnModel>(getRecordDataRequest);

            if(result!=null)
                baseResponse = JsonConvert.DeserializeObject<BaseResponse<DeleteInnerPageDTOReturnModel>>(result);

            return baseResponse;
        }

        /// <summary>
        /// LabId and userId fill the first and second placeholders of URI.GetLabPdfUrl. The
        /// response text is returned as it is, with no JSON parsing.
        /// </summary>
        public async Task<string> GetRecordPdf(long LabId , string userId)
        {
            HttpGetRequest httpGetRequest = new HttpGetRequest(string.Format(URI.GetLabPdfUrl, LabId,userId));

             httpGetRequest = await AddHeadeToRequest(httpGetRequest);

            var pdfLink = await NetworkProvider.PlainGet<String>(httpGetRequest);

            return pdfLink;
        }
        #endregion

        #region AllergiesList Methods

        /// <summary>
        /// userID is formatted into URI.GetAllergiesURL, and a null or empty body returns null
        /// before any parsing.
        /// </summary>
        public async Task<List<TimelineAllergyModel>> GetAllergiesList(string userID)
        {
            HttpGetRequest httpGetRequest = new HttpGetRequest(string.Format(URI.GetAllergiesURL, userID));

            var allergiesJson = await NetworkProvider.PlainGet<BaseResponse<TimelineAllergyModelList>>(httpGetRequest);
            if (string.IsNullOrEmpty(allergiesJson))
                return null;

            // Here the list sits one level deeper than in the other readers: the envelope's Result
            // is a TimelineAllergyModelList, and its allergiesHistoryList is what gets returned.
            var response = JsonConvert.DeserializeObject<BaseResponse<TimelineAllergyModelList>>
                                                            (allergiesJson);

            // A missing response or Result yields null.
            return response?.Result?.allergiesHistoryList;
        }
        #endregion

        #region ChorinicList Methods
        /// <summary>
        /// Takes no user id and reads from the fixed URI.GetAllChronicURL. An envelope that parses
        /// to null yields null through the null-conditional Data access.
        /// </summary>
        public async Task<List<TimelineAllergyModel>> GetChorinicList()
        {
            HttpGetRequest httpGetRequest = new HttpGetRequest(URI.GetAllChronicURL);

            var response = JsonConvert.DeserializeObject<NewBaseResponse<List<TimelineAllergyModel>>>
                                                           (await NetworkProvider.PlainGet<NewBaseResponse<List<TimelineAllergyModel>>>(httpGetRequest));

            return response?.Data;
        }

        #endregion


    }
}
