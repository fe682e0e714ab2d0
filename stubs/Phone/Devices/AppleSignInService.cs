// Stands in for the native IAppleSignInService: answers with the profile in the setting PHR_APPLE_PROFILE
// (JSON of AppleAccount: Email, Name, Token, RealUserStatus, UserId), or cancelled (null) when it is not set.
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PHR_MVVM.Enumerations;
using PHR_MVVM.Interfaces;
using PHR_MVVM.Models;

namespace Phone
{
    public sealed class AppleSignInService : IAppleSignInService
    {
        static AppleAccount Profile()
        {
            var json = Environment.GetEnvironmentVariable("PHR_APPLE_PROFILE");
            return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<AppleAccount>(json);
        }

        public bool IsAvailable => Profile() != null;

        public Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId) =>
            Task.FromResult(Profile()?.UserId == userId ? AppleSignInCredentialState.Authorized : AppleSignInCredentialState.NotFound);

        public Task<AppleAccount> SignInAsync() => Task.FromResult(Profile());
    }
}
