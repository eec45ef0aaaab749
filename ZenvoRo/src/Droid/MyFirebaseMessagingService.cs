/*
 * Turns each incoming Firebase data message into a system notification that opens MainActivity
 * with the payload copied into its extras. OnMessageReceived reads the title, body, badge and
 * image addresses, downloads up to two images on the calling thread, and then picks one of three
 * send methods by which images decoded. Each send method builds its own PendingIntent and
 * notification id, creates the urgent channel on API 26 and later, and posts. The badge and bitmap
 * fields carry state from OnMessageReceived into the send methods, so they must be set before a
 * send method is called.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Util;
using Firebase.Messaging;
using Java.Net;


namespace ZenvoRo.Droid
{
    /// <summary>
    /// The intent filter registers this service for Firebase messaging events, so OnMessageReceived
    /// runs for each message delivered to the app.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        const string TAG = "MyFirebaseMsgService";
        // Shared with the send methods, which pass it to SetNumber. It is overwritten from the
        // "badge" key before any notification is sent, so the starting value of 1 never reaches a
        // notification from this class.
        public int badge = 1;
        // User-visible name of the channel, shown in the system notification settings on API 26
        // and later.
        string chanName = "Floating notifications";
        Intent intent;
        private Bitmap largeImageBitmap, imageIconBitmap;
        // Each builder ends with SetChannelId(URGENT_CHANNEL), which replaces the
        // MainActivity.CHANNEL_ID passed to its constructor, so every notification is posted on
        // this channel.
        public const string URGENT_CHANNEL = "com.melrinex.zenvoro.urgent";
        // Every value is read from the data payload; a missing key or a non-numeric badge throws
        // and the catch drops the whole notification.
        public override void OnMessageReceived(RemoteMessage message)
        {
            // From names the sender or topic the message came through; it is only logged.
            Log.Debug(TAG, "From: " + message.From);

            try
            {
                string title = message.Data["title"];
                string body = message.Data["body"];
                string img_icon_url = message.Data["icon"];
                // Parsed before anything is built, so a badge of "abc" or a missing key ends in
                // the catch with nothing shown, and badge keeps the value from the last good
                // message.
                badge = int.Parse(message.Data["badge"]);
                // ClearTop reuses an existing MainActivity rather than stacking another on top.
                intent = new Intent(this, typeof(MainActivity));
                intent.PutExtra("PushNotification", true);
                // MainActivity reads this to choose where to go; the loop below also copies the
                // same value under its own key "navigate_to".
                intent.PutExtra("NavType", Convert.ToString(message.Data["navigate_to"]));
                intent.AddFlags(ActivityFlags.ClearTop);


                // Every payload key is copied as a string extra, so MainActivity can read any
                // field; a key named "PushNotification" or "NavType" would overwrite the extras
                // set above.
                foreach (string key in message.Data.Keys)
                {
                    intent.PutExtra(key, message.Data[key]);
                }


                // Reset because the fields outlive one message; stale images would otherwise
                // attach to the next notification.
                largeImageBitmap = null;
                imageIconBitmap = null;

                // An empty "img_url" value skips the download, but the key itself must be present
                // or the indexer throws.
                String imgUrl = Convert.ToString(message.Data["img_url"]);
                if (!string.IsNullOrEmpty(imgUrl))
                {
                    largeImageBitmap = GetImageBitmapFromUrl(imgUrl);
                }

                if (!string.IsNullOrEmpty(img_icon_url))
                {
                    // A failed icon download only drops the icon, because the helper returns null
                    // instead of throwing; the picture, if any, is still shown.
                    imageIconBitmap = GetImageBitmapFromUrl(img_icon_url);
                }

                // The layout follows which images loaded: none gives text only, icon only gives a
                // large icon, and a loaded picture uses the picture style.
                if (imageIconBitmap == null && largeImageBitmap == null)
                {
                    SendNotification(title, body, intent);
                }
                else if (largeImageBitmap == null)
                {
                    // Example: the icon decoded and the picture did not, so the icon is shown as
                    // the large icon beside the text.
                    SendNotificationWithIcon(title, body, imageIconBitmap, intent);
                }
                else
                {
                    // Reached whenever the picture decoded, even if the icon did not;
                    // imageIconBitmap is then null and the collapsed notification has no large
                    // icon.
                    SendNotificationWithAllImg(title, body, imageIconBitmap, largeImageBitmap, intent);
                }

            }
            catch (Exception ex)
            {
                // Logging is the only handling; the message is not retried or shown in any other
                // form.
                Console.WriteLine(ex);
            }
        }



        // Text-only notification; BigTextStyle lets a long body show in full when the notification
        // is expanded.
        void SendNotification(string Title, string Body, Intent nev_intent)
        {
            // A request code of its own for each notification: with a shared one, UpdateCurrent
            // would give every notification the extras of the newest one.
            var pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), nev_intent, PendingIntentFlags.UpdateCurrent);

            NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                                    .SetSmallIcon(GetNotificationIcon())
                                    .SetContentTitle(Title)
                                    .SetColor(Android.Graphics.Color.Black)
                                    .SetContentText(Body)
                                    .SetStyle(new NotificationCompat.BigTextStyle().BigText(Body))
                                    .SetDefaults((int)NotificationDefaults.All)
                                    .SetPriority(NotificationCompat.PriorityHigh)
                                    .SetAutoCancel(true)
                                    .SetNumber(badge)
                                    .SetChannelId(URGENT_CHANNEL)
                                    .SetContentIntent(pendingIntent);

            // High importance on the channel makes the notification play a sound and lets it pop
            // up on screen; SetPriority plays that role before API 26.
            NotificationImportance importance = NotificationImportance.High;

            NotificationManager notificationManager =
            (NotificationManager)GetSystemService(Context.NotificationService);

            // Channels exist only from API 26; recreating an existing channel keeps its settings.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                NotificationChannel notificationChannel = new NotificationChannel(URGENT_CHANNEL, chanName, importance);

                notificationChannel.EnableVibration(true);
                // Public shows the full title and body on the lock screen.
                notificationChannel.LockscreenVisibility = NotificationVisibility.Public;
                notificationManager.CreateNotificationChannel(notificationChannel);
            }

            // A random id keeps each message as its own notification instead of replacing the last
            // one.
            notificationManager.Notify(new Random().Next(), notificationBuilder.Build());
        }



        // Used by every send method for SetSmallIcon.
        int GetNotificationIcon()
        {
            // API 21 and later draw the small icon as a white silhouette, so the dedicated small
            // icon is used there.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                return ZenvoRo.Droid.Resource.Drawable.icon_small;
            }
            else
            {
                return ZenvoRo.Droid.Resource.Drawable.icon;
            }
        }

        // Same as SendNotification, with the payload icon added as the large icon; the expanded
        // view still shows the full body text.
        void SendNotificationWithIcon(string Title, string Body, Bitmap imgIconBitmap, Intent nev_intent)
        {


            // Same per-notification request code as SendNotification, for the same reason.
            var pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), nev_intent, PendingIntentFlags.UpdateCurrent);

            NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                                   .SetSmallIcon(GetNotificationIcon())
                                   .SetContentTitle(Title)
                                   .SetColor(Android.Graphics.Color.Black)
                                   .SetContentText(Body)
                                   .SetStyle(new NotificationCompat.BigTextStyle().BigText(Body))
                                   .SetLargeIcon(imgIconBitmap)
                                   .SetDefaults((int)NotificationDefaults.All)
                                   .SetPriority(NotificationCompat.PriorityHigh)
                                   .SetAutoCancel(true)
                                   .SetNumber(badge)
                                   .SetChannelId(URGENT_CHANNEL)
                                   .SetContentIntent(pendingIntent);



            NotificationImportance importance = NotificationImportance.High;


            NotificationManager notificationManager =
            (NotificationManager)GetSystemService(Context.NotificationService);

            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                NotificationChannel notificationChannel = new NotificationChannel(URGENT_CHANNEL, chanName, importance);

                notificationChannel.EnableVibration(true);
                notificationChannel.LockscreenVisibility = NotificationVisibility.Public;
                notificationManager.CreateNotificationChannel(notificationChannel);
            }

            notificationManager.Notify(new Random().Next(), notificationBuilder.Build());
        }

        // Picture layout; imgIconBitmap may be null here, as noted at the call in
        // OnMessageReceived.
        void SendNotificationWithAllImg(string Title, string Body, Bitmap imgIconBitmap, Bitmap largeImgBitmap, Intent nev_intent)
        {
            var pendingIntent = PendingIntent.GetActivity(this, new Random().Next(), nev_intent, PendingIntentFlags.UpdateCurrent);


            // SetStyle is called twice and the last call wins, so the BigPictureStyle at the end
            // replaces the BigTextStyle; BigLargeIcon(null) hides the large icon in the expanded
            // view so that only the picture shows there.
            NotificationCompat.Builder notificationBuilder = new NotificationCompat.Builder(this, MainActivity.CHANNEL_ID)
                                  .SetSmallIcon(GetNotificationIcon())
                                  .SetContentTitle(Title)
                                  .SetColor(Android.Graphics.Color.Black)
                                  .SetContentText(Body)
                                  .SetStyle(new NotificationCompat.BigTextStyle().BigText(Body))
                                  .SetLargeIcon(imgIconBitmap)
                                  .SetDefaults((int)NotificationDefaults.All)
                                  .SetPriority(NotificationCompat.PriorityHigh)
                                  .SetAutoCancel(true)
                                  .SetNumber(badge)
                                  .SetChannelId(URGENT_CHANNEL)
                                  .SetContentIntent(pendingIntent)
                                  .SetStyle(new NotificationCompat.BigPictureStyle().BigPicture(largeImgBitmap).BigLargeIcon(null));



            NotificationImportance importance = NotificationImportance.High;


            NotificationManager notificationManager =
            (NotificationManager)GetSystemService(Context.NotificationService);

            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                NotificationChannel notificationChannel = new NotificationChannel(URGENT_CHANNEL, chanName, importance);

                notificationChannel.EnableVibration(true);
                notificationChannel.LockscreenVisibility = NotificationVisibility.Public;
                notificationManager.CreateNotificationChannel(notificationChannel);
            }

            notificationManager.Notify(new Random().Next(), notificationBuilder.Build());

        }

        // Blocking download on the calling thread; returns null on any error or undecodable data,
        // and the caller then falls back to fewer images.
        private Bitmap GetImageBitmapFromUrl(string m_url)
        {
            Bitmap imageBitmap = null;
            URLConnection connection = null;

            try
            {
                var imageUrl = new URL(m_url);
                connection = imageUrl.OpenConnection();
                using (var stream = connection.InputStream)
                {
                    // DecodeStream returns null rather than throwing for data that is not an
                    // image, so a null result can come from either a failed connection or a bad
                    // image.
                    imageBitmap = BitmapFactory.DecodeStream(stream);
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            finally
            {
                (connection as HttpURLConnection)?.Disconnect();
            }
            return imageBitmap;
        }

    }
}
