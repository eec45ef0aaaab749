// Stand-in for Android.Content: contexts, intents and shared preferences. Every context of the
// app reaches the one AppProcess of the device (Host/AppProcess.cs).
using System;
using System.Collections.Generic;
using Android.Content.PM;
using Android.Content.Res;
using Android.Host;
using Android.OS;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0, Append = 32768, WorldReadable = 1, WorldWriteable = 2 }

    public abstract partial class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string LayoutInflaterService = "layout_inflater";
        public const string WindowService = "window";
        public const string AlarmService = "alarm";
        public const string ClipboardService = "clipboard";
        public const string TelephonyService = "phone";
        public const string VibratorService = "vibrator";
        public const string ActivityService = "activity";

        internal static AppProcess Process => AppProcess.Current;

        public virtual Resources Resources => Process.Resources;
        public virtual AssetManager Assets => Process.Assets;
        public virtual string PackageName => Process.PackageName;
        public virtual PackageManager PackageManager => Process.PackageManager;
        public virtual Context ApplicationContext => Process.Application;
        public virtual Java.IO.File FilesDir => new Java.IO.File(Process.FilesDir);
        public virtual Java.IO.File CacheDir => new Java.IO.File(Process.CacheDir);
        /// <summary>
        /// A new resolver is made on every call, whereas Android hands back one resolver per
        /// context.
        /// </summary>
        public virtual ContentResolver ContentResolver => new ContentResolver();
        public virtual Resources.Theme Theme => new Resources.Theme();

        /// <summary>
        /// The mode is ignored here, whereas Android since API 24 throws SecurityException for
        /// WorldReadable and WorldWriteable.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Process.Preferences(name);

        public virtual Java.Lang.Object GetSystemService(string name) => Process.SystemService(name, this) ?? name switch
        {
            ActivityService => new Android.App.ActivityManager(),
            _ => null,
        };

        public virtual void StartActivity(Intent intent) => Process.Activities.Start(this, intent, -1, null);
        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual ComponentName StartService(Intent service) => Process.StartService(this, service);
        public virtual void SendBroadcast(Intent intent) => Process.SendBroadcast(this, intent);

        public string GetString(int resId) => Resources.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
        /// <summary>
        /// Gives plain text, whereas Android's GetText keeps any styling spans of the string
        /// resource.
        /// </summary>
        public Java.Lang.ICharSequence GetText(int resId) => new Java.Lang.String(Resources.GetString(resId));

        public virtual Permission CheckSelfPermission(string permission) => Process.Permissions.Check(permission);
    }

    public partial class ContextWrapper : Context
    {
        public ContextWrapper() { }
        /// <summary>
        /// Only stores the base context: unlike Android's ContextWrapper, no member delegates to
        /// it, so every call still reaches the shared process.
        /// </summary>
        public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
        public Context BaseContext { get; private set; }
    }

    public partial class ContentResolver : Java.Lang.Object
    {
        /// <summary>The device's providers hold no rows (no contacts, no media): every query gives an empty cursor.</summary>
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
            => new Android.Database.EmptyCursor(projection);
    }

    public partial class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type type) { Type = type; ClassName = type.FullName; PackageName = context?.PackageName; }
        public ComponentName(string package, string className) { PackageName = package; ClassName = className; }
        public Type Type { get; }
        public string ClassName { get; }
        public string PackageName { get; }
        public string ShortClassName => Type?.Name ?? ClassName;
    }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        MultipleTask = 0x08000000,
        ClearTop = 0x04000000,
        ForwardResult = 0x02000000,
        NoAnimation = 0x00010000,
        ReorderToFront = 0x00020000,
        ClearTask = 0x00008000,
        GrantReadUriPermission = 1,
        ExcludeFromRecents = 0x00800000,
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionPick = "android.intent.action.PICK";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        Bundle extras = new Bundle();
        public readonly List<string> CategoryList = new List<string>();

        public Intent() { }
        public Intent(Context context, Type type) { Component = new ComponentName(context, type); }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Intent other)
        {
            Action = other.Action; Data = other.Data; Component = other.Component; Flags = other.Flags; Type = other.Type;
            // Package is not copied here, unlike Android's copy constructor, so a copied intent
            // loses its target package.
            extras = new Bundle(other.extras); CategoryList.AddRange(other.CategoryList);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string DataString => Data?.ToString();
        public ComponentName Component { get; set; }
        public ActivityFlags Flags { get; set; }
        public string Type { get; set; }
        public string Package { get; set; }
        /// <summary>
        /// Hands out the live bundle, so changing it changes the intent; Android returns a copy,
        /// and null only when no extras were ever set, not when they are empty.
        /// </summary>
        public Bundle Extras => extras.IsEmpty ? null : extras;
        public ICollection<string> Categories => CategoryList;

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetPackage(string package) { Package = package; return this; }
        public Intent SetClass(Context context, Type type) { Component = new ComponentName(context, type); return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent AddCategory(string category) { CategoryList.Add(category); return this; }
        public Intent PutExtras(Bundle bundle) { foreach (var kv in bundle.Map) extras.Map[kv.Key] = kv.Value; return this; }
        public Intent ReplaceExtras(Bundle bundle) { extras = new Bundle(bundle); return this; }

        public Intent PutExtra(string name, string value) { extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, int value) { extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, long value) { extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, bool value) { extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, double value) { extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, float value) { extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, string[] value) { extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, Bundle value) { extras.Map[name] = value; return this; }
        public Intent PutExtra(string name, IParcelable value) { extras.Map[name] = value; return this; }

        public bool HasExtra(string name) => extras.ContainsKey(name);
        public string GetStringExtra(string name) => extras.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => extras.GetInt(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => extras.GetLong(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras.GetBoolean(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => extras.GetDouble(name, defaultValue);
        public string[] GetStringArrayExtra(string name) => extras.GetStringArray(name);
        public Bundle GetBundleExtra(string name) => extras.GetBundle(name);
        internal IEnumerable<KeyValuePair<string, object>> AllExtras => extras.Map;

        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.extras.Map[ExtraIntent] = target;
            chooser.extras.Map[ExtraTitle] = title;
            return chooser;
        }
        public static Intent CreateChooser(Intent target, Java.Lang.ICharSequence title) => CreateChooser(target, title?.ToString());

        public override string ToString() => Host.Describe.Intent(this);
    }

    public interface IDialogInterface : Android.Runtime.IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    public interface IDialogInterfaceOnClickListener : Android.Runtime.IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnDismissListener : Android.Runtime.IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnCancelListener : Android.Runtime.IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        bool GetBoolean(string key, bool defValue);
        bool Contains(string key);
        IDictionary<string, object> All { get; }
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }

    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
            => AppProcess.Current.Preferences(AppProcess.Current.PackageName + "_preferences");
    }
}

namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        /// <summary>
        /// A null parent throws here, while Java then takes the child as the whole path.
        /// </summary>
        public File(File parent, string child) { Path = System.IO.Path.Combine(parent.Path, child); }
        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        /// <summary>
        /// Always returns true, unlike Java, which returns false when the directory already exists
        /// or cannot be made.
        /// </summary>
        public bool Mkdirs() { System.IO.Directory.CreateDirectory(Path); return true; }
        /// <summary>
        /// Only files are deleted here; Java also deletes an empty directory.
        /// </summary>
        public bool Delete() { if (System.IO.File.Exists(Path)) { System.IO.File.Delete(Path); return true; } return false; }
        public override string ToString() => Path;
    }
}
