namespace PHR_MVVM.Business.Enums
{
    /// <summary>
    /// Sign-in providers and doctor kinds; compared by name with the user type the server sends.
    /// </summary>
    public enum UserTypesEnum
    {
        Facebook,
        Google,
        Apple,
        AppleID,
        Doctor,
        DoctorUnderSupervision,
        FreelanceDoctor
    }
}
