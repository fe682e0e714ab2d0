/*
 * One file for PostMultimedia: its stream is sent under the file name taken from Path.
 */
using System.IO;

namespace Infrastructure.Models
{
    public class UploadFile
    {
        public string Path { get; set; }

        public Stream ImageStream { get; set; }
    }
}
