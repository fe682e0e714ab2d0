/*
 * Care calendar tests: each signs up a fresh user on the shared test server, boots the app
 * straight onto the care tab's reminders and drives the reminder and plan pages by text steps.
 * Results are checked on the screen, in the server store and in the phone calendar, where saved
 * reminders become events. Helpers seed server-side reminders and plans before the app boots, so
 * the first load already sees them. Because SignIn has set language, country and onboarding, the
 * app skips the first-run screens that the booking tests tap through.
 */
using System;
using System.Linq;
using CustomActions.Common.Cache;
using CustomActions.Common.Translation.Resx;
using Phone;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Singletons;
using PHR_MVVM.Theme;
using PHR_MVVM.ViewModels;
using PHR_MVVM.Views.CareCalendar;
using Plugin.Calendars;
using Server;
using Xunit;

namespace PHR_MVVM.Tests
{
    /// <summary>The care calendar: reminders and treatment plans, today's reminders and the calendar timeline.</summary>
    public class CareCalendarTests : PhoneTest
    {
        /// <summary>
        /// Save and the overflow menu are icon buttons, tapped by their icon-font glyphs.
        /// </summary>
        static readonly string Save = "tap " + FACodes.Check;
        static readonly string Menu = "tap " + FACodes.Ellipsis;

        public CareCalendarTests(Backend backend) : base(backend) { }

        /// <summary>The app started as a new process would (its caches empty), on the care tab's reminders.</summary>
        static Handset CareReminders()
        {
            // These singletons and the related-accounts list outlive a boot within the test
            // process, so they are reset here; otherwise a previous test's cached records or
            // reminders would be shown instead of fetching this user's.
            SingletonCareCalendar.CurrentInstance.SetRecordsNeedUpdateValue(true);
            SingletonCareCalendar.CurrentInstance.SetTodayRemindersNeedUpdateValue(true);
            SingletonMedicalRecords.CurrentInstance.SetRecordsNeedUpdateValue(true);
            BaseViewModel.RelatedAccounts = null;
            var phone = Handset.Boot(() => new App(new PhoneInitializer()));
            phone.Do("tap Care");
            phone.Do("tap " + Resource.CareReminders);
            return phone;
        }

        /// <summary>A new user's phone on the add-medication-reminder page; the user's plans made before it opens.</summary>
        Handset OnAddReminder(Action<string> plans = null)
        {
            // Passing no email makes a brand-new user with no data, so the only reminders and
            // plans are the ones the test adds.
            var me = SignIn(null, "Mona", "Ali");
            // The plans callback runs before boot so the app's first fetch already includes them.
            plans?.Invoke(me);
            var phone = CareReminders();
            phone.Do("tap " + Resource.AddRecord);
            phone.Do("tap " + Resource.MedicationReminder);
            Assert.IsType<AddRecordPage>(phone.TopPage);
            return phone;
        }

        /// <summary>A user's manual reminder, daily at 08:00 from today, endless.</summary>
        CcReminder Reminder(string me)
        {
            // The ID is one above the highest in the store, or 1 when there is none: with 3 and 7
            // taken it is 8. The plan is the first the store lists for the user.
            var m = new CcReminder
            {
                Id = Backend.Store.CcReminders.Select(r => r.Id).DefaultIfEmpty(0).Max() + 1, UserId = me, RecordTypeId = 1, RecordName = "Metformin 500",
                StartDate = DateTime.Today, StartTime = new TimeSpan(8, 0, 0), TreatmentPlanId = Backend.Store.CcPlansOf(me)[0].id,
                Repeat = true, RepeatEvery = 1, RepeatEveryTimeUnit = 3, Endless = true, RemindBefore = 15, RemindBeforeTimeUnit = 1,
            };
            Backend.Store.CcReminders.Add(m);
            return m;
        }

        Handset OnReminderDetails(CcReminder m)
        {
            var phone = CareReminders();
            // The reminder's "Starts on" row is the tap target that opens its details.
            phone.Do("tap Starts on");
            Assert.IsType<ReminderDetailsPage>(phone.TopPage);
            return phone;
        }

