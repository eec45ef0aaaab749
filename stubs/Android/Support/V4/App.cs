// Stand-in for Xamarin.Android.Support.Compat / Fragment (Android.Support.V4.App): ActivityCompat, NotificationCompat, FragmentActivity.
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Host;
using Android.Runtime;

namespace Android.Support.V4.App
{
    public partial class ActivityCompat : Java.Lang.Object
    {
        /// <summary>Puts up the system's permission prompt; the answer comes back to the activity's OnRequestPermissionsResult.</summary>
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            if (activity is FragmentActivity) FragmentActivity.CheckRequestCode(requestCode);
            AppProcess.Current.Permissions.Ask(activity, permissions, requestCode);
        }
    }

    /// <summary>The support library's activity; it only takes request codes of 16 bits.</summary>
    public partial class FragmentActivity : Activity
    {
        public FragmentActivity() { }
        public FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal static void CheckRequestCode(int requestCode)
        {
            if ((requestCode & unchecked((int)0xffff0000)) != 0)
                throw new Java.Lang.Exception("java.lang.IllegalArgumentException: Can only use lower 16 bits for requestCode");
        }

        public override void StartActivityForResult(Intent intent, int requestCode)
        {
            if (requestCode != -1) CheckRequestCode(requestCode);
            base.StartActivityForResult(intent, requestCode);
        }
    }

    /// <summary>Builds the Android.App.Notification that NotificationManager posts and the device lists.</summary>
    public partial class NotificationCompat : Java.Lang.Object
    {
        public const int PriorityHigh = 1;

        public partial class Builder : Java.Lang.Object
        {
            readonly Context context;
            string channelId, title, text;
            int smallIcon, color, number, priority;
            Bitmap largeIcon;
            PendingIntent contentIntent;
            bool autoCancel;
            Style style;

            public Builder(Context context, string channelId) { this.context = context; this.channelId = channelId; }

            public Builder SetSmallIcon(int icon) { smallIcon = icon; return this; }
            public Builder SetContentTitle(string title) { this.title = title; return this; }
            public Builder SetContentText(string text) { this.text = text; return this; }
            public Builder SetColor(int argb) { color = argb; return this; }
            public Builder SetLargeIcon(Bitmap icon) { largeIcon = icon; return this; }
            /// <summary>
            /// The defaults are ignored in this stub; NotificationCompat uses them to turn on the
            /// default sound, vibration and lights.
            /// </summary>
            public Builder SetDefaults(int defaults) => this;
            public Builder SetPriority(int pri) { priority = pri; return this; }
            public Builder SetAutoCancel(bool autoCancel) { this.autoCancel = autoCancel; return this; }
            public Builder SetNumber(int number) { this.number = number; return this; }
            public Builder SetChannelId(string channelId) { this.channelId = channelId; return this; }
            public Builder SetContentIntent(PendingIntent intent) { contentIntent = intent; return this; }
            /// <summary>A notification has one style: the last one set wins.</summary>
            public Builder SetStyle(Style style) { this.style = style; return this; }

            public Notification Build()
            {
                var notification = new Notification
                {
                    ChannelId = channelId,
                    Title = title,
                    Text = text,
                    SmallIcon = smallIcon,
                    Color = color,
                    Number = number,
                    Priority = priority,
                    LargeIcon = largeIcon,
                    ContentIntent = contentIntent,
                    AutoCancel = autoCancel,
                };
                style?.Apply(notification);
                return notification;
            }
        }

        public abstract partial class Style : Java.Lang.Object
        {
            internal abstract void Apply(Notification notification);
        }

        public partial class BigTextStyle : Style
        {
            string bigText;
            public BigTextStyle() { }
            public BigTextStyle BigText(string text) { bigText = text; return this; }
            internal override void Apply(Notification notification) => notification.BigText = bigText;
        }

        public partial class BigPictureStyle : Style
        {
            Bitmap picture;
            public BigPictureStyle() { }
            public BigPictureStyle BigPicture(Bitmap picture) { this.picture = picture; return this; }
            /// <summary>The large icon of the expanded view only; the collapsed one stays.</summary>
            public BigPictureStyle BigLargeIcon(Bitmap icon) => this;
            internal override void Apply(Notification notification) => notification.BigPicture = picture;
        }
    }
}
