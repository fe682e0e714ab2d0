// Stands in for Plugin.Media: the gallery and the camera are the folder PHR_MEDIA_DIR. Picking photos returns its images
// (by name, up to MaximumImagesCount); taking a photo returns the first one; no folder or no image is a cancelled pick (null).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize
    {
        Small,
        Medium,
        Large,
        Full
    }

    public enum MediaPickerModalPresentationStyle
    {
        FullScreen,
        OverFullScreen
    }

    public class PickMediaOptions
    {
        public int CompressionQuality { get; set; }
        public bool RotateImage { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public MediaPickerModalPresentationStyle ModalPresentationStyle { get; set; }
        public bool SaveMetaData { get; set; }
    }

    public class MultiPickerOptions
    {
        public int MaximumImagesCount { get; set; }
    }

    public class StoreCameraMediaOptions
    {
        public int CompressionQuality { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public bool SaveMetaData { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path, string albumPath)
        {
            Path = path;
            AlbumPath = albumPath;
        }

        public string Path { get; }

        public string AlbumPath { get; }

        public Stream GetStream() => File.OpenRead(Path);
    }
}

namespace Plugin.Media
{
    public class MediaImplementation
    {
        static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp", ".webp", ".heic" };

        static List<MediaFile> Images()
        {
            var dir = Environment.GetEnvironmentVariable("PHR_MEDIA_DIR");
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
                return null;
            var images = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Where(f => imageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .Select(f => new MediaFile(f, f)).ToList();
            return images.Count == 0 ? null : images;
        }

        /// <summary>
        /// The pick options are ignored, so there is none of the compression, rotation or resizing
        /// Plugin.Media applies; only a MaximumImagesCount above zero trims the list.
        /// </summary>
        public Task<List<MediaFile>> PickPhotosAsync(PickMediaOptions options = null, MultiPickerOptions pickerOptions = null)
        {
            var images = Images();
            if (images != null && pickerOptions?.MaximumImagesCount > 0)
                images = images.Take(pickerOptions.MaximumImagesCount).ToList();
            return Task.FromResult(images);
        }

        /// <summary>
        /// No file is written: the first image by ordinal name is handed back as it is, whereas
        /// Plugin.Media's camera saves a new photo for each shot.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Images()?.First());
    }

    public static class CrossMedia
    {
        public static MediaImplementation Current { get; } = new MediaImplementation();
    }
}
