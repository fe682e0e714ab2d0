namespace PHR_MVVM.Interfaces
{
    using System.Threading.Tasks;
    using PHR_MVVM.Enumerations ;
    using PHR_MVVM.Models ;

    /// <summary>
    /// Sign In With Apple Service.
    /// </summary>
    public interface IAppleSignInService
    {
        /// <summary>
        /// Determines whether the service is supported on the current device. Called when a new Login Page is displayed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the service is supported on the current device.
        /// </value>
        bool IsAvailable { get; }

        /// <summary>
        /// Gets the Account's CredentialState. Use this to check the status of the login (e.g. Account Revoked). Use this when the App is launched or become active again.
        /// </summary>
        /// <param name="userId">The user profile id.</param>
        /// <returns>AuthorizationState.</returns>
        Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId);

        /// <summary>
        /// Starts an Apple Login request. Call this when the user taps on you custom Sign in with Apple Button.
        /// </summary>
        /// <returns>AppleAccount.</returns>
        Task<AppleAccount> SignInAsync();
    }
}
