using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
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
    }
}
