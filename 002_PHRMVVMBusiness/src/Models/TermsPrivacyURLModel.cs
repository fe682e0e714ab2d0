/*
 * Holds Arabic and English URLs for the terms page and the privacy page.
 */
namespace PHR_MVVM.Business.Models
{
    public class TermsPrivacyURLModel
    {
        public string TermsArURL { get; set; }
        public string TermsEnURL { get; set; }

        public string PrivacyArURL { get; set; }
        public string PrivacyEnURL { get; set; }
    }
}
