namespace PHR_MVVM.Interfaces
{
    /// <summary>
    /// Push Cancel Interface.
    /// </summary>
    public interface IPushCancel
    {
        /// <summary>
        /// Cancel Push.
        /// </summary>
        void CancelPush();
    }
}
