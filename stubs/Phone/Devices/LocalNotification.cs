// Stands in for the native ILocalNotification (shows a received push in the phone's notification tray): prints and records it.
using System;
using System.Collections.Generic;
using PHR_MVVM.Interfaces;
using Plugin.FirebasePushNotification;

namespace Phone
{
    public sealed class LocalNotification : ILocalNotification
    {
        public List<string> Shown { get; } = new List<string>();

        public void Notifi(FirebasePushNotificationDataEventArgs notification)
        {
            notification.Data.TryGetValue("title", out var title);
            notification.Data.TryGetValue("body", out var body);
            Shown.Add($"{title}/{body}");
            Console.WriteLine($"[phone] notification: {title}/{body}");
        }
    }
}
