/*
 * Drives the whole app through a Handset. Each test boots a new App, sends it text commands such
 * as "tap label", "type field value" and "pick field value", and reads back the rendered screen as
 * text. It then checks the top page, ApplicationProperties and the backend's Store. Labels come
 * from the Resource strings, so the commands follow the English UI chosen at start. Accounts
 * needed only as setup go straight into Backend.Store, while the accounts under test go through
 * the register forms. The environment variables that feed the stubs (PHR_FACEBOOK_PROFILE,
 * PHR_MEDIA_DIR) are cleared in finally blocks, so later tests do not inherit them.
 */
using System;
using System.IO;
using System.Linq;
using CustomActions.Common.Cache;
using Phone;
using PHR_MVVM.DataTemplates;
using PHR_MVVM.Views.Authentication;
using PHR_MVVM.Views.GalteRiaTabbedPage;
using Xamarin.Essentials;
using Xunit;
using R = CustomActions.Common.Translation.Resx.Resource;

namespace PHR_MVVM.Tests
{
    /// <summary>The account: register, verify, log in, reset the password, social sign-in, family members, profile, log out.</summary>
    public class AccountTests : PhoneTest
    {
        public AccountTests(Backend backend) : base(backend) { }

        /// <summary>
        /// A password the register form accepts; "short" is shown below to keep Next disabled.
        /// </summary>
        const string Pass = "Secret@123";

        /// <summary>A fresh phone past the first start, in English, on the main page.</summary>
        static Handset Start()
        {
            // Boot takes a factory, so each test gets a new App and its own page stack.
            var phone = Handset.Boot(() => new App(new PhoneInitializer()));
            // The order matters: each tap targets the screen the previous step opened, from the
            // skipped intro through language and country to the More tab.
            foreach (var step in new[] { "tap Skip", "tap English", "tap EnglishIcon", "tap Country", "tap Egypt", "tap Next", "tap More" })
                phone.Do(step);
            return phone;
        }

        static string NewEmail() => $"u{Guid.NewGuid():N}@example.com";

        /// <summary>A verified account made on the server (setup for the jobs that need one).</summary>
        Server.Account NewUser()
        {
            // IsVerified is set so that this account can log in at once, without the code step.
            var user = new Server.Account { ID = Guid.NewGuid().ToString(), Email = NewEmail(), Password = Pass, IsVerified = true, IsActive = true };
            // The Store's lock is taken around the change, as the Users list lives in a Store that
            // every test on this Backend reaches.
            lock (Backend.Store) Backend.Store.Users.Add(user);
            return user;
        }

        string TypeCode(Handset phone, string contact)
        {
            // The code the backend last issued for this email or mobile is typed one character per
            // box; Zip stops at four, so a code "4821" fills FirstDigit with 4, SecondDigit with
            // 8, and so on.
            var code = Backend.Store.LastCode(contact);
            foreach (var (box, digit) in new[] { "FirstDigit", "SecondDigit", "ThirdDigit", "FourthDigit" }.Zip(code))
                phone.Do($"type {box} {digit}");
            // Returns the screen shown after VERIFY is tapped.
            return phone.Do("tap " + R.VERIFY);
        }

        static string LogIn(Handset phone, string who, string password)
        {
            // This label is quoted, unlike Password, so the whole label is taken as the field
            // name.
            phone.Do($"type \"{R.EmailOrMobile}\" {who}");
            phone.Do($"type {R.Password} {password}");
            return phone.Do("tap " + R.Login);
        }

