/*
 * Serves the care-calendar screens. Reminder types are built locally, while reminders, timeline
 * records and plans are fetched from the server. Most reads build an HttpGetRequest, pass it
 * through AddHeadeToRequest, send it with PlainGet, then unwrap the NewBaseResponse envelope with
 * Json.NET and return its Data or IsSuccess. Adding and editing a reminder record bypass the
 * NetworkProvider. They read the token from ApplicationProperties and post a multipart form
 * through PrepareMultipartFormDocsDataAsyncRequest, which calls CreateFileContent for each
 * attached file.
 */
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.CareCalendar;
using PHR_MVVM.Business.Models.DTOs.CareCalendar;
using PHR_MVVM.Business.Models.InnerPage;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using CustomActions.Common.Translation.Resx;
using PHR_MVVM.Business.Models.DTOs.Notification;

namespace PHR_MVVM.Business.Interfaces
{
    public class CareCalendarContext : BusinessContext
    {
        public CareCalendarContext(INetworkProvider networkProvider, IMapper mapper)
            : base(networkProvider, mapper)
        { }
        /// <summary>
        /// Returns a new collection on each call with six fixed entries whose names come from the
        /// localized Resource strings. The entries keep this listed order, not id order.
        /// </summary>
        public ObservableCollection<MedicalRecordTypes> GetManualReminderTypesList()
        {
            return new ObservableCollection<MedicalRecordTypes>
             {
                new MedicalRecordTypes{Id =5, Name =Resource.LabReminder ,Image="ic_lab.png"},
                new MedicalRecordTypes{Id =6, Name =Resource.RadiationReminder ,Image="ic_radiation.png"},
                new MedicalRecordTypes{Id =4, Name =Resource.ProcedureReminder,Image="ic_procedure.png" },
                new MedicalRecordTypes{Id =12, Name =Resource.ExaminationReminder ,Image="ic_examination.png"},
                new MedicalRecordTypes{Id =1, Name =Resource.MedicationReminder ,Image="ic_medication.png"},
                new MedicalRecordTypes{Id =13, Name =Resource.FollowUpReminder,Image="ic_followup.png" },
             };
        }
        public async Task<ObservableCollection<TodayReminderModel>> GetTodayReminders(string userID)
        {
            var request = new HttpGetRequest(string.Format(URI.GetTodayActions, userID), null, new List<KeyValuePair<string, string>>());
            request = await AddHeadeToRequest(request);
            // The raw response is deserialized on the next line and only Data is returned. If it
            // deserializes to null, reading Data throws.
            var response = await NetworkProvider.PlainGet<NewBaseResponse<ObservableCollection<TodayReminderModel>>>(request);
            return JsonConvert.DeserializeObject<NewBaseResponse<ObservableCollection<TodayReminderModel>>>(response).Data;
        }
        public async Task<List<CareCalendarRecordModel>> GetCareCalendarTimeline(string userID)
        {
            var request = new HttpGetRequest(string.Format(URI.GetTreatmentPlanRecords, userID), null, new List<KeyValuePair<string, string>>());
            request = await AddHeadeToRequest(request);
            var response = await NetworkProvider.PlainGet<NewBaseResponse<List<CareCalendarRecordModel>>>(request);
            return JsonConvert.DeserializeObject<NewBaseResponse<List<CareCalendarRecordModel>>>(response).Data;
        }
        public async Task<Int64> AddRecordForReminder(TreatmentPlanRecordModel treatmentPlanRecordModel)
        {
            // The token is read before the upload and is sent by the multipart helper as the
            // Authentication header.
            var token = await ApplicationProperties.GetToken();
            // Files and Documents go up as file parts, and the whole model is also serialized into
            // the Model part.
            var _result = await PrepareMultipartFormDocsDataAsyncRequest<NewBaseResponse<Int64>>(treatmentPlanRecordModel.Files,
                treatmentPlanRecordModel.Documents,
                treatmentPlanRecordModel,
                URI.AddRecordForReminder,
                token);
            // Returns the envelope's Int64 Data. A null envelope would throw here.
            return _result.Data;
        }
       
