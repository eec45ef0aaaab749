// Part of the Android stand-in: the installed app's process and the system services it talks to
// (activity stack, permissions, preferences, notifications, toasts, the browser). One per
// AssemblyLoadContext, so a device restart starts a fresh process with the data folder kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Host
{
    public sealed partial class AppProcess
    {
        public static AppProcess Current { get; private set; }

        public Assembly AppAssembly { get; }
        public string DataDir { get; }
        public string FilesDir => Dir("files");
        public string CacheDir => Dir("cache");
        /// <summary>Base address the device's network sends every request to; null = offline.</summary>
        public string NetworkBase { get; set; }
        public bool Online => !string.IsNullOrEmpty(NetworkBase);

        public UiLoop Loop { get; } = new UiLoop();
        public Manifest Manifest { get; }
        public ResourceTable ResourceTable { get; }
        public Resources Resources { get; }
        public AssetManager Assets { get; }
        public PackageManager PackageManager { get; }
        public string PackageName => Manifest.Package;
        public Application Application { get; private set; }
        public ActivityManager Activities { get; }
        public PermissionService Permissions { get; }
        public readonly List<string> Toasts = new List<string>();
        public readonly List<string> Log = new List<string>();
        /// <summary>Intents no activity of the app answers (browser, mail, dialer, market).</summary>
        public readonly List<Intent> ExternalIntents = new List<Intent>();
        public readonly List<string> Crashes = new List<string>();
        readonly Dictionary<string, SharedPreferencesFile> prefs = new Dictionary<string, SharedPreferencesFile>();

        public AppProcess(Assembly app, string dataDir, string networkBase)
        {
            Current = this;
            AppAssembly = app;
            DataDir = dataDir;
            Directory.CreateDirectory(dataDir);
            NetworkBase = networkBase;
            Manifest = new Manifest(app);
            ResourceTable = new ResourceTable(app);
            Resources = new Resources(ResourceTable);
            Assets = new AssetManager(app);
            PackageManager = new PackageManager(Manifest);
            Activities = new ActivityManager(this);
            Permissions = new PermissionService(Path.Combine(dataDir, "permissions.txt"));
            // As on Android, what the app writes to the console goes to the device log.
            Console.SetOut(new LogcatWriter(this));
            Loop.OnError = e =>
            {
                Crashes.Add(e.GetType().FullName + ": " + e.Message);
                Log.Add("CRASH " + e);
            };
            Loop.Invoke(() =>
            {
                Application = Manifest.ApplicationType != null ? (Application)Activator.CreateInstance(Manifest.ApplicationType) : new Application();
                Application.OnCreate();
            });
        }

        string Dir(string name)
        {
            var path = Path.Combine(DataDir, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public ISharedPreferences Preferences(string name)
        {
            lock (prefs)
            {
                if (!prefs.TryGetValue(name, out var p))
                    prefs[name] = p = new SharedPreferencesFile(Path.Combine(Dir("shared_prefs"), name + ".json"));
                return p;
            }
        }

        public Java.Lang.Object SystemService(string name, Context context) => name switch
        {
            Context.ConnectivityService => new Android.Net.ConnectivityManager(),
            Context.InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
            Context.NotificationService => Notifications,
            Context.LayoutInflaterService => Android.Views.LayoutInflater.From(context),
            Context.WindowService => new Android.Views.WindowManager(),
            Context.AlarmService => new AlarmManager(),
            _ => null,
        };

        public NotificationManager Notifications { get; } = new NotificationManager();

        public ComponentName StartService(Context context, Intent intent)
        {
            var type = intent.Component?.Type;
            // An intent without a component is silently ignored here, while Android throws
            // IllegalArgumentException for an implicit service intent.
            if (type == null) return null;
            Loop.Post(() =>
            {
                // Every call builds a new instance and runs OnCreate again, always with start id
                // 0. Android reuses a running service, calls onCreate once and numbers each start.
                var service = (Service)Activator.CreateInstance(type);
                service.OnCreate();
                service.OnStartCommand(intent, 0, 0);
            });
            return intent.Component;
        }

        public void SendBroadcast(Context context, Intent intent)
        {
            var type = intent.Component?.Type;
            // Only an intent with a component is delivered. Android also hands implicit broadcasts
            // to receivers registered for them.
            if (type == null) return;
            Loop.Post(() => ((BroadcastReceiver)Activator.CreateInstance(type)).OnReceive(Application, intent));
        }

        public void Toast(string text)
        {
            lock (Toasts) Toasts.Add(text);
        }

        public void Stop()
        {
            Loop.Stop();
            if (Current == this) Current = null;
        }
    }

    sealed class LogcatWriter : TextWriter
    {
        readonly AppProcess process;
        readonly System.Text.StringBuilder line = new System.Text.StringBuilder();
        public LogcatWriter(AppProcess process) { this.process = process; }
        public override System.Text.Encoding Encoding => System.Text.Encoding.UTF8;
        public override void Write(char value)
        {
            lock (line)
            {
                if (value == '\n') { lock (process.Log) process.Log.Add("I/mono-stdout: " + line); line.Clear(); }
                else if (value != '\r') line.Append(value);
            }
        }
    }

    /// <summary>What Xamarin's build writes into AndroidManifest.xml from the app's attributes.</summary>
    public sealed class Manifest
    {
        public string Package { get; } = "com.app";
        public string VersionName { get; } = "1.0";
        public int VersionCode { get; } = 1;
        public Type Launcher { get; }
        public Type ApplicationType { get; }
        public readonly List<Type> ActivityTypes = new List<Type>();
        public readonly Dictionary<Type, ActivityAttribute> ActivityAttributes = new Dictionary<Type, ActivityAttribute>();
        public readonly List<(Type Type, IntentFilterAttribute Filter)> Filters = new List<(Type, IntentFilterAttribute)>();
        public readonly List<Type> Services = new List<Type>();
        public readonly List<Type> Receivers = new List<Type>();

        public Manifest(Assembly app)
        {
            using (var stream = app.GetManifestResourceStream("AndroidManifest.xml"))
            {
                if (stream != null)
                {
                    var doc = System.Xml.Linq.XDocument.Load(stream);
                    System.Xml.Linq.XNamespace android = "http://schemas.android.com/apk/res/android";
                    Package = (string)doc.Root.Attribute("package") ?? Package;
                    VersionName = (string)doc.Root.Attribute(android + "versionName") ?? VersionName;
                    int.TryParse((string)doc.Root.Attribute(android + "versionCode"), out var code);
                    VersionCode = code;
                }
            }
            Type[] types;
            try { types = app.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            foreach (var type in types)
            {
                var activity = type.GetCustomAttribute<ActivityAttribute>(false);
                if (activity != null)
                {
                    ActivityTypes.Add(type);
                    ActivityAttributes[type] = activity;
                    if (activity.MainLauncher) Launcher = type;
                }
                if (type.GetCustomAttribute<ServiceAttribute>(false) != null) Services.Add(type);
                if (type.GetCustomAttribute<BroadcastReceiverAttribute>(false) != null) Receivers.Add(type);
                if (type.GetCustomAttribute<ApplicationAttribute>(false) != null) ApplicationType = type;
                foreach (var filter in type.GetCustomAttributes<IntentFilterAttribute>(false))
                    Filters.Add((type, filter));
            }
        }

        /// <summary>The app's component whose intent filter matches, as the system resolves an implicit intent.</summary>
        public Type Resolve(Intent intent, Func<Type, bool> kind)
        {
            foreach (var (type, f) in Filters)
            {
                // Categories and MIME types are not checked here, while Android also requires the
                // filter to list every category of the intent. For an implicit start it must list
                // the default category too. The first matching filter in type order wins, where
                // Android offers a chooser when several match.
                if (!kind(type) || f.Actions == null || !f.Actions.Contains(intent.Action)) continue;
                var uri = intent.Data;
                var schemes = Join(f.DataScheme, f.DataSchemes);
                var hosts = Join(f.DataHost, f.DataHosts);
                var prefixes = Join(f.DataPathPrefix, f.DataPathPrefixes);
                if (uri == null) { if (schemes.Count == 0) return type; continue; }
                // A filter with no scheme still matches an intent that carries data here.
                // Android's filter with no data matches only intents without data.
                if (schemes.Count > 0 && !schemes.Contains(uri.Scheme)) continue;
                if (hosts.Count > 0 && !hosts.Contains(uri.Host)) continue;
                if (prefixes.Count > 0 && !prefixes.Any(p => (uri.Path ?? "").StartsWith(p, StringComparison.Ordinal))) continue;
                return type;
            }
            return null;
        }

        static List<string> Join(string one, string[] many)
        {
            var list = new List<string>();
            if (!string.IsNullOrEmpty(one)) list.Add(one);
            if (many != null) list.AddRange(many);
            return list;
        }
    }

    /// <summary>Runtime permissions: granted ones are kept in the data folder; a request waits for allow or deny.</summary>
    public sealed class PermissionService
    {
        readonly string file;
        readonly HashSet<string> granted = new HashSet<string>();
        public sealed class Request { public Activity Activity; public string[] Permissions; public int Code; }
        public readonly List<Request> Pending = new List<Request>();

        public PermissionService(string file)
        {
            this.file = file;
            if (File.Exists(file)) foreach (var line in File.ReadAllLines(file)) if (line.Length > 0) granted.Add(line);
        }

        /// <summary>
        /// Only permissions granted through Answer count here, while Android reports a normal
        /// permission declared in the manifest as granted.
        /// </summary>
        public Permission Check(string permission) => granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        public void Ask(Activity activity, string[] permissions, int code)
        {
            // The request waits for Answer even when every permission is already granted, while
            // Android then returns the result without a prompt.
            lock (Pending) Pending.Add(new Request { Activity = activity, Permissions = permissions, Code = code });
        }

        /// <summary>Answers the oldest prompt, as a person taps Allow or Deny.</summary>
        public bool Answer(bool allow)
        {
            Request request;
            lock (Pending)
            {
                if (Pending.Count == 0) return false;
                request = Pending[0];
                Pending.RemoveAt(0);
            }
            if (allow)
            {
                foreach (var p in request.Permissions) granted.Add(p);
                File.WriteAllLines(file, granted);
            }
            var results = request.Permissions.Select(p => allow ? Permission.Granted : Permission.Denied).ToArray();
            AppProcess.Current.Loop.Post(() => request.Activity.OnRequestPermissionsResult(request.Code, request.Permissions, results));
            return true;
        }
    }

    /// <summary>A SharedPreferences file: a JSON object of typed values in the data folder.</summary>
    sealed class SharedPreferencesFile : Java.Lang.Object, ISharedPreferences
    {
        readonly string path;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public SharedPreferencesFile(string path)
        {
            this.path = path;
            if (!File.Exists(path)) return;
            using var doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(path));
            foreach (var p in doc.RootElement.EnumerateObject())
            {
                var kind = p.Value.GetProperty("t").GetString();
                var v = p.Value.GetProperty("v");
                values[p.Name] = kind switch
                {
                    "s" => v.GetString(),
                    "i" => v.GetInt32(),
                    "l" => v.GetInt64(),
                    "f" => v.GetSingle(),
                    "b" => v.GetBoolean(),
                    _ => null,
                };
            }
        }

        /// <summary>
        /// A stored value of another type gives the default here (null in GetString), while Android
        /// throws ClassCastException.
        /// </summary>
        T Get<T>(string key, T def) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : def; }
        public string GetString(string key, string defValue) { lock (values) return values.TryGetValue(key, out var v) ? v as string : defValue; }
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
        public ISharedPreferencesEditor Edit() => new Editor(this);

        void Save()
        {
            using var stream = File.Create(path);
            using var w = new System.Text.Json.Utf8JsonWriter(stream, new System.Text.Json.JsonWriterOptions { Indented = true });
            w.WriteStartObject();
            foreach (var kv in values)
            {
                w.WriteStartObject(kv.Key);
                switch (kv.Value)
                {
                    case string s: w.WriteString("t", "s"); w.WriteString("v", s); break;
                    case int i: w.WriteString("t", "i"); w.WriteNumber("v", i); break;
                    case long l: w.WriteString("t", "l"); w.WriteNumber("v", l); break;
                    case float f: w.WriteString("t", "f"); w.WriteNumber("v", f); break;
                    case bool b: w.WriteString("t", "b"); w.WriteBoolean("v", b); break;
                    default: w.WriteString("t", "n"); w.WriteNull("v"); break;
                }
                w.WriteEndObject();
            }
            w.WriteEndObject();
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferencesFile file;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            readonly HashSet<string> removed = new HashSet<string>();
            bool clear;
            public Editor(SharedPreferencesFile file) { this.file = file; }
            ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; removed.Remove(key); return this; }
            public ISharedPreferencesEditor PutString(string key, string value) => value == null ? Remove(key) : Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) { removed.Add(key); changes.Remove(key); return this; }
            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            public bool Commit()
            {
                lock (file.values)
                {
                    if (clear) file.values.Clear();
                    foreach (var key in removed) file.values.Remove(key);
                    foreach (var kv in changes) file.values[kv.Key] = kv.Value;
                    file.Save();
                }
                // Always true here. A failed write throws from Save instead of giving false as
                // Android's commit does.
                return true;
            }
            /// <summary>
            /// The file is written before Apply returns, while Android's apply writes to disk in
            /// the background.
            /// </summary>
            public void Apply() => Commit();
        }
    }
}
