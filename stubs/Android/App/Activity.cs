// Stand-in for Android.App.Activity and the app's Application/Service: the lifecycle is driven
// for real by the ActivityManager of the stand-in (Host/ActivityManager.cs).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Host;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public partial class Activity : ContextThemeWrapper
    {
        internal ActivityRecord Record;
        Window window;
        internal readonly List<Dialog> Dialogs = new List<Dialog>();

        public Activity() { }
        public Activity(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public virtual Intent Intent { get; set; }
        public bool IsFinishing => Record != null && Record.Finishing;
        public bool IsDestroyed => Record != null && Record.State == ActivityState.Destroyed;
        public Activity Parent => null;
        public Application Application => Process.Application;
        public virtual Window Window => window ??= new Window(this);
        public virtual IWindowManager WindowManager => new WindowManager();
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public virtual View CurrentFocus => Window.CurrentFocus;
        public ComponentName ComponentName => new ComponentName(this, GetType());
        public virtual string LocalClassName => GetType().Name;
        public virtual Java.Lang.ICharSequence TitleFormatted { get; set; }
        public virtual string Title { get => TitleFormatted?.ToString(); set => TitleFormatted = value == null ? null : new Java.Lang.String(value); }
        public virtual ScreenOrientation RequestedOrientation { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { Record.Called = true; }
        protected virtual void OnStart() { Record.Called = true; }
        protected virtual void OnRestart() { Record.Called = true; }
        protected virtual void OnResume() { Record.Called = true; }
        protected virtual void OnPostResume() { }
        protected virtual void OnPause() { Record.Called = true; }
        protected virtual void OnStop() { Record.Called = true; }
        protected virtual void OnDestroy() { Record.Called = true; }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnUserInteraction() { }
        public virtual void OnLowMemory() { }
        public virtual void OnTrimMemory([GeneratedEnum] TrimMemory level) { }
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public virtual bool DispatchTouchEvent(MotionEvent ev) => OnTouchEvent(ev);
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }

        // Entry points the ActivityManager uses; the protected hooks above stay as apps override them.
        internal void PerformCreate(Bundle b) => OnCreate(b);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() { OnResume(); OnPostResume(); }
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
        internal void PerformNewIntent(Intent i) => OnNewIntent(i);
        internal void PerformActivityResult(int code, Result result, Intent data) => OnActivityResult(code, result, data);

        public virtual void SetContentView(int layoutResId) => Window.SetContentView(LayoutInflater.Inflate(layoutResId, null, false));
        public virtual void SetContentView(View view) => Window.SetContentView(view);
        public virtual T FindViewById<T>(int id) where T : View => Window.FindViewById<T>(id);
        public virtual View FindViewById(int id) => Window.FindViewById<View>(id);

        public override void StartActivity(Intent intent) => Process.Activities.Start(this, intent, -1, null);
        public virtual void StartActivity(Intent intent, Bundle options) => Process.Activities.Start(this, intent, -1, options);
        public virtual void StartActivityForResult(Intent intent, int requestCode) => Process.Activities.Start(this, intent, requestCode, null);
        public virtual void StartActivityForResult(Type type, int requestCode) => StartActivityForResult(new Intent(this, type), requestCode);
        public void SetResult([GeneratedEnum] Result resultCode) => SetResult(resultCode, null);
        public void SetResult([GeneratedEnum] Result resultCode, Intent data) { Record.ResultCode = resultCode; Record.ResultData = data; }
        public virtual void Finish() => Process.Activities.Finish(this);
        public virtual void FinishAffinity() => Process.Activities.FinishAffinity(this);
        public virtual void FinishAndRemoveTask() => Process.Activities.FinishAffinity(this);
        /// <summary>
        /// Unlike Android, which sends the task to the background with its activities still alive,
        /// this finishes the activities of the affinity.
        /// </summary>
        public virtual bool MoveTaskToBack(bool nonRoot) { Process.Activities.FinishAffinity(this); return true; }
        /// <summary>
        /// Unlike Android, which plays the given enter and exit animations, this empty body does
        /// nothing.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
        public void RunOnUiThread(Action action)
        {
            if (Process.Loop.IsCurrent) action(); else Process.Loop.Post(action);
        }
        public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);
        public void RequestPermissions(string[] permissions, int requestCode) => Process.Permissions.Ask(this, permissions, requestCode);
        /// <summary>
        /// This always returns false, even after a denial, where Android would return true.
        /// </summary>
        public virtual bool ShouldShowRequestPermissionRationale(string permission) => false;
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        /// <summary>
        /// Unlike Android, which destroys this activity and creates it again, this empty body does
        /// nothing.
        /// </summary>
        public virtual void Recreate() { }
    }

    public partial class Application : ContextWrapper
    {
        public Application() { }
        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public static Context Context => AppProcess.Current.Application;
        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
        /// <summary>
        /// The callback is dropped, so it is never called, unlike Android, which reports each
        /// activity's lifecycle to it.
        /// </summary>
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { }
        public interface IActivityLifecycleCallbacks : IJavaObject { }
    }

    public abstract partial class Service : ContextWrapper
    {
        public Service() { }
        public virtual void OnCreate() { }
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;
        public virtual IBinder OnBind(Intent intent) => null;
        public virtual void OnDestroy() { }
        /// <summary>
        /// Unlike Android, which stops the service and calls OnDestroy, this empty body does
        /// nothing.
        /// </summary>
        public void StopSelf() { }
    }

    public enum StartCommandResult { NotSticky = 2, Sticky = 1 }
    [Flags] public enum StartCommandFlags { None = 0 }
    public interface IBinder : IJavaObject { }
}

namespace Android.Content
{
    public partial class ContextWrapper
    {
        public ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public abstract partial class Context
    {
        protected Context() { }
        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public partial class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(Context context, int themeResId) : base(context) { }
        public ContextThemeWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual void SetTheme(int resid) { }
    }

    public enum TrimMemory { RunningModerate = 5, RunningLow = 10, RunningCritical = 15, UiHidden = 20, Background = 40, Moderate = 60, Complete = 80 }

    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }
}
