/*
 * End-to-end booking tests that drive a booted app through its screens by text steps, then check
 * both the screen text and what the shared test server stored. Each test logs the demo account in
 * through the business layer, boots the app on a fresh data folder and walks the first-run screens
 * into the booking tab. The server store is one collection fixture shared by every test, so each
 * test that confirms a booking books its own doctor pattern and looks it up by pattern, date and
 * user.
 */
using System;
using System.Globalization;
using System.Linq;
using Infrastructure.Providers;
using Phone;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.ViewModels.GalteRiaTabbedPage;
using PHR_MVVM.Views.Booking;
using PHR_MVVM.Views.Reservation;
using Xunit;

namespace PHR_MVVM.Tests
{
    /// <summary>Booking: find a doctor, the profile, a slot, patient details, payment, confirmation.</summary>
    public class BookingTests : PhoneTest
    {
        /// <summary>
        /// The user ID that reservations made after the demo login are expected to carry on the
        /// server.
        /// </summary>
        const string Demo = "00000000-0000-0000-0000-000000000001";
        /// <summary>
        /// Today's day tab as the app labels it: abbreviated weekday, day and month. The culture is
        /// fixed to en-US so neither the weekday name nor the "/" date separator follows the test
        /// machine's culture.
        /// </summary>
        static string Today => DateTime.Today.ToString("ddd dd/MM", CultureInfo.GetCultureInfo("en-US"));

        public BookingTests(Backend backend) : base(backend) { }

        /// <summary>Logs the demo user in through the business layer, then boots to the booking tab in English, Egypt.</summary>
        static Handset Start(params string[] steps)
        {
            // The login happens before boot so the token and user are already in the fresh
            // settings when the app starts.
            LogIn();
            var phone = Handset.Boot(() => new App(new PhoneInitializer()));
            // Since the data folder is new, the app opens on its first-run screens; these taps
            // choose English and Egypt, then open the Booking tab before the caller's steps run.
            // The shared Do wraps any failing step with its name and the screen it met.
            Do(phone, new[] { "tap Skip", "tap English", "tap EnglishIcon", "tap Country", "tap Egypt", "tap Next", "tap Booking" }.Concat(steps).ToArray());
            return phone;
        }


        [Fact]
        public void In_clinic_booking_reaches_the_thank_you_and_the_users_appointments()
        {
            var phone = Start("tap In clinic", "tap Cardiology", "tap " + Today);
            Assert.IsType<PatientDetailsPage>(phone.TopPage);
            Assert.Contains("Cairo Care Hospital", Do(phone, "pick Gender Male", "tap Next", "tap Cash at the hospital", "tap Next"));

            Assert.Contains("Thank you", phone.Do("tap Confirm reservation"));
            // Single fails on zero or on several matches. Pattern 1001 is booked by this test
            // alone, so a leftover booking from another test cannot match.
            var booked = Backend.Store.Reservations.Single(x => x.PatternId == 1001 && x.Date == DateTime.Today && x.UserId == Demo);
            // Cash at the hospital was chosen, and the test expects it stored as 1.
            Assert.Equal(1, booked.PaymentMethod);
            Assert.Contains("Ahmed Hassan", Backend.Store.ReservationSms("01001234567"));
            // Reads the user's appointments back through the business layer, which reaches the
            // same server through PHR_API_URL.
            var list = new AppointementContext(new NetworkProvider(), Mapper).GetAppoinmentByUser(Demo, 1).GetAwaiter().GetResult();
            Assert.Contains(list, x => x.ReservationId == booked.ReservationId);
        }

        [Fact]
        public void Online_booking_with_a_promo_code_is_saved_with_its_discount()
        {
            var phone = Start("tap Consult online", "tap Dermatology", "tap " + Today, "pick Gender Male", "tap Next");
            // The promo code is entered on the payment page reached by the steps above.
            var screen = Do(phone, "type \"Promo code\" ONLINE20", "tap Apply");
            Assert.Contains("Applied 200 EGP", screen);

            Assert.Contains("Thank you", Do(phone, "tap Next", "tap Confirm reservation"));
            var booked = Backend.Store.Reservations.Single(x => x.PatternId == 1005 && x.Date == DateTime.Today && x.UserId == Demo);
            // The stored record keeps the code and 20, while the screen showed the applied amount
            // in EGP.
            Assert.Equal(("ONLINE20", 20), (booked.PromoCode, booked.Discount));
        }

