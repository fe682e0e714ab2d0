/*
 * Carries a phone number or email to verify, with an Egypt flag.
 */
namespace PHR_MVVM.Models.Authentication
{
    public class UserVerifyUIModel
    {
        public string MobilePhoneOrEmail { get; set; }
        public bool IsEgypt { get; set; }
    }
}
