/*
 * Tests for importing medical records from a hospital, run on a simulated handset against the test
 * backend. `CodeSent` boots the app with the record and related-user caches marked stale, opens
 * the identity check from the care tab's menu, picks a hospital, enters a mobile number and
 * requests a one-time code. `TypeCode` then fills the four code boxes and submits. Each test takes
 * the code the backend sent from `Backend.Store.LastOtp`, or deliberately uses a different one,
 * and then checks one of three outcomes: imported files tied to the signed-in user, the page kept
 * after a wrong code, or the failure and call-the-hospital messages.
 */
using System;
using System.Linq;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Phone;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Singletons;
using PHR_MVVM.ViewModels;
using PHR_MVVM.Views.Sync;
using Server;
using Xamarin.Essentials;
using Xunit;

namespace PHR_MVVM.Tests
{
    /// <summary>Importing records from a hospital: the identity check with a one-time code, then the hospital files.</summary>
    public class HospitalImportTests : PhoneTest
    {
        public HospitalImportTests(Backend backend) : base(backend) { }

        /// <summary>From the care tab's menu: the hospital and mobile chosen, the code sent (its popup closed).</summary>
        Handset CodeSent(string hospital, string mobile)
        {
            // These caches are static and outlive a single test. Marking them stale and clearing
            // `RelatedAccounts` makes the newly booted app load records and related users from the
            // backend again, instead of showing a previous test's data.
            SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(true);
            SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
            BaseViewModel.RelatedAccounts = null;
            var phone = Handset.Boot(() => new App(new PhoneInitializer()));
            phone.Do("tap Care");
            phone.Do("tap ...");
            phone.Do("tap " + Resource.SyncFromHospital);
            Assert.IsType<IdentityVerificationPage>(phone.TopPage);
            phone.Do("tap " + Resource.Selecthospital);
            phone.Do("tap " + hospital);
            // The hospital picker's button is found by the literal text `Submit`, not by a
            // resource string.
            phone.Do("tap Submit");
            phone.Do("type Mobile number " + mobile);
            // The confirmation popup is checked, and then `back` closes it so the code can be
            // typed.
            Assert.Contains(Resource.OTPSent, phone.Do("tap " + Resource.VERIFY));
            phone.Do("back");
            return phone;
        }

        static string TypeCode(Handset phone, string code)
        {
            // `Zip` pairs each box name with one character of the code and stops at the shorter of
            // the two. A four-digit code fills all four boxes, a longer code has only its first
            // four digits typed, and a shorter one leaves boxes empty.
            foreach (var (box, digit) in new[] { "FirstNumber", "SecondNumber", "ThirdNumber", "ForthNumber" }.Zip(code))
                phone.Do($"type {box} {digit}");
            // Returns the screen after submitting, so callers can check the outcome message or the
            // next page.
            return phone.Do("tap " + Resource.VerifyAccount);
        }

        [Fact]
        public void Records_imported_from_a_hospital_with_the_code_show_on_the_care_tab()
        {
            // `SignIn(null)` starts a user with no records and returns the user's id, which is
            // used below as the owner that imported files must be assigned to.
            var me = SignIn(null);
            var phone = CodeSent("Nile Medical Center", "01001234567");

            // The code the backend actually sent to this mobile number.
            TypeCode(phone, Backend.Store.LastOtp("01001234567"));
            Assert.IsType<HospitalFilesPage>(phone.TopPage);
            phone.Do("tap NMC-5002");
            phone.Do("tap " + Resource.PressingSync);
            // Retrieving shows a confirmation that must be accepted before the files are imported.
            Assert.Contains(Resource.YouAreAboutToSync, phone.Do("tap " + Resource.RetriveSync));
            var screen = phone.Do("tap " + Resource.Confirm);

            // After confirmation, the hospital file with patient id 5002 is assigned to the
            // signed-in user.
            Assert.Equal(me, Backend.Store.SyncFiles.Single(f => f.patientID == 5002).UserId);
            Assert.Contains("Knee arthroscopy", screen);
        }

        [Fact]
        public void A_wrong_code_shows_its_message_and_keeps_the_page()
        {
            SignIn(null);
            var phone = CodeSent("Cairo Care Hospital", "01001234567");
            // Guarantees a code that differs from the sent one: "2222" when the sent code is
            // "1111", and "1111" otherwise.
            var wrong = Backend.Store.LastOtp("01001234567") == "1111" ? "2222" : "1111";

            var screen = TypeCode(phone, wrong);

            Assert.Contains(Resource.VerificationCodeNotAvailable, screen);
            Assert.IsType<IdentityVerificationPage>(phone.TopPage);
        }

        [Fact]
        public void A_mobile_with_no_hospital_file_shows_the_failure_and_goes_back()
        {
            SignIn(null);
            // No hospital file is tied to this mobile number, so verification succeeds but nothing
            // can be imported.
            var phone = CodeSent("Cairo Care Hospital", "01009999999");

            var screen = TypeCode(phone, Backend.Store.LastOtp("01009999999"));

            Assert.Contains(Resource.SyncFailureMessage, screen);
            // After the failure message is dismissed, neither the files page nor the verification
            // page is left on top.
            phone.Do("back");
            Assert.IsNotType<HospitalFilesPage>(phone.TopPage);
            Assert.IsNotType<IdentityVerificationPage>(phone.TopPage);
        }

        [Fact]
        public void A_file_the_hospital_no_longer_matches_offers_to_call_the_hospital()
        {
            SignIn(null);
            // A hospital file for a new patient, added to the store so that this mobile number has
            // something to import.
            var file = new SyncFile { patientID = 5090, patientCode = "NMC-5090", sourceID = 2, BU_ID = 2, patientMobile = "01005550000", patientNameEn = "New Patient", patientNameAr = "New Patient" };
            Backend.Store.SyncFiles.Add(file);
            var phone = CodeSent("Nile Medical Center", "01005550000");
            TypeCode(phone, Backend.Store.LastOtp("01005550000"));
            phone.Do("tap " + Resource.PressingSync);
            phone.Do("tap " + Resource.RetriveSync);
            // The file's id and code are changed after it was listed but before `Confirm`, so the
            // confirmation no longer matches any hospital record.
            file.patientID = 5091;
            file.patientCode = "NMC-5091";

            // The no-match message ends with the number to call, and `Call` dials that same
            // number.
            Assert.Contains(Resource.NoMatchedUser + " 16001", phone.Do("tap " + Resource.Confirm));
            phone.Do("tap " + Resource.Call);

            Assert.Equal("dialled 16001", PhoneActions.Entries.Last());
        }
    }
}
