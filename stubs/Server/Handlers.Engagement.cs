// Stand-in for the app's backend: notifications, rating, complaints, gamification, dynamic UI, logging (endpoints.md §13, §14, §15, §18).
using System.Text.Json.Nodes;

namespace Server
{
    public static partial class Program
    {
        /// <summary>The NewBaseResponse envelope {IsSuccess, Data, UserErrorMessage}.</summary>
        static object EngNew(object? data, bool ok = true, string? error = null) => new { IsSuccess = ok, Data = data, UserErrorMessage = error };
        static int EngInt(string? v) => int.TryParse(v, out var i) ? i : 0;
        static bool EngTrue(string? v) => string.Equals(v, "true", StringComparison.OrdinalIgnoreCase) || v == "1";

        static readonly string[] RatingVisitEn = { "", "New visit", "Follow-up", "Visiting doctor", "Callback" };
        static readonly string[] RatingVisitAr = { "", "كشف جديد", "متابعة", "طبيب زائر", "معاودة اتصال" };

        /// <summary>A reservation as the app's LatestAppointement, with the topics to rate.</summary>
        static object RatingModel(Store s, RvReservation x)
        {
            var d = s.BkDoctorOf(x.DoctorId)!;
            var p = s.BkPatternOf(x.PatternId)!;
            var h = s.BkHospitalOf(p.HospitalID)!;
            var sp = s.BkSpecialityOf(x.SpecialityId);
            return new
            {
                ReservationId = (int)x.ReservationId, DoctorNameAr = d.NameAr, DoctorNameEn = d.NameEn, DoctorLogo = d.Logo,
                SpecialityNameAr = sp?.NameAr, SpecialityNameEn = sp?.NameEn, HospitalNameAr = h.ArName, HospitalNameEn = h.EnName, x.PatientName,
                VisitTypeNameAr = RatingVisitAr[x.VisitType % 5], VisitTypeNameEn = RatingVisitEn[x.VisitType % 5], ReservationDate = x.Date + (x.SlotStart ?? p.StartTime),
                ConsultaionTypeId = x.ConsultationType, DoctorGenderID = d.GenderID, ServiceRateList = s.RateTopics,
            };
        }

        static RvReservation? RatingFind(Store s, string? id) => s.Reservations.FirstOrDefault(x => x.ReservationId.ToString() == id);

        /// <summary>Closes a visit still open for rating with a RateActionStatusEnum value (2 reviewed, 3 did not attend, 4 time out = skipped).</summary>
        static bool RatingClose(Store s, string? id, int status)
        {
            var x = RatingFind(s, id);
            if (x == null || x.RateActionStatus != null) return false;
            x.RateActionStatus = status;
            return true;
        }

        static object BadgeModel(GamificationBadge b, GamificationScore sc, string own) => new
        {
            b.id, b.nameAr, b.nameEn, b.messageAr, b.messageEn, isOwned = sc.owned.ContainsKey(b.id), imagePath = own + b.imagePath, b.requiredPoints,
        };

        static IEnumerable<object> BadgesOf(Store s, string kind, GamificationScore sc, string own) => s.Badges.Where(b => b.kind == kind).Select(b => BadgeModel(b, sc, own));

