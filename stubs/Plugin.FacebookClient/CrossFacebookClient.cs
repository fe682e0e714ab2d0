// Stands in for Plugin.FacebookClient: the signed-in user is the one in the phone setting PHR_FACEBOOK_PROFILE, the
// Graph user data JSON as the app reads it, e.g. {"id":"1","email":"a@b.c","first_name":"A","last_name":"B",
// "picture":{"data":{"url":"https://..."}}}; with no profile set the sign-in is cancelled.
using System;
using System.Threading.Tasks;

namespace Plugin.FacebookClient
{
    public enum FacebookActionStatus
    {
        Canceled,
        Unauthorized,
        Completed,
        Error
    }

    public class FBEventArgs<T> : EventArgs
    {
        public FBEventArgs(T data, FacebookActionStatus status)
        {
            Data = data;
            Status = status;
        }

        public T Data { get; }

        public FacebookActionStatus Status { get; }
    }

    public interface IFacebookClient
    {
        bool IsLoggedIn { get; }

        event EventHandler<FBEventArgs<string>> OnUserData;

        Task<FBEventArgs<string>> RequestUserDataAsync(string[] fields, string[] permissions);

        void Logout();
    }

    public class FacebookClientManager : IFacebookClient
    {
        public bool IsLoggedIn { get; private set; }

        public event EventHandler<FBEventArgs<string>> OnUserData;

        public Task<FBEventArgs<string>> RequestUserDataAsync(string[] fields, string[] permissions)
        {
            // Fields and permissions are ignored here and the setting's JSON comes back whole,
            // whereas the plugin signs the user in and requests those fields from the Graph API.
            var profile = Environment.GetEnvironmentVariable("PHR_FACEBOOK_PROFILE");
            IsLoggedIn = !string.IsNullOrEmpty(profile);
            var result = IsLoggedIn
                ? new FBEventArgs<string>(profile, FacebookActionStatus.Completed)
                : new FBEventArgs<string>(null, FacebookActionStatus.Canceled);
            OnUserData?.Invoke(this, result);
            return Task.FromResult(result);
        }

        public void Logout() => IsLoggedIn = false;
    }

    public static class CrossFacebookClient
    {
        public static IFacebookClient Current { get; } = new FacebookClientManager();
    }
}
