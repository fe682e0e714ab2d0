/*
 * End-to-end tests of the home tab and the screens it leads to, run against the shared stub
 * backend. LoggedIn logs in through the business layer unless a guest is wanted, writes country,
 * language and the onboarding flag into ApplicationProperties, marks the dashboard and offer
 * singletons stale, and boots the app, which then opens on the main page. Visit seeds past or
 * future reservations for the demo account in the store. Tests tap through the screens, then check
 * screen text, phone actions, analytics events and what the stub server recorded in its feedback,
 * missed-reason and complaint lists.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CustomActions.Common.Cache;
using Phone;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.CustomComponents.Popups;
using PHR_MVVM.Singletons;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels.GalteRiaTabbedPage;
using PHR_MVVM.ViewModels.General;
using PHR_MVVM.Views.Gamifications;
using PHR_MVVM.Views.Notification;
using PHR_MVVM.Views.Rating;
using Server;
using Xamarin.Essentials;
using Xunit;
using Resx = CustomActions.Common.Translation.Resx.Resource;

namespace PHR_MVVM.Tests
{
    /// <summary>The home tab and what it leads to: dashboard, emergency, notifications, rating, complaints, health points.</summary>
    public class DashboardTests : PhoneTest
    {
        /// <summary>
        /// Id the demo login is expected to carry; seeded visits, favourites, notifications and the
        /// complaint's ActiveUserID use it.
        /// </summary>
        const string Demo = "00000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Shares the collection's Backend fixture; the base constructor gives each test a fresh
        /// data folder.
        /// </summary>
        public DashboardTests(Backend backend) : base(backend) { }

        /// <summary>The demo user logged in through the business layer (or a guest), then the app started on the main page of the country.</summary>
        static async Task<Handset> LoggedIn(string location = "egypt", string language = "en", bool guest = false)
        {
            // Setting the properties before Boot lets the app skip onboarding and open straight on
            // the main page for that country and language.
            if (!guest) LogIn();
            ApplicationProperties.Location = location;
            ApplicationProperties.Language = language;
            ApplicationProperties.OnboardingShown = "shown";
            // A new start of the app: its caches are stale, as after the welcome choice.
            SingletonDashboardInfo.CurrentInstance.SetArticlesNeedUpdateValue(true);
            SingletonDashboardInfo.CurrentInstance.SetNearestAppointmentsNeedUpdateValue(true);
            SingletonDashboardInfo.CurrentInstance.SetVisitingDoctorsNeedUpdateValue(true);
            SingletonOffer.CurrentInstance.SetHotOfferNeedUpdateValue(true);
            return Handset.Boot(() => new App(new PhoneInitializer()));
        }

        /// <summary>A visit of the demo user on pattern 1001 (every day) the given days from today.</summary>
        RvReservation Visit(int days, string patient)
        {
            // Booked for the demo account with payment method 1; a negative days value gives a
            // past visit, which the rating tests depend on.
            var visit = new RvReservation { UserId = Demo, PatternId = 1001, Date = DateTime.Today.AddDays(days), PatientName = patient, VisitType = 1, PaymentMethod = 1 };
            Assert.Equal(RvResult.Booked, Backend.Store.RvBook(visit));
            return visit;
        }

        [Fact]
        public async Task The_home_tab_shows_what_the_dashboard_loads_and_its_cards_lead_on()
        {
            // A visit tomorrow is seeded before boot so the dashboard's appointment card shows it
            // with the Tomorrow label.
            Visit(1, "Tomorrow patient");
            var phone = await LoggedIn();

            var screen = phone.Screen();
            Assert.Contains("Keep your lab results, medications and visits together.", screen);
            Assert.Contains(Resx.Appointments, screen);
            Assert.Contains("[img hacalendar.png]" + Environment.NewLine + Resx.Tomorrow, screen);
            Assert.Contains("Tarek El-Sayed", screen);
            Assert.Contains("Full body check-up", screen);
            Assert.Contains(Resx.beverifiedTxt, screen);

            phone.Do("tap Keep your lab results");
            // The card moves the main page's selected tab to the medical records index, not
            // pushing a new page.
            Assert.Equal(ApplicationProperties.MedicalRecordsTabIndex, ((GalteRiaMainPageViewModel)phone.TopPage.BindingContext).SelectedTabIndex);
            phone.Do("tap Home");
            phone.Do("tap Chat with us");
            Assert.Equal("opened https://api.whatsapp.com/send?phone=201000000100", PhoneActions.Entries.Last());
            // The appointment card opens the appointments list, and Book now leads to the hospital
            // list.
            phone.Do("tap " + Resx.Tomorrow);
            Assert.IsType<PHR_MVVM.Views.Appointement.AppointmentsPage>(phone.TopPage);
            phone.Do("back");
            Assert.Contains("Cairo Care Hospital", phone.Do("tap " + Resx.BookNow));
        }

        [Fact]
        public async Task The_KSA_home_tab_shows_favourite_doctors_and_articles_and_a_like_counts()
        {
            // Favourite doctor 101 is seeded before boot so the KSA home tab's favourite-doctors
            // list includes it.
            Backend.Store.BkFavoritesOf(Demo).Add(101);
            var phone = await LoggedIn("ksa", "ar");

            var home = (GalteRiaMainPageViewModel)phone.TopPage.BindingContext;
            var screen = phone.Screen();
            Assert.Contains(home.UserFavoriteDoctors, d => d.DoctorName == "أحمد حسن");
            Assert.Contains("علامات مبكرة لمرض السكري", screen);
            var article = home.ArticlesList.First(a => a.title == "علامات مبكرة لمرض السكري");
            var likes = article.likes;
            // The like button is found by its count label; one tap must raise likes by 1 and set
            // user_like on the same item.
            phone.Do("tap " + article.LikesCount);
            Assert.Equal(likes + 1, article.likes);
            Assert.True(article.user_like);
        }

        [Fact]
        public async Task The_emergency_sheet_dials_the_city_hotline_and_opens_WhatsApp()
        {
            var phone = await LoggedIn();

            Assert.Contains(Resx.EmergencyService, phone.Do("tap ic_emergency"));
            // Both emergency options dial the same hotline for the chosen city.
            phone.Do("tap " + Resx.Ambulance);
            Assert.Equal("dialled 19990", PhoneActions.Entries.Last());
            phone.Do("tap " + Resx.EmergencyRoom);
            Assert.Equal("dialled 19990", PhoneActions.Entries.Last());
            phone.Do("tap WhatsAppCard");
            Assert.Equal("opened https://api.whatsapp.com/send?phone=201000000100", PhoneActions.Entries.Last());
        }

        [Fact]
        public async Task The_bell_opens_the_notifications_grouped_and_a_notification_leads_to_the_appointments()
        {
            // Seeds one notification with English and Arabic title and body; the English text
            // shows because the phone runs in English.
            Backend.Store.AddNotification(Demo, 1, "Reservation", "Visit moved", "تم نقل الزيارة", "Your visit is now at 11:00.", "موعدك الآن 11:00.", "files/notifications/reservation.png");
            var phone = await LoggedIn();

            var screen = phone.Do("tap ic_notification");
            Assert.IsType<NotificationCenterPage>(phone.TopPage);
            // New notifications are grouped under the R.New heading.
            Assert.Contains("  - " + Resx.New, screen);
            Assert.Contains("Visit moved", screen);
            phone.Do("tap Visit moved");
            // Opening a notification logs an analytics event and leads to the appointments list.
            Assert.Contains("Notifications_Cards_Clicked_EGP", Microsoft.AppCenter.Analytics.Analytics.Events.Select(e => e.Key));
            Assert.IsType<PHR_MVVM.Views.Appointement.AppointmentsPage>(phone.TopPage);
        }

        [Fact]
        public async Task An_opened_push_notification_opens_the_notification_centre()
        {
            // A fresh app process: the id of the last notification handled is not known yet.
            typeof(App).GetField("tempNotificationId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            var phone = await LoggedIn();

            // The push step delivers a notification; it must be shown as title/body and open the
            // notification centre.
            phone.Do("push Reminder Your visit is tomorrow");

            Assert.Contains("Reminder/Your visit is tomorrow", phone.Services.Notifications.Shown);
            Assert.IsType<NotificationCenterPage>(phone.TopPage);
        }

        [Fact]
        public async Task A_past_visit_is_rated_topic_by_topic()
        {
            // Yesterday's visit is what the home tab offers to rate.
            var visit = Visit(-1, "Rated patient");
            var phone = await LoggedIn();

            phone.Do("tap rating");
            Assert.IsType<RatingActions>(phone.TopPage);
            // Picks give 5 to the doctor and to reception before the notes are typed and the form
            // is sent.
            phone.Do("pick \"Rate the doctor\" 5");
            phone.Do("pick Reception 5");
            phone.Do("type \"Write your notes\" Quick and kind");
            var screen = phone.Do("tap Submit feedback");

            Assert.Contains(Resx.HighRateMsgPopup, screen);
            Assert.Contains($"({Resx.RateApp})", screen);
            // Status values set by the app: 2 after rating, 3 after a missed-visit reason and 4
            // after skipping, as the three tests check.
            Assert.Equal(2, visit.RateActionStatus);
            var sent = Backend.Store.Feedbacks.Last();
            Assert.Equal(5, (int)sent["doctorRate"]);
            Assert.Equal("Quick and kind", (string)sent["notes"]);
            // The stored feedback is JSON; the reception score sits in the first entry of
            // reservationRate.
            Assert.Equal(5, (int)sent["reservationRate"][0]["serviceRate"]);
        }

        [Fact]
        public async Task A_missed_visit_needs_a_reason_when_other_is_chosen()
        {
            var visit = Visit(-1, "Missed patient");
            var phone = await LoggedIn();

            phone.Do("tap " + Resx.DidNotAttend);
            Assert.IsType<FeedbackPopup>(phone.Popups.Last());
            // Choosing Other needs a written reason; until one is typed the error shows and Submit
            // is disabled.
            var screen = phone.Do("tap " + Resx.Other);
            Assert.Contains(Resx.ReasonError, screen);
            Assert.Contains($"({Resx.Submit}) disabled", screen);
            screen = phone.Do("type \"Write your reason\" Stuck in traffic");
            Assert.DoesNotContain(Resx.ReasonError, screen);

            Assert.Contains(Resx.Thank, phone.Do("tap " + Resx.Submit));
            Assert.Equal(3, visit.RateActionStatus);
            var sent = Backend.Store.MissedReasons.Last();
            // Other is sent as ReasonId 4 together with the typed text.
            Assert.Equal(4, (int)sent["ReasonId"]);
            Assert.Equal("Stuck in traffic", (string)sent["ReasonText"]);
        }

        [Fact]
        public async Task A_visit_to_rate_can_be_skipped()
        {
            var visit = Visit(-1, "Skipped patient");
            var phone = await LoggedIn();

            var screen = phone.Do("tap " + FACodes.Times);

            Assert.DoesNotContain("Skipped patient", screen);
            Assert.Equal(4, visit.RateActionStatus);
        }

        /// <summary>The complaint form from the More tab, with the hospital chosen and the reason written.</summary>
        static string OpenComplaint(Handset phone)
        {
            phone.Do("tap " + Resx.moretabHeaderTxt);
            phone.Do("tap " + Resx.ContactCallCenter);
            phone.Do("tap " + Resx.Nursing);
            phone.Do("tap " + Resx.SelectTheHospital);
            phone.Do("tap Nile Medical Center");
            phone.Do("tap " + Resx.Submit);
            return phone.Do("type \"" + Resx.ReasonPlaceholder + "\" Waited two hours at reception");
        }

        [Fact]
        public async Task A_complaint_is_sent_with_its_reason_hospital_and_names()
        {
            var phone = await LoggedIn();

            Assert.DoesNotContain($"({Resx.Submit}) disabled", OpenComplaint(phone));
            var screen = phone.Do("tap " + Resx.Submit);

            Assert.Contains(Resx.ComplainSuccessMessage, screen);
            var sent = Backend.Store.Complaints.Last();
            // After choosing Nursing the complaint is sent with Complain 4, and the names and
            // active user come from the demo account.
            Assert.Equal(4, (int)sent["Complain"]);
            Assert.Equal("Waited two hours at reception", (string)sent["Reason"]);
            Assert.Equal("Demo", (string)sent["PatientFirstName"]);
            Assert.Equal(Demo, (string)sent["ActiveUserID"]);
        }

        [Fact]
        public async Task After_a_complaint_the_thanks_for_a_missed_visit_still_offers_to_book()
        {
            Visit(-1, "Complaining patient");
            var phone = await LoggedIn();
            OpenComplaint(phone);
            // The Do helper reports which step failed along with the screen. After closing the
            // complaint, the home tab's missed-visit flow is run again.
            Do(phone, "tap " + Resx.Submit, "tap " + Resx.CloseAction, "tap Home", "tap " + Resx.DidNotAttend);

            Assert.Contains($"({Resx.Book})", phone.Do("tap " + Resx.Submit));
        }

        [Fact]
        public async Task A_guests_complaint_is_held_back_without_a_mobile()
        {
            // As a guest no mobile is known, so even with both names typed the form keeps Submit
            // disabled.
            var phone = await LoggedIn(guest: true);
            OpenComplaint(phone);

            var screen = Do(phone, $"type \"{Resx.EnterFirstName}\" Ahmed", $"type \"{Resx.EnterLastName}\" Ali");

            Assert.Contains($"({Resx.Submit}) disabled", screen);
        }

        [Theory]
        [InlineData("reason", "ab")]
        [InlineData("first", "Ahmed1")]
        [InlineData("first", "Abdelrahmaann")]
        [InlineData("mobile", "0100")]
        public async Task A_complaint_is_held_back_by_a_field_that_breaks_its_rule(string field, string value)
        {
            // Each case breaks one rule: a two-letter reason, a name with a digit, a 13-letter
            // name, and a four-digit mobile.
            var phone = await LoggedIn();
            OpenComplaint(phone);
            // The values are set on the view model directly instead of typed, and the screen is
            // then read to see Submit disabled.
            var form = (ComplainPageViewModel)phone.TopPage.BindingContext;

            switch (field)
            {
                case "reason": form.ReasonText = value; break;
                case "first": form.FirstName.Value = value; break;
                case "mobile": form.MobileNumberWithoutCode.Value = value; break;
            }

            Assert.Contains($"({Resx.Submit}) disabled", phone.Screen());
        }

        [Fact]
        public async Task The_health_points_page_shows_the_score_and_badges()
        {
            var phone = await LoggedIn();

            phone.Do("tap " + Resx.moretabHeaderTxt);
            var screen = phone.Do("tap " + Resx.PointsEarned);

            Assert.IsType<HealthScorePage>(phone.TopPage);
            // The page shows the points the store holds for the demo account, along with badge and
            // reward names.
            Assert.Contains(Backend.Store.ScoreOf(Demo).points.ToString(), screen);
            Assert.Contains("First step", screen);
            Assert.Contains("Free lab test", screen);
        }
    }
}
