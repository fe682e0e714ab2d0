using System;
using System.IO;
using System.Linq;
using AutoMapper;
using CustomActions.Common.Cache;
using Infrastructure.Providers;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Phone;
using PHR_MVVM.Business.Interfaces;
using PHR_MVVM.Business.Models.DTOs.Authentication;
using Xunit;

namespace PHR_MVVM.Tests
{
    /// <summary>stubs/Server started once on a free loopback port; the app's URI reads PHR_API_URL.</summary>
    public class Backend : IDisposable
    {
        public WebApplication App { get; }
        public Server.Store Store => App.Services.GetRequiredService<Server.Store>();

        public Backend()
        {
            App = Server.Program.Create("http://127.0.0.1:0", TextWriter.Null);
            App.StartAsync().GetAwaiter().GetResult();
            Environment.SetEnvironmentVariable("PHR_API_URL", App.Urls.First() + "/");
        }

        public void Dispose() => App.StopAsync().GetAwaiter().GetResult();
    }

    [CollectionDefinition("backend")]
    public class BackendCollection : ICollectionFixture<Backend> { }

    /// <summary>Each test starts on a phone with a fresh data folder (no settings, no token).</summary>
    [Collection("backend")]
    public abstract class PhoneTest
    {
        protected readonly Backend Backend;

        protected PhoneTest(Backend backend)
        {
            Backend = backend;
            var dir = Path.Combine(Path.GetTempPath(), "phr-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PHR_DATA_DIR", dir);
        }

        protected static readonly IMapper Mapper = new MapperConfiguration(cfg => cfg.AddMaps(typeof(MappingProfile.BusinessProfile).Assembly)).CreateMapper();

        /// <summary>Logs in through the business layer (the token and user land in the phone's settings), before the app starts.</summary>
        protected static void LogIn(string user = "demo@example.com", string password = "Demo@1234") =>
            new LoginContext(new NetworkProvider(), Mapper).LoginAsync(new LoginDTOModel { MobilePhoneOrEmail = user, Password = password }).GetAwaiter().GetResult();

        /// <summary>Signs in through the business layer, English and Egypt chosen, the onboarding seen.
        /// No email: a new user with no data, under the names given.</summary>
        protected string SignIn(string email = "demo@example.com", string firstName = "New", string secondName = null)
        {
            if (email == null)
            {
                email = $"u{Guid.NewGuid():N}@example.com";
                Backend.Store.Users.Add(new Server.Account { ID = Guid.NewGuid().ToString(), Email = email, Password = "Demo@1234", FirstName = firstName, SecondName = secondName, IsVerified = true, IsActive = true });
            }
            LogIn(email);
            ApplicationProperties.Language = "en";
            ApplicationProperties.Location = "egypt";
            ApplicationProperties.OnboardingShown = "shown";
            return ApplicationProperties.UserID;
        }

        /// <summary>Runs the steps at the phone; a failing step says which, with the screen it met.</summary>
        protected static string Do(Handset phone, params string[] steps)
        {
            var screen = "";
            foreach (var step in steps)
            {
                try { screen = phone.Do(step); }
                catch (PhoneException e) { throw new PhoneException($"{e.Message} (at '{step}'){Environment.NewLine}{phone.Screen()}"); }
            }
            return screen;
        }
    }
}
