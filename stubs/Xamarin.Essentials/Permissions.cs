// Stands in for Xamarin.Essentials off a phone: Permissions; the phone grants every permission asked for.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Disabled,
        Granted,
        Restricted
    }

    public static class Permissions
    {
        /// <summary>
        /// Always answers Granted at once, unlike Xamarin.Essentials, where the user or the
        /// platform can deny or restrict the request.
        /// </summary>
        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public abstract class BasePermission
        {
        }

        public class CalendarRead : BasePermission
        {
        }

        public class CalendarWrite : BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        public class Photos : BasePermission
        {
        }

        public class StorageRead : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }
    }
}
