// Java.Lang.Object's side of the JNI stand-in: managed peers of Java objects in the object table
// (Runtime/JavaVM.cs), and the threshold class and type that bound classes override.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object
    {
        /// <summary>The managed peer of a Java object: the registered one, else one made through its (IntPtr, JniHandleOwnership) constructor.</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => (T)JavaVM.Peer(JavaVM.Deref(handle), typeof(T));

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
            => GetObject<T>(handle, transfer);

        /// <summary>The Java class of the nearest bound type: non-virtual calls from a managed subclass go to it.</summary>
        protected virtual IntPtr ThresholdClass => JNIEnv.FindClass("java/lang/Object");

        protected virtual Type ThresholdType => typeof(Object);
    }
}
