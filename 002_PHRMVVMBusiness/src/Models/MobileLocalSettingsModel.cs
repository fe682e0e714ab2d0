/*
 * A plain holder for server-sent app settings. Every value, the counts and sizes included, is a
 * string, so readers must parse the numeric ones and handle empty text.
 */
namespace PHR_MVVM.Business.Models
{
    /// <summary>
    /// App settings the server keeps: versions, upload limits and texts.
    /// </summary>
    public class MobileLocalSettingsModel
    {
        public string LiveAndroidVersion { get; set; }
        public string LiveIOSVersion { get; set; }
        public string MinimumAndroidSupportedVersion { get; set; }
        public string MinimumIOSSupportedVersion { get; set; }
        /// <summary>
        /// The limits arrive as text; for example, "5" must be parsed to 5 before it can be
        /// compared with a count of files.
        /// </summary>
        public string MaximumNumberOfUploadedImages { get; set; }
        public string MaximumNumberOfUploadedDocs { get; set; }
        public string MaximumAcceptableSizePerAllUploadedImages { get; set; }
        public string MaximumAcceptableSizePerAllUploadedDocs { get; set; }
        public string UploadMedicalFilesEn { get; set; }
        public string UploadMedicalFilesAr { get; set; }
        public string BranetorEmailDomain { get; set; }
    }
}
