// Stands in for Xamarin.Essentials off a phone: FileSystem's folders, kept under PHR_DATA_DIR (default phr-data in the temp folder).
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        /// <summary>The phone's data folder, read from PHR_DATA_DIR at each use.</summary>
        public static string AppDataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("PHR_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Path.GetTempPath(), "phr-data");
                return Directory.CreateDirectory(dir).FullName;
            }
        }

        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(AppDataDirectory, "cache")).FullName;
    }
}
