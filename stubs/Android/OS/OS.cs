// Stand-in for Android.OS: bundles, the UI thread's Handler and Looper, build version.
using System;
using System.Collections.Generic;
using Android.Host;

namespace Android.OS
{
    public enum BuildVersionCodes { Kitkat = 19, Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, O = 26, P = 28, Q = 29 }

    public static class Build
    {
        public static string Manufacturer => "StandIn";
        public static string Model => "Device";
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
            public static string Release => "10";
        }
    }

    public partial class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Map = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) foreach (var kv in other.Map) Map[kv.Key] = kv.Value; }
        public bool ContainsKey(string key) => Map.ContainsKey(key);
        public ICollection<string> KeySet() => Map.Keys;
        public bool IsEmpty => Map.Count == 0;
        public int Size() => Map.Count;
        public void Remove(string key) => Map.Remove(key);
        public Java.Lang.Object Get(string key) => Map.TryGetValue(key, out var v) ? Wrap(v) : null;
        internal object Raw(string key) => Map.TryGetValue(key, out var v) ? v : null;
        /// <summary>
        /// long, double and float values come back as a String of their text, not as Java.Lang.Long
        /// or Java.Lang.Double as on Android.
        /// </summary>
        static Java.Lang.Object Wrap(object v) => v switch
        {
            null => null,
            Java.Lang.Object o => o,
            string s => s,
            int i => i,
            bool b => b,
            _ => new Java.Lang.String(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)),
        };
        public void PutString(string key, string value) => Map[key] = value;
        public void PutInt(string key, int value) => Map[key] = value;
        public void PutLong(string key, long value) => Map[key] = value;
        public void PutBoolean(string key, bool value) => Map[key] = value;
        public void PutDouble(string key, double value) => Map[key] = value;
        public void PutFloat(string key, float value) => Map[key] = value;
        public void PutStringArray(string key, string[] value) => Map[key] = value;
        public void PutBundle(string key, Bundle value) => Map[key] = value;
        /// <summary>
        /// Any stored value comes back as its text, while Android's getString gives null when the
        /// key holds no String.
        /// </summary>
        public string GetString(string key) => Map.TryGetValue(key, out var v) ? v?.ToString() : null;
        public string GetString(string key, string defaultValue) => GetString(key) ?? defaultValue;
        public int GetInt(string key, int defaultValue = 0) => Map.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public long GetLong(string key, long defaultValue = 0) => Map.TryGetValue(key, out var v) && v is long l ? l : defaultValue;
        public bool GetBoolean(string key, bool defaultValue = false) => Map.TryGetValue(key, out var v) && v is bool b ? b : defaultValue;
        public double GetDouble(string key, double defaultValue = 0) => Map.TryGetValue(key, out var v) && v is double d ? d : defaultValue;
        public string[] GetStringArray(string key) => Map.TryGetValue(key, out var v) ? v as string[] : null;
        public Bundle GetBundle(string key) => Map.TryGetValue(key, out var v) ? v as Bundle : null;
    }

    public interface IParcelable : Android.Runtime.IJavaObject { }

    public partial class Looper : Java.Lang.Object
    {
        internal Looper() { }
        public static Looper MainLooper { get; } = new Looper();
        public static Looper MyLooper() => AppProcess.Current.Loop.IsCurrent ? MainLooper : null;
        public static void Prepare() { }
    }

    /// <summary>Posts to the one UI loop of the process.</summary>
    public partial class Handler : Java.Lang.Object
    {
        readonly Action<Message> callback;
        public Handler() { }
        public Handler(Looper looper) { }
        public Handler(Action<Message> handler) { callback = handler; }
        public virtual void HandleMessage(Message msg) { }
        public void DispatchMessage(Message msg) { if (callback != null) callback(msg); else HandleMessage(msg); }
        public bool SendMessage(Message msg) { msg.Target = this; Loop.Post(() => DispatchMessage(msg), 0, this); return true; }
        static UiLoop Loop => AppProcess.Current.Loop;
        public bool Post(Action action) { Loop.Post(action, 0, this); return true; }
        public bool Post(Java.Lang.IRunnable runnable) { Loop.Post(runnable.Run, 0, runnable); return true; }
        public bool PostDelayed(Action action, long delayMillis) { Loop.Post(action, delayMillis, this); return true; }
        public bool PostDelayed(Java.Lang.IRunnable runnable, long delayMillis) { Loop.Post(runnable.Run, delayMillis, runnable); return true; }
        public void RemoveCallbacks(Java.Lang.IRunnable runnable) => Loop.RemoveCallbacks(runnable);
        /// <summary>
        /// token is ignored, and all posts tagged with this handler are removed; runnables from
        /// Post(IRunnable) are tagged with themselves and stay, unlike Android with a null token.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) => Loop.RemoveCallbacks(this);
    }

    public partial class Message : Java.Lang.Object
    {
        public Handler Target { get; set; }
        public static Message Obtain(Handler h, int what, Java.Lang.Object obj) => new Message { Target = h, What = what, Obj = obj };
        public static Message Obtain(Handler h) => new Message { Target = h };
        /// <summary>Delivers the message to its handler on the UI loop; one without a handler goes nowhere.</summary>
        public void SendToTarget() => Target?.SendMessage(this);
        public int What { get; set; }
        public Java.Lang.Object Obj { get; set; }
    }

    public class CountDownTimer : Java.Lang.Object
    {
        readonly long total, interval;
        long remaining;
        bool cancelled;
        public CountDownTimer(long millisInFuture, long countDownInterval) { total = millisInFuture; interval = countDownInterval; }
        public virtual void OnTick(long millisUntilFinished) { }
        public virtual void OnFinish() { }
        public CountDownTimer Start()
        {
            cancelled = false; remaining = total;
            // Runs the first tick at once on the caller's thread, where Android delivers it
            // through its handler.
            Tick();
            return this;
        }
        /// <summary>
        /// Ticks even when less than one interval remains: with 1000 and 300, OnTick gets 1000,
        /// 700, 400 and 100, while Android skips that last tick.
        /// </summary>
        void Tick()
        {
            if (cancelled) return;
            if (remaining <= 0) { OnFinish(); return; }
            OnTick(remaining);
            var step = Math.Min(interval, remaining);
            remaining -= step;
            AppProcess.Current.Loop.Post(Tick, step, this);
        }
        public void Cancel() { cancelled = true; AppProcess.Current.Loop.RemoveCallbacks(this); }
    }
}
