/*
 * Holds one identifier that may be a phone or email, plus an IsEgypt flag.
 */
namespace PHR_MVVM.Business.Models.Authentication
{
    public class UserVerifyModel
    {
        public string MobilePhoneOrEmail { get; set; }
        public bool IsEgypt { get; set; }
    }

}
