/*
 * Carries only the phone-or-email identifier; UserVerifyModel adds IsEgypt.
 */
namespace PHR_MVVM.Business.Models.DTOs.Authentication
{
    public class UserVerifyDTOModel
    {
        public string MobilePhoneOrEmail { get; set; }
    }

}
