// Stand-in for Android.Util, Android.Text and the framework's Android.Resource ids.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.Host;

namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceUri, string name);
    }

    public enum DisplayMetricsDensity { Low = 120, Medium = 160, High = 240, Xhigh = 320, Xxhigh = 480, Xxxhigh = 640 }
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }

    public partial class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
        public DisplayMetricsDensity DensityDpi { get; set; }
        public float ScaledDensity { get; set; }
        public float Xdpi { get; set; }
        public float Ydpi { get; set; }
        internal void CopyFrom(DisplayMetrics m)
        {
            WidthPixels = m.WidthPixels; HeightPixels = m.HeightPixels; Density = m.Density;
            DensityDpi = m.DensityDpi; ScaledDensity = m.ScaledDensity; Xdpi = m.Xdpi; Ydpi = m.Ydpi;
        }
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Dip => value * metrics.Density,
            ComplexUnitType.Sp => value * metrics.ScaledDensity,
            ComplexUnitType.Pt => value * metrics.Xdpi / 72f,
            ComplexUnitType.In => value * metrics.Xdpi,
            ComplexUnitType.Mm => value * metrics.Xdpi / 25.4f,
            _ => value,
        };
    }

    /// <summary>The device log (logcat).</summary>
    public static class Log
    {
        static int Write(string level, string tag, string msg)
        {
            var p = AppProcess.Current;
            if (p != null) lock (p.Log) p.Log.Add(level + "/" + tag + ": " + msg);
            // This always returns 0, whereas Android's Log methods return the number of bytes
            // written.
            return 0;
        }
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Verbose(string tag, string msg) => Write("V", tag, msg);
        public static int Debug(string tag, string format, params object[] args) => Write("D", tag, string.Format(format, args));
        public static int Info(string tag, string format, params object[] args) => Write("I", tag, string.Format(format, args));
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, TextVariationPassword = 128,
        TextVariationEmailAddress = 32, TextVariationVisiblePassword = 144, TextFlagNoSuggestions = 524288, NumberVariationPassword = 16,
    }

    public sealed class Editable : Java.Lang.Object, Java.Lang.ICharSequence, IEditable
    {
        readonly string value;
        public Editable(string value) { this.value = value ?? ""; }
        public override string ToString() => value;
        public int Length() => value.Length;
        public static implicit operator string(Editable e) => e?.value;
    }
    public interface IEditable : Java.Lang.ICharSequence { }
    public interface ISpanned : Java.Lang.ICharSequence { }

    sealed class Spanned : Java.Lang.Object, ISpanned
    {
        readonly string text;
        public Spanned(string text) { this.text = text; }
        public override string ToString() => text;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }

    public static class Html
    {
        /// <summary>The text of the HTML: tags dropped, line breaks kept, entities decoded.</summary>
        public static ISpanned FromHtml(string source) => new Spanned(Strip(source));
        /// <summary>
        /// The flags are ignored in this stub, so legacy and compact mode give the same text.
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags) => new Spanned(Strip(source));
        /// <summary>
        /// Only br tags become line breaks here, and p or div tags are dropped without one, whereas
        /// Android's Html.fromHtml puts line breaks around block elements and keeps spans such as
        /// bold and links.
        /// </summary>
        static string Strip(string html)
        {
            if (html == null) return "";
            var text = Regex.Replace(html, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]+>", "");
            return System.Net.WebUtility.HtmlDecode(text);
        }
    }

    public static class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
        public static bool IsEmpty(Java.Lang.ICharSequence str) => str == null || str.ToString().Length == 0;
        public enum TruncateAt { End, Middle, Start, Marquee }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod : Android.Runtime.IJavaObject { }
    public interface ITransformationMethod : Android.Runtime.IJavaObject { }
    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }
    public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
    }
}

namespace Android.Text.Util { }

namespace Android.Widget
{
    [Flags] public enum MatchOptions { WebUrls = 1, EmailAddresses = 2, PhoneNumbers = 4, All = 15 }
}

namespace Android
{
    /// <summary>Ids of the framework's own resources.</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Content = 0x01020002;
            public const int Home = 0x0102002c;
            public const int Message = 0x0102000b;
        }
        public static class Attribute
        {
            public const int StatePressed = 0x010100a7;
            public const int StateFocused = 0x0101009c;
            public const int StateSelected = 0x010100a1;
            public const int StateChecked = 0x010100a0;
        }
        public static class Layout
        {
            public const int SimpleListItem1 = 0x01090003;
        }
        public static class Color
        {
            public const int Transparent = 0x0106000d;
            public const int White = 0x0106000b;
            public const int Black = 0x0106000c;
        }
    }
}
