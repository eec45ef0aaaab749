// Stand-in for Xamarin.Android.Support.Design (Android.Support.Design.Widget): TextInputLayout, the floating-label box around one EditText.
// Its hint is the label of its EditText, so the field shows it (and the device finds the field by it);
// an error set on it shows below the field on the device's screen.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.Design.Widget
{
    public partial class TextInputLayout : LinearLayout
    {
        EditText editText;
        string hint, error;
        bool errorEnabled;

        // Private members the app reaches through Java reflection (MOActivity.SetUpperHintColor).
        ColorStateList mFocusedTextColor = null;
        void updateLabelState(bool animate) { }

        public TextInputLayout(Context context) : base(context) { Orientation = global::Android.Widget.Orientation.Vertical; }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Orientation = global::Android.Widget.Orientation.Vertical;
            var value = attrs?.GetAttributeValue("http://schemas.android.com/apk/res/android", "hint");
            if (value != null && value.StartsWith("@string/"))
                value = context.Resources.GetString(context.Resources.GetIdentifier(value, "string", context.PackageName));
            hint = value;
        }
        public TextInputLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override void AddView(View child, int index)
        {
            if (child is EditText field)
            {
                if (editText != null) throw new Java.Lang.Exception("java.lang.IllegalArgumentException: We already have an EditText, can only have one");
                editText = field;
                if (string.IsNullOrEmpty(hint)) hint = field.Hint;
                field.Hint = hint;
            }
            base.AddView(child, index);
        }

        public string Hint
        {
            get => hint;
            set
            {
                hint = value;
                if (editText != null) editText.Hint = value;
            }
        }

        public bool ErrorEnabled
        {
            get => errorEnabled;
            set
            {
                errorEnabled = value;
                if (!value) error = null;
            }
        }

        /// <summary>Setting a non-empty error turns errors on; null or empty hides it.</summary>
        public string Error
        {
            get => errorEnabled ? error : null;
            set
            {
                if (!errorEnabled && string.IsNullOrEmpty(value)) return;
                if (!string.IsNullOrEmpty(value)) errorEnabled = true;
                error = string.IsNullOrEmpty(value) ? null : value;
            }
        }

        public override string DeviceDescription() => Error != null ? "error: " + Error : null;
    }
}