        /// <summary>The lines ending with these texts come in this order (each text on its own line, or ending one).</summary>
        static void InOrder(string screen, params string[] texts)
        {
            // Splits the screen into lines; for each text, FindIndex gives the first line ending
            // with it, or -1 if none does.
            var lines = screen.Split(Environment.NewLine).ToList();
            var at = texts.Select(t => lines.FindIndex(l => l.EndsWith(t))).ToList();
            // Passes only when every text is found and the indices never fall: [3,5,7] passes,
            // [3,7,5] or any -1 fails. Equal indices pass too, and the full screen is the failure
            // message.
            Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), screen);
        }

        static string RegisterByEmail(Handset phone, string email)
        {
            phone.Do("tap " + R.Email);
            phone.Do($"type {R.Email} {email}");
            phone.Do($"type {R.Password} {Pass}");
            return phone.Do("tap " + R.Next);
        }

        [Fact]
        public void Register_by_email_then_the_code_logs_in()
        {
            var phone = Start();
            phone.Do("tap " + R.Login);
            phone.Do("tap " + R.Register);
            var email = NewEmail();

            RegisterByEmail(phone, email);
            Assert.IsType<VerificationCode>(phone.TopPage);
            var screen = TypeCode(phone, email);

            Assert.IsType<GalteRiaMainPage>(phone.TopPage);
            Assert.Contains(R.Confirm_Logout, screen);
            Assert.False(ApplicationProperties.IsGuest);
            Assert.True(Backend.Store.Find(email).IsVerified);
        }

        [Fact]
        public void Register_by_mobile_then_the_code_logs_in()
        {
            var phone = Start();
            phone.Do("tap " + R.Login);
            phone.Do("tap " + R.Register);
            // "10" plus an eight-digit number from 10000000 to 99999998 (the upper bound is
            // exclusive) gives a ten-digit mobile such as 1012345678.
            var mobile = "10" + Random.Shared.Next(10000000, 99999999);

            phone.Do($"type {R.MobilePlaceholder} {mobile}");
            phone.Do($"type {R.Password} {Pass}");
            phone.Do("tap " + R.Next);
            TypeCode(phone, mobile);

            Assert.IsType<GalteRiaMainPage>(phone.TopPage);
            Assert.False(ApplicationProperties.IsGuest);
            // The account is stored with this mobile country code.
            Assert.Equal("+020", Backend.Store.Find(mobile).MobileCountryCode);
        }

        [Fact]
        public void The_register_form_checks_its_fields_and_refuses_a_used_account()
        {
            var phone = Start();
            phone.Do("tap " + R.Login);
            phone.Do("tap " + R.Register);

            var screen = phone.Do($"type {R.MobilePlaceholder} 12ab");
            // The expected message is read from the rule itself, so it follows whatever text
            // IsMobileRule carries.
            Assert.Contains(new Business.Validations.IsMobileRule().ValidationMessage, screen);
            // The screen marks a disabled button as "(label) disabled".
            Assert.Contains($"({R.Next}) disabled", screen);
            // Switches the form from mobile to email.
            phone.Do("tap " + R.Email);
            Assert.Contains(new Business.Validations.IsEmailRule().ValidationMessage, phone.Do($"type {R.Email} not-an-email"));
            phone.Do($"type {R.Email} demo@example.com");
            // With a valid email but a short password, Next stays disabled.
            Assert.Contains($"({R.Next}) disabled", phone.Do($"type {R.Password} short"));

            phone.Do($"type {R.Password} {Pass}");
            screen = phone.Do("tap " + R.Next);

            Assert.IsType<Register>(phone.TopPage);
            Assert.Contains(R.AlreadyUsed, screen);
        }

        [Fact]
        public void A_wrong_code_is_refused_and_the_user_stays_a_guest()
        {
            var phone = Start();
            phone.Do("tap " + R.Login);
            phone.Do("tap " + R.Register);
            var email = NewEmail();
            RegisterByEmail(phone, email);

            var screen = phone.Do("tap " + R.VERIFY);
            Assert.Contains(R.VerificationCodeSent, screen);
            // Picks a digit that cannot form the sent code: 2222 if the code is 1111, otherwise
            // 1111.
            var wrong = Backend.Store.LastCode(email) == "1111" ? "2" : "1";
            foreach (var box in new[] { "FirstDigit", "SecondDigit", "ThirdDigit", "FourthDigit" })
                phone.Do($"type {box} {wrong}");
            phone.Do("tap " + R.VERIFY);

            Assert.IsType<VerificationCode>(phone.TopPage);
            Assert.True(ApplicationProperties.IsGuest);
            Assert.False(Backend.Store.Find(email).IsVerified);
        }

        [Fact]
        public void Log_in_with_email_and_password()
        {
            var user = NewUser();
            var phone = Start();
            phone.Do("tap " + R.Login);

            var screen = phone.Do($"type \"{R.EmailOrMobile}\" {user.Email}");
            // With only the account typed, Login stays disabled until a password is entered.
            Assert.Contains($"({R.Login}) disabled", screen);
            LogIn(phone, user.Email, Pass);

            Assert.IsType<GalteRiaMainPage>(phone.TopPage);
            Assert.Equal(user.ID, ApplicationProperties.UserID);
            Assert.False(ApplicationProperties.IsGuest);
        }

        [Fact]
        public void A_wrong_password_and_an_unknown_user_show_under_their_field()
        {
            var user = NewUser();
            var phone = Start();
            phone.Do("tap " + R.Login);

            // Each message sits between its field and the next one: account, password, "forgot your password".
            var screen = LogIn(phone, user.Email, "Wrong@123");
            // "Wrong@123" has nine characters, so the masked field line ends with nine asterisks
            // and a bracket; the password error must fall between that line and the
            // forgot-password link.
            InOrder(screen, "*********]", R.passwordErrorTxt, R.ForgetPassword);
            Assert.DoesNotContain(R.mobilePhoneOrEmailErrorTxt, screen);

            screen = LogIn(phone, NewEmail(), "Wrong@123");
            // Here the lines end with the account field ("example.com]"), then the account error,
            // then the password field.
            InOrder(screen, "example.com]", R.mobilePhoneOrEmailErrorTxt, "*********]");
            Assert.DoesNotContain(R.passwordErrorTxt, screen);
            Assert.IsType<Login>(phone.TopPage);
            Assert.True(ApplicationProperties.IsGuest);
        }

        [Fact]
        public void A_forgotten_password_is_reset_with_the_code_and_then_logs_in()
        {
            var user = NewUser();
            var phone = Start();
            phone.Do("tap " + R.Login);
            phone.Do("tap " + R.ForgetPassword);

            phone.Do($"type \"{R.EmailOrMobile}\" {user.Email}");
            phone.Do("tap " + R.Next);
            TypeCode(phone, user.Email);
            Assert.IsType<ResetPassword>(phone.TopPage);
            phone.Do($"type \"{R.NewPassword}\" New@12345");
            var screen = phone.Do($"type \"{R.ConfirmNewPassword}\" New@99999");
            // A confirmation that does not match shows the ConfirmPassword message and disables
            // Submit.
            Assert.Contains(R.ConfirmPassword, screen);
            Assert.Contains($"({R.Submit}) disabled", screen);
            phone.Do($"type \"{R.ConfirmNewPassword}\" New@12345");
            phone.Do("tap " + R.Submit);

            Assert.IsType<Login>(phone.TopPage);
            // user is the same Account object added to the Store, so the reset shows up on it
            // directly.
            Assert.Equal("New@12345", user.Password);
            LogIn(phone, user.Email, "New@12345");
            Assert.IsType<GalteRiaMainPage>(phone.TopPage);
        }

        [Fact]
        public void A_new_password_may_be_confirmed_before_it_is_typed()
        {
            var user = NewUser();
            var phone = Start();
            Do(phone, "tap " + R.Login, "tap " + R.ForgetPassword, $"type \"{R.EmailOrMobile}\" {user.Email}", "tap " + R.Next);
            TypeCode(phone, user.Email);

            // The confirmation is typed first; Submit must still be enabled once the new password
            // matches it.
            phone.Do($"type \"{R.ConfirmNewPassword}\" New@12345");
            Assert.DoesNotContain($"({R.Submit}) disabled", phone.Do($"type \"{R.NewPassword}\" New@12345"));
            phone.Do("tap " + R.Submit);

            Assert.Equal("New@12345", user.Password);
        }

        [Fact]
        public void Facebook_sign_in_through_the_stand_in_logs_in()
        {
            var id = Guid.NewGuid().ToString("N");
            Environment.SetEnvironmentVariable("PHR_FACEBOOK_PROFILE", $"{{\"id\":\"{id}\",\"email\":\"{id}@example.com\",\"first_name\":\"Fay\"}}");
            try
            {
                var phone = Start();
                phone.Do("tap " + R.Login);
                phone.Do("tap Facebook");

                Assert.IsType<GalteRiaMainPage>(phone.TopPage);
                Assert.False(ApplicationProperties.IsGuest);
                // The account made by the social sign-in is recorded with ProviderType "Facebook".
                Assert.Equal("Facebook", Backend.Store.FindById(ApplicationProperties.UserID).ProviderType);
            }
            finally { Environment.SetEnvironmentVariable("PHR_FACEBOOK_PROFILE", null); }
        }

        [Fact]
        public void A_guest_sent_to_log_in_from_the_profile_comes_back_to_it()
        {
            var user = NewUser();
            // Set on the stored account, so the profile shows this name after login.
            user.FirstName = "Mona";
            var phone = Start();
            phone.Do("tap " + R.MyProfile);
            phone.Do("tap " + R.Login);

            // Logging in from the profile's login prompt must return to the ProfileView rather
            // than the main page.
            var screen = LogIn(phone, user.Email, Pass);

            Assert.IsType<ProfileView>(phone.TopPage);
            // A filled entry renders as "[XEntryRoot: value]".
            Assert.Contains("[XEntryRoot: Mona]", screen);
        }

        [Fact]
        public void View_and_edit_the_profile()
        {
            var user = NewUser();
            // A temp folder holding one image; the FilePicker stub takes the first matching file
            // there when FromGallery is tapped.
            var media = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllBytes(Path.Combine(media, "me.png"), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
            Environment.SetEnvironmentVariable("PHR_MEDIA_DIR", media);
            try
            {
                var phone = Start();
                phone.Do("tap " + R.Login);
                LogIn(phone, user.Email, Pass);
                phone.Do("tap " + R.moretabHeaderTxt);
                Assert.Contains(user.Email, phone.Do("tap " + R.MyProfile));

                phone.Do($"type \"{R.EnterFirstName}\" Sara");
                phone.Do($"type \"{R.EnterLastName}\" Ali");
                phone.Do($"pick {R.GenderTitle} {R.Female}");
                phone.Do($"pick \"{R.BloodType}\" O+");
                phone.Do("pick BirthdatePicker 1990-05-01");
                phone.Do("tap " + R.LifeStyle);
                phone.Do($"pick {R.SmokingHabit} Former smoker");
                phone.Do("tap " + R.ChangePhoto);
                phone.Do("tap " + R.FromGallery);

                // Checks all four profile fields that were typed or picked in one tuple
                // comparison.
                Assert.Equal(("Sara", "Ali", 2, new DateTime(1990, 5, 1)), (user.FirstName, user.SecondName, user.GenderID, user.DateOfBirth));
                // PfChosen gives the option saved for this user in the named list, compared here
                // by its English name.
                Assert.Equal("O+", (string)Backend.Store.PfChosen(user.ID, "BloodType")["Name_En"]);
                Assert.Equal("Former smoker", (string)Backend.Store.PfChosen(user.ID, "SmokingHabit")["Name_En"]);
                // The uploaded picture is stored under profile-pictures/ with the file name saved
                // on the account.
                Assert.NotNull(Backend.Store.PfFile("profile-pictures/" + user.Photo));
            }
            finally { Environment.SetEnvironmentVariable("PHR_MEDIA_DIR", null); }
        }

        [Fact]
        public void Add_a_family_member_and_switch_to_it()
        {
            var user = NewUser();
            var phone = Start();
            phone.Do("tap " + R.Login);
            LogIn(phone, user.Email, Pass);
            phone.Do("tap " + R.moretabHeaderTxt);
            phone.Do("tap " + R.MyProfile);

            phone.Do("tap " + R.AddFamilyMember);
            var kid = NewEmail();
            // A family member is registered through the same email form and code step as a new
            // account.
            RegisterByEmail(phone, kid);
            TypeCode(phone, kid);
            Assert.IsType<RelatedAccountInfo>(phone.TopPage);
            phone.Do($"type \"{R.EnterFirstName}\" Omar");
            phone.Do($"type \"{R.EnterLastName}\" Ali");
            phone.Do($"pick {R.Relationship} Son");
            phone.Do($"pick {R.GenderTitle} {R.Male}");
            phone.Do("tap " + R.Submit);
            phone.Do("tap " + R.moretabHeaderTxt);
            phone.Do("tap " + R.SwitchAccount);
            // Popups[^1] is the most recently opened popup.
            Assert.IsType<RelatedAccountsPopup>(phone.Popups[^1]);
            // The member is listed by its first and last name.
            phone.Do("tap Omar Ali");

            var related = Backend.Store.Find(kid);
            // The link row ties the logged-in user to the new related account.
            Assert.Contains(Backend.Store.PfLinks, l => l.UserId == user.ID && l.RelatedUserId == related.ID);
            Assert.Equal(related.ID, ApplicationProperties.ActiveUserID);
            // The profile now shows the active related account, not the logged-in one.
            Assert.Contains("[XEntryRoot: Omar]", phone.Do("tap " + R.MyProfile));
        }

        [Fact]
        public void Log_out_makes_the_user_a_guest_again()
        {
            var user = NewUser();
            var phone = Start();
            phone.Do("tap " + R.Login);
            LogIn(phone, user.Email, Pass);
            phone.Do("tap " + R.moretabHeaderTxt);
            // After login this device's id is registered with the backend; logging out must remove
            // it.
            Assert.Contains(Plugin.DeviceInfo.CrossDeviceInfo.Current.Id, Backend.Store.Devices.Keys);

            phone.Do("tap " + R.Confirm_Logout);
            var screen = phone.Do("tap " + R.Yes);

            Assert.True(ApplicationProperties.IsGuest);
            Assert.Contains(R.Login, screen);
            Assert.DoesNotContain(R.Confirm_Logout, screen);
            Assert.DoesNotContain(Plugin.DeviceInfo.CrossDeviceInfo.Current.Id, Backend.Store.Devices.Keys);
        }

        [Fact]
        public void The_more_tab_rates_the_app_and_invites_a_friend_through_the_store_link()
        {
            var phone = Start();
            // PhoneActions.Entries keeps every hand-over since the process started, so only
            // entries added after this count are compared.
            var before = PhoneActions.Entries.Count;

            phone.Do("tap " + R.RateApp);
            phone.Do("tap " + R.InviteAFriend);

            // Rating opens the store link and inviting shares the same link, in that order.
            Assert.Equal(new[] { "opened " + CustomActions.Common.Config.URI.PlayStore, "shared " + CustomActions.Common.Config.URI.PlayStore }, PhoneActions.Entries.Skip(before));
        }
    }
}
