// Stand-in for Xamarin.Firebase.Messaging (Firebase.Messaging): the device delivers a push by building a RemoteMessage and calling the app's service.
using System.Collections.Generic;
using Android.App;

namespace Firebase.Messaging
{
    public partial class FirebaseMessagingService : Service
    {
        public FirebaseMessagingService() { }
        /// <summary>A push arrived; the device calls it with the message it built.</summary>
        public virtual void OnMessageReceived(RemoteMessage message) { }
    }

    public sealed partial class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;

        /// <summary>A data message, as the device builds it from its push command.</summary>
        public RemoteMessage(IDictionary<string, string> data) : this(data, null, null) { }

        /// <summary>A message with its sender and, for a notification message, its notification part.</summary>
        public RemoteMessage(IDictionary<string, string> data, string from, Notification notification)
        {
            Data = new Dictionary<string, string>(data ?? new Dictionary<string, string>());
            From = from;
            this.notification = notification;
        }

        /// <summary>The data payload; a missing key throws KeyNotFoundException, as Xamarin's Java map does.</summary>
        public IDictionary<string, string> Data { get; }
        public string From { get; }
        public Notification GetNotification() => notification;

        public partial class Notification : Java.Lang.Object
        {
            public Notification(string title, string body) { Title = title; Body = body; }
            public string Title { get; }
            public string Body { get; }
        }
    }
}
