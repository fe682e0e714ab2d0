/*
 * Wraps a media file path and an optional in-memory stream, derives the file name from the path
 * and can download the file's bytes on demand. Extension turns a list of these into UploadFile
 * objects carrying the same path and stream.
 */
using CustomActions.Common;
using Infrastructure.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;

namespace PHR_MVVM.Business.Models
{
    public class MediaFileDTOModel
    {
        public string Path { get; set; }
        public string FileName
        {
            get
            {
                // Takes the segment after the last '/': "a/b/c.jpg" gives "c.jpg", a path with no
                // slash comes back whole, a trailing slash gives an empty string, and a null path
                // gives an empty string.
                var paths = Path?.Split('/');

                if (paths != null)
                {
                    return paths[paths.Length - 1];
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Downloads the whole file synchronously into memory and wraps it in a MemoryStream; any
        /// exception yields null, so callers must check the result.
        /// </summary>
        public Stream GetStream()
        {
            try
            {
                System.Net.WebClient client = new System.Net.WebClient();
                var btyes = client.DownloadData(Path);
                var s = new MemoryStream(btyes);

                return s;
            }
            catch (Exception e)
            {
                var s = e?.Message;
                return null;
            }
        }

        /// <summary>
        /// Excluded from JSON output, so only Path is serialized while the stream stays in memory.
        /// </summary>
        [JsonIgnore]
        public Stream ImageStream { get; set; }
    }

    public static class Extension
    {
        /// <summary>
        /// Returns an empty list, never null, when the input is null or empty.
        /// </summary>
        public static List<UploadFile> ToUploadFiles(this List<MediaFileDTOModel> mediaFileDTOModel)
        {
            List<UploadFile> uploadFiles = new List<UploadFile>();
            if (mediaFileDTOModel != null && mediaFileDTOModel.Count > 0)
            {
                foreach (var media in mediaFileDTOModel)
                {
                    uploadFiles.Add(new UploadFile() { Path = media.Path, ImageStream = media.ImageStream });
                }
            }
            return uploadFiles;
        }
    }
}
