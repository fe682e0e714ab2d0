// Stands in for Xamarin.Essentials off a phone: DeviceInfo.Platform; the headless phone is no known platform.
namespace Xamarin.Essentials
{
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Unknown;
    }
}
