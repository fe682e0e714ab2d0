/*
 * Describes an uploaded attachment with category, file type, raw bytes and a bindable image
 * source, and derives a PDF flag and a display name from stored fields.
 */
using CustomActions.Common;
using PHR_MVVM.Business.Models.DTOs;
using System;
using System.Linq;
using Xamarin.Forms;

namespace PHR_MVVM.Business.Models
{
    public class AttachmentDTOModel : BaseDTOModel
    {
        public string ID { get; set; }
        public string Path { get; set; }
        public string OriginalFileName { get; set; }
        public CategoriesEnum Category { get; set; }
        public long CategoryID { get; set; }

        public string FileType { get; set; }

        /// <summary>
        /// True only when FileType equals the text of MediaFileType.Pdf.ToString(); a null FileType
        /// gives false.
        /// </summary>
        public bool IsPdf
        {
            get
            {
                if (FileType != null)
                    return FileType == MediaFileType.Pdf.ToString();
                return false;
            }
        }

        public string BindableName
        {
            get
            {
                return GetBindableName(OriginalFileName);
            }
        }

        public byte[] Imagebytes { get; set; }

        public ImageSource imageSource { get; set; }

        /// <summary>
        /// Keeps the text after the last '^': "12^scan.png" gives "scan.png", a name with no '^'
        /// comes back whole, and a null name gives null.
        /// </summary>
        private string GetBindableName(string oName)
        {
            var splited = oName?.Split('^');

            return splited == null ? null
                : splited.ToList().LastOrDefault();
        }
    }
}
