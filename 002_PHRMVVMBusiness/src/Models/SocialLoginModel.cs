/*
 * Pairs a provider key with a provider type string.
 */
namespace PHR_MVVM.Business.Models
{
    public class SocialLoginModel
    {
        public string ProviderKey { get; set; }
        public string ProviderType { get; set; }
    }
}
