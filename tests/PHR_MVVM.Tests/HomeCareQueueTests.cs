/*
 * Tests for the booking tab's home care and hospital queue flows, driven through a simulated
 * handset against the in-memory test backend. Each test signs in, boots the app on the booking tab
 * for a chosen country through `Booking`, then taps, picks and types by visible text or element
 * name. Each test then checks two things: the rendered screen text, and what the backend store or
 * the phone's action log recorded. The nurse visit test points the gallery at a temporary folder
 * through `PHR_MEDIA_DIR` and clears that variable in `finally`, so later tests do not pick up its
 * image.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CustomActions.Common.Cache;
using Phone;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Views.General;
using PHR_MVVM.Views.Queue;
using Server;
using Xamarin.Essentials;
using Xunit;
using Resx = CustomActions.Common.Translation.Resx.Resource;

namespace PHR_MVVM.Tests
{
    /// <summary>Home care requests and the hospital queue, from the booking tab.</summary>
    public class HomeCareQueueTests : PhoneTest
    {
        /// <summary>
        /// Expected value of `PulledByUserId` on the appointment that the queue test pulls a number
        /// for.
        /// </summary>
        const string Demo = "00000000-0000-0000-0000-000000000001";
        /// <summary>
        /// Recomputed on every read in the `yyyy-MM-dd` form that the date picker commands take, so
        /// each test uses a date one day ahead of the day it runs.
        /// </summary>
        static string Tomorrow => DateTime.Today.AddDays(1).ToString("yyyy-MM-dd");

        public HomeCareQueueTests(Backend backend) : base(backend) { }

        /// <summary>The demo user logged in through the business layer, the app started on the booking tab of the country.</summary>
        static async Task<Handset> Booking(string location = "egypt")
        {
            // The app settings below have to be written before `Handset.Boot`, because the app
            // reads location, language and onboarding state while it starts; setting
            // `OnboardingShown` skips the onboarding screens.
            LogIn();
            ApplicationProperties.Location = location;
            ApplicationProperties.Language = "en";
            ApplicationProperties.OnboardingShown = "shown";
            // The handset takes a factory rather than an `App`, so it builds the app itself when
            // it boots.
            var phone = Handset.Boot(() => new App(new PhoneInitializer()));
            phone.Do("tap " + Resx.Booking);
            return phone;
        }

        [Fact]
        public async Task A_nurse_visit_with_a_photo_is_requested_and_thanked_for()
        {
            // A fresh temporary folder per run, so the gallery holds exactly the one image written
            // next.
            var media = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllBytes(Path.Combine(media, "wound.png"), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            // The app's gallery reads its files from this folder, which is why the variable is
            // reset in `finally` even when an assertion fails.
            Environment.SetEnvironmentVariable("PHR_MEDIA_DIR", media);
            try
            {
                var phone = await Booking();
                phone.Do("tap " + Resx.BookingHomeHomeCareTxt);
                phone.Do("tap Nurse visit");
                phone.Do("tap 24 hours");
                phone.Do("tap FrontImgAddBlock");
                phone.Do("tap " + Resx.FromGallery);
                phone.Do("pick datePickerStk " + Tomorrow);
                // The gallery image only shows on screen as `[img wound.png]` after a time slot is
                // chosen, so it is checked on the screen that the slot tap returns.
                Assert.Contains("[img wound.png]", phone.Do("tap 04:00 PM - 08:00 PM"));
                phone.Do("tap " + Resx.Next);
                phone.Do("pick Gender " + Resx.Male);
                phone.Do("tap " + Resx.ChooseACity);
                phone.Do("tap Giza");
                phone.Do("tap " + Resx.Submit);

                // The second `Next` comes after `Submit` and leads to the thank-you screen.
                var screen = phone.Do("tap " + Resx.Next);

                Assert.Contains(Resx.ThankYou, screen);
                // `Last()` takes the most recently stored request, which is the one this test just
                // submitted.
                var sent = Backend.Store.HomeCareRequests.Last();
                Assert.Contains(sent.TicketNumber!, screen);
                // The 04:00 PM - 08:00 PM slot is sent as a `FromDate` starting at 16:00 on the
                // picked day (4 PM in 24-hour time). Comparing the five values as one tuple
                // reports every mismatch in a single failure message.
                Assert.Equal((2, 2, 3, 5, Tomorrow + " 16:00:00"), ((int)sent.Request!["HomeCareTypeId"]!, (int)sent.Request["NurseShiftId"]!,
                    (int)sent.Request["ShiftPeriodId"]!, (int)sent.Request["CityId"]!, (string)sent.Request["FromDate"]!));
                // The single picked gallery image is sent as exactly one base64 attachment.
                Assert.Single(sent.Request["AttachmentsBase64"]!.AsArray());
                Assert.Equal("Demo User", (string)sent.Request["PatientName"]!);
            }
            finally { Environment.SetEnvironmentVariable("PHR_MEDIA_DIR", null); }
        }

        [Fact]
        public async Task A_doctor_visit_needs_a_specialty_and_the_ambulance_calls_the_city_hotline()
        {
            var phone = await Booking();
            phone.Do("tap " + Resx.BookingHomeHomeCareTxt);
            // Ambulance has no booking form: `Call` dials a number directly, and the handset logs
            // this as a `dialled` entry in `PhoneActions.Entries`.
            phone.Do("tap Ambulance");
            phone.Do("tap " + Resx.Call);
            Assert.Equal("dialled 19990", PhoneActions.Entries.Last());
            phone.Do("back");

            phone.Do("tap Doctor visit");
            phone.Do("pick datePickerStk " + Tomorrow);
            // After the date and slot are chosen, `Next` stays disabled until a specialty is
            // picked.
            Assert.Contains($"({Resx.Next}) disabled", phone.Do("tap 08:00 AM - 12:00 PM"));
            phone.Do("tap " + Resx.Speciality);
            var screen = phone.Do("tap Pediatrics");

            Assert.Contains("Pediatrics", screen);
            Assert.DoesNotContain($"({Resx.Next}) disabled", screen);
        }

        [Fact]
        public async Task A_queue_number_is_pulled_for_todays_appointment_and_the_queue_opens()
        {
            var phone = await Booking();
            phone.Do("tap " + Resx.BookingHomeQueueTxt);
            phone.Do("tap " + Resx.Selecthospital);
            phone.Do("tap Cairo Care Hospital");
            phone.Do("tap " + Resx.SubmitSelection);
            // Viewing the appointment leads to `GetNumberPage`, where the number is pulled.
            Assert.Contains("Dr. Hany Adel", phone.Do("tap " + Resx.ViewAppointment));
            Assert.IsType<GetNumberPage>(phone.TopPage);

            var popup = phone.Do("tap " + Resx.GetNumber);

            // The store is read after `GetNumber` to learn which number the backend handed out,
            // since the popup text is checked against it.
            var pulled = Backend.Store.QAppointments.Last(a => a.PulledByUserId == Demo);
            // The popup shows the patient name and the pulled number on separate lines.
            Assert.Contains("Demo User" + Environment.NewLine + pulled.PulledNumber, popup);
            Assert.Contains("Your number: " + pulled.PulledNumber, phone.Do("tap " + Resx.ViewQueue));
            Assert.IsType<MonitorQueue>(phone.TopPage);
        }

        [Fact]
        public async Task The_monitored_queue_moves_on_refresh_and_a_number_can_be_pulled_there()
        {
            // The appointment is seeded for clinic 11 with an 11:00 to 11:15 slot
            // (`FromHours(11.25)` is 11:15). It is inserted at the front of the list instead of
            // appended, and its `PulledNumber` is read back after `GetNumber`.
            Backend.Store.QAppointments.Insert(0, new QAppointment { AppointmentId_ADS = 900, ClinicId = 11, Mobile = "01001234567", PatientName = "Demo User", SlotStartTime = TimeSpan.FromHours(11), SlotEndTime = TimeSpan.FromHours(11.25) });
            // The same clinic object that the backend updates, so `CurrentNumber` can be read
            // before and after the refresh.
            var clinic = Backend.Store.QClinics.Single(c => c.Id == 11);
            var phone = await Booking();
            phone.Do("tap " + Resx.MonitorClinicQueue);
            phone.Do("tap Cairo Care Hospital");
            phone.Do("tap " + Resx.Submit);

            phone.Do("tap " + Resx.GetNumber);
            var number = Backend.Store.QAppointments.Single(a => a.AppointmentId_ADS == 900).PulledNumber;
            Assert.Contains(number.ToString(), phone.Screen());
            phone.Do("tap " + Resx.Done);

            // Each refresh advances the clinic's current number by one. For example, if the
            // current number is 4 and the pulled number is 7, the screen reads "Current number: 5
            // | Your number: 7 | 2 patients before you".
            var before = clinic.CurrentNumber;
            var screen = phone.Do("tap " + Resx.Refresh);
            Assert.Equal(before + 1, clinic.CurrentNumber);
            Assert.Contains($"Current number: {clinic.CurrentNumber} | Your number: {number} | {number - clinic.CurrentNumber} patients before you", screen);
        }

        [Fact]
        public async Task The_queue_form_needs_a_valid_mobile_and_a_hospital()
        {
            var phone = await Booking();
            phone.Do("tap " + Resx.BookingHomeQueueTxt);
            // The handset renders a disabled button as its text in parentheses followed by
            // `disabled`.
            var disabled = $"({Resx.ViewAppointment}) disabled";
            Assert.Contains(disabled, phone.Screen());
            phone.Do("tap " + Resx.Selecthospital);
            phone.Do("tap Cairo Care Hospital");
            // Picking a hospital is enough to enable the button here, before any mobile number is
            // typed.
            Assert.DoesNotContain(disabled, phone.Do("tap " + Resx.SubmitSelection));

            // `01xxxxxxxxx` is the mobile field's placeholder text, used to find the field. A
            // five-digit number disables the button again.
            Assert.Contains(disabled, phone.Do("type 01xxxxxxxxx 12345"));
            // Typing nothing clears the field, which shows the required-field message.
            Assert.Contains(Resx.Required, phone.Do("type 01xxxxxxxxx"));
            Assert.DoesNotContain(disabled, phone.Do("type 01xxxxxxxxx 01001234567"));

            // Tapping the selected hospital and then another one changes the choice, and the web
            // view address then carries `hospitalId=2`.
            phone.Do("tap Cairo Care Hospital");
            phone.Do("tap Nile Medical Center");
            phone.Do("tap " + Resx.SubmitSelection);
            phone.Do("tap " + Resx.ViewAppointment);
            Assert.IsType<WebViewPage>(phone.TopPage);
            Assert.Contains("queue/number/en?hospitalId=2", phone.Screen());
        }

        [Fact]
        public async Task The_booking_tab_hides_the_clinic_queue_in_KSA()
        {
            // With the location set to `ksa`, the monitor-queue entry is still shown but the
            // hospital queue entry is not.
            var screen = (await Booking("ksa")).Screen();

            Assert.Contains(Resx.MonitorClinicQueue, screen);
            Assert.DoesNotContain(Resx.BookingHomeQueueTxt, screen);
        }
    }
}
