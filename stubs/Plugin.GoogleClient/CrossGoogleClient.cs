// Stands in for Plugin.GoogleClient: the signed-in user is the one in the phone setting PHR_GOOGLE_PROFILE, a JSON like
// {"id":"1","email":"a@b.c","picture":"https://..."}; with no profile set the sign-in is cancelled.
using System;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Plugin.GoogleClient.Shared;

namespace Plugin.GoogleClient.Shared
{
    public enum GoogleActionStatus
    {
        Canceled,
        Unauthorized,
        Completed,
        Error
    }

    public class GoogleUser
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public Uri Picture { get; set; }
    }

    public class GoogleClientResultEventArgs<T> : EventArgs
    {
        public GoogleClientResultEventArgs(T data, GoogleActionStatus status)
        {
            Data = data;
            Status = status;
        }

        public T Data { get; }

        public GoogleActionStatus Status { get; }
    }

    public interface IGoogleClientManager
    {
        string AccessToken { get; }

        event EventHandler<GoogleClientResultEventArgs<GoogleUser>> OnLogin;

        Task<GoogleClientResultEventArgs<GoogleUser>> LoginAsync();

        void Logout();
    }
}

namespace Plugin.GoogleClient
{
    public class GoogleClientManager : IGoogleClientManager
    {
        public string AccessToken { get; private set; }

        public event EventHandler<GoogleClientResultEventArgs<GoogleUser>> OnLogin;

        public Task<GoogleClientResultEventArgs<GoogleUser>> LoginAsync()
        {
            var profile = Environment.GetEnvironmentVariable("PHR_GOOGLE_PROFILE");
            GoogleClientResultEventArgs<GoogleUser> result;
            // Only Canceled or Completed comes back here: there is no sign-in screen, and no Error
            // or Unauthorized status is ever returned.
            if (string.IsNullOrEmpty(profile))
                result = new GoogleClientResultEventArgs<GoogleUser>(null, GoogleActionStatus.Canceled);
            else
            {
                var json = JObject.Parse(profile);
                var picture = (string)json["picture"];
                var user = new GoogleUser
                {
                    Id = (string)json["id"],
                    Email = (string)json["email"],
                    Picture = string.IsNullOrEmpty(picture) ? null : new Uri(picture)
                };
                // The token is a fresh random 32-hex-digit string on each sign-in, not one issued
                // by Google, so a server checking it with Google cannot verify it.
                AccessToken = Guid.NewGuid().ToString("N");
                result = new GoogleClientResultEventArgs<GoogleUser>(user, GoogleActionStatus.Completed);
            }
            OnLogin?.Invoke(this, result);
            return Task.FromResult(result);
        }

        public void Logout() => AccessToken = null;
    }

    public static class CrossGoogleClient
    {
        public static IGoogleClientManager Current { get; } = new GoogleClientManager();
    }
}
