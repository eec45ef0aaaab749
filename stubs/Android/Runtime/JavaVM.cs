// Stand-in for the Java VM behind Xamarin's JNI: a managed table of classes, objects, field and
// method ids, field values and managed peers. Java classes are C# code written against JavaClass:
// the framework's here (FrameworkClasses.cs and every [Register]ed type of this assembly), a Java
// library's in a "*.jar.dll" beside the app (an IJavaLibrary). A managed subclass of a bound class
// gets a callable-wrapper class whose methods call the connectors named in [Register], as Java does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Android.Runtime
{
    /// <summary>The body of a Java method: arguments are boxed primitives or JavaObjects.</summary>
    public delegate object JavaMethodBody(JavaObject self, object[] args);

    /// <summary>A Java library (a jar): defines its classes when the class loader first needs one.</summary>
    public interface IJavaLibrary
    {
        void Define();
    }

    public sealed class JavaField
    {
        internal JavaField(string name, string signature, object initial)
        {
            Name = name; Signature = signature; Initial = JavaVM.Coerce(signature[0], initial); Id = JavaVM.NewId();
        }
        public string Name { get; }
        public string Signature { get; }
        internal object Initial { get; }
        internal IntPtr Id { get; }
    }

    public sealed class JavaMethod
    {
        internal JavaMethod(JavaClass owner, string name, string signature, JavaMethodBody body)
        {
            Class = owner; Name = name; Signature = signature; Body = body; Id = JavaVM.NewId();
            ParameterKinds = JavaVM.ParameterKinds(signature);
            ReturnKind = signature[signature.IndexOf(')') + 1];
        }
        public JavaClass Class { get; }
        public string Name { get; }
        public string Signature { get; }
        internal JavaMethodBody Body { get; }
        internal IntPtr Id { get; }
        internal char[] ParameterKinds { get; }
        internal char ReturnKind { get; }

        internal object Invoke(JavaObject self, object[] args)
        {
            if (Body == null)
                throw new Java.Lang.Throwable("java.lang.AbstractMethodError: " + Class.Name + "." + Name + Signature);
            if (args.Length != ParameterKinds.Length)
                throw new ArgumentException(Name + Signature + " takes " + ParameterKinds.Length + " arguments");
            var java = new object[args.Length];
            for (int n = 0; n < args.Length; n++)
                java[n] = JavaVM.Coerce(ParameterKinds[n], args[n]);
            return JavaVM.Coerce(ReturnKind, Body(self, java));
        }
    }

    public sealed class JavaClass
    {
        readonly Dictionary<string, JavaField> fields = new Dictionary<string, JavaField>();
        readonly Dictionary<string, JavaMethod> methods = new Dictionary<string, JavaMethod>();

        internal JavaClass(string name, JavaClass super, Type managedType)
        {
            Name = name; Super = super; ManagedType = managedType; Handle = JavaVM.NewHandle();
        }

        public string Name { get; }
        public JavaClass Super { get; }
        public IntPtr Handle { get; }
        /// <summary>The managed type whose objects are this class's peers (a callable wrapper's type, a framework type).</summary>
        internal Type ManagedType { get; }

        public JavaClass Field(string name, string signature, object initial = null)
        {
            JavaVM.Index(fields[name] = new JavaField(name, signature, initial));
            return this;
        }

        public JavaClass Method(string name, string signature, JavaMethodBody body)
        {
            JavaVM.Index(methods[name + signature] = new JavaMethod(this, name, signature, body));
            return this;
        }

        public JavaClass Abstract(string name, string signature) => Method(name, signature, null);

        /// <summary>The method as this class sees it: its own, else the nearest superclass's.</summary>
        public JavaMethod GetMethod(string name, string signature)
            => FindMethod(name, signature) ?? throw new Java.Lang.Throwable("java.lang.NoSuchMethodError: " + Name + "." + name + signature);

        public JavaMethod FindMethod(string name, string signature)
        {
            for (var c = this; c != null; c = c.Super)
                if (c.methods.TryGetValue(name + signature, out var m)) return m;
            return null;
        }

        public JavaField GetField(string name, string signature = null)
        {
            for (var c = this; c != null; c = c.Super)
                if (c.fields.TryGetValue(name, out var f) && (signature == null || f.Signature == signature)) return f;
            throw new Java.Lang.Throwable("java.lang.NoSuchFieldError: " + Name + "." + name);
        }

        internal IEnumerable<JavaField> AllFields()
        {
            for (var c = this; c != null; c = c.Super)
                foreach (var f in c.fields.Values) yield return f;
        }

        public override string ToString() => Name;
    }

    /// <summary>A Java object: its class, its field values and its managed peer (a framework object is its own peer).</summary>
    public sealed class JavaObject : IJavaObject
    {
        readonly Dictionary<JavaField, object> values = new Dictionary<JavaField, object>();

        internal JavaObject(JavaClass cls, IntPtr handle, IJavaObject peer)
        {
            Class = cls; Handle = handle; Peer = peer;
            foreach (var f in cls.AllFields()) values[f] = f.Initial;
        }

        public IntPtr Handle { get; }
        public JavaClass Class { get; }
        public IJavaObject Peer { get; internal set; }

        internal object GetValue(JavaField f) => values.TryGetValue(f, out var v) ? v : throw new Java.Lang.Throwable("java.lang.NoSuchFieldError: " + f.Name);
        internal void SetValue(JavaField f, object value)
        {
            if (!values.ContainsKey(f)) throw new Java.Lang.Throwable("java.lang.NoSuchFieldError: " + f.Name);
            values[f] = JavaVM.Coerce(f.Signature[0], value);
        }

        /// <summary>A field's value; an object field gives its managed peer when T is not JavaObject.</summary>
        public T Get<T>(string field)
        {
            var v = GetValue(Class.GetField(field));
            if (v is JavaObject o && !typeof(JavaObject).IsAssignableFrom(typeof(T)))
                return (T)(object)JavaVM.Peer(o, typeof(T));
            return (T)v;
        }

        public void Set(string field, object value) => SetValue(Class.GetField(field), value);

        /// <summary>A virtual call, from this object's own class.</summary>
        public object Call(string name, string signature, params object[] args) => Class.GetMethod(name, signature).Invoke(this, args);

        /// <summary>The implementation as cls sees it, as super.name(...) in Java.</summary>
        public object CallNonvirtual(JavaClass cls, string name, string signature, params object[] args) => cls.GetMethod(name, signature).Invoke(this, args);

        public void Dispose() { }
        public override string ToString() => Class.Name + "@" + Handle.ToString("x");
    }

    public static class JavaVM
    {
        static readonly object gate = new object();
        // Handles of objects made here; managed objects keep the handles Java.Lang.Object gives them.
        static long nextHandle = 0x7A00_0000_0000;
        static long nextId;
        static readonly Dictionary<string, JavaClass> classes = new Dictionary<string, JavaClass>();
        static readonly Dictionary<IntPtr, JavaClass> classHandles = new Dictionary<IntPtr, JavaClass>();
        static readonly Dictionary<IntPtr, JavaObject> objects = new Dictionary<IntPtr, JavaObject>();
        static readonly Dictionary<IntPtr, JavaField> fieldIds = new Dictionary<IntPtr, JavaField>();
        static readonly Dictionary<IntPtr, JavaMethod> methodIds = new Dictionary<IntPtr, JavaMethod>();
        static readonly Dictionary<Type, JavaClass> wrappers = new Dictionary<Type, JavaClass>();
        static readonly HashSet<string> loadedJars = new HashSet<string>();
        static Dictionary<string, Type> frameworkTypes;
        static bool booted;

        internal static IntPtr NewHandle() { lock (gate) return (IntPtr)(++nextHandle); }
        internal static IntPtr NewId() { lock (gate) return (IntPtr)(++nextId); }

        public static JavaClass DefineClass(string name, string superName) => DefineClass(name, superName == null ? null : FindClass(superName), null);

        static JavaClass DefineClass(string name, JavaClass super, Type managedType)
        {
            lock (gate)
            {
                if (classes.ContainsKey(name)) throw new InvalidOperationException("Class defined twice: " + name);
                var cls = new JavaClass(name, super, managedType);
                classes[name] = cls;
                classHandles[cls.Handle] = cls;
                return cls;
            }
        }

        /// <summary>The class loader: defined classes, then the framework's, then the jars beside the app.</summary>
        public static JavaClass FindClass(string name)
        {
            lock (gate)
            {
                if (!booted) { booted = true; FrameworkClasses.Define(); }
                if (classes.TryGetValue(name, out var cls)) return cls;
                frameworkTypes ??= typeof(JavaVM).Assembly.GetTypes()
                    .Select(t => (Type: t, Reg: t.GetCustomAttribute<RegisterAttribute>(false)))
                    .Where(x => x.Reg != null).ToDictionary(x => x.Reg.Name, x => x.Type);
                if (frameworkTypes.TryGetValue(name, out var type))
                    return classes.TryGetValue(name, out cls) ? cls : DefineClass(name, ClassOf(type.BaseType), type);
                foreach (var jar in Directory.GetFiles(AppContext.BaseDirectory, "*.jar.dll"))
                {
                    if (!loadedJars.Add(jar)) continue;
                    foreach (var lib in Assembly.LoadFrom(jar).GetTypes().Where(t => typeof(IJavaLibrary).IsAssignableFrom(t) && !t.IsAbstract))
                        ((IJavaLibrary)Activator.CreateInstance(lib, true)).Define();
                    if (classes.TryGetValue(name, out cls)) return cls;
                }
                throw new Java.Lang.Throwable("java.lang.NoClassDefFoundError: " + name);
            }
        }

        /// <summary>The Java class of a managed object Java has not seen: the nearest registered type's.</summary>
        static JavaClass ClassOf(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t == typeof(Android.Views.View)) return FindClass("android/view/View");
                var reg = t.GetCustomAttribute<RegisterAttribute>(false);
                if (reg != null) return reg.DoNotGenerateAcw || t.Assembly == typeof(JavaVM).Assembly ? FindClass(reg.Name) : CallableWrapper(t);
            }
            return FindClass("java/lang/Object");
        }

        /// <summary>
        /// The Java class made for a managed type, as Xamarin's build writes an Android callable
        /// wrapper: it extends the wrapper of the base type (a bound class: the Java class itself) and
        /// declares, for each override of a [Register]ed method, a native method that calls the connector.
        /// </summary>
        internal static JavaClass CallableWrapper(Type type)
        {
            lock (gate)
            {
                if (wrappers.TryGetValue(type, out var cls)) return cls;
                var reg = type.GetCustomAttribute<RegisterAttribute>(false);
                if ((reg != null && reg.DoNotGenerateAcw) || type.Assembly == typeof(JavaVM).Assembly || type.BaseType == null)
                    cls = ClassOf(type);
                else
                {
                    var super = CallableWrapper(type.BaseType);
                    cls = DefineClass(reg?.Name ?? (type.Namespace ?? "").ToLowerInvariant().Replace('.', '/') + "/" + type.Name, super, type);
                    foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!m.IsVirtual || m.GetBaseDefinition() == m) continue;
                        var (registered, r) = Registered(m);
                        if (r?.Connector is { Length: > 0 })
                            cls.Method(r.Name, r.Signature, Native(registered.DeclaringType, r));
                    }
                }
                wrappers[type] = cls;
                return cls;
            }
        }

        /// <summary>The nearest declaration of an overridden method that carries [Register].</summary>
        static (MethodInfo, RegisterAttribute) Registered(MethodInfo m)
        {
            var parameters = m.GetParameters().Select(p => p.ParameterType).ToArray();
            for (var cur = m; cur != null;)
            {
                var r = cur.GetCustomAttribute<RegisterAttribute>(false);
                if (r != null) return (cur, r);
                var baseType = cur.DeclaringType.BaseType;
                cur = null;
                for (; baseType != null && cur == null; baseType = baseType.BaseType)
                    cur = baseType.GetMethod(m.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
            }
            return (null, null);
        }

        /// <summary>A native method of a callable wrapper: the connector gives the callback, which gets (env, this, args...).</summary>
        static JavaMethodBody Native(Type declaring, RegisterAttribute r)
        {
            var parts = r.Connector.Split(new[] { ':' }, 2);
            var owner = parts.Length > 1 ? Type.GetType(parts[1], true) : declaring;
            MethodInfo connector = null;
            for (var t = owner; t != null && connector == null; t = t.BaseType)
                connector = t.GetMethod(parts[0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (connector == null) throw new MissingMethodException(owner.FullName, parts[0]);
            var kinds = ParameterKinds(r.Signature);
            char ret = r.Signature[r.Signature.IndexOf(')') + 1];
            Delegate callback = null;
            return (self, args) =>
            {
                callback ??= (Delegate)connector.Invoke(null, null);
                var native = new object[args.Length + 2];
                native[0] = JNIEnv.Handle;
                native[1] = self.Handle;
                for (int n = 0; n < args.Length; n++)
                    native[n + 2] = IsObject(kinds[n]) ? Ref((JavaObject)args[n]) : args[n];
                object result;
                try { result = callback.DynamicInvoke(native); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
                return IsObject(ret) ? Deref((IntPtr)result) : result;
            };
        }

        internal static JavaObject Allocate(JavaClass cls)
        {
            lock (gate)
            {
                var o = new JavaObject(cls, NewHandle(), null);
                objects[o.Handle] = o;
                return o;
            }
        }

        /// <summary>The Java object behind a handle (null for 0).</summary>
        public static JavaObject Deref(IntPtr handle)
        {
            if (handle == IntPtr.Zero) return null;
            lock (gate)
                return objects.TryGetValue(handle, out var o) ? o : throw new ArgumentException("JNI ERROR: invalid handle 0x" + handle.ToString("x"));
        }

        /// <summary>The Java object of a managed object; one Java has not seen yet is entered with itself as peer.</summary>
        public static JavaObject Wrap(IJavaObject value)
        {
            if (value == null || value is JavaObject) return (JavaObject)value;
            if (value.Handle == IntPtr.Zero) throw new ArgumentException("The object has no Java handle: " + value.GetType());
            lock (gate)
            {
                if (objects.TryGetValue(value.Handle, out var o)) { o.Peer ??= value; return o; }
                o = new JavaObject(ClassOf(value.GetType()), value.Handle, value);
                objects[o.Handle] = o;
                return o;
            }
        }

        internal static IntPtr Ref(IJavaObject value) => Wrap(value)?.Handle ?? IntPtr.Zero;

        /// <summary>Registers a managed peer under its handle (Java.Lang.Object's SetHandle).</summary>
        internal static void AddPeer(IJavaObject peer)
        {
            if (peer.Handle == IntPtr.Zero) return;
            lock (gate)
            {
                if (objects.TryGetValue(peer.Handle, out var o)) o.Peer = peer;
                else Wrap(peer);
            }
        }

        /// <summary>
        /// The managed peer of a Java object, as Java.Lang.Object.GetObject gives it: the registered
        /// peer, else a new one made through its (IntPtr, JniHandleOwnership) constructor.
        /// </summary>
        internal static object Peer(JavaObject o, Type wanted)
        {
            if (o == null) return null;
            lock (gate)
            {
                if (o.Peer != null)
                    return wanted.IsInstanceOfType(o.Peer) ? o.Peer : throw new InvalidCastException(o.Class.Name + " is not a " + wanted);
                Type type = null;
                for (var c = o.Class; c != null && type == null; c = c.Super)
                    if (c.ManagedType != null && wanted.IsAssignableFrom(c.ManagedType)) type = c.ManagedType;
                type ??= wanted;
                if (type.IsAbstract) type = type.Assembly.GetType(type.FullName + "Invoker") ?? throw new InvalidOperationException("No peer type for " + o.Class.Name);
                var peer = (IJavaObject)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
                    new object[] { o.Handle, JniHandleOwnership.DoNotTransfer }, null);
                o.Peer ??= peer;
                return peer;
            }
        }

        /// <summary>Calls a Java method on an object as Java code does (a virtual call), e.g. the host laying out a view.</summary>
        public static object Call(IJavaObject target, string name, string signature, params object[] args)
            => Wrap(target).Call(name, signature, args);

        internal static JavaClass ClassAt(IntPtr jclass)
        {
            lock (gate) return classHandles.TryGetValue(jclass, out var c) ? c : throw new ArgumentException("JNI ERROR: not a class 0x" + jclass.ToString("x"));
        }

        internal static JavaField FieldAt(IntPtr id, char kind)
        {
            lock (gate)
            {
                if (!fieldIds.TryGetValue(id, out var f)) throw new ArgumentException("JNI ERROR: invalid field id");
                if (IsObject(kind) != IsObject(f.Signature[0]) || (!IsObject(kind) && kind != f.Signature[0]))
                    throw new ArgumentException("JNI ERROR: field " + f.Name + " is " + f.Signature + ", accessed as " + kind);
                return f;
            }
        }

        internal static JavaMethod MethodAt(IntPtr id)
        {
            lock (gate) return methodIds.TryGetValue(id, out var m) ? m : throw new ArgumentException("JNI ERROR: invalid method id");
        }

        internal static void Index(JavaField f) { lock (gate) fieldIds[f.Id] = f; }
        internal static void Index(JavaMethod m) { lock (gate) methodIds[m.Id] = m; }

        static bool IsObject(char kind) => kind == 'L' || kind == '[';

        internal static char[] ParameterKinds(string signature)
        {
            var kinds = new List<char>();
            for (int n = 1; signature[n] != ')'; n++)
            {
                kinds.Add(signature[n]);
                while (signature[n] == '[') n++;
                if (signature[n] == 'L') n = signature.IndexOf(';', n);
            }
            return kinds.ToArray();
        }

        /// <summary>A value as Java holds it for a type: boxed primitives, JavaObjects for objects.</summary>
        internal static object Coerce(char kind, object value) => kind switch
        {
            'V' => null,
            'Z' => value != null && Convert.ToBoolean(value),
            'B' => Convert.ToSByte(value ?? 0),
            'C' => Convert.ToChar(value ?? '\0'),
            'S' => Convert.ToInt16(value ?? 0),
            'I' => Convert.ToInt32(value ?? 0),
            'J' => Convert.ToInt64(value ?? 0),
            'F' => Convert.ToSingle(value ?? 0f),
            'D' => Convert.ToDouble(value ?? 0d),
            _ => value is IJavaObject o ? Wrap(o) : value == null ? null : throw new ArgumentException("Not a Java object: " + value),
        };
    }
}
