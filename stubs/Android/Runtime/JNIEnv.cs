// Stand-in for Xamarin's JNI layer (JNIEnv, JValue, JNINativeWrapper, RegisterAttribute), with the
// members that bindings call. Every call goes to the stand-in's Java VM (JavaVM.cs).
using System;
using System.Runtime.InteropServices;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Interface, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        /// <summary>The Java class exists already: no callable wrapper is made for this type.</summary>
        public bool DoNotGenerateAcw { get; set; }
        public int ApiSince { get; set; }
    }

    /// <summary>One JNI argument.</summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
        [FieldOffset(0)] internal bool z;
        [FieldOffset(0)] internal sbyte b;
        [FieldOffset(0)] internal char c;
        [FieldOffset(0)] internal short s;
        [FieldOffset(0)] internal int i;
        [FieldOffset(0)] internal long j;
        [FieldOffset(0)] internal float f;
        [FieldOffset(0)] internal double d;
        [FieldOffset(0)] internal IntPtr l;

        public JValue(bool value) { this = default; z = value; }
        public JValue(sbyte value) { this = default; b = value; }
        public JValue(char value) { this = default; c = value; }
        public JValue(short value) { this = default; s = value; }
        public JValue(int value) { this = default; i = value; }
        public JValue(long value) { this = default; j = value; }
        public JValue(float value) { this = default; f = value; }
        public JValue(double value) { this = default; d = value; }
        public JValue(IntPtr value) { this = default; l = value; }
        /// <summary>The object's handle; an object Java has not seen yet is entered in the table.</summary>
        public JValue(IJavaObject value) { this = default; l = JavaVM.Ref(value); }

        internal object Get(char kind) => kind switch
        {
            'Z' => z, 'B' => b, 'C' => c, 'S' => s, 'I' => i, 'J' => j, 'F' => f, 'D' => d,
            _ => JavaVM.Deref(l),
        };
    }

    public static class JNINativeWrapper
    {
        /// <summary>Xamarin wraps the callback to turn managed exceptions into Java ones; here they simply propagate.</summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg ?? throw new ArgumentNullException(nameof(dlg));
    }

    public static class JNIEnv
    {
        /// <summary>The JNIEnv pointer handed to native callbacks.</summary>
        public static IntPtr Handle { get; } = (IntPtr)0x4A4E49;

        public static IntPtr FindClass(string classname) => JavaVM.FindClass(classname).Handle;

        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle)
        {
            if (cachedJniClassHandle == IntPtr.Zero)
                cachedJniClassHandle = FindClass(classname);
            return cachedJniClassHandle;
        }

        public static IntPtr GetObjectClass(IntPtr jobject) => JavaVM.Deref(jobject).Class.Handle;

        public static IntPtr GetFieldID(IntPtr jclass, string name, string sig) => JavaVM.ClassAt(jclass).GetField(name, sig).Id;
        public static IntPtr GetMethodID(IntPtr jclass, string name, string sig) => JavaVM.ClassAt(jclass).GetMethod(name, sig).Id;

        public static int GetIntField(IntPtr jobject, IntPtr jfieldID) => (int)Read(jobject, jfieldID, 'I');
        public static float GetFloatField(IntPtr jobject, IntPtr jfieldID) => (float)Read(jobject, jfieldID, 'F');
        /// <summary>Returns a reference to the field's object (the table has one handle per object).</summary>
        public static IntPtr GetObjectField(IntPtr jobject, IntPtr jfieldID) => JavaVM.Ref((JavaObject)Read(jobject, jfieldID, 'L'));

        public static void SetField(IntPtr jobject, IntPtr jfieldID, int val) => Write(jobject, jfieldID, 'I', val);
        public static void SetField(IntPtr jobject, IntPtr jfieldID, float val) => Write(jobject, jfieldID, 'F', val);
        public static void SetField(IntPtr jobject, IntPtr jfieldID, IntPtr val) => Write(jobject, jfieldID, 'L', JavaVM.Deref(val));

        static object Read(IntPtr jobject, IntPtr jfieldID, char kind)
        {
            var field = JavaVM.FieldAt(jfieldID, kind);
            return JavaVM.Deref(jobject).GetValue(field);
        }

        static void Write(IntPtr jobject, IntPtr jfieldID, char kind, object value)
        {
            var field = JavaVM.FieldAt(jfieldID, kind);
            JavaVM.Deref(jobject).SetValue(field, value);
        }

        /// <summary>A local reference to the object: its handle, after entering it in the table if Java has not seen it.</summary>
        public static IntPtr ToLocalJniHandle(IJavaObject value) => JavaVM.Ref(value);

        /// <summary>The table keeps one handle per object, so there is no local reference to release.</summary>
        public static void DeleteLocalRef(IntPtr jobject) { }

        /// <summary>Allocates a Java object of the managed type's callable wrapper class; FinishCreateInstance runs its constructor.</summary>
        public static unsafe IntPtr StartCreateInstance(Type type, string jniCtorSignature, JValue* constructorParameters)
            => JavaVM.Allocate(JavaVM.CallableWrapper(type)).Handle;

        public static unsafe IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, JValue* constructorParameters)
            => JavaVM.Allocate(JavaVM.ClassAt(jclass)).Handle;

        public static unsafe void FinishCreateInstance(IntPtr instance, string jniCtorSignature, JValue* constructorParameters)
        {
            var self = JavaVM.Deref(instance);
            var ctor = self.Class.GetMethod("<init>", jniCtorSignature);
            ctor.Invoke(self, Args(ctor, constructorParameters));
        }

        public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters)
        {
            var ctor = JavaVM.MethodAt(constructorId);
            ctor.Invoke(JavaVM.Deref(instance), Args(ctor, constructorParameters));
        }

        public static unsafe int CallIntMethod(IntPtr jobject, IntPtr jmethod) => CallIntMethod(jobject, jmethod, null);
        public static unsafe int CallIntMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => (int)Virtual(jobject, jmethod, parms);
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => Virtual(jobject, jmethod, parms);

        public static unsafe int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod) => CallNonvirtualIntMethod(jobject, jclass, jmethod, null);
        public static unsafe int CallNonvirtualIntMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => (int)Nonvirtual(jobject, jclass, jmethod, parms);
        public static unsafe void CallNonvirtualVoidMethod(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms) => Nonvirtual(jobject, jclass, jmethod, parms);

        /// <summary>Java's virtual call: the method is looked up from the object's own class.</summary>
        static unsafe object Virtual(IntPtr jobject, IntPtr jmethod, JValue* parms)
        {
            var self = JavaVM.Deref(jobject);
            var m = JavaVM.MethodAt(jmethod);
            return self.Class.GetMethod(m.Name, m.Signature).Invoke(self, Args(m, parms));
        }

        /// <summary>The implementation as seen from jclass, whatever the object's own class overrides.</summary>
        static unsafe object Nonvirtual(IntPtr jobject, IntPtr jclass, IntPtr jmethod, JValue* parms)
        {
            var m = JavaVM.MethodAt(jmethod);
            return JavaVM.ClassAt(jclass).GetMethod(m.Name, m.Signature).Invoke(JavaVM.Deref(jobject), Args(m, parms));
        }

        static unsafe object[] Args(JavaMethod m, JValue* parms)
        {
            var kinds = m.ParameterKinds;
            var args = new object[kinds.Length];
            for (int n = 0; n < kinds.Length; n++)
                args[n] = parms[n].Get(kinds[n]);
            return args;
        }
    }
}
