namespace PHR_MVVM.Interfaces
{
    using Plugin.FirebasePushNotification;

    /// <summary>
    /// Local Notification Interface.
    /// </summary>
    public interface ILocalNotification
    {
        /// <summary>
        /// Notifi.
        /// </summary>
        /// <param name="notification">notification.</param>
        void Notifi(FirebasePushNotificationDataEventArgs notification);
    }
}
