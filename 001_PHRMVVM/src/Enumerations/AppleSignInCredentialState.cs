namespace PHR_MVVM.Enumerations
{
    /// <summary>
    /// AuthorizationState.
    /// </summary>
    public enum AppleSignInCredentialState
    {
        /// <summary>
        /// Full Account is Linked.
        /// </summary>
        Authorized,

        /// <summary>
        /// The access to the Apple Account isn't authorized.
        /// </summary>
        Revoked,

        /// <summary>
        /// There is no Profile with that Id.
        /// </summary>
        NotFound,

        /// <summary>
        /// Unknown Error.
        /// </summary>
        Unknown,
    }
}
