// Stands in for the native IXamarinFormsSaveOpenPDFPackage: writes the file into PHR_DATA_DIR and prints its path instead of opening a viewer.
using System;
using System.Collections.Generic;
using System.IO;
using PHR_MVVM.Interfaces;

namespace Phone
{
    public sealed class SaveOpenPdf : IXamarinFormsSaveOpenPDFPackage
    {
        public List<string> Saved { get; } = new List<string>();

        public void SaveAndView(string fileName, string contentType, MemoryStream stream, PDFOpenContext context)
        {
            var dir = Environment.GetEnvironmentVariable("PHR_DATA_DIR");
            if (string.IsNullOrEmpty(dir))
                dir = Path.Combine(Path.GetTempPath(), "phr-data");
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, Path.GetFileName(fileName));
            File.WriteAllBytes(path, stream.ToArray());
            Saved.Add(path);
            Console.WriteLine($"[phone] {contentType} saved: {path}");
        }
    }
}
