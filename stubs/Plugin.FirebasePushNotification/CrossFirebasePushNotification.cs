// Stands in for Plugin.FirebasePushNotification: topic subscriptions are recorded, the token is made once and kept in
// the phone's data folder, and the phone raises received and opened notifications through the Raise methods.
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Essentials;

namespace Plugin.FirebasePushNotification
{
    public class FirebasePushNotificationTokenEventArgs : EventArgs
    {
        public FirebasePushNotificationTokenEventArgs(string token) => Token = token;

        public string Token { get; }
    }

    public class FirebasePushNotificationDataEventArgs : EventArgs
    {
        public FirebasePushNotificationDataEventArgs(IDictionary<string, object> data) => Data = data;

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationResponseEventArgs : EventArgs
    {
        public FirebasePushNotificationResponseEventArgs(IDictionary<string, object> data) => Data = data;

        public IDictionary<string, object> Data { get; }
    }

    public class FirebasePushNotificationManager
    {
        readonly List<string> topics = new List<string>();

#pragma warning disable CS0067 // a token is made once and never refreshed
        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;
#pragma warning restore CS0067

        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        public string Token
        {
            get
            {
                // The token is created on first read here, so it is never empty, whereas the
                // plugin has a token only once Firebase has issued one.
                var path = Path.Combine(FileSystem.AppDataDirectory, "push-token");
                if (!File.Exists(path))
                    File.WriteAllText(path, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(path);
            }
        }

        public string[] SubscribedTopics
        {
            get { lock (topics) return topics.ToArray(); }
        }

        public void Subscribe(string topic)
        {
            lock (topics)
                if (!topics.Contains(topic))
                    topics.Add(topic);
        }

        /// <summary>The phone's side: a notification arrives while the app runs.</summary>
        public void RaiseNotificationReceived(IDictionary<string, object> data) =>
            OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));

        /// <summary>The phone's side: the user opens a notification.</summary>
        public void RaiseNotificationOpened(IDictionary<string, object> data) =>
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));
    }

    public static class CrossFirebasePushNotification
    {
        public static FirebasePushNotificationManager Current { get; } = new FirebasePushNotificationManager();
    }
}
