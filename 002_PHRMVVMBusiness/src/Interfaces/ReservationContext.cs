/*
 * Sends booking requests for reservations and their follow-ups through the injected network
 * provider. The three save methods each turn a ReservationDTOModel into an anonymous payload and
 * post it with the insured card images to their own URI. The remaining methods cover the waiting
 * list, the user's profile data, SMS, payment methods and promo codes. The save methods fetch a
 * token from the cache and pass it to PostMultimedia. UpdateUserDataAfterReservation routes its
 * request through the base class's AddHeadeToRequest instead. Date strings are read as
 * day/month/year and times as hour:minute. UpdateUserDataAfterReservation also changes the
 * reservation it is given and, on success, keeps a copy of the user data in local preferences.
 */
using AutoMapper;
using CustomActions.Common;
using Cache = CustomActions.Common.Cache;
using Config = CustomActions.Common.Config;
using Infrastructure;
using Infrastructure.Interfaces;
using Infrastructure.Requests;
using Infrastructure.Responses;
using Newtonsoft.Json;
using PHR_MVVM.Business.Models;
using PHR_MVVM.Business.Models.DTOs.Profile;
using PHR_MVVM.Business.Models.DTOs.Reservation;
using PHR_MVVM.Business.Models.PromoCode;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PHR_MVVM.Business.Interfaces
{
    #region ReservationContextClaases
    /// <summary>
    /// Holds no fields of its own; each method builds one request and awaits one network call, with
    /// any state coming from the base class or the static cache and config.
    /// </summary>
    public class ReservationContext : BusinessContext
    {
        #region Public Constructors

        public ReservationContext(INetworkProvider networkProvider, IMapper mapper) : base(networkProvider, mapper)
        {
        }

        public async Task<ReservationDTOResponse> SaveQuotaReservationOnlineBooking(ReservationDTOModel reservation)
        {
            // Splitting on '/' yields day, month and year in that order. A null string throws
            // NullReferenceException, and fewer than three parts throw IndexOutOfRangeException
            // when indexed below.
            string[] dateparts = reservation.PatternInstanceFullDate.Split('/');
            string[] StartTimeparts = reservation.PatternInstanceStartTime.Split(':');
            string[] EndTimeparts = reservation.PatternInstanceEndTime.Split(':');

            // The date is built at midnight and the time is added afterwards, so an hour of 24 or
            // more rolls into the next day instead of being rejected. Non-numeric parts make
            // Convert throw FormatException, and an impossible day or month throws
            // ArgumentOutOfRangeException.
            DateTime StartTime = new DateTime(Convert.ToInt32(dateparts[2]), Convert.ToInt32(dateparts[1]), Convert.ToInt32(dateparts[0]));
            // Example: a start time of "09:45" adds 9 hours, then 45 minutes, giving 09:45 on the
            // booked day. A time with no ':' throws when index 1 is read.
            StartTime = StartTime.AddHours(Convert.ToInt64(StartTimeparts[0])).AddMinutes(Convert.ToInt64(StartTimeparts[1]));

            DateTime EndTime = new DateTime(Convert.ToInt32(dateparts[2]), Convert.ToInt32(dateparts[1]), Convert.ToInt32(dateparts[0]));
            // Only the hour is applied here; the minutes are added where EndTime goes into the
            // payload, so "10:15" is still sent as 10:15.
            EndTime = EndTime.AddHours(Convert.ToInt64(EndTimeparts[0]));

            // patientName joins first and second name with one space, so a null SecondName leaves
            // a trailing space. The slot fields and PromoCode are copied as given, beside the
            // computed StartTime and EndTime.
            var data = new
            {
                patternID = reservation.PatternID,
                patientName = reservation.FirstName+" "+ reservation.SecondName,
                patientMobile = reservation.patientMobile,
                email = reservation.Email,
                IsArabic = reservation.IsArabic,
                doctorID = reservation.DoctorID,
                UserID = reservation.UserID,
                gender = reservation.Gender,
                CountryId = reservation.CountryId,
                consultaionType = reservation.ConsultaionType,
                visitType = reservation.VisitType,
                paymentMethod = reservation.PaymentMethod,
                paymentType = reservation.PaymentType,
                ForSomeoneElse = reservation.ForSomeoneElse,
                ProviderPatientID = reservation.ProviderPatientID,
                DateOfBirth = reservation.DateOfBirth,
                StartTime = StartTime,
                EndTime = EndTime.AddMinutes(Convert.ToInt64(EndTimeparts[1])),
                specialityID = reservation.specialityID,
                SlotID = reservation.SlotID,
                SlotStartTime = reservation.SlotStartTime,
                SlotEndTime = reservation.SlotEndTime,
                PromoCode = reservation.PromoCode
            };
            // The token is fetched on each call and handed to PostMultimedia directly rather than
            // added through AddHeadeToRequest.
            var token = await Cache.ApplicationProperties.GetToken();

            // InsuredCardImages goes through ToUploadFiles and is posted together with data; the
            // typed response comes straight from the provider.
            return await NetworkProvider.PostMultimedia<ReservationDTOResponse>(reservation.InsuredCardImages.ToUploadFiles(), data, Config.URI.SaveQuotaReservationOnlineBooking, token);
        }

        /// <summary>
        /// Unlike the quota booking, sends no start or end time, slot fields or promo code, and
        /// uses PascalCase names for most fields.
        /// </summary>
        public async Task<ReservationDTOResponse> SaveVisitingReservation(ReservationDTOModel reservationModel)
        {
            var data = new
            {
                PatternID = reservationModel.PatternID,
                PatientName = reservationModel.FirstName + " " + reservationModel.SecondName,
                PatientMobile = reservationModel.patientMobile,
                Email = reservationModel.Email,
                IsArabic = reservationModel.IsArabic,
                DoctorID = reservationModel.DoctorID,
                CountryId = reservationModel.CountryId,
                UserID = reservationModel.UserID,
                Gender = reservationModel.Gender,
                ConsultaionType = reservationModel.ConsultaionType,
                VisitType = reservationModel.VisitType,
                PaymentMethod = reservationModel.PaymentMethod,
                paymentType = reservationModel.PaymentType,
                ForSomeoneElse = reservationModel.ForSomeoneElse,
                ProviderPatientID = reservationModel.ProviderPatientID,
                DateOfBirth = reservationModel.DateOfBirth,
                specialityID = reservationModel.specialityID
            };
            // Same token handling as the quota booking.
            var token = await Cache.ApplicationProperties.GetToken();

            return await NetworkProvider.PostMultimedia<ReservationDTOResponse>(reservationModel.InsuredCardImages.ToUploadFiles(), data, Config.URI.SaveVisitingReservation, token);

        }

        /// <summary>
        /// Posts two descriptions of one booking in a single wrapper and reads the reply as
        /// OPDReservationDTOResponse rather than ReservationDTOResponse.
        /// </summary>
        public async Task<OPDReservationDTOResponse> SaveIntegrationReservation(ReservationDTOModel reservationModel)
        {
            // Fallback user: the active user if set, otherwise the cached UserID. It is used only
            // where reservationModel.UserID is null.
            string UserId = Cache.ApplicationProperties.ActiveUserID ?? Cache.ApplicationProperties.UserID;

            //BookingModel
            var bookingModel = new
            {
                BookingDate = DateTime.ParseExact(reservationModel.PatternInstanceFullDate, "dd/MM/yyyy", CultureInfo.InvariantCulture),
                BookingId = reservationModel.ADSPatternID,
                BookingStartTime = reservationModel.PatternInstanceStartTime,
                BookingEndTime = reservationModel.PatternInstanceEndTime,
                BusinessUnitId = reservationModel.BusinessUnitID,
                ConsultationTypeID = (int)reservationModel.ConsultaionType,
                CustomerName = reservationModel.FirstName + " " + reservationModel.SecondName,
                MobileNumber = reservationModel.patientMobile,
                PatientId = reservationModel.ProviderPatientID ?? 0,
                SourceOfBusiness = Config.AppConfiguration.SourceofBusiness,
                UserId = reservationModel.UserID ?? UserId,
                SpecialityId = reservationModel.specialityID,
                SlotID = reservationModel.SlotID,
                SlotStartTime = reservationModel.SlotStartTime,
                SlotEndTime = reservationModel.SlotEndTime
            };

            // BookingDate above uses ParseExact with "dd/MM/yyyy", which needs two-digit day and
            // month. The BookingStartTime and BookingEndTime here split the same string, which
            // also accepts single digits. Both times follow the date-plus-hours-plus-minutes
            // recipe, e.g. "18:30" adds 18 h and 30 min. ProviderPatientID becomes 0 when null,
            // and SlotID is sent twice, as SlotID and ADSSlotId.
            var obj = new
            {
                PatternID = reservationModel.PatternID,
                PatientName = reservationModel.FirstName + " " + reservationModel.SecondName,
                PatientMobile = reservationModel.patientMobile,
                Email = reservationModel.Email,
                IsArabic = reservationModel.IsArabic,
                CountryId = reservationModel.CountryId,
                DoctorID = reservationModel.DoctorID,
                UserID = reservationModel.UserID ?? UserId,
                Gender = reservationModel.Gender,
                SlotID = reservationModel.SlotID,
                SlotStartTime = reservationModel.SlotStartTime,
                SlotEndTime = reservationModel.SlotEndTime,
                ADSSlotId = reservationModel.SlotID,
                ConsultaionType = reservationModel.ConsultaionType,
                VisitType = reservationModel.VisitType,
                PaymentMethod = reservationModel.PaymentMethod,
                paymentType = reservationModel.PaymentType,
                ForSomeoneElse = reservationModel.ForSomeoneElse,
                ProviderPatientID = reservationModel.ProviderPatientID ?? 0,
                DateOfBirth = reservationModel.DateOfBirth,
                BookingStartTime = new DateTime(Convert.ToInt32(reservationModel.PatternInstanceFullDate.Split('/')[2]), Convert.ToInt32(reservationModel.PatternInstanceFullDate.Split('/')[1]), Convert.ToInt32(reservationModel.PatternInstanceFullDate.Split('/')[0])).AddHours(Convert.ToInt64(reservationModel.PatternInstanceStartTime.Split(':')[0])).AddMinutes(Convert.ToInt64(reservationModel.PatternInstanceStartTime.Split(':')[1])),
                BookingEndTime = new DateTime(Convert.ToInt32(reservationModel.PatternInstanceFullDate.Split('/')[2]), Convert.ToInt32(reservationModel.PatternInstanceFullDate.Split('/')[1]), Convert.ToInt32(reservationModel.PatternInstanceFullDate.Split('/')[0])).AddHours(Convert.ToInt64(reservationModel.PatternInstanceEndTime.Split(':')[0])).AddMinutes(Convert.ToInt64(reservationModel.PatternInstanceEndTime.Split(':')[1])),
                SpecialityId = reservationModel.specialityID,
                PromoCode = reservationModel.PromoCode
            };
            // Both objects travel in one request, so the booking record and the online-booking
            // record are sent together.
            var data = new
            {
                BookingModel = bookingModel,
                OnlineBookingReservationModel = obj
            };

            string token = await Cache.ApplicationProperties.GetToken();
            // Posts to Config.URI.SendOPDReservation with the card images, as the other save
            // methods do.
            return await NetworkProvider.PostMultimedia<OPDReservationDTOResponse>(reservationModel.InsuredCardImages.ToUploadFiles(),data, Config.URI.SendOPDReservation, token);
        }

        /// <summary>
        /// Sends the reservation header ID and country as a GET; the bool the provider returns is
        /// awaited and then discarded.
        /// </summary>
        public async Task UpdateWaitingListStateOnlineBooking(long opdResponseReservationId, int countryID)
        {
            // isArabic is true only when Language is exactly "ar", so "AR" or "ar-SA" count as
            // false.
            var body = new
            {
                headerId = opdResponseReservationId,
                countryId = countryID,
                isArabic = Cache.ApplicationProperties.Language == "ar",
            };

            HttpGetRequest request = new HttpGetRequest(Config.URI.UpdateReservationOnlineBooking, body, new List<KeyValuePair<string, string>>());
            await NetworkProvider.Get<bool>(request);
        }

        /// <summary>
        /// Pushes the profile fields entered during booking to the server, then stores the same
        /// model locally.
        /// </summary>
        public async Task UpdateUserDataAfterReservation(ReservationDTOModel reservation)
        {
            // This overwrites the caller's patientMobile with the number without the country code.
            // The change stays on the passed reservation even if the request later fails.
            reservation.patientMobile = reservation.MobileNumberWithoutCode;
            UpdateUserDataModel model = new UpdateUserDataModel();
            // Mobile and country code are copied only when isPhone is false; otherwise they keep
            // the new model's defaults.
            if (!reservation.isPhone)
            {
                model.patientMobile = reservation.patientMobile;
                model.CountryCode = reservation.CountryCode;
            }

            // Same active-user-then-UserID fallback as SaveIntegrationReservation.
            model.UserID = Cache.ApplicationProperties.ActiveUserID ?? Cache.ApplicationProperties.UserID;

            model.FirstName = reservation.FirstName;
            model.SecondName = reservation.SecondName;

            model.PaymentType = reservation.PaymentType;
            model.IsInsured = reservation.IsInsured;
            model.InsuredCardImages = reservation.InsuredCardImages;

            model.DateOfBirth = reservation.DateOfBirth;

            var request = new HttpPostRequest(Config.URI.UpdateUserData, model, new List<KeyValuePair<string, string>>());
            // AddHeadeToRequest returns the request to send, so its result replaces the local
            // variable.
            request = await AddHeadeToRequest(request);
            var isSuccess = await NetworkProvider.Post<bool>(request);
            // Only a true result leads to the local save; false leaves preferences untouched.
            if (isSuccess)
            {
                if (!string.IsNullOrEmpty(model?.UserID))
                {
                    // The serialized model is stored under the user ID as key, replacing any
                    // earlier entry for that user; InsuredCardImages is serialized with it.
                    Preferences.Set(model.UserID.ToString(), JsonConvert.SerializeObject(model));
                }
            }
        }

        public async Task SendSMS(SmsDTOModel model)
        {
            var request = new HttpPostRequest(Config.URI.SendSMS, model, new List<KeyValuePair<string, string>>());
            // The raw response text is awaited and ignored.
            await NetworkProvider.PLainPost(request);
        }

        public async Task<List<PaymentMethodConfigurationDto>> GetPaymentMethods(int countryID, int consultationTypeID)
        {
            // CountryID and ConsultationTypeID travel as the GET's parameter object; no auth
            // headers are added.
            HttpGetRequest request = new HttpGetRequest(Config.URI.GetPaymentMetods, new
            {
                CountryID = countryID,
                ConsultationTypeID = consultationTypeID
            }, new List<KeyValuePair<string, string>>());
            return await NetworkProvider.Get<List<PaymentMethodConfigurationDto>>(request);
        }

        public async Task<NewBaseResponse<int>> CheckPromocode(PromoCodeRequestDTO promocodeRequestDTO)
        {
            var request = new HttpPostRequest(Config.URI.CheckPromocode, promocodeRequestDTO, new List<KeyValuePair<string, string>>());
            // PLainPost returns the body as text, so the response type is chosen only at
            // deserialization on the next line.
            var response =await NetworkProvider.PLainPost(request);
            return JsonConvert.DeserializeObject<NewBaseResponse<int>>(response);
        }
        #endregion Public Constructors
    }
    #endregion
}
