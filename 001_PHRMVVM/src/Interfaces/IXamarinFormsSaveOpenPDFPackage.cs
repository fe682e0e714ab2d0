namespace PHR_MVVM.Interfaces
{
    using System.IO;

    /// <summary>
    /// Saving and opening a PDF file (or other doc file) to the local file system or device storage on iOS and Android.
    /// </summary>
    public interface IXamarinFormsSaveOpenPDFPackage
    {
        /// <summary>
        /// Saves the and view.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="contentType">Type of the content.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="context">The context.</param>
        void SaveAndView(string fileName, string contentType, MemoryStream stream, PDFOpenContext context);
    }

    /// <summary>
    /// the context from which the file is opening.
    /// </summary>
    public enum PDFOpenContext
    {
        /// <summary>
        /// In App Context.
        /// </summary>
        InApp,

        /// <summary>
        /// Outside App Context.
        /// </summary>
        ChooseApp,
    }
}
