// Stand-in for Java.Lang.Reflect over the stand-in's own classes: a Java class's declared field or
// method is the managed member of that name (Java's camelCase matched to the C# PascalCase); a name
// the class does not have throws NoSuchFieldException / NoSuchMethodException, as Java does.
using System;
using System.Linq;
using System.Reflection;

namespace Java.Lang
{
    public class NoSuchFieldException : Exception
    {
        public NoSuchFieldException(string name) : base("java.lang.NoSuchFieldException: " + name) { }
    }

    public class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string name) : base("java.lang.NoSuchMethodException: " + name) { }
    }

    public partial class Class
    {
        const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        static string Pascal(string name) => name.Length == 0 ? name : char.ToUpperInvariant(name[0]) + name.Substring(1);

        public Reflect.Field GetDeclaredField(string name)
        {
            var field = Type.GetField(name, Declared) ?? Type.GetField(Pascal(name), Declared);
            if (field != null) return new Reflect.Field(field);
            var property = Type.GetProperty(name, Declared) ?? Type.GetProperty(Pascal(name), Declared);
            if (property != null) return new Reflect.Field(property);
            throw new NoSuchFieldException(name);
        }

        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes)
        {
            var types = (parameterTypes ?? new Class[0]).Select(c => c.Type).ToArray();
            var method = Type.GetMethods(Declared).FirstOrDefault(m => (m.Name == name || m.Name == Pascal(name))
                && m.GetParameters().Select(p => p.ParameterType).SequenceEqual(types));
            return method != null ? new Reflect.Method(method) : throw new NoSuchMethodException(Type.FullName + "." + name + " []");
        }
    }
}

namespace Java.Lang.Reflect
{
    public class InvocationTargetException : Java.Lang.Exception
    {
        public InvocationTargetException(System.Exception cause) : base("java.lang.reflect.InvocationTargetException", cause) { }
    }

    public sealed partial class Field : Java.Lang.Object
    {
        readonly FieldInfo info;
        readonly PropertyInfo property;
        internal Field(FieldInfo info) { this.info = info; }
        internal Field(PropertyInfo property) { this.property = property; }
        public bool Accessible { get; set; }
        public string Name => info?.Name ?? property.Name;

        void CheckAccess()
        {
            var isPublic = info?.IsPublic ?? property.GetMethod?.IsPublic == true;
            if (!isPublic && !Accessible) throw new Java.Lang.Exception("java.lang.IllegalAccessException: Field is not accessible: " + Name);
        }

        public Java.Lang.Object Get(Java.Lang.Object obj)
        {
            CheckAccess();
            var value = info != null ? info.GetValue(obj) : property.GetValue(obj);
            // Anything that is not a Java object comes back as a String of its text, so an int
            // field gives "5" where Java's Field.get boxes it as an Integer.
            return value as Java.Lang.Object ?? (value == null ? null : new Java.Lang.String(value.ToString()));
        }

        public void Set(Java.Lang.Object obj, Java.Lang.Object value)
        {
            CheckAccess();
            var type = info?.FieldType ?? property.PropertyType;
            // An Integer or Boolean given for an int or bool field fails this check, where Java's
            // Field.set unboxes it.
            if (value != null && !type.IsInstanceOfType(value))
                throw new Java.Lang.Exception("java.lang.IllegalArgumentException: field " + Name + " has type " + type.Name + ", got " + value.GetType().Name);
            if (info != null) info.SetValue(obj, value);
            else if (property.SetMethod != null) property.SetValue(obj, value);
            else throw new Java.Lang.Exception("java.lang.IllegalAccessException: field is final: " + Name);
        }
    }

    public sealed partial class Method : Java.Lang.Object
    {
        readonly MethodInfo method;
        internal Method(MethodInfo method) { this.method = method; }
        public bool Accessible { get; set; }
        public string Name => method.Name;

        /// <summary>Calls the method; a wrong number of arguments throws IllegalArgumentException, as Java does.</summary>
        public Java.Lang.Object Invoke(Java.Lang.Object obj, params Java.Lang.Object[] args)
        {
            if (!method.IsPublic && !Accessible) throw new Java.Lang.Exception("java.lang.IllegalAccessException: Method is not accessible: " + Name);
            args ??= new Java.Lang.Object[0];
            var parameters = method.GetParameters();
            if (parameters.Length != args.Length)
                throw new Java.Lang.Exception("java.lang.IllegalArgumentException: Wrong number of arguments; expected " + parameters.Length + ", got " + args.Length);
            var values = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                var t = parameters[i].ParameterType;
                values[i] = t == typeof(bool) && args[i] is Java.Lang.Boolean b ? b.BooleanValue()
                          : t == typeof(int) && args[i] is Java.Lang.Integer n ? n.IntValue()
                          : t == typeof(string) ? args[i]?.ToString()
                          : args[i];
            }
            try
            {
                var result = method.Invoke(obj, values);
                // As in Field.Get, a primitive result comes back as a String of its text, not
                // boxed as Java does.
                return result as Java.Lang.Object ?? (result == null ? null : new Java.Lang.String(result.ToString()));
            }
            catch (TargetInvocationException e) { throw new InvocationTargetException(e.InnerException); }
        }
    }
}
