/*
 * Holds one notification for a user and exposes a Xamarin.Forms background colour that depends on
 * whether the notification has been seen.
 */
using CustomActions.Common;
using System;
using Xamarin.Forms;

namespace PHR_MVVM.Business.Models.DTOs.Notification
{
    public class NotificationModel
    {
        public NotificationType NotificationTypeId { get; set; }
        public string NotificationTitle { get; set; }
        public string NotificationTypeCode { get; set; }
        public string NotificationMessage { get; set; }
        public DateTime NotificationCreationDate { get; set; }
        public string IconPath { get; set; }
        public bool IsSeen { get; set; }
        public string UserId { get; set; }

        /// <summary>
        /// Read-only and recomputed on each get: IsSeen true gives Color.Transparent and false
        /// gives Color.White. The class raises no change notification, so a bound view does not
        /// refresh this colour by itself when IsSeen changes.
        /// </summary>
        public Color Background_Color
        {
            get
            {
                if (IsSeen)
                {
                    return Color.Transparent;
                }
                else
                {
                    return Color.White;
                }
            }
        }
    }
}
