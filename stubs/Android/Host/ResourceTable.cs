// Part of the Android stand-in: the app's compiled resources. The ids come from the R.txt that
// aapt wrote at build time (embedded as R.names.txt, with the names the code uses); values and
// layouts come from the resource files the build embeds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Host
{
    public sealed class ResourceTable
    {
        readonly Assembly app;
        readonly Dictionary<int, (string Type, string Name)> byId = new Dictionary<int, (string, string)>();
        readonly Dictionary<string, int> byName = new Dictionary<string, int>();
        readonly Dictionary<string, string> values = new Dictionary<string, string>();
        readonly Dictionary<string, string[]> arrays = new Dictionary<string, string[]>();

        public ResourceTable(Assembly app)
        {
            this.app = app;
            using (var stream = app.GetManifestResourceStream("R.names.txt"))
            {
                if (stream != null)
                {
                    using var reader = new StreamReader(stream);
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var parts = line.Split(' ', 4);
                        if (parts.Length != 4 || parts[0] != "int") continue;
                        var id = Convert.ToInt32(parts[3], 16);
                        byId[id] = (parts[1], parts[2]);
                        byName[parts[1] + "/" + parts[2]] = id;
                    }
                }
            }
            // Only the unqualified res/values folder is read, so qualified folders such as
            // values-night never override a value as they do on Android.
            foreach (var name in app.GetManifestResourceNames().Where(n => n.StartsWith("res/values/") && n.EndsWith(".xml")))
            {
                using var stream = app.GetManifestResourceStream(name);
                foreach (var e in XDocument.Load(stream).Root.Elements())
                {
                    var key = (string)e.Attribute("name");
                    if (key == null) continue;
                    var type = e.Name.LocalName;
                    if (type == "item") type = (string)e.Attribute("type") ?? type;
                    if (type.EndsWith("-array"))
                        arrays["array/" + key] = e.Elements("item").Select(i => Unescape(i.Value)).ToArray();
                    else
                        values[type + "/" + key] = Unescape(string.Concat(e.Nodes().Select(n => n.ToString())));
                }
            }
        }

        static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"') s = s.Substring(1, s.Length - 2);
            return System.Net.WebUtility.HtmlDecode(s.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n"));
        }

        /// <summary>"type/name" of an id, or null.</summary>
        public string Name(int id) => byId.TryGetValue(id, out var r) ? r.Type + "/" + r.Name : null;

        public int Identifier(string name, string defType)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            name = name.TrimStart('@');
            var colon = name.IndexOf(':');
            // A package prefix is dropped, so android:string/ok is looked up among the app's own
            // names rather than the framework's.
            if (colon >= 0) name = name.Substring(colon + 1);
            if (!name.Contains('/')) name = defType + "/" + name;
            return byName.TryGetValue(name, out var id) ? id : 0;
        }

        /// <summary>The value of a string, color, dimen, bool or integer resource, following @type/name references.</summary>
        public string Value(int id, string type)
        {
            if (!byId.TryGetValue(id, out var r) || r.Type != type) return null;
            var value = values.TryGetValue(r.Type + "/" + r.Name, out var v) ? v : null;
            for (int depth = 0; value != null && value.StartsWith("@") && depth < 8; depth++)
                value = values.TryGetValue(value.Substring(1), out v) ? v : null;
            return value;
        }

        /// <summary>
        /// An unknown id gives an empty array, while Android's getStringArray throws
        /// NotFoundException.
        /// </summary>
        public string[] Array(int id) => byId.TryGetValue(id, out var r) && arrays.TryGetValue("array/" + r.Name, out var a) ? a : new string[0];

        /// <summary>The XML of a layout resource.</summary>
        public XElement Layout(int id)
        {
            if (!byId.TryGetValue(id, out var r) || r.Type != "layout")
                throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            using var stream = app.GetManifestResourceStream("res/layout/" + r.Name + ".xml")
                ?? throw new Android.Content.Res.Resources.NotFoundException("layout/" + r.Name);
            return XDocument.Load(stream).Root;
        }

        /// <summary>The id name of a view id, for the device's screen ("@+id/name").</summary>
        public string IdName(int id) => byId.TryGetValue(id, out var r) && r.Type == "id" ? r.Name : null;

        public int IdOf(string idName) => byName.TryGetValue("id/" + idName, out var id) ? id : 0;
    }
}
