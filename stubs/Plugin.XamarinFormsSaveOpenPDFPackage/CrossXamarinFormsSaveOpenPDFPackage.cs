// Stands in for Plugin.XamarinFormsSaveOpenPDFPackage: the PDF is written into the phone's data folder (PHR_DATA_DIR)
// and handed to the Launcher, which records it as opened.
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Plugin.XamarinFormsSaveOpenPDFPackage
{
    public enum PDFOpenContext
    {
        InApp,
        ChooseApp
    }

    public class XamarinFormsSaveOpenPDFPackageImplementation
    {
        public Task SaveAndView(string fileName, string contentType, MemoryStream stream, PDFOpenContext context)
        {
            var path = Path.Combine(FileSystem.AppDataDirectory, fileName);
            File.WriteAllBytes(path, stream.ToArray());
            return Launcher.OpenAsync(new Uri(path).AbsoluteUri);
        }
    }

    public static class CrossXamarinFormsSaveOpenPDFPackage
    {
        public static XamarinFormsSaveOpenPDFPackageImplementation Current { get; } = new XamarinFormsSaveOpenPDFPackageImplementation();
    }
}
