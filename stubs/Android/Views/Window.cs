// Stand-in for Android.Views windows and the layout inflater. An activity's or a dialog's window
// holds its content view; the inflater builds views from the app's layout XML.
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Runtime;
using Android.Widget;

namespace Android.Views
{
    public partial class Window : Java.Lang.Object, IWindowToken
    {
        readonly FrameLayout decor;
        View focused;
        public Window(Context context)
        {
            Context = context;
            decor = new FrameLayout(context) { Id = Android.Resource.Id.Content };
        }
        public Context Context { get; }
        public View DecorView => decor;
        /// <summary>
        /// Falls back to the decor view when nothing is focused, where Android's getCurrentFocus
        /// returns null.
        /// </summary>
        public View CurrentFocus => focused ?? decor;
        public SoftInput SoftInputMode { get; private set; }
        public Color StatusBarColor { get; private set; }
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public void SetContentView(View view)
        {
            decor.RemoveAllViews();
            if (view != null) decor.AddView(view);
        }
        public T FindViewById<T>(int id) where T : View => (T)decor.FindViewTraversal(id);
        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;
        public void SetStatusBarColor(Color color) => StatusBarColor = color;
        /// <summary>
        /// These window calls are no-ops, so Attributes.Flags, gravity, layout and background never
        /// change; on Android, AddFlags and ClearFlags update the window's attributes.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags) { }
        public void ClearFlags(WindowManagerFlags flags) { }
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { }
        public void SetGravity(GravityFlags gravity) { }
        public void SetLayout(int width, int height) { }
        public void SetBackgroundDrawable(Drawable drawable) { }
        public void SetBackgroundDrawableResource(int resId) { }
        public void SetDimAmount(float amount) { }
        public void RequestFeature(WindowFeatures feature) { }

        internal void Focus(View view)
        {
            if (focused == view) return;
            var old = focused;
            focused = view;
            old?.NotifyFocus(false);
            view?.NotifyFocus(true);
        }
    }

    public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(-1, -1) { }
        public GravityFlags Gravity { get; set; }
        public float DimAmount { get; set; }
        public WindowManagerFlags Flags { get; set; }
        public int SoftInputMode { get; set; }
    }

    public interface IWindowManager : IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public partial class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public partial class Display : Java.Lang.Object
    {
        public void GetMetrics(Android.Util.DisplayMetrics outMetrics) => outMetrics.CopyFrom(AppProcess.Current.Resources.DisplayMetrics);
        public void GetSize(Point size) { size.X = AppProcess.Current.Resources.DisplayMetrics.WidthPixels; size.Y = AppProcess.Current.Resources.DisplayMetrics.HeightPixels; }
        public int Width => AppProcess.Current.Resources.DisplayMetrics.WidthPixels;
        public int Height => AppProcess.Current.Resources.DisplayMetrics.HeightPixels;
    }

    public partial class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;
        LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);
        public Context Context => context;
        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Inflater.Inflate(context, resource);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }
    }
}

namespace Android.Views.InputMethods
{
    [Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    [Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }
    [Flags] public enum ShowSoftInputFlags { None = 0, Implicit = 1, Forced = 2 }
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, ImeNull = 0 }
    [Flags] public enum ImeFlags { NoExtractUi = 268435456 }

    /// <summary>The soft keyboard: the device only records whether it is shown.</summary>
    public partial class InputMethodManager : Java.Lang.Object
    {
        public static bool KeyboardShown { get; private set; }
        public bool HideSoftInputFromWindow(IBinderToken windowToken, HideSoftInputFlags flags) { KeyboardShown = false; return true; }
        public bool HideSoftInputFromWindow(IWindowToken windowToken, HideSoftInputFlags flags) { KeyboardShown = false; return true; }
        public bool ShowSoftInput(View view, ShowFlags flags) { KeyboardShown = true; return true; }
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => KeyboardShown = !KeyboardShown;
        public bool IsAcceptingText => KeyboardShown;
    }
    public interface IBinderToken { }
}
