/*
 * Ties a device ID, user ID and token together, with a platform string and IsLoggedOut flag.
 */
namespace PHR_MVVM.Business.Models.DTOs.Authentication
{
    public class NotifyRegisterModel
    {
        public string DeviceId { get; set; }

        public string UserId { get; set; }

        public string Token { get; set; }

        public string PlatForm { get; set; }

        public bool IsLoggedOut { get; set; }
    }
}
