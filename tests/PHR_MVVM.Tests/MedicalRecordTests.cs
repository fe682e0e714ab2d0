/*
 * Tests for the care tab: timeline and visit views, filters, record cards, deletion, adding
 * records with attachments, allergies, BMI, vital signs and switching to a family member. Each
 * test seeds the backend store or signs in a fresh user, then boots the app through `Boot`, which
 * marks every medical-record, visit, calendar and related-user cache stale so that each start
 * loads from the backend. Attachments come from a gallery folder that `Media` creates and
 * publishes through `PHR_MEDIA_DIR`; `Dispose` clears that variable after each test. The tests
 * check both the rendered screen and the backend records, such as `MrOf` for a user's records and
 * `Pdf.Saved` for files written on the phone.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Phone;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Singletons;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels;
using PHR_MVVM.Views.MedicalHistory;
using Server;
using Xunit;

namespace PHR_MVVM.Tests
{
    /// <summary>The care tab: timeline and visits, cards, adding records, allergies, BMI, vital signs, visits.</summary>
    public class MedicalRecordTests : PhoneTest, IDisposable
    {
        /// <summary>
        /// Expected value of `ApplicationProperties.ActiveUserID` is compared with the son's id in
        /// the family test, not this constant.
        /// </summary>
        const string Demo = "00000000-0000-0000-0000-000000000001";
        /// <summary>
        /// The save action on the add-record pages is the check icon, tapped by its icon code.
        /// </summary>
        static readonly string Save = "tap " + FACodes.Check;

        public MedicalRecordTests(Backend backend) : base(backend) { }

        /// <summary>
        /// xUnit disposes each test class instance after its test, so the gallery folder set by
        /// `Media` never leaks into the next test.
        /// </summary>
        public void Dispose() => Environment.SetEnvironmentVariable("PHR_MEDIA_DIR", null);

        /// <summary>The phone's gallery and files (PHR_MEDIA_DIR) hold these files.</summary>
        static void Media(params string[] names)
        {
            // The folder lives under the test's `PHR_DATA_DIR`. `CreateDirectory` also succeeds
            // when the folder already exists, so calling `Media` twice adds files to the same
            // gallery.
            var media = Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("PHR_DATA_DIR"), "media")).FullName;
            foreach (var name in names)
                File.WriteAllBytes(Path.Combine(media, name), new byte[] { 0x25, 0x50, 0x44, 0x46 });
            Environment.SetEnvironmentVariable("PHR_MEDIA_DIR", media);
        }

        /// <summary>Starts the app as a new process would: its static caches empty.</summary>
        static Handset Boot()
        {
            // Without this reset, records, types and related users cached by an earlier boot in
            // the same process would be shown instead of the current store.
            SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(true);
            SingletonMedicalRecords.CurrentInstance.SetPatientsCollection(null);
            SingletonMedicalRecords.CurrentInstance.SetPatientsNeedUpdateValue(true);
            SingletonMedicalRecords.CurrentInstance.SetTypesCollection(null);
            SingletonMedicalRecords.CurrentInstance.SetTypesNeedUpdateValue(true);
            SingletonVisits.CurrentInstance.SetRecordsNeedUpdateValue(true);
            SingletonCareCalendar.CurrentInstance.SetRecordsNeedUpdateValue(true);
            SingletonCareCalendar.CurrentInstance.SetTodayRemindersNeedUpdateValue(true);
            SingletonUserInfo.CurrentInstance.SetRelatedUsersNeedUpdateValue(true);
            BaseViewModel.RelatedAccounts = null;
            return Handset.Boot(() => new App(new PhoneInitializer()));
        }

        static Handset CareTab()
        {
            // Each call boots a new app, which is how tests check what is kept across starts.
            var phone = Boot();
            phone.Do("tap Care");
            return phone;
        }

        /// <summary>A new user's phone on the add-medication page, with a gallery of the given number of images.</summary>
        Handset OnAddMedication(int images = 1)
        {
            // Writes `scan0.png`, `scan1.png` and so on up to `images - 1`, so `images: 7` gives
            // `scan0.png` to `scan6.png`.
            Media(Enumerable.Range(0, images).Select(i => $"scan{i}.png").ToArray());
            // The gallery is set up before signing in, and the phone is booted only afterwards.
            SignIn(null);
            var phone = CareTab();
            phone.Do("tap ...");
            phone.Do("tap Add new record");
            phone.Do("tap Medication");
            Assert.IsType<AddMedicationPage>(phone.TopPage);
            return phone;
        }

        [Fact]
        public void Timeline_and_visits_show_my_records_and_the_chosen_view_is_kept_across_starts()
        {
            // `SignIn()` without an argument signs in a user whose seeded records include the lab,
            // BMI, allergy and visits checked below.
            SignIn();
            var screen = CareTab().Do("show");
            Assert.Contains("Complete Blood Count", screen);
            Assert.Contains("BMI is 27.4", screen);
            // Allergies are counted on the care tab rather than listed as timeline entries.
            Assert.DoesNotContain("Peanuts", screen);

            // Each `CareTab()` is a new start. The second start switches to visits, and the third
            // start opens on visits without any tap, which shows the chosen view is stored.
            screen = CareTab().Do("tap Visits");
            Assert.Contains("Sep 12 | Outpatient", screen);
            Assert.Contains("Manual entries (1)", screen);

            screen = CareTab().Do("show");
            Assert.Contains("Nov 20 | Ambulatory", screen);
            Assert.DoesNotContain("Complete Blood Count", screen);
        }

        [Fact]
        public void A_new_user_sees_the_empty_state()
        {
            SignIn(null);
            var screen = CareTab().Do("show");
            Assert.Contains(Resource.GetYourMedicals, screen);
            Assert.Contains($"({Resource.SyncFromHospital})", screen);
        }

        [Fact]
        public void Filtering_by_type_keeps_only_those_records()
        {
            SignIn();
            var phone = CareTab();
            phone.Do("tap ...");
            phone.Do("tap Filter results");
            Assert.IsType<FilterResultPage>(phone.TopPage);
            // The filter button stays disabled until a record type is chosen.
            Assert.Contains("(Filter) disabled", phone.Do("show"));
            phone.Do("tap Radiology");
            var screen = phone.Do("tap Filter");

            Assert.Contains("Brain MRI", screen);
            Assert.DoesNotContain("Complete Blood Count", screen);
        }

        [Fact]
        public void A_lab_card_shows_its_components_and_its_pdf_is_saved_on_the_phone()
        {
            SignIn();
            var phone = CareTab();
            var screen = phone.Do("tap Complete Blood Count");
            Assert.IsType<CardResultPage>(phone.TopPage);
            Assert.Contains("Hemoglobin", screen);
            Assert.Contains("Low", screen);

            phone.Do("tap PDF file");

            // Opening the PDF saves exactly one file on the phone; its name comes from the lab
            // record, and its content is read back as text.
            var saved = Assert.Single(phone.Services.Pdf.Saved);
            Assert.Equal("lab-1001.pdf", Path.GetFileName(saved));
            Assert.StartsWith("%PDF", File.ReadAllText(saved));
        }

        [Fact]
        public void Deleting_a_card_asks_first_then_removes_it()
        {
            var me = SignIn(null);
            // The record is seeded directly in the store with the next free table id, so the card
            // exists before the app boots.
            Backend.Store.MrRecords.Add(new MrRecord
            {
                TableID = Backend.Store.MrNextTableId(), UserId = me, Category = "Medication", IsManualAdd = true, Active = true, TitleEn = "Omeprazole", TitleAr = "Omeprazole",
                Date = new DateTime(2026, 6, 1), CreationDate = new DateTime(2026, 6, 1), Card = new JsonObject { ["EnName"] = "Omeprazole", ["StartDateTime"] = "01/06/2026", ["State"] = "Taking" },
            });
            var phone = CareTab();
            phone.Do("tap Omeprazole");

            Assert.Contains(Resource.confirmationMsg, phone.Do("tap " + FACodes.trash_can));
            // Answering No to the confirmation keeps the card open and the record in place.
            phone.Do("tap No");
            Assert.IsType<CardResultPage>(phone.TopPage);
            phone.Do("tap " + FACodes.trash_can);
            var screen = phone.Do("tap Delete");

            Assert.DoesNotContain("Omeprazole", screen);
            // Deleting removes the record from the backend as well as from the screen.
            Assert.Empty(Backend.Store.MrOf(me));
        }

        [Fact]
        public void A_medication_added_with_a_photo_shows_on_the_timeline()
        {
            var phone = OnAddMedication();
            phone.Do("type Medication name Ibuprofen 400");
            phone.Do("tap uploadbuttonCoontainer");
            phone.Do("tap From gallery");
            phone.Do("tap AgreementView");
            // `AgreementView` is the privacy tick. Saving only works with it set and a name typed.
            var screen = phone.Do(Save);

            Assert.Contains("Ibuprofen 400", screen);
            var record = Assert.Single(Backend.Store.MrOf(ApplicationProperties.UserID));
            // No state was picked, so the saved card carries the default state `Taking`.
            Assert.Equal("Taking", record.Card["State"]!.GetValue<string>());
            // The picked gallery file is stored as one attachment with file type `Image`.
            Assert.Equal("Image", Assert.Single(record.Attachments).FileType);

            phone.Do("tap Ibuprofen 400");
            // Opening the attachment from the card saves it on the phone under its own file name.
            phone.Do("tap scan0.png");
            Assert.Equal("scan0.png", Path.GetFileName(Assert.Single(phone.Services.Pdf.Saved)));
        }

        [Fact]
        public void A_condition_added_from_the_record_types_page_shows_on_the_timeline()
        {
            SignIn(null);
            var phone = CareTab();
            phone.Do("tap +");
            Assert.IsType<FloatingButtonPage>(phone.TopPage);
            phone.Do("tap " + Resource.Floating_Problem);
            phone.Do("type Enter the diagnosis Asthma");
            phone.Do("tap Chronicswitch");
            phone.Do("tap AgreementView");
            var screen = phone.Do(Save);

            Assert.Contains("Asthma", screen);
            // The screen text is one entry per line. Joining the lines with " | " lets a label and
            // the count on the next line be matched as one string.
            Assert.Contains("Chronic diseases | 1", string.Join(" | ", screen.Split(Environment.NewLine)));
        }

        [Fact]
        public void A_lab_result_added_with_a_pdf_from_the_empty_state_shows_on_the_timeline_and_its_card()
        {
            SignIn(null);
            Media("lipids.pdf");
            var phone = CareTab();
            phone.Do("tap " + Resource.AddMedicalRecord);
            phone.Do("tap Lab");
            Assert.IsType<ManageInnerPage>(phone.TopPage);
            phone.Do("type DescriptionEntry Lipid profile");
            phone.Do("type ProviderEntry Alpha Lab");
            phone.Do("tap uploadDocsNote");
            phone.Do("tap PDF file");
            phone.Do("tap AgreementView");
            // Saving returns to the timeline, where the new lab result can be tapped to open its
            // card.
            phone.Do(Save);

            var screen = phone.Do("tap Lipid profile");
            Assert.Contains("Alpha Lab", screen);
            Assert.Contains("lipids.pdf", screen);
        }

        [Fact]
        public void Allergies_and_chronic_diseases_open_their_lists_and_details()
        {
            SignIn();
            var phone = CareTab();
            // The counts follow their labels on the next screen line, and the lines are joined
            // with " | " so the check also pins their order.
            Assert.Contains("Allergies | 2 | Chronic diseases | 1", string.Join(" | ", phone.Do("show").Split(Environment.NewLine)));

            phone.Do("tap Allergies");
            Assert.IsType<AllergiesChronicPage>(phone.TopPage);
            var screen = phone.Do("tap Peanuts");
            Assert.IsType<AllergyDetailsPage>(phone.TopPage);
            Assert.Contains("Itching", screen);

            phone.Do("back");
            // Two backs return from the details page through the list to the care tab.
            phone.Do("back");
            phone.Do("tap Chronic diseases");
            screen = phone.Do("tap Essential hypertension");
            Assert.Contains("I10 - Essential (primary) hypertension", screen);
        }

        [Fact]
        public void BMI_and_vital_signs_open_their_details()
        {
            SignIn();
            var phone = CareTab();
            var screen = phone.Do("tap BMI is 27.4");
            Assert.IsType<BMIDetailsPage>(phone.TopPage);
            Assert.Contains("82 kg", screen);

            phone.Do("back");
            screen = phone.Do("tap Vital signs");
            Assert.IsType<VitalSignDetailsPage>(phone.TopPage);
            Assert.Contains("130/85", screen);
        }

        [Fact]
        public void A_visit_shows_its_records_which_open_their_cards()
        {
            SignIn();
            var phone = CareTab();
            phone.Do("tap Visits");
            var screen = phone.Do("tap Sep 12");
            Assert.IsType<VisitDetailsPage>(phone.TopPage);
            Assert.Contains("Headache and dizziness", screen);

            screen = phone.Do("tap Brain MRI");
            Assert.IsType<CardResultPage>(phone.TopPage);
            Assert.Contains("No abnormality detected.", screen);
        }

        [Fact]
        public void Switching_to_a_family_member_shows_their_records()
        {
            var me = SignIn(null);
            var son = new Account { ID = Guid.NewGuid().ToString(), FirstName = "Omar", SecondName = "New", IsVerified = true, IsActive = true };
            Backend.Store.Users.Add(son);
            // The link id is the next count in the store. The link makes the son appear under
            // Switch account.
            Backend.Store.PfLinks.Add(new PfLink { Id = Backend.Store.PfLinks.Count + 1, UserId = me, RelatedUserId = son.ID, RelationId = 1 });
            Backend.Store.MrRecords.Add(new MrRecord
            {
                TableID = Backend.Store.MrNextTableId(), UserId = son.ID, Category = "Diagnose", IsManualAdd = true, TitleEn = "Chickenpox", TitleAr = "Chickenpox",
                Date = new DateTime(2026, 2, 1), CreationDate = new DateTime(2026, 2, 1),
            });
            var phone = CareTab();
            phone.Do("tap Switch account");
            // Choosing the son shows his records right away.
            Assert.Contains("Chickenpox", phone.Do("tap Omar New"));
            // The son's records are checked again after leaving the care tab, and the active user
            // id must be his.
            phone.Do("tap Home");

            var screen = phone.Do("tap Care");
            Assert.Equal(son.ID, ApplicationProperties.ActiveUserID);
            Assert.Contains("Chickenpox", screen);

            // Back on my own account, which has no records: the son's counts are gone.
            phone.Do("tap Switch account");
            Assert.DoesNotContain(Resource.ChronicDisease, phone.Do("tap New"));
        }

        [Fact]
        public void Save_stays_off_without_a_name_or_without_the_privacy_tick()
        {
            var phone = OnAddMedication();
            phone.Do("tap AgreementView");
            // A disabled save makes the handset throw `PhoneException`: here the tick is set but
            // no name is typed.
            Assert.Throws<PhoneException>(() => phone.Do(Save));

            // The second tap clears the tick, so this attempt has a name but no tick.
            phone.Do("tap AgreementView");
            phone.Do("type Medication name Ibuprofen 400");
            Assert.Throws<PhoneException>(() => phone.Do(Save));
            Assert.IsType<AddMedicationPage>(phone.TopPage);
            // Neither attempt left the page or stored a record.
            Assert.Empty(Backend.Store.MrOf(ApplicationProperties.UserID));
        }

        [Fact]
        public void An_end_date_before_the_start_date_is_refused()
        {
            var phone = OnAddMedication();
            phone.Do("type Medication name Ibuprofen 400");
            // The medication is marked finished before the start and end dates are picked.
            phone.Do("pick State " + Resource.Finished);
            phone.Do("pick Start date 2026-11-01");
            phone.Do("pick End date 2026-10-01");
            phone.Do("tap AgreementView");

            // The end date is a month before the start date, so saving shows the refusal message
            // and stores nothing.
            Assert.Contains(Resource.EndDateCannotBeLessThanStartDate, phone.Do(Save));
            phone.Do("tap OK");
            phone.Do("pick End date 2026-11-05");
            // With the end date four days after the start date, the same form saves, leaving
            // exactly one record.
            phone.Do(Save);
            Assert.Single(Backend.Store.MrOf(ApplicationProperties.UserID));
        }

        [Fact]
        public void No_more_photos_than_the_limit_are_attached()
        {
            // Seven gallery images are offered, but only as many as
            // `MaximumNumberOfUploadedImages` may be attached.
            var phone = OnAddMedication(images: 7);
            phone.Do("tap uploadbuttonCoontainer");
            var screen = phone.Do("tap From gallery");
            // The limit is stored as a string and parsed. Each attached image renders as a line
            // starting `[img scan`, and these lines are counted.
            Assert.Equal(int.Parse(ApplicationProperties.MaximumNumberOfUploadedImages), screen.Split(Environment.NewLine).Count(l => l.StartsWith("[img scan")));

            // Once the limit is reached, the upload button shows the maximum-images message
            // instead of the picker.
            Assert.Contains(Resource.MaxImage, phone.Do("tap uploadbuttonCoontainer"));
        }
    }
}
