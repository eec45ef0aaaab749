// Stand-in for Android.Widget: the widgets the app's layouts hold. They keep their state (text,
// checked, adapter items) for the device to read and change; nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum ToastLength { Short = 0, Long = 1 }
    public enum TextAlignment { Center = 4, Gravity = 1, TextStart = 2, TextEnd = 3 }

    public partial class TextView : View
    {
        string text = "";
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual string Text
        {
            get => text;
            set
            {
                var before = text;
                text = value ?? "";
                // Events fire only when the text differs, and BeforeTextChanged is never raised;
                // Android notifies its watchers before and after every set, even for the same
                // text.
                if (before != text)
                {
                    TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before.Length, text.Length));
                    AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(new Editable(text)));
                }
            }
        }
        public Java.Lang.ICharSequence TextFormatted { get => new Java.Lang.String(Text); set => Text = value?.ToString(); }
        public virtual string Hint { get; set; }
        public Java.Lang.ICharSequence HintFormatted { get => Hint == null ? null : new Java.Lang.String(Hint); set => Hint = value?.ToString(); }
        public virtual Typeface Typeface { get; set; }
        public virtual float TextSize { get; set; } = 14;
        public virtual GravityFlags Gravity { get; set; }
        public virtual InputTypes InputType { get; set; }
        public virtual ImeAction ImeOptions { get; set; }
        public virtual PaintFlags PaintFlags { get; set; }
        public virtual Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public virtual Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
        public int CurrentTextColor { get; private set; }
        /// <summary>
        /// Counts newline-separated lines, whereas Android counts laid-out lines, wrapped ones
        /// included, and gives 0 before layout.
        /// </summary>
        public int LineCount => Text.Split('\n').Length;
        public virtual int MaxLines { get; set; }
        public virtual TextUtils.TruncateAt Ellipsize { get; set; }
        public virtual bool LinksClickable { get; set; }
        public virtual MatchOptions AutoLinkMask { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetText(string value, BufferType type) => Text = value;
        public void SetText(Java.Lang.ICharSequence value, BufferType type) => Text = value?.ToString();
        public void SetText(int resid) => Text = Context.GetString(resid);
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;
        public void SetTypeface(Typeface tf) => Typeface = tf;
        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();
        /// <summary>
        /// The color list is dropped and CurrentTextColor keeps its old value; in Android it takes
        /// the list's color for the current state.
        /// </summary>
        public void SetTextColor(Android.Content.Res.ColorStateList colors) { }
        public void SetHintTextColor(Color color) { }
        public void SetHintTextColor(Android.Content.Res.ColorStateList colors) { }
        public void SetLinkTextColor(Color color) { }
        public void SetHighlightColor(Color color) { }
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public void SetLines(int lines) { }
        public void SetSingleLine(bool singleLine) { }
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public void SetTextIsSelectable(bool selectable) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) { }
        public void SetError(string error, Drawable icon) => Error = error;
        public string Error { get; set; }
        public void SetSelection(int index) { }
        public void Append(string value) => Text += value;

        /// <summary>The keyboard's action key (Done, Go, Next…) on this field.</summary>
        public bool OnEditorAction(ImeAction action)
        {
            if (EditorAction == null) return false;
            var args = new EditorActionEventArgs(false, action, null);
            EditorAction(this, args);
            return args.Handled;
        }

        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = true; }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = true; }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { Focusable = true; }
        public EditText(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// A new Editable over a copy of Text on each read, so changes made through it do not reach
        /// the field; Android hands back the field's live buffer.
        /// </summary>
        public IEditable EditableText => new Editable(Text);
        public void SelectAll() { }
    }

    public partial class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { Clickable = true; }
        public Button(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public partial class CompoundButton : Button
    {
        bool isChecked;
        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public void Toggle() => Checked = !Checked;
        /// <summary>
        /// Returns true even when no click handler ran, whereas Android returns whether a listener
        /// handled the click.
        /// </summary>
        public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }
        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class RadioButton : CompoundButton
    {
        /// <summary>
        /// Toggle comes from CompoundButton, so a click unchecks a checked RadioButton; in Android
        /// a click only ever checks it.
        /// </summary>
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>What the image shows, for the device's screen: a resource name, a URL or a bitmap.</summary>
        public string Source { get; set; }
        public Drawable Drawable { get; private set; }
        public ColorFilter ColorFilter { get; private set; }
        /// <summary>
        /// Drawable keeps its old value here and after SetImageBitmap and SetImageURI, whereas
        /// Android's Drawable then returns the new image.
        /// </summary>
        public virtual void SetImageResource(int resId) { Source = "@" + AppProcess.Current.ResourceTable.Name(resId); }
        public virtual void SetImageDrawable(Drawable drawable) { Drawable = drawable; Source = drawable?.ToString(); }
        public virtual void SetImageBitmap(Bitmap bm) { Source = "bitmap"; }
        public virtual void SetImageURI(Android.Net.Uri uri) { Source = uri?.ToString(); }
        public void SetColorFilter(Color color) => ColorFilter = new PorterDuffColorFilter(color, PorterDuff.Mode.SrcIn);
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
        public void SetColorFilter(ColorFilter cf) => ColorFilter = cf;
        public void SetScaleType(ScaleType scaleType) { }
        public void SetAdjustViewBounds(bool adjust) { }
        public enum ScaleType { FitXy, FitCenter, CenterCrop, CenterInside, Center, FitStart, FitEnd, Matrix }
    }

    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public partial class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        /// <summary>
        /// Values are stored as given, whereas Android clamps progress to between 0 and Max.
        /// </summary>
        public virtual int Progress { get; set; }
        public virtual int Max { get; set; } = 100;
        public virtual bool Indeterminate { get; set; }
        // The theme gives every progress bar its drawables.
        public Drawable IndeterminateDrawable { get; set; } = new ColorDrawable();
        public Drawable ProgressDrawable { get; set; } = new ColorDrawable();
    }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual Orientation Orientation { get; set; }
        public virtual void SetGravity(GravityFlags gravity) { }
        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual void SetGravity(GravityFlags gravity) { }
        public new partial class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public void AddRule(LayoutRules verb) { }
            public void AddRule(LayoutRules verb, int subject) { }
        }
    }
    public enum LayoutRules { CenterInParent = 13, AlignParentBottom = 12, AlignParentTop = 10, Below = 3, Above = 2, CenterHorizontal = 14, AlignParentRight = 11, AlignParentLeft = 9 }

    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Jumps at once, without the animation Android plays.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
        public bool FullScroll(FocusSearchDirection direction) => true;
    }
    public partial class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
    public enum FocusSearchDirection { Up = 33, Down = 130 }

    /// <summary>Short messages over the screen; the device lists them.</summary>
    public partial class Toast : Java.Lang.Object
    {
        string text;
        public Toast(Context context) { }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { text = text };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context) { text = context.GetString(resId) };
        public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => new Toast(context) { text = text?.ToString() };
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        public void SetText(string value) => text = value;
        public void Show() => AppProcess.Current.Toast(text);
        public void Cancel() { }
    }
}
