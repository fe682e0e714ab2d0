// Stand-in for the app's backend: reservations, appointments, payment, favourites, reservation files (endpoints.md §5, §17).
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;

namespace Server
{
    public static partial class Program
    {
        static TimeSpan? RvTime(string? v) => TimeSpan.TryParse(v, CultureInfo.InvariantCulture, out var t) ? t : null;

        /// <summary>The "Model" part of a booking's multipart body (the insurance-card images are the other parts), read like a request body.</summary>
        static Req RvModel(Req r, string? inner = null)
        {
            var part = Store.MultipartParts(r).FirstOrDefault(p => p.Name == "Model" && p.FileName == null).Data;
            var body = part == null ? r.Body : JsonNode.Parse(Encoding.UTF8.GetString(part));
            if (inner != null) body = (body as JsonObject)?.FirstOrDefault(p => p.Key.Equals(inner, StringComparison.OrdinalIgnoreCase)).Value;
            return new Req(r.Http, null, body, "");
        }

        /// <summary>Books what a booking model asks for, on the given day (the pattern's visit start for visiting doctors).</summary>
        static (RvResult Result, RvReservation X) RvBookFrom(Store s, Req m, DateTime? day)
        {
            var x = new RvReservation
            {
                UserId = m["UserID"], PatternId = BkInt(m["PatternID"]), SlotId = BkInt(m["SlotID"]) is > 0 and var slot ? slot : null,
                SlotStart = RvTime(m["SlotStartTime"]), SlotEnd = RvTime(m["SlotEndTime"]), PatientName = m["PatientName"]?.Trim(), PatientPhone = m["PatientMobile"],
                Email = m["Email"], Gender = BkInt(m["Gender"]), VisitType = BkInt(m["VisitType"]), PaymentMethod = BkInt(m["PaymentMethod"]),
                PaymentType = BkInt(m["paymentType"]), ForSomeoneElse = BkBool(m["ForSomeoneElse"]), PromoCode = m["PromoCode"], SpecialityId = BkLong(m["specialityID"]),
                IsArabic = BkBool(m["IsArabic"]),
            };
            if (x.SlotId == null) (x.SlotStart, x.SlotEnd) = (null, null);
            x.Date = (day ?? s.BkPatternOf(x.PatternId)?.VisitStart ?? DateTime.Today).Date;
            return (s.RvBook(x), x);
        }

        /// <summary>The booking answer (ReservationDTOResponse / OPDReservationDTOResponse): the SMS template the app fills in and the next steps.</summary>
        static object RvAnswer(Req r, Store s, RvReservation x, RvResult result, int status)
        {
            var booked = result is RvResult.Booked or RvResult.Full;
            var d = s.BkDoctorOf(x.DoctorId);
            var online = x.ConsultationType == 2;
            var ar = x.IsArabic;
            string[] steps = ar
                ? new[] { online ? "ادفع أونلاين لتأكيد الحجز" : "احضر قبل موعدك بخمس عشرة دقيقة", online ? "انضم إلى المكالمة من صفحة مواعيدي" : "اعرض رسالة الحجز في الاستقبال" }
                : new[] { online ? "Pay online to confirm the reservation" : "Arrive 15 minutes before your appointment", online ? "Join the call from My appointments" : "Show the reservation SMS at the reception" };
            var sms = ar
                ? (d?.IsVisiting == true ? "تم حجز موعدك مع د. @Doctor في @Hospital. للاستفسار: @Phone" : "تم حجز موعدك مع د. @Doctor في @Hospital يوم @Date من @StartTime إلى @EndTime. للاستفسار: @Phone")
                : (d?.IsVisiting == true ? "Your appointment with Dr. @Doctor at @Hospital is booked. For enquiries call @Phone." : "Your appointment with Dr. @Doctor at @Hospital on @Date from @StartTime to @EndTime is booked. For enquiries call @Phone.");
            return new
            {
                ReservationStatus = status, ReservationID = booked ? x.ReservationId : 0, TicketNumber = booked ? x.ReservationId.ToString() : null,
                SlotID = (long?)x.SlotId, SlotStartTime = x.SlotStart == null ? (DateTime?)null : x.Date + x.SlotStart, SlotEndTime = x.SlotEnd == null ? (DateTime?)null : x.Date + x.SlotEnd,
                SMSMsg = result == RvResult.Booked ? sms : null,
                StepsModel = result != RvResult.Booked ? null : new
                {
                    PopUpMsg = (ar ? "رقم حجزك " : "Your reservation number is ") + x.ReservationId,
                    Steps = steps.Select((t, i) => new { Title = t, StepOrder = i + 1, Icon = BkImage(0, BkUrl(r, $"step{i + 1}.png")) }),
                },
                State = status,
            };
        }