        static readonly Dictionary<string, Func<Req, Store, object?>> EngagementHandlers = new(StringComparer.OrdinalIgnoreCase)
        {
            // Unseen notifications are answered as unseen this once; opening the list marks them seen.
            ["GetUserNotification"] = (r, s) =>
            {
                var lang = EngTrue(r["isArabic"]) ? "ar" : "en";
                var mine = s.Notifications.Where(n => n.UserId == r["accountId"]).OrderByDescending(n => n.CreationDate).ToList();
                var data = mine.Select(n => new
                {
                    NotificationTypeId = n.TypeId, NotificationTitle = EngagementText.Pick(n.Title, lang), NotificationTypeCode = n.TypeCode,
                    NotificationMessage = EngagementText.Pick(n.Message, lang), NotificationCreationDate = n.CreationDate,
                    IconPath = r.Own + n.IconPath, n.IsSeen, n.UserId,
                }).ToList();
                mine.ForEach(n => n.IsSeen = true);
                return EngNew(data);
            },
            ["GetUserNotificationCount"] = (r, s) => EngNew(s.Notifications.Count(n => n.UserId == r["accountId"] && !n.IsSeen)),

            ["GetRateTopics"] = (r, s) => RatingFind(s, r["appointmentId"]) is { } x ? EngNew(RatingModel(s, x)) : EngNew(null, false, "Reservation not found"),
            // The user's past visits not yet rated, skipped or reported missed, latest first.
            ["GetHomeScreenLatestAppoitements"] = (r, s) => EngNew(s.Reservations
                .Where(x => x.UserId == r["userId"] && !x.Cancelled && !x.Full && x.Date < DateTime.Today && x.RateActionStatus == null)
                .OrderByDescending(x => x.Date).Take(5).Select(x => RatingModel(s, x))),
            // Keeps the ratings and adds the doctor's rate to the doctor's average.
            ["SubmitFeedBack"] = (r, s) =>
            {
                var x = RatingFind(s, r["reservationId"]);
                if (!RatingClose(s, r["reservationId"], 2)) return EngNew(false, false, "This visit is not open for rating");
                s.Feedbacks.Add(r.Body?.DeepClone());
                var d = s.BkDoctorOf(x!.DoctorId);
                var rate = EngInt(r["doctorRate"]);
                if (d != null && rate > 0)
                {
                    d.Rate = Math.Round(((d.Rate ?? 0) * d.Raters + rate) / (d.Raters + 1), 1);
                    d.Raters++;
                }
                return EngNew(true);
            },
            ["SkipApointmentRateUrl"] = (r, s) => EngNew(RatingClose(s, r["appointmentId"], 4)),
            ["MissedApointmentReasonUrl"] = (r, s) =>
            {
                s.MissedReasons.Add(r.Body?.DeepClone());
                return EngNew(RatingClose(s, r["ReservationId"], 3));
            },
            ["SubmitComplainUrl"] = (r, s) =>
            {
                s.Complaints.Add(r.Body?.DeepClone());
                return EngNew(true);
            },

            // The share of the account's personal fields that are filled in, in percent.
            ["GetProfileProgressURL"] = (r, s) =>
            {
                var u = s.FindById(r["userId"]);
                if (u == null) return Env(404, 0);
                var fields = new object?[] { u.FirstName, u.SecondName, u.Email, u.MobileNumber, u.DateOfBirth, u.GenderID, u.NationalID, u.Photo };
                return Ok(fields.Count(f => !string.IsNullOrEmpty(f?.ToString())) * 100 / fields.Length);
            },
            ["GetUserHealthScoreURL"] = (r, s) =>
            {
                var sc = s.ScoreOf(r["userId"]);
                return Ok(new { userTotalPoint = sc.points, voucherBadges = BadgesOf(s, "voucher", sc, r.Own), courageBadges = BadgesOf(s, "courage", sc, r.Own) });
            },
            ["GetAllUserVoucherBadgeURL"] = (r, s) => Ok(BadgesOf(s, "voucher", s.ScoreOf(r["userId"]), r.Own)),
            ["GetAllUserCourageBadgeURL"] = (r, s) => Ok(BadgesOf(s, "courage", s.ScoreOf(r["userId"]), r.Own)),
            // The vouchers the user's points can buy now.
            ["GetRedeemVoucherBages"] = (r, s) =>
            {
                var sc = s.ScoreOf(r["userId"]);
                return Ok(s.Badges.Where(b => b.kind == "voucher" && !sc.owned.ContainsKey(b.id) && b.requiredPoints <= sc.points).Select(b => BadgeModel(b, sc, r.Own)));
            },
            ["RedeemPointsUrl"] = (r, s) =>
            {
                var sc = s.ScoreOf(r["userId"]);
                var b = s.Badges.FirstOrDefault(x => x.id == EngInt(r["badgeId"]) && x.kind == "voucher");
                if (b == null) return Env(404, new { message = "Voucher not found", isSuccesss = false });
                if (sc.owned.ContainsKey(b.id)) return Env(400, new { message = "This voucher is already redeemed", isSuccesss = false });
                if (sc.points < b.requiredPoints) return Env(400, new { message = $"You need {b.requiredPoints - sc.points} more points", isSuccesss = false });
                sc.points -= b.requiredPoints;
                sc.owned[b.id] = DateTime.Now;
                return Ok(new { message = b.messageEn, isSuccesss = true });
            },
            // Adds the action's points, and its courage badge the first time.
            ["AssignActionsToUser"] = (r, s) =>
            {
                var a = s.GamificationActions.FirstOrDefault(x => x.id == EngInt(r["actionId"]));
                if (a == null) return Env(404, null);
                var sc = s.ScoreOf(r["userId"]);
                sc.points += a.points;
                var earned = new List<object>();
                var b = s.Badges.FirstOrDefault(x => x.id == a.badgeId);
                if (b != null && !sc.owned.ContainsKey(b.id))
                {
                    sc.owned[b.id] = DateTime.Now;
                    earned.Add(new { b.id, b.nameAr, b.nameEn, b.messageAr, b.messageEn, activeImage = r.Own + b.imagePath, action = true, earnedDate = sc.owned[b.id] });
                }
                return Ok(new { earnedPoint = a.points, action = new { a.id, a.nameAr, a.nameEn, a.messageAr, a.messageEn }, earnedCourage = earned });
            },

            // The cards whose end date has not passed.
            ["GetHomeCard"] = (r, s) => Ok(s.HomeCards.Where(c => c!["EndDate"]!.GetValue<DateTime>() >= DateTime.Today).Select(c =>
            {
                var n = c!.DeepClone();
                n["BackGroundImage"] = r.Own + (string?)n["BackGroundImage"];
                return n;
            }).ToList()),
            ["Log"] = (r, s) =>
            {
                var text = r["Message"] != null ? $"{r["ClassName"]}: {r["Message"]}" : r.Text;
                s.AppExceptions.Add(text);
                s.Log.WriteLine("App exception: " + text);
                s.Log.Flush();
                return Ok("Logged");
            },
        };
    }
}
