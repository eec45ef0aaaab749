// Stand-in for Android.App.ActivityManager (the "activity" system service): the app's one task and
// the activities in it, read from the stand-in's back stack (Host/ActivityManager.cs).
using System.Collections.Generic;
using System.Linq;
using Android.Host;

namespace Android.App
{
    public partial class ActivityManager : Java.Lang.Object
    {
        internal ActivityManager() { }

        /// <summary>The app's tasks: one while any activity is alive, none otherwise.</summary>
        public IList<AppTask> AppTasks
        {
            get
            {
                var count = AppProcess.Current.Activities.Stack.Count(r => !r.Finishing);
                return count == 0 ? new List<AppTask>() : new List<AppTask> { new AppTask(count) };
            }
        }

        public partial class AppTask : Java.Lang.Object
        {
            internal AppTask(int activities) { TaskInfo = new RecentTaskInfo { NumActivities = activities }; }
            public RecentTaskInfo TaskInfo { get; }
            public void FinishAndRemoveTask() { var top = AppProcess.Current.Activities.Top; if (top != null) AppProcess.Current.Activities.FinishAffinity(top); }
        }

        public partial class RecentTaskInfo : Java.Lang.Object
        {
            public int NumActivities { get; internal set; }
        }
    }
}
