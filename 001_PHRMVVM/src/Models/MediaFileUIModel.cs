/*
 * Describes a picked media file with paths, type, bytes, an image source and a stream; IsPdf
 * compares FileType with the name of MediaFileType.Document, and JsonIgnore keeps the stream out
 * of JSON.
 */
using CustomActions.Common;
using Newtonsoft.Json;
using System.IO;
using Xamarin.Forms;

namespace PHR_MVVM.Models
{
    public class MediaFileUIModel
    {
        public string PreviewPath { get; set; }

        public string Path { get; set; }
        public string FileType { get; set; }
        public bool IsPdf { get { return FileType == MediaFileType.Document.ToString(); } }
        public byte[] ImagesBytes { get; set; }
        public ImageSource imageSource { get; set; }
        [JsonIgnore]
        public Stream ImageStream { get; set; }
        public string DocName { get; set; }
    }
}
