/*
 * Checks how the app starts: the onboarding, the language and country choice leading to the main
 * page, the choice persisting across boots, app-link alerts and the update prompt. Boot creates a
 * fresh App on a new handset for each use. ChooseArabicAnd walks from onboarding to the main page
 * and returns the final screen.
 */
using Phone;
using PHR_MVVM.Views.GalteRiaTabbedPage;
using PHR_MVVM.Views.General;
using PHR_MVVM.Views.Onboarding;
using PHR_MVVM.CustomComponents.Popups;
using Xunit;

namespace PHR_MVVM.Tests
{
    /// <summary>The start: onboarding, the welcome choice, the main page, app links.</summary>
    public class StartTests : PhoneTest
    {
        public StartTests(Backend backend) : base(backend) { }

        static Handset Boot() => Handset.Boot(() => new App(new PhoneInitializer()));

        /// <summary>From the onboarding to the main page: Arabic and the given country.</summary>
        static string ChooseArabicAnd(Handset phone, string country)
        {
            phone.Do("tap Skip");
            Assert.IsType<WelcomePage>(phone.TopPage);
            phone.Do("tap English");
            phone.Do("tap العربية");
            // Once Arabic is chosen, the later labels are Arabic, so the country and Next taps use
            // Arabic text.
            phone.Do("tap الدولة");
            phone.Do("tap " + country);
            return phone.Do("tap التالي");
        }

        [Fact]
        public void First_start_shows_onboarding_then_the_main_page_after_the_welcome_choice()
        {
            var phone = Boot();
            Assert.IsType<OnboardingPage>(phone.TopPage);
            Assert.Contains("(Skip)", phone.Screen());

            var screen = ChooseArabicAnd(phone, "مصر");

            Assert.IsType<GalteRiaMainPage>(phone.TopPage);
            Assert.Contains("(الرئيسية)", screen);
            Assert.Contains("(المزيد)", screen);
        }

        [Fact]
        public void The_welcome_choice_survives_a_restart()
        {
            // The first boot makes the choice. The second boot must open straight on the main
            // page, so the choice has to outlive the first handset.
            ChooseArabicAnd(Boot(), "السعودية");

            var phone = Boot();

            Assert.IsType<GalteRiaMainPage>(phone.TopPage);
            Assert.Contains("(الرئيسية)", phone.Screen());
        }

        [Fact]
        public void A_hello_link_shows_its_message()
        {
            var phone = Boot();

            var screen = phone.Do("link https://phr.example/hello/good&day");

            Assert.Contains("== alert: hello ==", screen);
            // The link's path ends up in the alert, shown as two words.
            Assert.Contains("good day", screen);
            // Tapping ok dismisses the alert, so the word no longer appears on screen.
            Assert.DoesNotContain("alert", phone.Do("tap ok"));
        }
    
        [Fact]
        public void A_newer_version_on_the_server_prompts_for_the_update()
        {
            // A live version above the app's own should trigger the prompt. The finally block
            // restores "1.0.0" so that other tests using the store don't get the popup.
            Backend.Store.LiveVersion = "2.0.0";
            try
            {
                var phone = Boot();
                var screen = phone.Do("tap Skip");

                // Popups[^1] is the most recently opened popup, which must be the update dialog.
                Assert.IsType<Update_PopupDialog>(phone.Popups[^1]);
                Assert.Contains(CustomActions.Common.Translation.Resx.Resource.UpdateTxt, screen);
            }
            finally { Backend.Store.LiveVersion = "1.0.0"; }
        }
    }
}
