// Part of the Android stand-in: the activity back stack and its lifecycle, as the system runs it.
// Every transition runs on the UI loop after the call that asked for it returns.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Host
{
    public enum ActivityState { Initialized, Created, Started, Resumed, Paused, Stopped, Destroyed }

    public sealed class ActivityRecord
    {
        public Activity Activity;
        public ActivityState State;
        public bool Finishing;
        public Activity Caller;
        public int RequestCode = -1;
        public Result ResultCode = Result.Canceled;
        public Intent ResultData;
        public bool Called;
    }

    public sealed class ActivityManager
    {
        readonly AppProcess process;
        public readonly List<ActivityRecord> Stack = new List<ActivityRecord>();

        public ActivityManager(AppProcess process) { this.process = process; }

        public Activity Top => Stack.LastOrDefault(r => !r.Finishing)?.Activity;
        /// <summary>The system's apps (browser, mail…) opened in front of this one, the newest last.</summary>
        public readonly List<Intent> Outside = new List<Intent>();
        public Activity Resumed => Stack.LastOrDefault(r => r.State == ActivityState.Resumed)?.Activity;

        /// <summary>Starts the activity an intent names or whose filter matches; other intents go to the system's apps.</summary>
        public void Start(Context from, Intent intent, int requestCode, Bundle options)
        {
            var type = intent.Component?.Type ?? process.Manifest.Resolve(intent, t => process.Manifest.ActivityTypes.Contains(t));
            if (type == null)
            {
                // Once an intent has an action it is never refused here, even when Shell.AppFor
                // finds no app for it. Android throws ActivityNotFoundException when nothing on
                // the device resolves the intent.
                if (intent.Component != null || string.IsNullOrEmpty(intent.Action))
                    throw new ActivityNotFoundException("No Activity found to handle " + intent);
                lock (process.ExternalIntents) process.ExternalIntents.Add(intent);
                if (Shell.AppFor(intent) != null)
                    process.Loop.Post(() =>
                    {
                        // Another app comes to the front: this one's screen pauses and stops until back returns to it.
                        Outside.Add(intent);
                        var resumed = Resumed;
                        if (resumed == null) return;
                        Pause(resumed.Record);
                        Step(resumed.Record, ActivityState.Stopped, resumed.PerformStop, "onStop");
                    });
                return;
            }
            if (!process.Manifest.ActivityTypes.Contains(type))
                throw new ActivityNotFoundException("Unable to find explicit activity class " + type.FullName + "; have you declared this activity in your AndroidManifest.xml?");
            var caller = from as Activity;
            process.Loop.Post(() => Launch(type, intent, caller, requestCode));
        }

        void Launch(Type type, Intent intent, Activity caller, int requestCode)
        {
            Outside.Clear();
            var flags = intent.Flags;
            var launchMode = process.Manifest.ActivityAttributes[type].LaunchMode;
            bool singleTop = flags.HasFlag(ActivityFlags.SingleTop) || launchMode == Android.Content.PM.LaunchMode.SingleTop;
            if (flags.HasFlag(ActivityFlags.ClearTask) && flags.HasFlag(ActivityFlags.NewTask))
            {
                foreach (var r in Stack) r.Finishing = true;
            }
            else if (flags.HasFlag(ActivityFlags.ClearTop) || launchMode == Android.Content.PM.LaunchMode.SingleTask)
            {
                var existing = Stack.LastOrDefault(r => !r.Finishing && r.Activity.GetType() == type);
                if (existing != null)
                {
                    foreach (var r in Stack.Skip(Stack.IndexOf(existing) + 1)) r.Finishing = true;
                    if (singleTop || launchMode == Android.Content.PM.LaunchMode.SingleTask)
                    {
                        Settle(existing.Activity, intent);
                        return;
                    }
                    existing.Finishing = true;
                }
            }
            else if (singleTop && Top != null && Top.GetType() == type)
            {
                Settle(Top, intent);
                return;
            }

            var previous = Resumed;
            if (previous != null) Pause(previous.Record);
            var activity = (Activity)Activator.CreateInstance(type);
            var record = new ActivityRecord { Activity = activity, Caller = caller, RequestCode = requestCode };
            activity.Record = record;
            activity.Intent = intent;
            Stack.Add(record);
            Step(record, ActivityState.Created, () => activity.PerformCreate(null), "onCreate");
            if (record.State == ActivityState.Destroyed) return;
            if (!record.Finishing)
            {
                Step(record, ActivityState.Started, activity.PerformStart, "onStart");
                Step(record, ActivityState.Resumed, activity.PerformResume, "onResume");
                // Focus is reported only here, at first launch. An activity that loses the front,
                // or comes back through Cleanup or Settle, gets no OnWindowFocusChanged call,
                // unlike Android.
                activity.OnWindowFocusChanged(true);
            }
            Cleanup();
        }

        /// <summary>An existing instance gets the intent: those above it are finished, it gets OnNewIntent and resumes.</summary>
        void Settle(Activity activity, Intent intent)
        {
            var resumed = Resumed;
            if (resumed != null) Pause(resumed.Record);
            activity.PerformNewIntent(intent);
            Cleanup();
        }

        public void Finish(Activity activity)
        {
            var record = activity.Record;
            if (record == null || record.Finishing) return;
            record.Finishing = true;
            process.Loop.Post(Cleanup);
        }

        public void FinishAffinity(Activity activity)
        {
            var index = Stack.IndexOf(activity.Record);
            for (int i = 0; i <= index; i++) Stack[i].Finishing = true;
            process.Loop.Post(Cleanup);
        }

        /// <summary>Destroys finished activities, brings the top one back to the front and hands results back.</summary>
        void Cleanup()
        {
            var finishing = Stack.Where(r => r.Finishing && r.State != ActivityState.Destroyed).ToList();
            foreach (var r in finishing.Where(r => r.State == ActivityState.Resumed)) Pause(r);
            var top = Stack.LastOrDefault(r => !r.Finishing);
            foreach (var r in finishing)
            {
                if (r.Caller != null && r.RequestCode >= 0 && r.Caller.Record != null && !r.Caller.Record.Finishing)
                {
                    var caller = r.Caller;
                    var code = r.RequestCode;
                    r.RequestCode = -1;
                    Run(caller.Record, () => caller.PerformActivityResult(code, r.ResultCode, r.ResultData), "onActivityResult");
                }
            }
            if (top != null && top.State != ActivityState.Resumed)
            {
                if (top.State == ActivityState.Stopped)
                {
                    Run(top, top.Activity.PerformRestart, "onRestart");
                    Step(top, ActivityState.Started, top.Activity.PerformStart, "onStart");
                }
                if (top.State == ActivityState.Created) Step(top, ActivityState.Started, top.Activity.PerformStart, "onStart");
                Step(top, ActivityState.Resumed, top.Activity.PerformResume, "onResume");
            }
            foreach (var r in Stack.Where(r => r != top && (r.State == ActivityState.Paused || r.State == ActivityState.Started)).ToList())
                Step(r, ActivityState.Stopped, r.Activity.PerformStop, "onStop");
            foreach (var r in finishing)
            {
                foreach (var d in r.Activity.Dialogs.ToList()) d.Dismiss();
                Step(r, ActivityState.Destroyed, r.Activity.PerformDestroy, "onDestroy");
                Stack.Remove(r);
            }
        }

        void Pause(ActivityRecord r) => Step(r, ActivityState.Paused, r.Activity.PerformPause, "onPause");

        void Step(ActivityRecord r, ActivityState state, Action hook, string name)
        {
            if (r.State == ActivityState.Destroyed) return;
            r.State = state;
            Run(r, hook, name);
        }

        void Run(ActivityRecord r, Action hook, string name)
        {
            r.Called = false;
            hook();
            if (!r.Called && name != "onActivityResult" && name != "onNewIntent")
                throw new Exception("SuperNotCalledException: Activity " + r.Activity.GetType().Name + " did not call through to super." + name + "()");
        }

        /// <summary>The back key: a dialog that can be cancelled closes, otherwise the top activity handles it.</summary>
        public void Back()
        {
            if (Outside.Count > 0)
            {
                Outside.RemoveAt(Outside.Count - 1);
                if (Outside.Count == 0) Cleanup();
                return;
            }
            var top = Top;
            if (top == null) return;
            var dialog = top.Dialogs.LastOrDefault(d => d.IsShowing);
            if (dialog != null) { if (dialog.Cancelable) dialog.Cancel(); return; }
            top.OnBackPressed();
        }

        /// <summary>Stops every activity, as when the process is killed.</summary>
        public void KillAll()
        {
            Stack.Clear();
        }
    }
}