        /// <summary>A reservation as the appointment lists show it (UserReservationDTOModel).</summary>
        static object RvItem(Req r, Store s, RvReservation x)
        {
            var d = s.BkDoctorOf(x.DoctorId)!;
            var p = s.BkPatternOf(x.PatternId)!;
            var h = s.BkHospitalOf(p.HospitalID)!;
            var spec = s.BkSpecialityOf(x.SpecialityId);
            var upcoming = !x.Cancelled && x.Date >= DateTime.Today;
            var before = d.IsVisiting || x.VisitType != 2 ? p.Price : p.FollowUpPrice;
            var price = Math.Round(before * (100 - x.Discount) / 100, 2);
            var online = x.ConsultationType == 2;
            // The online meeting is opened on the visit's day (ZoomMeetingPassword); before that the app offers a call to the hospital.
            // AppointmentSheduleStatesEnum: Pending (pay by card), InProgress (paid online visit), FawryPaymentMethod; none for cash or a cancelled visit.
            int? recordState = x.Cancelled ? null : x.PaymentMethod == 3 && !x.Paid ? 4 : x.PaymentMethod == 2 && !x.Paid ? 1 : online && x.Paid ? 3 : null;
            return new
            {
                x.ReservationId, DoctorName = d.NameEn, DoctorEnName = d.NameEn, DoctorId = (int)d.ID, DoctorArName = d.NameAr, AppoinmentDate = x.Date.ToString("yyyy-MM-dd"),
                FromTime = BkTime(x.SlotStart ?? p.StartTime), ToTime = BkTime(x.SlotEnd ?? p.EndTime), Price = price, x.VisitType, x.PaymentMethod,
                ConsultaionType = x.ConsultationType, PriceState = x.Paid ? 1 : 2, Currency = BkCurrency(s, h.CountryId, false),
                CurrencyEn = BkCurrency(s, h.CountryId, false), CurrencyAr = BkCurrency(s, h.CountryId, true), RecordState = recordState,
                Note = x.WaitingList ? "You are on the waiting list." : null, NoteEn = x.WaitingList ? "You are on the waiting list." : null,
                NoteAr = x.WaitingList ? "أنت على قائمة الانتظار." : null, ColorCode = x.Cancelled ? "#e74c3c" : upcoming ? "#045dad" : "#8db93e",
                ZoomId = online ? r.Own + "meeting/" + x.ReservationId : null, HospitalNumber = h.Phone, HospitalName = h.EnName, HospitalENName = h.EnName,
                HospitalARName = h.ArName, HospitalLog = h.Logo, Langitude = h.Longitude, h.Latitude, ZoomMeetingId = online ? x.ReservationId.ToString() : null,
                ZoomMeetingPassword = online && x.Date == DateTime.Today ? "phr" + x.ReservationId : null, x.PatientName, StateId = x.Cancelled ? 2 : 1, x.PatternId, d.GenderID, IMG_Path = d.Logo,
                ExceptionTypeID = (int?)null, Upcoming = upcoming, SlotStartTime = x.SlotStart == null ? null : BkTime(x.SlotStart.Value),
                SlotEndTime = x.SlotEnd == null ? null : BkTime(x.SlotEnd.Value), SpecialityId = (int)x.SpecialityId, SpecialityArName = spec?.NameAr,
                SpecialityEnName = spec?.NameEn, CanCancel = upcoming, DiscountPercentage = x.Discount, DiscountAmount = before - price, x.PromoCode,
                MapLink = $"https://maps.google.com/?q={h.Latitude.ToString(CultureInfo.InvariantCulture)},{h.Longitude.ToString(CultureInfo.InvariantCulture)}",
                HospitalLogmodel = BkImage(3, h.Logo), PatientPhone = x.PatientPhone, ReservationDate = x.Date + p.StartTime, PriceBeforeDiscount = before,
                DefaultImagesModel = BkImage(d.GenderID == 2 ? 2 : 1, d.Logo), x.SlotId,
                RateActionStatus = x.RateActionStatus ?? (x.Cancelled ? 4 : upcoming ? 0 : 1), AverageRate = d.Rate, // a cancelled visit is closed for rating (4)
            };
        }