        [Fact]
        public void A_reminder_added_with_a_new_plan_shows_today_and_in_the_calendar()
        {
            var phone = OnAddReminder();
            phone.Do("type BorderlessEntry Metformin 500");
            phone.Do("tap TreatmentPlan");
            phone.Do("tap " + Resource.AddPlan);
            phone.Do("type Name Diabetes care");
            phone.Do("tap " + Resource.Submit);
            phone.Do("back");
            phone.Do("tap StartTime");
            // 11:45 PM is picked so the calendar event and the "Next time" line can be checked for
            // that exact time today.
            phone.Do("pick BottomSheetRef 11 45 PM");
            phone.Do("tap " + Resource.Done);
            Assert.Contains(Resource.ReminderSaved, phone.Do(Save));

            var screen = phone.Do("tap " + Resource.ViewDetails);
            Assert.IsType<ReminderDetailsPage>(phone.TopPage);
            Assert.Contains("Diabetes care", screen);
            // Exactly one reminder must exist for the new user, and its plan must be the one just
            // created.
            var m = Assert.Single(Backend.Store.CcReminders, r => r.UserId == ApplicationProperties.UserID);
            Assert.Equal("Diabetes care", Backend.Store.CcPlans.Single(p => p.id == m.TreatmentPlanId).planName);
            // Saving also writes a device calendar event named after the reminder, starting today
            // at 23:45.
            Assert.Contains(CrossCalendars.Current.Events, e => e.Value.Name == "Metformin 500" && e.Value.Start == DateTime.Today.AddHours(23).AddMinutes(45));

            screen = phone.Do("tap " + FACodes.ChevronLeft);
            // Back on the reminders page the name appears on two lines of the screen.
            Assert.Equal(2, screen.Split(Environment.NewLine).Count(l => l.Contains("Metformin 500")));
            Assert.Contains("Next time: 11:45 PM", screen);
        }

        [Fact]
        public void A_reminder_is_edited_from_its_details()
        {
            var me = SignIn(null, "Mona", "Ali");
            // A user with a record: coming back, the care tab takes it from its cache, without waiting on the server.
            Backend.Store.MrRecords.Add(new MrRecord { TableID = Backend.Store.MrNextTableId(), UserId = me, Category = "Diagnose", TitleEn = "Asthma", Date = DateTime.Today, CreationDate = DateTime.Today });
            var m = Reminder(me);
            // Starting with repeat and endless both off lets the edit turn repeat on and show its
            // effect.
            m.Repeat = m.Endless = false;
            var phone = OnReminderDetails(m);
            phone.Do(Menu);
            phone.Do("tap " + Resource.EditReminder);
            Assert.IsType<AddRecordPage>(phone.TopPage);
            phone.Do("type BorderlessEntry Metformin 850");
            Do(phone, "tap RepeatSwitch", "tap RepeatEvery", "pick BottomSheetRef 1 Days", "tap " + Resource.Done);
            var screen = phone.Do(Save);

            Assert.Contains("Metformin 850", screen);
            Assert.Contains(Resource.GeneralPlan, screen);
            Assert.Equal("Metformin 850", Backend.Store.CcReminders.Single(r => r.Id == m.Id).RecordName);
            // Turning repeat on with no end chosen stores the reminder as endless.
            Assert.True(Backend.Store.CcReminders.Single(r => r.Id == m.Id).Endless);
        }

        [Fact]
        public void A_one_off_reminder_keeps_one_calendar_event_reminding_the_days_chosen()
        {
            var phone = OnAddReminder();
            phone.Do("type BorderlessEntry Aspirin 75");
            Do(phone, "tap ReminderBefore", "pick BottomSheetRef 15 " + Resource.Day, "tap " + Resource.Done);
            Do(phone, "tap StartTime", "tap " + Resource.Done);
            Assert.Contains(Resource.ReminderSaved, phone.Do(Save));
            var added = Assert.Single(CrossCalendars.Current.Events, e => e.Value.Name == "Aspirin 75").Value;
            // A reminder of 15 days before becomes the event's first alarm, 15 days ahead of its
            // start.
            Assert.Equal(TimeSpan.FromDays(15), added.Reminders[0].TimeBefore);

            Do(phone, "tap " + Resource.ViewDetails, Menu, "tap " + Resource.EditReminder, "type BorderlessEntry Aspirin 100");
            phone.Do(Save);

            // After the rename there is still one event whose name starts with Aspirin, so editing
            // replaces the event instead of adding one.
            Assert.Equal("Aspirin 100", Assert.Single(CrossCalendars.Current.Events, e => e.Value.Name.StartsWith("Aspirin")).Value.Name);
        }

        [Fact]
        public void A_reminder_whose_photo_cannot_be_fetched_still_opens_for_editing()
        {
            var m = Reminder(SignIn(null, "Mona", "Ali"));
            // The image name is not held by the server, so fetching the photo fails.
            m.Images.Add("gone.jpg");
            var phone = OnReminderDetails(m);
            phone.Do(Menu);
            phone.Do("tap " + Resource.EditReminder);

            Assert.IsType<AddRecordPage>(phone.TopPage);
            Assert.Contains("Metformin 500", phone.Do("show"));
        }

