/*
 * Carries a login identifier and password with IsPasswordError and Message result fields.
 */
namespace PHR_MVVM.Business.Models.DTOs.Authentication
{
    public class LoginDTOModel
    {
        public string MobilePhoneOrEmail { get; set; }
        public string Password { get; set; }
        public bool IsPasswordError { get; set; }
        public string Message { get; set; }
    }
}
