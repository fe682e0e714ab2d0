/*
 * Drives the app through a scripted handset with "tap" and "type" steps, then checks the top page,
 * the rendered screen text and the offer bookings in the backend store. Start boots the app, walks
 * the welcome choices to the offers tab and appends the caller's steps. ForSomeoneElse builds on
 * Start, and Book builds on ForSomeoneElse, so every booking test follows the same path to the
 * customer-info page. Book identifies its own booking by the ids in the store before and after
 * booking.
 */
using System;
using System.Linq;
using Phone;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Views.Authentication;
using PHR_MVVM.Views.General;
using PHR_MVVM.Views.Offer;
using Xunit;
using R = CustomActions.Common.Translation.Resx.Resource;

namespace PHR_MVVM.Tests
{
    /// <summary>Offers: browse by category and hospital, book for me or someone else, my offers, pay, delete.</summary>
    public class OfferTests : PhoneTest
    {
        /// <summary>
        /// Expected UserId on bookings made by the logged-in user; the guest and booking tests both
        /// compare against it.
        /// </summary>
        const string Demo = "00000000-0000-0000-0000-000000000001";

        public OfferTests(Backend backend) : base(backend) { }

        /// <summary>Boots to the offers tab in English, Egypt; logged in as the demo user unless a guest.</summary>
        static Handset Start(bool guest, params string[] steps)
        {
            // LogIn runs before the app boots; a guest skips it, so getting an offer later leads
            // to the Login page, as the guest test checks.
            if (!guest)
                LogIn();
            var phone = Handset.Boot(() => new App(new PhoneInitializer()));
            // The fixed prefix always ends on the offers tab, and the caller's steps are
            // concatenated after it, so they start from there.
            Do(phone, new[] { "tap Skip", "tap English", "tap EnglishIcon", "tap Country", "tap Egypt", "tap Next", "tap Offers" }.Concat(steps).ToArray());
            return phone;
        }


        /// <summary>The customer-info page of the first hot offer (Full body check-up: Cairo, Nile, Alexandria), for someone else.</summary>
        static Handset ForSomeoneElse() => Start(false, "tap " + R.OfferDetails, "tap " + R.GetOffer, "tap " + R.ForOther);

        /// <summary>Books the first hot offer at Cairo for Mona Adel; the app then shows my offers.</summary>
        (Handset, int) Book()
        {
            // DefaultIfEmpty(0) makes Max return 0 on an empty store instead of throwing; with ids
            // 3 and 5 stored, before is 5 and the new booking (say 6) is the only one with a
            // larger id.
            var before = Backend.Store.OfferBookings.Select(b => b.Id).DefaultIfEmpty(0).Max();
            var phone = ForSomeoneElse();
            Do(phone, "type FirstName Mona", "type SecondName Adel", "type Mobile 01112223334", "tap HospitalBtn", "tap Cairo", "tap " + R.Confirm, "tap " + R.Next);
            // Single throws unless exactly one booking appeared, so a failed or doubled booking
            // fails the test here.
            return (phone, Backend.Store.OfferBookings.Single(b => b.Id > before).Id);
        }

        [Fact]
        public void A_category_filtered_by_hospital_lists_its_offers_there_and_opens_one_with_related_offers()
        {
            var phone = Start(false, "tap Check-ups");
            Assert.IsType<OfferListPage>(phone.TopPage);
            Assert.Contains("Heart check-up", phone.Screen());

            // Picking a hospital in the filter narrows the category list: the heart offer
            // disappears and the full body offer remains.
            var screen = Do(phone, "tap FilterIcon", "tap Alexandria Bay Hospital", "tap Filter");
            Assert.Contains("Full body check-up", screen);
            Assert.DoesNotContain("Heart check-up", screen);

            screen = phone.Do("tap " + R.OfferDetails);
            Assert.IsType<OfferDetailsPage>(phone.TopPage);
            // Matching the joined lines checks order: the related section heading, then the image,
            // then the title on consecutive lines.
            Assert.Contains(R.YouMayAlsoLike + Environment.NewLine + "[img heart-checkup-en.jpg]" + Environment.NewLine + "Heart check-up", screen);
        }

        [Fact]
        public void A_shorter_search_brings_back_the_offers_a_longer_one_hid()
        {
            var phone = Start(false, "tap Check-ups");
            // The longer term hides the full body offer first.
            Assert.DoesNotContain("Full body check-up", phone.Do("type Search Heart"));

            // The shorter term must bring back both offers, so the list is filtered again from the
            // whole category rather than from the narrowed results.
            var screen = phone.Do("type Search He");

            Assert.Contains("Full body check-up", screen);
            Assert.Contains("Heart check-up", screen);
        }

