// Part of the Android stand-in: the layout inflater. It creates each view of a layout XML by its
// tag (a widget's simple name, a Java class name or a C# class name of the app), gives it its id,
// text, visibility and the other attributes the views read, and nests the children.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    public static class Inflater
    {
        internal static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly ConcurrentDictionary<string, Type> types = new ConcurrentDictionary<string, Type>();

        public static View Inflate(Context context, int layoutId)
        {
            var root = AppProcess.Current.ResourceTable.Layout(layoutId);
            if (root.Name.LocalName == "merge")
                throw new Java.Lang.Exception("android.view.InflateException: <merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
            return Create(context, root);
        }

        static View Create(Context context, XElement e)
        {
            if (e.Name.LocalName == "include")
            {
                var layout = (string)e.Attribute("layout");
                var view = Inflate(context, AppProcess.Current.ResourceTable.Identifier(layout, "layout"));
                var id = (string)e.Attribute(AndroidNs + "id");
                // Only the id is taken from the include tag; Android also applies the tag's
                // visibility and layout parameters to the included root.
                if (id != null) view.Id = IdOf(id);
                return view;
            }
            var tag = e.Name.LocalName == "view" ? (string)e.Attribute("class") : e.Name.LocalName;
            var type = Resolve(tag) ?? throw new Java.Lang.Exception("android.view.InflateException: Error inflating class " + tag);
            var attrs = new XmlAttributeSet(e);
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            View v;
            try
            {
                // An exception thrown by a view's constructor is rethrown unwrapped, while
                // Android's inflater wraps it in an InflateException.
                v = ctor != null ? (View)ctor.Invoke(new object[] { context, attrs }) : (View)Activator.CreateInstance(type, context);
            }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
            if (ctor == null) attrs.ApplyTo(v);
            if (v is ViewGroup group)
                foreach (var child in e.Elements())
                    if (child.Name.LocalName != "requestFocus") group.AddView(Create(context, child));
            v.FinishInflate();
            return v;
        }

        internal static int IdOf(string value)
        {
            if (value == null) return -1;
            // Framework ids other than content give -1 here, while Android resolves each of them,
            // such as @android:id/list, to the framework's id.
            if (value.StartsWith("@android:id/")) return value.EndsWith("/content") ? Android.Resource.Id.Content : -1;
            var name = value.Substring(value.IndexOf('/') + 1);
            return AppProcess.Current.ResourceTable.IdOf(name);
        }

        static Type Resolve(string tag) => types.GetOrAdd(tag, t =>
        {
            var stub = typeof(View).Assembly;
            var app = AppProcess.Current.AppAssembly;
            if (!t.Contains('.'))
                return new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." }.Select(ns => stub.GetType(ns + t)).FirstOrDefault(x => x != null);
            var exact = app.GetType(t) ?? stub.GetType(t);
            if (exact != null) return exact;
            // A Java class name: android.support.v7.widget.RecyclerView -> Android.Support.V7.Widget.RecyclerView
            var pascal = string.Join(".", t.Split('.').Select(s => char.ToUpperInvariant(s[0]) + s.Substring(1)));
            return stub.GetType(pascal) ?? app.GetTypes().FirstOrDefault(x => string.Equals(x.FullName, t, StringComparison.OrdinalIgnoreCase));
        });
    }

    /// <summary>The attributes of one element of a layout.</summary>
    public sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
    {
        readonly XAttribute[] attributes;
        public XmlAttributeSet(XElement e) { attributes = e.Attributes().Where(a => !a.IsNamespaceDeclaration).ToArray(); }
        public int AttributeCount => attributes.Length;
        public string GetAttributeName(int index) => attributes[index].Name.LocalName;
        public string GetAttributeValue(int index) => attributes[index].Value;
        public string GetAttributeValue(string namespaceUri, string name)
            => attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;

        string Android(string name) => GetAttributeValue(Inflater.AndroidNs.NamespaceName, name);

        string Text(string name)
        {
            var value = Android(name);
            // Only @string/ references are resolved; any other reference, such as
            // @android:string/ok, stays as raw text, unlike Android, which looks it up.
            if (value != null && value.StartsWith("@string/"))
                return AppProcess.Current.Resources.GetString(AppProcess.Current.ResourceTable.Identifier(value, "string"));
            return value;
        }

        /// <summary>Sets what a view reads from its layout: id, visibility, enabled, text, hint, checked, orientation.</summary>
        internal void ApplyTo(View v)
        {
            var id = Android("id");
            if (id != null) v.Id = Inflater.IdOf(id);
            switch (Android("visibility"))
            {
                case "gone": v.Visibility = ViewStates.Gone; break;
                case "invisible": v.Visibility = ViewStates.Invisible; break;
            }
            if (Android("enabled") == "false") v.Enabled = false;
            if (Android("clickable") == "true") v.Clickable = true;
            if (v is TextView tv)
            {
                var text = Text("text");
                if (text != null) tv.Text = text;
                var hint = Text("hint");
                if (hint != null) tv.Hint = hint;
            }
            if (v is CompoundButton cb && Android("checked") == "true") cb.Checked = true;
            if (v is LinearLayout ll && Android("orientation") == "vertical") ll.Orientation = Orientation.Vertical;
            var background = Android("background");
            if (background != null) v.Background = background.StartsWith("#") ? new global::Android.Graphics.Drawables.ColorDrawable(global::Android.Graphics.Color.ParseColor(background)) : new global::Android.Graphics.Drawables.ResourceDrawable(background.TrimStart((char)64));
            var src = Android("src");
            if (v is ImageView iv && src != null) iv.Source = src;
        }
    }
}