        [Fact]
        public void An_invalid_promo_code_is_marked_wrong_and_not_kept()
        {
            var phone = Start("tap In clinic", "tap Dermatology", "tap " + Today, "pick Gender Male", "tap Next");

            var screen = Do(phone, "tap Cash at the hospital", "type \"Promo code\" NOPE", "tap Apply");

            Assert.Contains("Wrong code", screen);
            Assert.DoesNotContain("Applied", screen);
            // The top page here is the payment page, so its binding context is that view model; a
            // refused code must leave no code on the reservation.
            Assert.Null(((ViewModels.Reservation.PaymentDetailsViewModel)phone.TopPage.BindingContext).ReservationModel.PromoCode);
        }

        [Fact]
        public void Patient_details_for_someone_else_need_valid_names_mobile_and_gender()
        {
            var phone = Start("tap In clinic", "tap Dermatology", "tap " + Today);

            var screen = phone.Do("tap For someone else");
            // Choosing someone else empties the name fields, and Next stays off until all of them
            // are valid.
            Assert.Contains("[FirstName: (First name)]", screen);
            Assert.Contains("(Next) disabled", screen);
            // A digit in the first name brings up the validation message the app's ContainsNumbers
            // rule defines.
            Assert.Contains(new PHR_MVVM.Business.Validations.ContainsNumbers().ValidationMessage, phone.Do("type FirstName Ali3"));
            screen = Do(phone, "type FirstName Ali", "type SecondName Hassan", "type Mobile 123");
            Assert.DoesNotContain(new PHR_MVVM.Business.Validations.ContainsNumbers().ValidationMessage, screen);
            Assert.Contains("(Next) disabled", screen);
            // An eleven-digit mobile alone is not enough: Next waits for the gender too.
            Assert.Contains("(Next) disabled", phone.Do("type Mobile 01012345678"));

            // A newline is appended to the screen so "(Next)" must be followed by a line end,
            // which fails while the line still reads "(Next) disabled" and passes even when Next
            // is the screen's last line.
            Assert.Contains("(Next)" + Environment.NewLine, phone.Do("pick Gender Female") + Environment.NewLine);
        }

        [Fact]
        public void A_slot_once_booked_is_shown_taken_and_a_slot_taken_meanwhile_is_refused()
        {
            var phone = Start("tap In clinic", "tap Orthopedics");
            Do(phone, "tap " + Today, "tap 10:00 AM - 10:20 AM", "pick Gender Male", "tap Next", "tap Cash at the hospital", "tap Next");
            Assert.Contains("Thank you", phone.Do("tap Confirm reservation"));
            // The 10:00 slot is stored as slot 1 of the pattern.
            Assert.Equal(1, Backend.Store.Reservations.Single(x => x.PatternId == 1010 && x.Date == DateTime.Today && x.UserId == Demo).SlotId);

            Do(phone, "tap OK", "back", "tap " + Today);
            // Reopening today's slots shows them in a popup; the last popup is the one on top.
            var popup = (PHR_MVVM.CustomComponents.Popups.SlotsViewPopup)phone.Popups.Last();
            Assert.False(popup.SlotsList[0].isAvailable);
            phone.Do("tap 10:00 AM - 10:20 AM");
            // Tapping a taken slot does nothing: the same popup stays on top and no page opens.
            Assert.Same(popup, phone.Popups.Last());

            Do(phone, "tap 10:20 AM - 10:40 AM", "tap For someone else", "type FirstName Mona", "type SecondName Ali", "type Mobile 01011112222",
                "pick Gender Female", "tap Next", "tap Cash at the hospital", "tap Next");
            // The server gets slot 2 behind the app's back, after the app showed it free and
            // before Confirm, so only the server's check at confirmation can refuse it.
            Backend.Store.RvBook(new Server.RvReservation { PatternId = 1010, Date = DateTime.Today, SlotId = 2, UserId = "someone", PatientName = "Someone" });
            Assert.Contains("This slot is already booked", phone.Do("tap Confirm reservation"));
        }

        [Fact]
        public void A_second_booking_numbers_its_steps_from_one()
        {
            var phone = Start("tap In clinic", "tap Dentistry");
            foreach (var name in new[] { "Hoda", "Nour" })
            {
                var screen = Do(phone, "tap " + Today, "tap For someone else", "type FirstName " + name, "type SecondName Ali", "type Mobile 01011112222",
                    "pick Gender Female", "tap Next", "tap Cash at the hospital", "tap Next", "tap Confirm reservation");
                // Both passes must show the steps as 1 and 2; the second booking would fail here
                // if the numbering went on from the first.
                Assert.Contains("1- Arrive 15 minutes before your appointment", screen);
                Assert.Contains("2- Show the reservation SMS at the reception", screen);
                Do(phone, "tap OK", "back");
            }
        }