        [Fact]
        public void Turning_a_reminders_notification_off_asks_first()
        {
            var m = Reminder(SignIn(null, "Mona", "Ali"));
            var phone = OnReminderDetails(m);
            phone.Do(Menu);
            Assert.Contains(Resource.AboutToStopNotification, phone.Do("tap " + Resource.DisableNotification));
            phone.Do("tap " + Resource.Cancel);
            // m is the object held in the store's list, so it shows the server's state; cancelling
            // leaves notifications on.
            Assert.False(m.NotificationDisabled);

            phone.Do(Menu);
            phone.Do("tap " + Resource.DisableNotification);
            phone.Do("tap " + Resource.Stop);
            Assert.True(Backend.Store.CcReminders.Single(r => r.Id == m.Id).NotificationDisabled);
            // With notifications off the menu offers to enable them instead.
            Assert.Contains(Resource.EnableNotification, phone.Do(Menu));
        }

        [Fact]
        public void Deleting_a_reminder_asks_first_then_removes_it()
        {
            var m = Reminder(SignIn(null, "Mona", "Ali"));
            var phone = OnReminderDetails(m);
            phone.Do(Menu);
            Assert.Contains(Resource.AboutToDelete, phone.Do("tap " + Resource.DeleteReminder));
            var screen = phone.Do("tap " + Resource.Delete);

            Assert.DoesNotContain("Metformin 500", screen);
            Assert.DoesNotContain(Backend.Store.CcReminders, r => r.Id == m.Id);
        }

        [Fact]
        public void A_reminder_name_needs_three_characters()
        {
            var phone = OnAddReminder();
            phone.Do("tap StartTime");
            phone.Do("tap " + Resource.Done);
            Assert.Contains(Resource.ReasonError, phone.Do("type BorderlessEntry Ab"));
            // Save is refused with a two-letter name, which the phone reports as a PhoneException.
            Assert.Throws<PhoneException>(() => phone.Do(Save));

            Assert.DoesNotContain(Resource.ReasonError, phone.Do("type BorderlessEntry Abc"));
            phone.Do(Save);
            Assert.Single(Backend.Store.CcReminders, r => r.UserId == ApplicationProperties.UserID);
        }

        [Fact]
        public void A_plan_name_needs_three_characters()
        {
            var phone = OnAddReminder();
            phone.Do("tap TreatmentPlan");
            phone.Do("tap " + Resource.AddPlan);
            Assert.Contains(Resource.ReasonError, phone.Do("type Name Ab"));
            phone.Do("tap " + Resource.Submit);

            // The user has exactly one plan, so the short name added none.
            Assert.Single(Backend.Store.CcPlans, p => p.UserId == ApplicationProperties.UserID);
        }

        [Fact]
        public void Save_needs_a_start_time_and_a_start_date_not_before_the_plan()
        {
            var phone = OnAddReminder(me =>
            {
                // The plan list is fetched for its effect on the store, its result dropped, before
                // the highest plan ID is read for the new one.
                Backend.Store.CcPlansOf(me);
                Backend.Store.CcPlans.Add(new CcPlan { id = Backend.Store.CcPlans.Max(p => p.id) + 1, UserId = me, planName = "Next month", startDate = DateTime.Today.AddMonths(1) });
            });
            phone.Do("type BorderlessEntry Metformin 500");
            // With no start time chosen yet, Save is refused.
            Assert.Throws<PhoneException>(() => phone.Do(Save));
            phone.Do("tap StartTime");
            phone.Do("tap " + Resource.Done);

            phone.Do("tap TreatmentPlan");
            // The plan starts a month after today's start date, so choosing it shows the warning.
            Assert.Contains(Resource.StartDateBeforePlanStart, phone.Do("tap Next month"));
            Assert.Throws<PhoneException>(() => phone.Do(Save));
            // A time picked again after the plan leaves Save off.
            Do(phone, "tap StartTime", "tap " + Resource.Done);
            Assert.Throws<PhoneException>(() => phone.Do(Save));

            // Moving the start date onto the plan's first day clears the rule and Save succeeds.
            phone.Do($"pick ReminderStartDatePicker {DateTime.Today.AddMonths(1):yyyy-MM-dd}");
            phone.Do(Save);
            Assert.Single(Backend.Store.CcReminders, r => r.UserId == ApplicationProperties.UserID);
        }
    }
}
