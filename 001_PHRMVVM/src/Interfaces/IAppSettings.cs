namespace PHR_MVVM.Interfaces
{
    /// <summary>
    /// Open App Apple Phone Setting Native by Dependency Service.
    /// </summary>
    public interface IAppSettings
    {
        /// <summary>
        /// Open App Apple Phone Setting Native.
        /// </summary>
        void OpenAppSettings();
    }
}