        [Fact]
        public void Doctor_list_filters_by_hospital_changes_day_and_hearts_a_favourite()
        {
            var phone = Start("tap In clinic", "tap Cardiology");
            Assert.Contains("Tarek El-Sayed", phone.Screen());

            var screen = Do(phone, "tap FilterIcon", "tap Nile Medical Center", "tap Filter");
            Assert.DoesNotContain("Tarek El-Sayed", screen);
            Assert.Contains("Ahmed Hassan", screen);
            Assert.Contains(DateTime.Today.AddDays(1).ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), phone.Do("tap Tomorrow"));

            // The current heart state is read first because the store is shared and may already
            // hold this favourite; the tap must flip it either way.
            var hearted = Backend.Store.BkFavoritesOf(Demo).Contains(101L);
            phone.Do("tap FavoriteHeart");
            Assert.NotEqual(hearted, Backend.Store.BkFavoritesOf(Demo).Contains(101L));
        }

        [Fact]
        public void Search_finds_a_speciality_and_a_doctor_by_name()
        {
            var phone = Start("tap In clinic", "type Search x");
            Assert.IsType<SearchSpecialitiesPage>(phone.TopPage);

            Assert.Contains("CARDIOLOGY", Do(phone, "type searchByName ca", "tap Cardiology"));
            Assert.IsType<DoctorListPage>(phone.TopPage);

            // A name search on "ta" must match both Karim Mostafa and Tarek El-Sayed.
            var screen = Do(phone, "back", "type searchByName ta", "tap Doctors");
            Assert.IsType<DoctorsSearchResultPage>(phone.TopPage);
            Assert.Contains("Karim Mostafa", screen);
            Assert.Contains("Visiting professor", phone.Do("tap Tarek El-Sayed"));
            Assert.IsType<DoctorProfilePage>(phone.TopPage);
        }

        [Fact]
        public void A_speciality_search_after_one_that_found_nothing_shows_its_results_alone()
        {
            var phone = Start("tap In clinic", "type Search x", "type searchByName zz");

            // The earlier search found nothing; its empty-result message must not linger beside
            // the new results.
            var screen = phone.Do("type searchByName ca");

            Assert.Contains("Cardiology", screen);
            Assert.DoesNotContain("No specialties found", screen);
        }

        [Fact]
        public void Doctor_profile_switches_to_online_and_a_time_opens_patient_details()
        {
            var phone = Start("tap In clinic", "tap Cardiology");

            var screen = phone.Do("tap Ahmed Hassan");
            Assert.IsType<DoctorProfilePage>(phone.TopPage);
            Assert.Contains("Nile Medical Center", screen);
            screen = phone.Do("tap E-consultation");
            // The online view no longer shows the doctor's hospital.
            Assert.DoesNotContain("Nile Medical Center", screen);

            // The chosen time opens patient details with the logged-in user's first name already
            // filled in.
            Assert.Contains("[FirstName: Demo]", phone.Do("tap 08:00 PM - 10:00 PM"));
            Assert.IsType<PatientDetailsPage>(phone.TopPage);
        }

        [Fact]
        public void A_visiting_doctor_is_booked_by_card_and_stays_unpaid()
        {
            var phone = Start();
            var main = (GalteRiaMainPageViewModel)phone.TopPage.BindingContext;
            // The command is run on the phone's own loop rather than on the test thread, and
            // RunUntilIdle lets its navigation finish before the top page is checked.
            phone.Loop.Post(() => main.SeeAllVisitingDoctorsCommand.Execute());
            phone.RunUntilIdle();
            Assert.IsType<VisitingDoctorsPage>(phone.TopPage);

            Assert.Contains("Fees 1200 EGP", Do(phone, "tap Tarek El-Sayed", "back", "tap From", "pick Gender Male", "tap Next"));
            Assert.Contains("Fees 1200 EGP", Do(phone, "tap Credit card", "tap Next"));
            Assert.Contains("Thank you", phone.Do("tap Confirm reservation"));

            var booked = Backend.Store.Reservations.Single(x => x.PatternId == 1015 && x.UserId == Demo);
            // Card payment is stored as 2 and left unpaid, on the visiting doctor's day three days
            // ahead.
            Assert.Equal((2, false, DateTime.Today.AddDays(3)), (booked.PaymentMethod, booked.Paid, booked.Date));
        }
    }
}