        /// <summary>A user's reservations in a country (held ones only once on the waiting list).</summary>
        static IEnumerable<RvReservation> RvOf(Req r, Store s) => s.Reservations.Where(x => x.UserId == r["userId"] && (!x.Full || x.WaitingList)
            && s.BkHospitalOf(s.BkPatternOf(x.PatternId)!.HospitalID)!.CountryId == BkInt(r["countryId"]));

        static RvReservation? RvFind(Store s, string? id) => s.Reservations.FirstOrDefault(x => x.ReservationId == BkLong(id));

        static readonly Dictionary<string, Func<Req, Store, object?>> ReservationHandlers = new(StringComparer.OrdinalIgnoreCase)
        {
            ["GetReservationByUserId"] = (r, s) => Ok(RvOf(r, s).OrderBy(x => x.Date).Select(x => RvItem(r, s, x))),
            ["GetNextThreeDaysReservationsByUserIdURL"] = (r, s) => Ok(RvOf(r, s).Where(x => !x.Cancelled && x.Date >= DateTime.Today && x.Date <= DateTime.Today.AddDays(3))
                .OrderBy(x => x.Date).Select(x => RvItem(r, s, x))),
            ["CancelAppointement"] = (r, s) =>
            {
                var x = RvFind(s, r["reservationId"]);
                if (x == null || x.Cancelled || x.Date < DateTime.Today) return BkNew(false, false, "This appointment can not be cancelled");
                x.Cancelled = true;
                return BkNew(true);
            },
            ["GetAppointementMedicalReport"] = (r, s) => RvFind(s, r["reservationId"]) is { MedicalReport: not null } x
                ? BkNew(new { x.MedicalReport, VisitRecommendList = x.VisitRecommendList ?? new JsonArray() })
                : BkNew(null, false, "No report for this appointment"),
            // ReservationStatus: 2 booked, 0 no clinic, 1 clinic full (held; joining the waiting list keeps it), 3 slot taken, 4 duplicate, 6 invalid promo code.
            ["SaveQuotaReservationOnlineBooking"] = (r, s) =>
            {
                var m = RvModel(r);
                var (result, x) = RvBookFrom(s, m, DateTime.TryParse(m["StartTime"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null);
                return Ok(RvAnswer(r, s, x, result, result switch { RvResult.Booked => 2, RvResult.NoClinic => 0, RvResult.Full => 1, RvResult.Duplicate => 4, RvResult.InvalidPromo => 6, _ => 3 }));
            },
            // Visiting doctors: booked for the visit; 2 booked, 0 no clinic, 4 duplicate.
            ["SaveVisitingReservation"] = (r, s) =>
            {
                var (result, x) = RvBookFrom(s, RvModel(r), null);
                return Ok(RvAnswer(r, s, x, result, result switch { RvResult.Booked or RvResult.Full => 2, RvResult.NoClinic => 0, RvResult.Duplicate => 4, _ => 3 }));
            },
            // Hospital-integrated booking: 0 booked, 3 slot already booked, 2 clinic full, 15 no clinic, 4 duplicate, 6 invalid promo code.
            ["SendOPDReservation"] = (r, s) =>
            {
                var m = RvModel(r, "OnlineBookingReservationModel");
                var (result, x) = RvBookFrom(s, m, DateTime.TryParse(m["BookingStartTime"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null);
                return Ok(RvAnswer(r, s, x, result, result switch
                {
                    RvResult.Booked => 0, RvResult.SlotTaken => 3, RvResult.Full => 2, RvResult.NoClinic => 15, RvResult.Duplicate => 4, RvResult.InvalidPromo => 6, _ => 1,
                }));
            },
            // Joins the waiting list with a reservation made while the clinic was full.
            ["UpdateReservationOnlineBooking"] = (r, s) =>
            {
                var x = RvFind(s, r["headerId"]);
                if (x == null) return Env(404, false);
                x.WaitingList = true;
                return Ok(true);
            },
            ["SendSMS"] = (r, s) =>
            {
                foreach (var phone in r.Body?["PhonesList"]?.AsArray() ?? new JsonArray()) s.RvSendSms(phone?.GetValue<string>(), r["SmsText"]);
                return Ok(true);
            },
            // The payment gateway's stand-in never pays: the reservation stays unpaid and the answer says so.
            ["PayWithFawryURI"] = (r, s) =>
            {
                var x = RvFind(s, r["reservationId"]);
                var ar = BkBool(r["isArabic"]);
                if (x == null) return BkNew(null, false, ar ? "الحجز غير موجود" : "Reservation not found");
                if (x.Paid) return BkNew(null, false, ar ? "تم دفع هذا الحجز" : "This reservation is already paid");
                s.Log.WriteLine($"Fawry: reservation {x.ReservationId} not paid");
                return BkNew(null, false, ar ? "لم تتم عملية الدفع، الحجز ما زال غير مدفوع" : "The payment was not completed; the reservation is still unpaid");
            },
            ["GetFavoriteDoctorsPerUser"] = (r, s) =>
            {
                var ar = BkBool(r["isArabic"]);
                return Ok(s.BkFavoritesOf(r["userId"]).Select(s.BkDoctorOf).Where(d => d != null).Select(d => new
                {
                    DoctorID = d!.ID, DoctorName = d.Name(ar), d.Logo, SpecialtyId = (int)d.SpecialityId, TitleRelatedToGender = d.Title(ar), GenderId = d.GenderID,
                    IsAvailable = d.Patterns.Any(p => p.RunsOn(DateTime.Today)), DoctorAverageRate = d.Rate, NoRatingUser = d.Raters.ToString(),
                }));
            },
            ["UpdateUserFavoriteDoctors"] = (r, s) =>
            {
                var id = BkLong(r["DoctorId"]);
                if (s.BkDoctorOf(id) == null) return Env(404, false);
                var favorites = s.BkFavoritesOf(r["UserId"]);
                if (BkBool(r["IsFavorite"])) favorites.Add(id); else favorites.Remove(id);
                return Ok(true);
            },
            ["GetReservationFiles"] = (r, s) => Ok(s.RvFiles.Where(f => f.ReservationId == BkLong(r["reservationId"]))
                .Select(f => new { f.Id, Path = r.Own + "files/" + f.Name, f.ReservationId })),
            // fileType 1 = image, 2 = PDF; the file is served under files/reservations/.
            ["UploadReservationFile"] = (r, s) =>
            {
                var x = RvFind(s, r["reservationId"]);
                if (x == null || string.IsNullOrEmpty(r["base64"])) return Env(404, null);
                var f = new RvFile { Id = s.RvFiles.Select(f => f.Id).DefaultIfEmpty(0).Max() + 1, ReservationId = x.ReservationId };
                f.Name = $"reservations/{x.ReservationId}-{f.Id}.{(BkInt(r["fileType"]) == 2 ? "pdf" : "jpg")}";
                s.PfFiles[f.Name] = Convert.FromBase64String(r["base64"]!);
                s.RvFiles.Add(f);
                return Ok(new { ID = f.Id, Path = r.Own + "files/" + f.Name });
            },
            ["DeleteReservationFile"] = (r, s) =>
            {
                var f = s.RvFiles.FirstOrDefault(x => x.Id == BkInt(r["id"]));
                if (f == null) return Ok(false);
                s.RvFiles.Remove(f);
                s.PfFiles.Remove(f.Name!);
                return Ok(true);
            },
        };
    }
}
