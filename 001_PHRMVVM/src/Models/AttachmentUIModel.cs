/*
 * Holds one attached file for display: id, path, original file name, two category values, raw
 * bytes and an ImageSource, with no change notification.
 */
using System;
using System.Xml.Serialization;
using Xamarin.Forms;

namespace PHR_MVVM.Models
{
    public class AttachmentUIModel
    {
        public string ID { get; set; }
        public string Path { get; set; }
        public string OriginalFileName { get; set; }
        public int Category { get; set; }
        public long CategoryID { get; set; }
        public Byte[] Imagebytes { get; set; }
        public ImageSource imageSource { get; set; }
    }
}
