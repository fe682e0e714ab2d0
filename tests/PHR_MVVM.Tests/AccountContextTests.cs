/*
 * Exercises LoginContext and RegisterationContext directly, with no pages, against the Backend
 * that PhoneTest supplies. Each test makes its users from a fresh random email, so repeated runs
 * and other tests sharing Backend.Store never hit an address already taken. The contexts answer
 * with dictionaries keyed by outcome, such as "success", "Verified" or "passwordError". The tests
 * check those keys and what the contexts leave in ApplicationProperties: the user ids, the guest
 * flag and the stored token.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using CustomActions.Common.Cache;
using Infrastructure.Providers;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.Authentication;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using Xunit;

namespace PHR_MVVM.Tests
{
    public class AccountContextTests : PhoneTest
    {
        /// <summary>
        /// The mapper loads every AutoMapper profile found in the assembly of BusinessProfile, so
        /// the contexts map DTOs with the app's own maps.
        /// </summary>
        readonly IMapper mapper = new MapperConfiguration(cfg => cfg.AddMaps(typeof(PHR_MVVM.MappingProfile.BusinessProfile).Assembly)).CreateMapper();
        readonly LoginContext login;
        readonly RegisterationContext registeration;

        public AccountContextTests(Backend backend) : base(backend)
        {
            // Both contexts share one NetworkProvider.
            var network = new NetworkProvider();
            login = new LoginContext(network, mapper);
            registeration = new RegisterationContext(network, mapper);
        }

        static EllaVexDTOModel NewUser(string email) => new EllaVexDTOModel
        {
            ID = Guid.NewGuid().ToString(),
            Email = email,
            Password = "Secret@123",
            IsActive = true,
        };

        static string NewEmail() => $"u{Guid.NewGuid():N}@example.com";

        [Fact]
        public async Task Register_verify_and_login_store_the_user_and_token()
        {
            var user = NewUser(NewEmail());
            var registered = await registeration.RegisterNewUser(user);
            Assert.True(registered.ContainsKey("success"));
            Assert.Equal(user.ID, ApplicationProperties.UserID);

            // The letter keeps this from ever matching the code the backend sent, so the answer
            // must be NotVerified.
            var wrong = await login.IsVerifiedUser(user.ID, "0000x", true);
            Assert.True(wrong.ContainsKey("NotVerified"));
            // LastCode reads the most recent code the backend issued for this email.
            var verified = await login.IsVerifiedUser(user.ID, Backend.Store.LastCode(user.Email), true);
            Assert.True(verified.ContainsKey("Verified"));

            // Clears what registration cached before logging in, so the UserID and ActiveUserID
            // checks below see only what LoginAsync wrote.
            ApplicationProperties.ClearChache();
            var result = await login.LoginAsync(new LoginDTOModel { MobilePhoneOrEmail = user.Email, Password = user.Password });
            Assert.True(result.ContainsKey("IsLoggedIn"));
            Assert.Equal(user.ID, ApplicationProperties.UserID);
            Assert.Equal(user.ID, ApplicationProperties.ActiveUserID);
            Assert.False(ApplicationProperties.IsGuest);
            Assert.False(string.IsNullOrEmpty(await ApplicationProperties.GetToken()));
        }

        [Fact]
        public async Task Login_errors_go_to_the_password_or_the_account_field()
        {
            var user = NewUser(NewEmail());
            await registeration.RegisterNewUser(user);
            // After the clear, the failed logins below must leave UserID null and the user a
            // guest.
            ApplicationProperties.ClearChache();

            var badPassword = await login.LoginAsync(new LoginDTOModel { MobilePhoneOrEmail = user.Email, Password = "nope" });
            Assert.True(badPassword.ContainsKey("passwordError"));
            var unknown = await login.LoginAsync(new LoginDTOModel { MobilePhoneOrEmail = NewEmail(), Password = "nope" });
            Assert.True(unknown.ContainsKey("mobilePhoneOrEmailError"));
            Assert.Null(ApplicationProperties.UserID);
            Assert.True(ApplicationProperties.IsGuest);
        }

        [Fact]
        public async Task Registering_the_same_email_twice_is_refused()
        {
            var email = NewEmail();
            Assert.True((await registeration.RegisterNewUser(NewUser(email))).ContainsKey("success"));
            var again = await registeration.RegisterNewUser(NewUser(email));
            // The second request with the same email comes back under UserExistError with the
            // value "AlreadyUsed", not under "success".
            Assert.Equal("AlreadyUsed", again["UserExistError"]);
        }
    }
}
