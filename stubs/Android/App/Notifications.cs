// Stand-in for Android.App notifications, pending intents and alarms. The device lists the posted
// notifications and fires a notification's PendingIntent when a person taps it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Graphics;
using Android.Host;

namespace Android.App
{
    [Flags] public enum PendingIntentFlags { OneShot = 1073741824, NoCreate = 536870912, CancelCurrent = 268435456, UpdateCurrent = 134217728, Immutable = 67108864 }
    [Flags] public enum NotificationDefaults { Sound = 1, Vibrate = 2, Lights = 4, All = -1 }
    public enum NotificationImportance { Unspecified = -1000, None = 0, Min = 1, Low = 2, Default = 3, High = 4, Max = 5 }
    public enum NotificationVisibility { Secret = -1, Private = 0, Public = 1 }
    [Flags] public enum NotificationFlags { AutoCancel = 16 }
    public enum AlarmType { RtcWakeup = 0, Rtc = 1, ElapsedRealtimeWakeup = 2, ElapsedRealtime = 3 }

    /// <summary>
    /// As on Android, the system keeps one PendingIntent for each kind, request code and intent (equal but for
    /// its extras): asking again gives that same one, whose intent UpdateCurrent overwrites with the new extras;
    /// CancelCurrent makes a new one, NoCreate gives null when there is none.
    /// </summary>
    public partial class PendingIntent : Java.Lang.Object
    {
        static readonly ConditionalWeakTable<AppProcess, List<PendingIntent>> kept = new ConditionalWeakTable<AppProcess, List<PendingIntent>>();
        readonly Context context;
        public Intent Intent { get; }
        readonly bool broadcast;
        readonly int requestCode;
        PendingIntent(Context context, int requestCode, Intent intent, bool broadcast) { this.context = context; this.requestCode = requestCode; Intent = new Intent(intent); this.broadcast = broadcast; }
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(context, requestCode, intent, flags, false);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => Get(context, requestCode, intent, flags, true);

        static PendingIntent Get(Context context, int requestCode, Intent intent, PendingIntentFlags flags, bool broadcast)
        {
            var list = kept.GetValue(AppProcess.Current, _ => new List<PendingIntent>());
            lock (list)
            {
                var existing = list.FirstOrDefault(p => p.broadcast == broadcast && p.requestCode == requestCode && FilterEquals(p.Intent, intent));
                // The replaced PendingIntent object still works when sent, while Android cancels
                // it.
                if (existing != null && flags.HasFlag(PendingIntentFlags.CancelCurrent)) { list.Remove(existing); existing = null; }
                if (existing != null)
                {
                    if (flags.HasFlag(PendingIntentFlags.UpdateCurrent)) existing.Intent.ReplaceExtras(intent.Extras);
                    return existing;
                }
                if (flags.HasFlag(PendingIntentFlags.NoCreate)) return null;
                var created = new PendingIntent(context, requestCode, intent, broadcast);
                list.Add(created);
                return created;
            }
        }

        /// <summary>Intent.filterEquals: action, data, type, package, component and categories; extras do not count.</summary>
        static bool FilterEquals(Intent a, Intent b) => a.Action == b.Action && Equals(a.Data?.ToString(), b.Data?.ToString()) && a.Type == b.Type && a.Package == b.Package
            && a.Component?.PackageName == b.Component?.PackageName && a.Component?.ClassName == b.Component?.ClassName && a.CategoryList.OrderBy(c => c).SequenceEqual(b.CategoryList.OrderBy(c => c));

        /// <summary>
        /// OneShot is not stored, so a PendingIntent can be sent any number of times, unlike
        /// Android, which allows a single send.
        /// </summary>
        public void Send()
        {
            var app = AppProcess.Current.Application;
            if (broadcast) app.SendBroadcast(Intent);
            else app.StartActivity(new Intent(Intent).AddFlags(ActivityFlags.NewTask));
        }
        /// <summary>
        /// Unlike Android, this empty body leaves the PendingIntent in the kept list, so a later
        /// NoCreate request still returns it and Send still works.
        /// </summary>
        public void Cancel() { }
    }

    public partial class Notification : Java.Lang.Object
    {
        public string ChannelId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string BigText { get; set; }
        public int Number { get; set; }
        public int SmallIcon { get; set; }
        public Bitmap LargeIcon { get; set; }
        public Bitmap BigPicture { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public bool AutoCancel { get; set; }
        public int Priority { get; set; }
        public int Color { get; set; }
    }

    public partial class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public NotificationChannel(string id, Java.Lang.ICharSequence name, NotificationImportance importance) : this(id, name?.ToString(), importance) { }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        /// <summary>
        /// This and the other channel setters below ignore their arguments; the settings are
        /// neither kept nor applied.
        /// </summary>
        public void EnableLights(bool lights) { }
        public void EnableVibration(bool vibration) { }
        public void SetShowBadge(bool showBadge) { }
        public void SetSound(Android.Net.Uri sound, Java.Lang.Object audioAttributes) { }
        public void SetVibrationPattern(long[] pattern) { }
    }

    /// <summary>The status bar: notifications posted by id, and the channels they are posted on.</summary>
    public partial class NotificationManager : Java.Lang.Object
    {
        public readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
        public readonly List<(int Id, Notification Notification)> Posted = new List<(int, Notification)>();
        public void CreateNotificationChannel(NotificationChannel channel) { lock (Posted) Channels[channel.Id] = channel; }
        public NotificationChannel GetNotificationChannel(string id) { lock (Posted) return Channels.TryGetValue(id, out var c) ? c : null; }
        public void Notify(int id, Notification notification)
        {
            lock (Posted)
            {
                Posted.RemoveAll(p => p.Id == id);
                Posted.Add((id, notification));
            }
        }
        /// <summary>
        /// The tag is ignored, so tagged and untagged notifications with the same id replace each
        /// other here. Android keys posted notifications by tag and id together.
        /// </summary>
        public void Notify(string tag, int id, Notification notification) => Notify(id, notification);
        public void Cancel(int id) { lock (Posted) Posted.RemoveAll(p => p.Id == id); }
        public void CancelAll() { lock (Posted) Posted.Clear(); }
        public static NotificationManager FromContext(Context context) => AppProcess.Current.Notifications;
    }

    /// <summary>Alarms are recorded; the device does not fire them.</summary>
    public partial class AlarmManager : Java.Lang.Object
    {
        /// <summary>
        /// Android delivers the operation at the trigger time; these empty bodies neither store nor
        /// fire it.
        /// </summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation) { }
        public void SetRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) { }
        public void SetInexactRepeating(AlarmType type, long triggerAtMillis, long intervalMillis, PendingIntent operation) { }
        public void Cancel(PendingIntent operation) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool Exported { get; set; }
        public bool NoHistory { get; set; }
        public bool HardwareAccelerated { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public Android.Views.SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public string Name { get; set; }
        public bool Exported { get; set; }
        public bool Enabled { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string[] DataSchemes { get; set; }
        public string DataHost { get; set; }
        public string[] DataHosts { get; set; }
        public string DataPathPrefix { get; set; }
        public string[] DataPathPrefixes { get; set; }
        public string DataPath { get; set; }
        public string DataMimeType { get; set; }
        public bool AutoVerify { get; set; }
        public string Label { get; set; }
        public int Priority { get; set; }
    }
}

namespace Android.Content
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
        public string Name { get; set; }
    }
}