        [Fact]
        public void A_guest_who_books_logs_in_comes_back_and_books_the_offer_for_self()
        {
            var phone = Start(true, "tap " + R.OfferDetails, "tap " + R.GetOffer);
            Assert.IsType<Login>(phone.TopPage);

            Do(phone, $"type \"{R.EmailOrMobile}\" demo@example.com", $"type {R.Password} Demo@1234", "tap " + R.Login);
            Assert.IsType<CustomerInfoPage>(phone.TopPage);
            // Logging in from the booking flow returns to the customer-info page with the form
            // filled from the logged-in account, which is the "for self" path.
            Assert.Contains("[FirstName: Demo]", phone.Screen());

            var screen = Do(phone, "tap HospitalBtn", "tap Cairo", "tap Nile", "tap " + R.Confirm, "tap " + R.Next);
            Assert.IsType<MyOfferPage>(phone.TopPage);
            Assert.Contains("Full body check-up", screen);
            var b = Backend.Store.OfferBookings.Single(x => x.UserId == Demo && x.PatientName == "Demo User");
            // Cairo then Nile are tapped, and business unit 2 is expected; Book taps only Cairo
            // and expects unit 1.
            Assert.Equal((1, 2, "01001234567"), (b.OfferId, b.BusinessUnitId, b.PatientPhone));
        }

        [Fact]
        public void Booking_for_someone_else_stores_their_name_and_mobile_and_shows_in_my_offers()
        {
            var (phone, id) = Book();

            var b = Backend.Store.OfferBookings.Single(x => x.Id == id);
            Assert.Equal((Demo, "Mona Adel", "01112223334", 1), (b.UserId, b.PatientName, b.PatientPhone, b.BusinessUnitId));
            Assert.IsType<MyOfferPage>(phone.TopPage);
            // The screen is split into lines, and exactly one line holding the offer title must
            // also hold the patient's name.
            Assert.Contains("Mona Adel", phone.Screen().Split(Environment.NewLine).Single(l => l.Contains("Full body check-up")));
        }

        [Theory]
        [InlineData("Mo3na")]
        [InlineData("Mona#")]
        [InlineData("Monamonamonam")]
        public void Names_with_digits_or_signs_or_over_12_letters_are_refused(string name)
        {
            var phone = ForSomeoneElse();
            // Every other field is made valid first, so only the first name decides whether Next
            // is enabled.
            Do(phone, "type SecondName Adel", "type Mobile 01112223334", "tap HospitalBtn", "tap Cairo", "tap " + R.Confirm);

            var screen = phone.Do("type FirstName " + name);

            // A rejected name shows the button as "(Next) disabled".
            Assert.Contains($"({R.Next}) disabled", screen);
            // Appending a newline to the screen lets "(Next)" followed by a newline match even
            // when the button is the last line; a valid name re-enables it.
            Assert.Contains($"({R.Next})" + Environment.NewLine, phone.Do("type FirstName Mona") + Environment.NewLine);
        }

        [Fact]
        public void Next_needs_a_mobile_of_the_chosen_code_and_a_hospital()
        {
            var phone = ForSomeoneElse();
            Do(phone, "type FirstName Mona", "type SecondName Adel");

            // A mobile that doesn't fit the chosen code keeps Next disabled.
            Assert.Contains($"({R.Next}) disabled", phone.Do("type Mobile 0511222333"));
            // A fitting mobile is not enough while no hospital is chosen.
            Assert.Contains($"({R.Next}) disabled", phone.Do("type Mobile 01112223334"));
            Assert.Contains($"({R.Next})" + Environment.NewLine, Do(phone, "tap HospitalBtn", "tap Cairo", "tap " + R.Confirm) + Environment.NewLine);
        }

        [Fact]
        public void Paying_a_booked_offer_opens_the_payment_page_and_it_stays_unpaid()
        {
            var (phone, id) = Book();

            var screen = phone.Do("tap " + R.PayWithCredit);

            Assert.IsType<WebViewPage>(phone.TopPage);
            // The payment URL carries the new booking's id, the amount and the currency.
            Assert.Contains($"payment?reservationId={id}&PaymentAmout=1750&currency=EGP", screen);
            // Opening the payment page alone must leave the booking's price state at 2.
            Assert.Equal(2, Backend.Store.OfferBookings.Single(x => x.Id == id).PriceStateID);
        }

        [Fact]
        public void Deleting_a_booked_offer_asks_first_and_removes_it()
        {
            var (phone, id) = Book();
            // Recounts from the current screen on each call; comparing counts rather than
            // asserting absence lets other listed bookings of the same offer stay.
            int Listed() => phone.Screen().Split(Environment.NewLine).Count(l => l.Contains("Full body check-up"));
            var listed = Listed();

            // Tapping delete first shows the confirmation text; only tapping Delete afterwards
            // removes the booking.
            Assert.Contains(R.SureToDelete, phone.Do("tap " + R.DeleteOffer));
            Do(phone, "tap " + R.Delete);

            Assert.DoesNotContain(Backend.Store.OfferBookings, x => x.Id == id);
            Assert.Equal(listed - 1, Listed());
        }
    }
}