        /// <summary>
        /// Builds one multipart POST: each doc becomes a part, then each file, then the model's
        /// JSON under "Model". The response body is deserialized into T whatever its HTTP status.
        /// Null or empty file lists are skipped, so a form carrying only the model is still sent.
        /// </summary>
        public async Task<T> PrepareMultipartFormDocsDataAsyncRequest<T>(List<MediaFileDTOModel> files ,List<MediaFileDTOModel> docs, object model, string uriModel,string token)
        {
            // A fresh HttpClient is created for each call and disposed when the upload finishes.
            using (HttpClient client = new HttpClient())
            {
                using (var formData = new MultipartFormDataContent())
                {
                    // TimeSpan(0, 15, 0) is 15 minutes, replacing HttpClient's default of 100
                    // seconds. It is set before any request is sent.
                    client.Timeout = new TimeSpan(0, 15, 0);

                    if (docs != null && docs.Count > 0)
                    {
                        foreach (MediaFileDTOModel file in docs)
                        {
                            // The stream is stored on the file object and then wrapped by
                            // StreamContent, which reads it when the request is sent.
                            file.ImageStream = file.GetStream();
                            formData.Add(CreateFileContent(file.ImageStream, file.FileName, "documents"), "Documents");
                        }
                    }
                    if (files != null && files.Count > 0)
                    {
                        foreach (MediaFileDTOModel file in files)
                        {
                            file.ImageStream = file.GetStream();
                            formData.Add(CreateFileContent(file.ImageStream, file.FileName, "files"), "Files");
                        }
                    }
                    // ReferenceLoopHandling.Ignore drops self-referencing members instead of
                    // letting Json.NET throw on a loop.
                    var data = JsonConvert.SerializeObject(model,
                              new JsonSerializerSettings
                              {
                                  ReferenceLoopHandling = ReferenceLoopHandling.Ignore
                              });
                    formData.Add(new StringContent(data), "Model");
                    // The token goes in a header named Authentication on this client only. It is
                    // not added through AddHeadeToRequest.
                    client.DefaultRequestHeaders.Add("Authentication", token);

                    // uriModel must be an absolute URI, because the Uri constructor rejects
                    // relative strings.
                    var postData = await client.PostAsync(new Uri(string.Format(uriModel)), formData);
                    var result = await postData.Content.ReadAsStringAsync();
                    return JsonConvert.DeserializeObject<T>(result);
                }
            }
        }
        /// <summary>
        /// Marks the part as form-data, wraps the field name and the file name in quotes, and types
        /// the part as application/octet-stream.
        /// </summary>
        private StreamContent CreateFileContent(System.IO.Stream stream, string fileName, string typeName)
        {
            StreamContent fileContent = new System.Net.Http.StreamContent(stream);
            fileContent.Headers.ContentDisposition = new ContentDispositionHeaderValue("form-data")
            {
                Name = "\"" + typeName + "\"",
                FileName = "\"" + fileName + "\""
            };
            fileContent.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");
            return fileContent;
        }

        public async Task<ReminderDetailsModel> GetReminderDetails(int ID)
        {
            var request = new HttpGetRequest(string.Format(URI.GetReminderDetails, ID), null, new List<KeyValuePair<string, string>>());
            request = await AddHeadeToRequest(request);
            var response = await NetworkProvider.PlainGet<NewBaseResponse<ReminderDetailsModel>>(request);
            return JsonConvert.DeserializeObject<NewBaseResponse<ReminderDetailsModel>>(response).Data;
        }
        public async Task<List<TreatmentPlanModel>> GetPlanList(string userID)
        {
            // This HttpGetRequest is built from the URI alone, without the query object or header
            // list passed elsewhere.
            var request = new HttpGetRequest(string.Format(URI.GetPlanList, userID));
            request = await AddHeadeToRequest(request);
            var response = await NetworkProvider.PlainGet<NewBaseResponse<List<TreatmentPlanModel>>>(request);
            return JsonConvert.DeserializeObject<NewBaseResponse<List<TreatmentPlanModel>>>(response).Data;
        }
        public async Task<bool> CreatePlan( object obj)
        {
            var request = new HttpPostRequest(URI.CreatePlan, obj, new List<KeyValuePair<string, string>>());
            var response = await NetworkProvider.PLainPost(request);
            var result = JsonConvert.DeserializeObject<NewBaseResponse<bool>>(response);
            // Returns true only when the envelope is non-null and IsSuccess is true. A null
            // deserialization yields false instead of throwing.
            return result != null && result?.IsSuccess == true ? result.IsSuccess : false;
        }
        public async Task<bool>  DeleteReminder(int ID)
        {
            // Deletion uses a GET with the id formatted into the URI, and the result is the
            // envelope's IsSuccess flag.
            var request = new HttpGetRequest(string.Format(URI.DeleteReminder, ID), null, new List<KeyValuePair<string, string>>());
            request = await AddHeadeToRequest(request);
            var response = await NetworkProvider.PlainGet<NewBaseResponse<bool>>(request);
            return JsonConvert.DeserializeObject<NewBaseResponse<bool>>(response).IsSuccess;
        }
        public async Task<bool> SwitchNotificationForReminder(int ReminderId)
        {
            // Follows the same GET-and-IsSuccess pattern as DeleteReminder, keyed by the reminder
            // id in the URI.
            var request = new HttpGetRequest(string.Format(URI.EnableNotificationReminder, ReminderId), null, new List<KeyValuePair<string, string>>());
            request = await AddHeadeToRequest(request);
            var response = await NetworkProvider.PlainGet<NewBaseResponse<bool>>(request);
            return JsonConvert.DeserializeObject<NewBaseResponse<bool>>(response).IsSuccess;
        }
        public async Task<bool> EditRecordForReminder(TreatmentPlanRecordModel treatmentPlanRecordModel)
        {
            var token = await ApplicationProperties.GetToken();
            var _result = await PrepareMultipartFormDocsDataAsyncRequest<NewBaseResponse<bool>>(treatmentPlanRecordModel.Files,
                treatmentPlanRecordModel.Documents,
                treatmentPlanRecordModel,
                URI.EditRecordForReminder,
                token);
            // Unlike AddRecordForReminder, only IsSuccess is returned, not Data.
            return _result.IsSuccess;
        }
    }
}
