/*
 * A titled group of notifications. The constructor copies the given list's items into this list
 * and stores the header text, and a null list throws ArgumentNullException.
 */
using PHR_MVVM.Business.Models.DTOs.Notification;
using System.Collections.Generic;

namespace PHR_MVVM.Models.Notification
{
    public class NotificationGroupListUIModel : List<Business.Models.DTOs.Notification.NotificationModel>
    {
        public string HeaderName { get; set; }
        public NotificationGroupListUIModel(string name, List<Business.Models.DTOs.Notification.NotificationModel> Notification) : base(Notification)
        {
            HeaderName = name;
        }


    }
}
