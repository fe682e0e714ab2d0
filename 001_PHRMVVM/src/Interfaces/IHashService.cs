namespace PHR_MVVM.Interfaces
{
    /// <summary>
    /// Hash Service.
    /// </summary>
    public interface IHashService
    {
        /// <summary>
        /// start SmsRetriverReciever.
        /// </summary>
        void StartSmsRetriverReciever();

        /// <summary>
        /// GenerateHashKey.
        /// </summary>
        /// <returns>returns recieved keys.</returns>
        string GenerateHashKey();
    }
}
