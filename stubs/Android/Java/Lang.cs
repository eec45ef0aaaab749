// Stand-in for Java.Lang of Xamarin.Android: managed peers of Java objects, over the stand-in's
// own object table (see Runtime/). Only the members the app and the binding library call.
using System;
using System.Threading;

namespace Java.Lang
{
    public partial class Object : IDisposable, Android.Runtime.IJavaObject
    {
        static long nextHandle = 0x1000;
        IntPtr handle;

        /// <summary>
        /// The handle is the next value of a process-wide counter, not a JNI reference to a Java
        /// object.
        /// </summary>
        public Object()
        {
            if (handle == IntPtr.Zero)
                handle = (IntPtr)Interlocked.Increment(ref nextHandle);
        }

        /// <summary>
        /// transfer is ignored, whereas Xamarin.Android uses it to decide who owns the reference.
        /// </summary>
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer)
        {
            this.handle = handle;
        }

        public IntPtr Handle => handle;

        protected void SetHandle(IntPtr value, Android.Runtime.JniHandleOwnership transfer)
        {
            handle = value;
            Android.Runtime.JavaVM.AddPeer(this);
        }

        public virtual void Dispose() { Dispose(true); }
        /// <summary>
        /// Empty: nothing is released, unlike Xamarin.Android, where disposing frees the peer's
        /// Java reference.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        public virtual Java.Lang.Class Class => Java.Lang.Class.FromType(GetType());

        public static explicit operator string(Object value) => value?.ToString();
        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static explicit operator int(Object value) => value is Integer i ? i.IntValue() : int.Parse(value.ToString());
        public static explicit operator bool(Object value) => value is Boolean b ? b.BooleanValue() : bool.Parse(value.ToString());
    }

    public partial class Class : Object
    {
        public Type Type { get; }
        Class(Type type) { Type = type; }
        public static Class FromType(Type type) => new Class(type);
        public string Name => Type.FullName;
        public string SimpleName => Type.Name;
        public override string ToString() => "class " + Type.FullName;
    }

    public interface ICharSequence : IDisposable
    {
        string ToString();
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;
        public String(string value) { this.value = value ?? ""; }
        public override string ToString() => value;
        public override bool Equals(object obj) => obj is String s && s.value == value;
        public override int GetHashCode() => value.GetHashCode();
    }

    public sealed class Integer : Object
    {
        readonly int value;
        public Integer(int value) { this.value = value; }
        public int IntValue() => value;
        public override string ToString() => value.ToString();
        public override bool Equals(object obj) => obj is Integer i && i.value == value;
        public override int GetHashCode() => value;
    }

    public sealed class Boolean : Object
    {
        readonly bool value;
        public Boolean(bool value) { this.value = value; }
        /// <summary>The class of the primitive boolean, as in a method's parameter types.</summary>
        public static Class Type { get; } = Class.FromType(typeof(bool));
        public bool BooleanValue() => value;
        public override string ToString() => value ? "true" : "false";
    }

    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, System.Exception inner) : base(message, inner) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    /// <summary>
    /// Throwable derives from Exception here, the reverse of Java and Xamarin.Android, so a catch
    /// of Throwable does not catch a plain Java.Lang.Exception.
    /// </summary>
    public class Throwable : Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public interface IRunnable : Android.Runtime.IJavaObject
    {
        void Run();
    }

    public class Runnable : Object, IRunnable
    {
        readonly Action action;
        public Runnable(Action action) { this.action = action; }
        public void Run() => action?.Invoke();
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        readonly System.Globalization.CultureInfo culture;
        Locale(System.Globalization.CultureInfo culture) { this.culture = culture; }
        public static Locale Default => new Locale(System.Globalization.CultureInfo.CurrentCulture);
        public static Locale English => new Locale(System.Globalization.CultureInfo.InvariantCulture);
        public static Locale Us => new Locale(System.Globalization.CultureInfo.InvariantCulture);
        public string Language => string.IsNullOrEmpty(culture.TwoLetterISOLanguageName) || culture.TwoLetterISOLanguageName == "iv" ? "en" : culture.TwoLetterISOLanguageName;
        /// <summary>
        /// Gives only the language, so Us prints "en", where Java's Locale.US prints "en_US".
        /// </summary>
        public override string ToString() => Language;
    }
}
