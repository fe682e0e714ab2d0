// Stands in for Plugin.DeviceInfo: the device id is made once and kept in the phone's data folder (PHR_DATA_DIR);
// the headless phone is no known platform.
using System;
using System.IO;
using Xamarin.Essentials;

namespace Plugin.DeviceInfo
{
    public enum Platform
    {
        Unknown,
        Android,
        iOS
    }

    public class DeviceInfoImplementation
    {
        public string Id
        {
            get
            {
                var path = Path.Combine(FileSystem.AppDataDirectory, "device-id");
                if (!File.Exists(path))
                    File.WriteAllText(path, Guid.NewGuid().ToString());
                return File.ReadAllText(path);
            }
        }

        public Platform Platform => Platform.Unknown;
    }

    public static class CrossDeviceInfo
    {
        public static DeviceInfoImplementation Current { get; } = new DeviceInfoImplementation();
    }
}
