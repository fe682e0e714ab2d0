/*
 * End-to-end tests of the appointments area, driven through a simulated phone against the shared
 * stub backend. Start either creates a new account in the store or reuses the demo login. It then
 * runs an optional hook, logs in through the business layer, boots the app and taps through the
 * first-run choices to the booking tab. Book seeds reservations straight into the store so the
 * app's lists load them. Tests tap through the screens and check the screen text Do returns, the
 * top page's type, and store objects such as a reservation's Cancelled or Paid flag as the app's
 * actions change them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Phone;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Theme;
using PHR_MVVM.Views.Appointement;
using PHR_MVVM.Views.Booking;
using PHR_MVVM.Views.General;
using PHR_MVVM.Views.MyFavorites;
using Xamarin.Essentials;
using Xunit;
using R = CustomActions.Common.Translation.Resx.Resource;

namespace PHR_MVVM.Tests
{
    /// <summary>Appointments: upcoming and past, cancel, Fawry, the visit report, files, favourites.</summary>
    public class AppointmentTests : PhoneTest
    {
        /// <summary>
        /// Id that Start hands back in demo mode, where the default LogIn account is used instead
        /// of a new one; the demo tests depend on that account's seeded visits and bookings.
        /// </summary>
        const string Demo = "00000000-0000-0000-0000-000000000001";

        /// <summary>
        /// Backend is the collection fixture shared by every test in the "backend" collection, and
        /// the base constructor points PHR_DATA_DIR at a new empty folder for this test.
        /// </summary>
        public AppointmentTests(Backend backend) : base(backend) { }

        /// <summary>A user of its own (so each test sees only its appointments), logged in on a fresh phone on the booking tab.</summary>
        Handset Start(out string userId, bool demo = false) => Start(out userId, null, demo);

        /// <summary>
        /// Order matters here: the account and any hook data must be in the store before login, and
        /// login must finish before Boot so the app starts with the token already in its settings.
        /// </summary>
        Handset Start(out string userId, Action<string> beforeLogIn, bool demo = false)
        {
            // A random id and a unique email give each test its own account, so appointment lists
            // show only what the test itself booked.
            var user = new Server.Account { ID = Guid.NewGuid().ToString(), Email = $"u{Guid.NewGuid():N}@example.com", Password = "Secret@123", IsVerified = true, IsActive = true, FirstName = "Sara" };
            if (!demo)
                lock (Backend.Store) Backend.Store.Users.Add(user);
            userId = demo ? Demo : user.ID;
            // The hook receives the user id and runs before login, so for example a family link it
            // adds already exists when the app loads the user's related accounts.
            beforeLogIn?.Invoke(userId);
            if (demo) LogIn(); else LogIn(user.Email, user.Password);
            var phone = Handset.Boot(() => new App(new PhoneInitializer()));
            // Each step must find its target on the current screen, so the order follows the
            // first-run screens from onboarding through language and country to the Booking tab.
            foreach (var step in new[] { "tap Skip", "tap English", "tap EnglishIcon", "tap Country", "tap Egypt", "tap Next", "tap Booking" })
                phone.Do(step);
            return phone;
        }

        /// <summary>
        /// Puts a reservation in the store for today plus days; pattern and paymentMethod are
        /// passed through unchanged, and the returned object is the one the store holds, so later
        /// asserts can read its flags.
        /// </summary>
        Server.RvReservation Book(string userId, int pattern, int paymentMethod, int days = 0)
        {
            var x = new Server.RvReservation { UserId = userId, PatternId = pattern, Date = DateTime.Today.AddDays(days), PatientName = "Sara", PaymentMethod = paymentMethod, VisitType = 1 };
            // Fails here if the store refuses the booking, which keeps a bad seed from showing up
            // later as a confusing UI failure.
            Assert.Equal(Server.RvResult.Booked, Backend.Store.RvBook(x));
            return x;
        }

        [Fact]
        public void An_appointment_booked_shows_in_upcoming_and_past_visits_in_past()
        {
            var phone = Start(out _, demo: true);
            // The day label is formatted in en-US so the weekday abbreviation does not depend on
            // the culture of the machine running the tests.
            var today = DateTime.Today.ToString("ddd dd/MM", CultureInfo.GetCultureInfo("en-US"));
            foreach (var step in new[] { "tap In clinic", "tap Orthopedics", "tap " + today, "tap 11:00 AM - 11:20 AM", "pick Gender Male", "tap Next", "tap Cash at the hospital", "tap Next", "tap Confirm reservation" })
                phone.Do(step);

            // Confirming the reservation leaves an OK dialog; after tapping it the app is expected
            // to land on the appointments list with the new booking under upcoming and the demo
            // account's older visit only under Past.
            var screen = phone.Do("tap OK");
            Assert.IsType<AppointmentsPage>(phone.TopPage);
            Assert.Contains("Omar Khaled | Orthopedics | ", screen);
            Assert.DoesNotContain("Ahmed Hassan", screen);
            screen = phone.Do("tap " + R.Past);
            Assert.Contains("Ahmed Hassan | Cardiology", screen);
            Assert.DoesNotContain("Omar Khaled", screen);
        }

        [Fact]
        public void Switching_to_a_family_member_shows_their_appointments()
        {
            var son = new Server.Account { ID = Guid.NewGuid().ToString(), FirstName = "Omar", SecondName = "Sami", IsVerified = true, IsActive = true };
            // The hook adds the son's account and a PfLink from the new user to him; the link id
            // is the current count plus one, so with three links it becomes 4.
            var phone = Start(out _, user =>
            {
                lock (Backend.Store) Backend.Store.Users.Add(son);
                Backend.Store.PfLinks.Add(new Server.PfLink { Id = Backend.Store.PfLinks.Count + 1, UserId = user, RelatedUserId = son.ID, RelationId = 1 });
            });
            // The booking belongs to the son, so the logged-in user's own upcoming list must still
            // be empty until the active user is switched.
            Book(son.ID, 1004, 1, days: 1);
            Assert.Contains(R.NoUpcomingAppointements, phone.Do("tap " + R.BookingHomeAppointmentsTxt));
            // Tapping the avatar lists related accounts with initials, relation and full name;
            // choosing the son must also change ApplicationProperties.ActiveUserID, which the last
            // assert checks.
            Assert.Contains("OS | Son | Omar Sami", phone.Do("tap S"));
            Assert.Contains("Mona Adel | Dermatology", phone.Do("tap Omar Sami"));
            Assert.Equal(son.ID, CustomActions.Common.Cache.ApplicationProperties.ActiveUserID);
        }

        [Fact]
        public void Without_appointments_both_lists_show_their_empty_state()
        {
            var phone = Start(out _);
            Assert.Contains(R.NoUpcomingAppointements, phone.Do("tap " + R.BookingHomeAppointmentsTxt));
            Assert.Contains(R.NoPastAppointment, phone.Do("tap " + R.Past));
        }

        [Fact]
        public void Cancelling_asks_first_and_then_cancels_the_appointment()
        {
            var phone = Start(out var user);
            var x = Book(user, 1004, 2, days: 1);
            phone.Do("tap " + R.BookingHomeAppointmentsTxt);

            // The first Cancel opens a confirmation; tapping No must leave the reservation
            // untouched.
            Assert.Contains(R.CancelAppointement, phone.Do("tap " + R.Cancel));
            phone.Do("tap " + R.No);
            Assert.False(x.Cancelled);

            // The dialog's confirm button carries the same R.Cancel label, so the second tap below
            // confirms instead of reopening.
            phone.Do("tap " + R.Cancel);
            var screen = phone.Do("tap " + R.Cancel);
            Assert.True(x.Cancelled);
            Assert.Contains(R.NoUpcomingAppointements, screen);
            var past = phone.Do("tap " + R.Past);
            // A cancelled visit in Past must offer neither rating nor card payment.
            Assert.DoesNotContain(R.RateTheDoctor, past);
            Assert.DoesNotContain(R.PayWithCredit, past);
        }

        [Fact]
        public void An_unpaid_Fawry_answer_shows_the_failure_and_leaves_the_appointment_awaiting_payment()
        {
            var phone = Start(out var user);
            // Booked for today with payment method 3, the method this test pays through
            // R.PayViaFawry.
            var x = Book(user, 1007, 3);
            phone.Do("tap " + R.BookingHomeAppointmentsTxt);

            // The stub answers the payment check as unpaid, so the app shows its failure text
            // together with the server's message.
            var screen = phone.Do("tap " + R.PayViaFawry);
            Assert.Contains(R.PaymentFailTxt, screen);
            Assert.Contains("the reservation is still unpaid", screen);

            screen = phone.Do("tap " + R.Ok);
            // After the dialog closes, the reservation stays unpaid in the store and its row keeps
            // the unpaid label next to the pay button.
            Assert.False(x.Paid);
            Assert.Contains($"{R.UnPaidYet} | ({R.PayViaFawry})", screen);
        }

        [Fact]
        public void Card_payment_opens_the_payment_page_and_an_online_visit_joins_on_its_day_or_offers_a_call()
        {
            var phone = Start(out var user);
            // Two bookings: one two days ahead paid by method 2, which shows the card button, and
            // one for today on pattern 1003 that is marked paid so it offers the join button.
            var card = Book(user, 1005, 2, days: 2);
            var online = Book(user, 1003, 1);
            Backend.Store.MarkPaid(online.ReservationId);
            phone.Do("tap " + R.BookingHomeAppointmentsTxt);

            phone.Do("tap " + R.PayWithCredit);
            Assert.IsType<WebViewPage>(phone.TopPage);
            // The web view's URL must carry the card booking's reservation id for the payment
            // page.
            Assert.Contains($"reservationId={card.ReservationId}", ((ViewModels.General.WebViewViewModel)phone.TopPage.BindingContext).PageURL);
            phone.Do("back");

            phone.Do("tap " + R.JoinCall);
            // On the visit's own day, joining opens the meeting link ending with the reservation
            // id, recorded as the last phone action.
            Assert.EndsWith("meeting/" + online.ReservationId, PhoneActions.Entries.Last());
            // Moving the date to tomorrow changes the store object in place; the list is reopened
            // so the app reloads it, and joining then offers a phone call instead.
            online.Date = DateTime.Today.AddDays(1);
            phone.Do("back");
            phone.Do("tap " + R.BookingHomeAppointmentsTxt);
            phone.Do("tap " + R.JoinCall);
            phone.Do("tap " + R.Call);
            Assert.Equal("dialled 0225550101", PhoneActions.Entries.Last());
        }

        [Fact]
        public void The_visit_report_shows_its_recommendations_by_type_and_its_text()
        {
            var phone = Start(out _, demo: true);
            phone.Do("tap " + R.BookingHomeAppointmentsTxt);
            phone.Do("tap " + R.Past);

            var screen = phone.Do("tap " + R.MedicalReport);
            Assert.IsType<MedReportView>(phone.TopPage);
            // Expected lines use \n for readability and are converted to Environment.NewLine so
            // the match works on any OS.
            Assert.Contains("  - Medication\n  - Amlodipine 5 mg | 1 tablet daily 30 days\n  - Lab test\n  - Lipid profile".Replace("\n", Environment.NewLine), screen);
            Assert.Contains("Mild hypertension", screen);
        }

        [Fact]
        public void A_file_is_uploaded_after_the_privacy_tick_and_deleted_after_confirmation()
        {
            // A temporary folder holds the single file the gallery pick will return.
            var media = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllBytes(Path.Combine(media, "scan.png"), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            // PHR_MEDIA_DIR is set before the phone boots and cleared in finally, so no later test
            // picks up this folder.
            Environment.SetEnvironmentVariable("PHR_MEDIA_DIR", media);
            try
            {
                var phone = Start(out var user);
                var x = Book(user, 1008, 1, days: 1);
                phone.Do("tap " + R.BookingHomeAppointmentsTxt);
                phone.Do("tap " + R.UploadFiles);
                Assert.IsType<UploadFilesPage>(phone.TopPage);
                // Before the tap on PagesRoot the upload button cannot be used, and the phone
                // throws when asked to tap it.
                Assert.Throws<PhoneException>(() => phone.Do("tap " + R.UploadFiles));

                phone.Do("tap PagesRoot");
                phone.Do("tap " + R.UploadFiles);
                phone.Do("tap " + R.FromGallery);
                // Single asserts that exactly one file was stored for this reservation; it is kept
                // to check that the delete removes that same object.
                var file = Backend.Store.RvFiles.Single(f => f.ReservationId == x.ReservationId);

                // Tapping the remove mark asks for confirmation first; only R.Delete removes the
                // file from the store and from the screen.
                Assert.Contains(R.confirmationMsg, phone.Do("tap X"));
                phone.Do("tap " + R.Delete);
                Assert.DoesNotContain(file, Backend.Store.RvFiles);
                Assert.DoesNotContain("(X)", phone.Screen());
            }
            finally { Environment.SetEnvironmentVariable("PHR_MEDIA_DIR", null); }
        }

        [Fact]
        public void Favourite_doctors_and_articles_are_listed_opened_liked_shared_and_removed()
        {
            var phone = Start(out var user);
            // Seeds one favourite doctor id and marks the first article as this user's favourite
            // directly in the store before the lists are opened.
            Backend.Store.BkFavoritesOf(user).Add(102L);
            var article = Backend.Store.Articles.First();
            article.favorite_of[user] = DateTime.Now;

            var screen = phone.Do("tap Favorite doctors");
            Assert.IsType<MyFavoritesPage>(phone.TopPage);
            Assert.Contains("Mona Adel", screen);
            phone.Do("tap Mona Adel");
            Assert.IsType<DoctorProfilePage>(phone.TopPage);
            phone.Do("back");
            // The heart un-favourites the doctor after confirmation, so the list falls back to its
            // empty message and the id leaves the store.
            phone.Do("tap " + FACodes.Heart);
            Assert.Contains(R.NoFavoriteDoctorsToBeDisplayed, phone.Do("tap " + R.Delete));
            Assert.DoesNotContain(102L, Backend.Store.BkFavoritesOf(user));

            Assert.Contains(article.title, phone.Do("tap " + R.Articles));
            phone.Do("tap " + FACodes.thumbs_up);
            Assert.Contains(user, article.liked_by);
            phone.Do("tap " + FACodes.Share_nodes);
            // Sharing is recorded by PhoneActions as an entry starting with "shared ".
            Assert.StartsWith("shared ", PhoneActions.Entries.Last());
            // Un-favouriting removes the user's key from favorite_of and the article from the
            // visible list.
            phone.Do("tap " + FACodes.Heart);
            Assert.False(article.favorite_of.ContainsKey(user));
            Assert.DoesNotContain(article.title, phone.Screen());
        }
    }
}
