namespace PHR_MVVM.Enumerations
{
    /// <summary>
    /// Meeting Status Enum.
    /// </summary>
    public enum MeetingStatusEnum
    {
        /// <summary>
        /// Idle Mode.
        /// </summary>
        Idle,

        /// <summary>
        /// Disconnecting.
        /// </summary>
        Disconnecting,

        /// <summary>
        /// In Meeting Mode.
        /// </summary>
        InMeeting,

        /// <summary>
        /// Connecting.
        /// </summary>
        Connecting,

        /// <summary>
        /// In Waiting Room.
        /// </summary>
        InWaitingRoom,

        /// <summary>
        /// Connection Failed.
        /// </summary>
        Failed,
    }
}
