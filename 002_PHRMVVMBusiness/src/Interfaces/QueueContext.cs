/*
 * Reads and pulls queue numbers for hospital appointments. Most methods first await the inherited
 * CheckDomainsURl(false), build a request from a URI template, fetch the raw JSON string through
 * PlainGet or PLainPost, and deserialize the NewBaseResponse envelope themselves. The list getters
 * return only its Data member, while both pull methods return the whole envelope.
 * GetQMSBusinessUnits skips the domain check but adds headers, and only it and
 * PullNumberByAppointmentObject go through AddHeadeToRequest.
 */
using CustomActions.Common;
using CustomActions.Common.Cache;
using CustomActions.Common.Config;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models.DTOs.Queue;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PHR_MVVM.Business.Interfaces
{
    public class QueueContext : BusinessContext
    {
        public QueueContext(INetworkProvider networkProvider, AutoMapper.IMapper mapper) : base(networkProvider, mapper)
        {
        }

        public async Task<List<MonitorQueuingAppointments>> GetMonitorQueuingAppointements(string userId, int hospitalId)
        {
            // Awaited before the request is built; every call in this class that runs it passes
            // false.
            await CheckDomainsURl(false);
            HttpGetRequest request = new HttpGetRequest(string.Format(URI.GetMonitorQueuingAppointements, userId, hospitalId));
            // PlainGet returns the body as a string, which the next step parses into the same
            // envelope type named in the type argument.
            string response = await NetworkProvider.PlainGet<NewBaseResponse<List<MonitorQueuingAppointments>>>(request);


            NewBaseResponse<List<MonitorQueuingAppointments>> data = JsonConvert.DeserializeObject<NewBaseResponse<List<MonitorQueuingAppointments>>>(response);
            // If the body deserializes to a null envelope, this dereference throws instead of
            // returning null.
            return data.Data;
        }

        public async Task<List<NumbersQueueAppointment>> GetNumbersQueuingAppointements(string userId, int HospitalId, string MobileNumber)
        {
            await CheckDomainsURl(false);
            // Format order is user id, hospital id, then mobile number.
            HttpGetRequest request = new HttpGetRequest(string.Format(URI.GetNumbersQueuingAppointements, userId, HospitalId, MobileNumber));

            var response = await NetworkProvider.PlainGet<NewBaseResponse<List<NumbersQueueAppointment>>>(request);


            var data = JsonConvert.DeserializeObject<NewBaseResponse<List<NumbersQueueAppointment>>>(response);
            return data.Data;
        }


        public async Task<NewBaseResponse<PulledNumberClass>> PullNumberByAppointmentId(int AppointmentId, int hospitalId)
        {
            await CheckDomainsURl(false);
            // Only ActiveUserID is used, with no UserID fallback. The hospital id comes before the
            // appointment id in the URL even though the parameters take them the other way round.
            // No body or headers are sent.
            HttpPostRequest request = new HttpPostRequest(string.Format(URI.PullNumberUrl, ApplicationProperties.ActiveUserID ,hospitalId, AppointmentId));
            var response = await NetworkProvider.PLainPost(request);
            // The full envelope is returned so callers can see its status as well as the pulled
            // number.
            return JsonConvert.DeserializeObject<NewBaseResponse<PulledNumberClass>>(response);
        }

        public async Task<NewBaseResponse<PulledNumberClass>> PullNumberByAppointmentObject(string PatientName, NumbersQueueAppointment Appointment, int hospitalId)
        {
            await CheckDomainsURl(false);

            // Projection initializers give the JSON fields the same names as the Appointment
            // members. UserId, PatientName and HospitalId are added explicitly, and HospitalId
            // comes from the argument rather than the appointment.
            var PullNumberAppointmentObject = new
            {
                UserId = ApplicationProperties.ActiveUserID,
                Appointment.AppointmentId_ADS,
                PatientName,
                Appointment.DoctorNameAr,
                Appointment.DoctorNameEn,
                Appointment.DoctorSpecialityAr,
                Appointment.DoctorSpecialityEn,
                Appointment.PatternStartTime,
                Appointment.PatternEndTime,
                Appointment.SlotStartTime,
                Appointment.SlotEndTime,
                Appointment.VisitTypeNameAr,
                Appointment.VisitTypeNameEn,
                Appointment.HospitalNameAr,
                Appointment.HospitalNameEn,
                Appointment.HospitalLogo,
                Appointment.QueueModel,
                HospitalId = hospitalId
            };
            HttpPostRequest request = new HttpPostRequest(URI.PullNumberAppointmentObjectUrl, PullNumberAppointmentObject);

            request = await AddHeadeToRequest(request);

            var response = await NetworkProvider.PLainPost(request);
            return JsonConvert.DeserializeObject<NewBaseResponse<PulledNumberClass>>(response);
        }

        public async Task<List<QMSHospital>> GetQMSBusinessUnits(int CountryId)
        {
            // The country id is the only value formatted into the URL.
            HttpGetRequest request = new HttpGetRequest(string.Format(URI.GetQMSHospitalUrl, CountryId));

            request = await AddHeadeToRequest(request);

            var response = await NetworkProvider.PlainGet<NewBaseResponse<List<QMSHospital>>>(request);


            var data = JsonConvert.DeserializeObject<NewBaseResponse<List<QMSHospital>>>(response);

            // Only Data is returned, so a null envelope throws here.
            return data.Data;
        }
    }
}
