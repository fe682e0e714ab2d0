// Stands in for Xamarin.Essentials off a phone: FilePicker; the user "picks" the first file (by name) in the folder
// PHR_MEDIA_DIR whose extension matches a requested type ("application/pdf" and "com.adobe.pdf" both mean .pdf);
// no folder or no match is a cancelled pick (null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class FilePickerFileType
    {
        public FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes) => FileTypes = fileTypes;

        internal IDictionary<DevicePlatform, IEnumerable<string>> FileTypes { get; }
    }

    public class PickOptions
    {
        public FilePickerFileType FileTypes { get; set; }
    }

    public class FileResult
    {
        public FileResult(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }

        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class FilePicker
    {
        public static Task<FileResult> PickAsync(PickOptions options = null)
        {
            var dir = Environment.GetEnvironmentVariable("PHR_MEDIA_DIR");
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
                return Task.FromResult<FileResult>(null);
            var extensions = options?.FileTypes?.FileTypes.Values.SelectMany(v => v)
                .Select(t => t.Substring(t.LastIndexOfAny(new[] { '/', '.' }) + 1).ToLowerInvariant()).ToList();
            var file = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => extensions == null || extensions.Contains(Path.GetExtension(f).TrimStart('.').ToLowerInvariant()));
            return Task.FromResult(file == null ? null : new FileResult(file));
        }
    }
}
