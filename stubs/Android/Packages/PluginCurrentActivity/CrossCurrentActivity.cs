// Stand-in for Plugin.CurrentActivity: the activity in front, as the plugin tracks it through the activity lifecycle once initialized.
using System.Runtime.CompilerServices;
using Android.App;
using Android.Host;
using Android.OS;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
        void Init(Activity activity, Bundle bundle);
    }

    public static class CrossCurrentActivity
    {
        static readonly ConditionalWeakTable<AppProcess, CurrentActivityImplementation> instances = new ConditionalWeakTable<AppProcess, CurrentActivityImplementation>();
        public static ICurrentActivity Current => instances.GetValue(AppProcess.Current, _ => new CurrentActivityImplementation());
    }

    public class CurrentActivityImplementation : ICurrentActivity
    {
        Activity activity;
        bool tracking;

        /// <summary>The activity in front once Init has run (the plugin follows the lifecycle), else the one set.</summary>
        public Activity Activity
        {
            get => (tracking ? AppProcess.Current?.Activities.Top : null) ?? activity;
            set => activity = value;
        }

        public void Init(Activity activity, Bundle bundle)
        {
            this.activity = activity;
            tracking = true;
        }
    }
}
