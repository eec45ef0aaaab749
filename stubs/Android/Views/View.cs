// Stand-in for Android.Views: the view tree the device shows and taps. No drawing: a view keeps
// its id, visibility, text and listeners, and the device reads them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views.Animations;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum LayerType { None = 0, Software = 1, Hardware = 2 }
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4, Mask = 255 }
    [Flags] public enum GravityFlags { NoGravity = 0, Center = 17, CenterHorizontal = 1, CenterVertical = 16, Left = 3, Right = 5, Top = 48, Bottom = 80, Start = 8388611, End = 8388613, FillHorizontal = 7 }
    [Flags] public enum SoftInput { StateAlwaysHidden = 3, StateHidden = 2, StateVisible = 4, StateAlwaysVisible = 5, AdjustResize = 16, AdjustPan = 32, AdjustNothing = 48, StateUnspecified = 0, AdjustUnspecified = 0 }
    [Flags] public enum WindowManagerFlags { Fullscreen = 1024, DrawsSystemBarBackgrounds = int.MinValue, TranslucentStatus = 67108864, KeepScreenOn = 128, LayoutNoLimits = 512, Secure = 8192 }
    public enum WindowFeatures { NoTitle = 1, ActionBar = 8 }
    public enum Keycode { Back = 4, Enter = 66, Del = 67 }
    public enum SystemUiFlags { Visible = 0, LightStatusBar = 8192, Fullscreen = 4, HideNavigation = 2, LayoutStable = 256 }

    public partial class View : Java.Lang.Object
    {
        ViewStates visibility = ViewStates.Visible;
        internal ViewGroup parent;
        internal readonly List<IOnClickListener> clickListeners = new List<IOnClickListener>();

        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { ApplyAttributes(attrs); }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
        public View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        void ApplyAttributes(IAttributeSet attrs)
        {
            if (attrs is XmlAttributeSet xml) xml.ApplyTo(this);
        }

        public Context Context { get; private set; }
        public virtual int Id { get; set; } = -1;
        public virtual ViewStates Visibility
        {
            get => visibility;
            // OnVisibilityChanged runs on every assignment, even when the value is unchanged;
            // Android dispatches it only when visibility actually changes.
            set { visibility = value; OnVisibilityChanged(this, value); }
        }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Clickable { get; set; }
        public virtual bool Focusable { get; set; }
        public virtual bool FocusableInTouchMode { get; set; }
        public virtual bool Selected { get; set; }
        public virtual bool Activated { get; set; }
        public virtual bool Pressed { get; set; }
        /// <summary>
        /// Only visibility up the parent chain is checked, so a detached tree of visible views
        /// counts as shown; Android's IsShown is false for a view that is not attached to a window.
        /// </summary>
        public virtual bool IsShown { get { for (View v = this; v != null; v = v.parent) if (v.visibility != ViewStates.Visible) return false; return true; } }
        public Java.Lang.Object Tag { get; set; }
        public Java.Lang.Object GetTag(int key) => tags.TryGetValue(key, out var v) ? v : null;
        public void SetTag(int key, Java.Lang.Object value) => tags[key] = value;
        readonly Dictionary<int, Java.Lang.Object> tags = new Dictionary<int, Java.Lang.Object>();
        public virtual string ContentDescription { get; set; }
        public IViewParent Parent => parent;
        public View RootView { get { View v = this; while (v.parent != null) v = v.parent; return v; } }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }
        public virtual Drawable Background { get; set; }
        public virtual Android.Content.Res.ColorStateList BackgroundTintList { get; set; }
        public virtual float Alpha { get; set; } = 1f;
        public virtual float TranslationX { get; set; }
        public virtual float TranslationY { get; set; }
        public virtual float ScaleX { get; set; } = 1f;
        public virtual float ScaleY { get; set; } = 1f;
        public virtual float Rotation { get; set; }
        public virtual float Elevation { get; set; }
        public virtual float GetX() => 0;
        public virtual float GetY() => 0;
        public virtual float Left => 0;
        public virtual float Top => 0;
        /// <summary>
        /// Position is always 0, and size is fixed at 1080 by 100 unless the view is Gone, whatever
        /// its layout or content; Android reports measured, laid-out values.
        /// </summary>
        public virtual int Width => Visibility == ViewStates.Gone ? 0 : 1080;
        public virtual int Height => Visibility == ViewStates.Gone ? 0 : 100;
        public int MeasuredWidth => Width;
        public int MeasuredHeight => Height;
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public virtual int ScrollX { get; set; }
        public virtual int ScrollY { get; set; }
        public virtual SystemUiFlags SystemUiVisibility { get; set; }
        public Animation Animation { get; private set; }
        public virtual Android.Content.Res.Resources Resources => Context.Resources;
        public ViewTreeObserver ViewTreeObserver => viewTreeObserver ??= new ViewTreeObserver(this);
        ViewTreeObserver viewTreeObserver;
        public bool IsFocused { get; internal set; }
        public virtual bool HasFocus => IsFocused;

        public event EventHandler Click
        {
            add { clickHandlers += value; Clickable = true; }
            remove { clickHandlers -= value; }
        }
        EventHandler clickHandlers;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<TouchEventArgs> Touch;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<KeyEventArgs> KeyPress;
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;
        IOnTouchListener touchListener;

        /// <summary>
        /// A null listener leaves Clickable unchanged here, while Android's setOnClickListener
        /// makes the view clickable even for null.
        /// </summary>
        public void SetOnClickListener(IOnClickListener listener) { clickListeners.Clear(); if (listener != null) { clickListeners.Add(listener); Clickable = true; } }
        public void SetOnTouchListener(IOnTouchListener listener) => touchListener = listener;
        /// <summary>
        /// The listener is discarded, so long clicks reach only the LongClick event; Android stores
        /// the listener and makes the view long-clickable.
        /// </summary>
        public void SetOnLongClickListener(IOnLongClickListener listener) { }
        internal bool HasClickHandler => clickHandlers != null || clickListeners.Count > 0;
        public bool HasOnClickListeners => HasClickHandler;
        internal bool HasTouchHandler => Touch != null || touchListener != null;

        public virtual bool PerformClick()
        {
            if (!HasClickHandler) return false;
            clickHandlers?.Invoke(this, EventArgs.Empty);
            foreach (var l in clickListeners.ToList()) l.OnClick(this);
            return true;
        }

        public virtual bool PerformLongClick()
        {
            var args = new LongClickEventArgs(true);
            LongClick?.Invoke(this, args);
            // Returns true whenever any LongClick handler is attached, even if it sets Handled to
            // false; Android returns whether a listener consumed the long click.
            return LongClick != null;
        }

        /// <summary>Delivers a touch event as the screen does: the touch listener first, then the view's own handling.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && touchListener.OnTouch(this, e)) return true;
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            // Any Up on an enabled view performs a click, even without an earlier Down or when
            // Clickable is false; Android clicks only on an Up that follows a press of a clickable
            // view.
            if (e.Action == MotionEventActions.Up && Enabled) return PerformClick();
            return Clickable;
        }

        internal void NotifyFocus(bool focused)
        {
            IsFocused = focused;
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true, focused));
        }

        internal bool DispatchKey(KeyEvent e)
        {
            if (KeyPress == null) return false;
            var args = new KeyEventArgs(true, e.KeyCode, e);
            KeyPress(this, args);
            return args.Handled;
        }

        public virtual bool RequestFocus()
        {
            // Always focuses in the top activity's window and returns true, even for views that
            // are unfocusable, hidden or in another window; Android returns false when the view
            // cannot take focus.
            var window = AppProcess.Current.Activities.Top?.Window;
            if (window != null) window.Focus(this);
            return true;
        }
        /// <summary>
        /// Only the view's own focus state changes; the window still records it, so
        /// Window.CurrentFocus keeps returning it, unlike Android.
        /// </summary>
        public virtual void ClearFocus() => NotifyFocus(false);

        public virtual T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);
        public View FindViewById(int id) => FindViewTraversal(id);
        internal virtual View FindViewTraversal(int id) => Id == id ? this : null;
        public View FindViewWithTag(Java.Lang.Object tag) => Walk().FirstOrDefault(v => Equals(v.Tag, tag));

        internal virtual IEnumerable<View> Walk() { yield return this; }

        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
        public virtual void SetBackgroundResource(int resid) => Background = resid == 0 ? null : Context.Resources.GetDrawable(resid);
        public virtual void SetBackgroundDrawable(Drawable d) => Background = d;
        public virtual void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public virtual void SetLayerType(LayerType layerType, Paint paint) { }
        public virtual void StartAnimation(Animation animation)
        {
            Animation = animation;
            animation?.Run(this);
        }
        public virtual void ClearAnimation() => Animation = null;
        public ViewPropertyAnimator Animate() => new ViewPropertyAnimator(this);
        public virtual void Invalidate() { }
        public virtual void RequestLayout() { }
        public virtual void Measure(int widthMeasureSpec, int heightMeasureSpec) { }
        public virtual void BringToFront() { }
        /// <summary>
        /// Both location calls always report 0,0, and the visible display frame is a fixed 1080 by
        /// 2340, regardless of layout or the display metrics.
        /// </summary>
        public void GetLocationOnScreen(int[] location) { location[0] = 0; location[1] = 0; }
        public void GetLocationInWindow(int[] location) { location[0] = 0; location[1] = 0; }
        public void GetWindowVisibleDisplayFrame(Rect outRect) { outRect.Set(0, 0, 1080, 2340); }
        public virtual void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
        public virtual void ScrollBy(int x, int y) { ScrollX += x; ScrollY += y; }
        public IWindowToken WindowToken => AppProcess.Current.Activities.Top?.Window;

        public bool Post(Action action) { AppProcess.Current.Loop.Post(action); return true; }
        public bool Post(Java.Lang.IRunnable action) { AppProcess.Current.Loop.Post(action.Run); return true; }
        public bool PostDelayed(Action action, long delayMillis) { AppProcess.Current.Loop.Post(action, delayMillis); return true; }

        protected virtual void OnVisibilityChanged(View changedView, [GeneratedEnum] ViewStates visibility) { }
        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }
        protected virtual void OnFinishInflate() { }
        internal void FinishInflate() => OnFinishInflate();
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { }

        public interface IOnClickListener : IJavaObject { void OnClick(View v); }
        public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }
        public interface IOnLongClickListener : IJavaObject { bool OnLongClick(View v); }
        public interface IOnFocusChangeListener : IJavaObject { void OnFocusChange(View v, bool hasFocus); }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }
        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }
        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool handled, bool hasFocus) { Handled = handled; HasFocus = hasFocus; }
            public bool Handled { get; set; }
            public bool HasFocus { get; }
        }
        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }
        public class LayoutChangeEventArgs : EventArgs { }
    }

    public interface IViewParent : IJavaObject
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }
    public interface IWindowToken { }

    public partial class ViewGroup : View, IViewParent
    {
        internal readonly List<View> children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public int ChildCount => children.Count;
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
        public int IndexOfChild(View child) => children.IndexOf(child);
        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index)
        {
            if (child.parent != null) throw new Java.Lang.Exception("java.lang.IllegalStateException: The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.parent = this;
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
        }
        public virtual void AddView(View child, LayoutParams p) { child.LayoutParameters = p; AddView(child); }
        public virtual void AddView(View child, int width, int height) => AddView(child);
        public virtual void RemoveView(View child) { if (children.Remove(child)) child.parent = null; }
        public virtual void RemoveViewAt(int index) => RemoveView(children[index]);
        public virtual void RemoveAllViews() { foreach (var c in children) c.parent = null; children.Clear(); }
        internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var c in children)
            {
                var v = c.FindViewTraversal(id);
                if (v != null) return v;
            }
            return null;
        }
        internal override IEnumerable<View> Walk()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var v in c.Walk()) yield return v;
        }
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;
        public bool DisallowIntercept { get; private set; }
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) { DisallowIntercept = disallowIntercept; parent?.RequestDisallowInterceptTouchEvent(disallowIntercept); }
        public IEnumerable<View> Children => children;

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, FillParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public int MarginStart { get => LeftMargin; set => LeftMargin = value; }
            public int MarginEnd { get => RightMargin; set => RightMargin = value; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }

    public partial class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float x, float y) { Action = action; RawX = x; RawY = y; }
        /// <summary>
        /// The times and metaState are dropped, and the coordinates serve as both raw and
        /// view-relative values.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action, x, y);
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked => Action;
        public float RawX { get; }
        public float RawY { get; }
        public float GetX() => RawX;
        public float GetY() => RawY;
    }

    public partial class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
    }
    public enum KeyEventActions { Down = 0, Up = 1 }

    public partial class ViewTreeObserver : Java.Lang.Object
    {
        readonly View owner;
        internal ViewTreeObserver(View owner) { this.owner = owner; }
        internal readonly List<IOnGlobalLayoutListener> listeners = new List<IOnGlobalLayoutListener>();
        public event EventHandler GlobalLayout;
        /// <summary>
        /// Always true here; on Android an observer can become dead once its view is attached
        /// elsewhere.
        /// </summary>
        public bool IsAlive => true;
        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => listeners.Add(listener);
        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => listeners.Remove(listener);
        public void RemoveGlobalOnLayoutListener(IOnGlobalLayoutListener listener) => listeners.Remove(listener);
        internal void DispatchGlobalLayout()
        {
            GlobalLayout?.Invoke(owner, EventArgs.Empty);
            foreach (var l in listeners.ToList()) l.OnGlobalLayout();
        }
        public interface IOnGlobalLayoutListener : IJavaObject { void OnGlobalLayout(); }
    }

    public partial class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        internal ViewPropertyAnimator(View view) { this.view = view; }
        public ViewPropertyAnimator Alpha(float value) { view.Alpha = value; return this; }
        public ViewPropertyAnimator TranslationX(float value) { view.TranslationX = value; return this; }
        public ViewPropertyAnimator TranslationY(float value) { view.TranslationY = value; return this; }
        public ViewPropertyAnimator ScaleX(float value) { view.ScaleX = value; return this; }
        public ViewPropertyAnimator ScaleY(float value) { view.ScaleY = value; return this; }
        /// <summary>
        /// The duration is ignored, since each property call above sets its value immediately, and
        /// Start does nothing.
        /// </summary>
        public ViewPropertyAnimator SetDuration(long duration) => this;
        /// <summary>
        /// The end action is posted at once, even if Start is never called; Android runs it only
        /// after a started animation ends.
        /// </summary>
        public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable) { AppProcess.Current.Loop.Post(runnable.Run); return this; }
        public void Start() { }
    }
}
