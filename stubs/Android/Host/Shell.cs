// Part of the Android stand-in: what a person does with the device, one typed command a line
// (screen, tap, type, item, back, wait, allow, deny, link, start, web, push, notification, token,
// log), and what the screen shows. The Device program (stubs/Device) owns restart and quit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Host
{
    public static class Describe
    {
        public static string Intent(Intent i)
        {
            var sb = new StringBuilder("Intent {");
            if (i.Action != null) sb.Append(" act=").Append(i.Action);
            if (i.Data != null) sb.Append(" dat=").Append(i.Data);
            // Android's Intent.toString writes cmp= as package/class and shows only "(has extras)"
            // for extras; this text gives the short class name and lists every extra.
            if (i.Component != null) sb.Append(" cmp=").Append(i.Component.ShortClassName);
            var extras = i.AllExtras.ToList();
            if (extras.Count > 0) sb.Append(" extras={").Append(string.Join(", ", extras.Select(kv => kv.Key + "=" + (kv.Value is Intent inner ? Intent(inner) : kv.Value)))).Append('}');
            return sb.Append(" }").ToString();
        }
    }

    public sealed class Shell
    {
        readonly AppProcess process;
        public Shell(AppProcess process) { this.process = process; }

        public static Shell Boot(System.Reflection.Assembly app, string dataDir, string networkBase, string link = null)
        {
            var process = new AppProcess(app, dataDir, networkBase);
            var shell = new Shell(process);
            if (link == null) shell.Launch(); else process.Loop.Invoke(() => shell.Link(link));
            process.Loop.WaitIdle();
            return shell;
        }

        public AppProcess Process => process;

        /// <summary>Starts the launcher activity, as tapping the app's icon does.</summary>
        public void Launch()
        {
            var intent = new Intent(process.Application, process.Manifest.Launcher).SetAction(Intent.ActionMain).AddCategory(Intent.CategoryLauncher).AddFlags(ActivityFlags.NewTask);
            process.Loop.Invoke(() => process.Application.StartActivity(intent));
        }

        public string Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0) return "";
            var space = line.IndexOf(' ');
            var command = space < 0 ? line : line.Substring(0, space);
            var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (command)
                {
                    case "screen": return OnUi(Screen);
                    case "wait": return process.Loop.WaitIdle() ? "idle" : "busy: the app is still working";
                    case "tap": return OnUi(() => Tap(rest));
                    case "type": return OnUi(() => Type(rest));
                    case "key": return OnUi(() => Key(rest));
                    case "item": return OnUi(() => Item(rest));
                    case "back": return OnUi(() => { process.Activities.Back(); return "ok"; });
                    case "allow": return process.Permissions.Answer(true) ? "allowed" : "no permission prompt";
                    case "deny": return process.Permissions.Answer(false) ? "denied" : "no permission prompt";
                    case "link": return OnUi(() => Link(rest));
                    case "start": return OnUi(() => Start(rest));
                    case "web": return OnUi(() => Web(rest));
                    case "push": return Push(rest);
                    case "notification": return OnUi(() => TapNotification(rest));
                    case "token": return Token(rest);
                    case "log": lock (process.Log) { var s = string.Join("\n", process.Log); process.Log.Clear(); return s; }
                    default: return "unknown command: " + command;
                }
            }
            catch (Exception e) when (e is not OutOfMemoryException)
            {
                return "error: " + e.Message;
            }
        }

        string OnUi(Func<string> f) => process.Loop.Invoke(f);

        // ---------- screen

        string Screen()
        {
            var sb = new StringBuilder();
            var stack = process.Activities.Stack.Where(r => r.State != ActivityState.Destroyed).ToList();
            var top = process.Activities.Top;
            var outside = process.Activities.Outside.LastOrDefault();
            if (outside != null) { sb.AppendLine("in front: " + AppFor(outside) + " with " + outside.Data + " (back returns to the app)"); top = null; }
            else sb.AppendLine("activity: " + (top == null ? "(none: home screen)" : top.GetType().Name));
            if (top?.Intent != null && top.Intent.AllExtras.Any()) sb.AppendLine("started with: " + Describe.Intent(top.Intent));
            if (stack.Count > 1) sb.AppendLine("stack: " + string.Join(" > ", stack.Select(r => r.Activity.GetType().Name)));
            lock (process.Permissions.Pending)
                foreach (var p in process.Permissions.Pending)
                    sb.AppendLine("prompt: allow access? " + string.Join(", ", p.Permissions.Select(x => x.Replace("android.permission.", ""))) + " (allow / deny)");
            lock (process.Crashes) foreach (var c in process.Crashes) sb.AppendLine("crash: " + c);
            lock (process.Toasts) { foreach (var t in process.Toasts) sb.AppendLine("toast: " + t); process.Toasts.Clear(); }
            lock (process.Notifications.Posted)
            {
                int n = 1;
                foreach (var (_, note) in process.Notifications.Posted)
                    sb.AppendLine("notification " + n++ + ": " + note.Title + " | " + note.Text + (note.Number > 0 ? " | badge " + note.Number : "") + (note.LargeIcon != null ? " | icon" : "") + (note.BigPicture != null ? " | picture" : "") + " | channel " + note.ChannelId);
            }
            lock (process.ExternalIntents)
                foreach (var i in process.ExternalIntents) sb.AppendLine("opened outside the app: " + Describe.Intent(i) + " in " + (AppFor(i) ?? "no app (nothing handles it)"));
            if (top != null)
            {
                foreach (var d in top.Dialogs.Where(d => d.IsShowing))
                {
                    sb.AppendLine("dialog:");
                    Tree(sb, d.Window.DecorView, 1);
                }
                sb.AppendLine("views:");
                Tree(sb, top.Window.DecorView, 1);
            }
            return sb.ToString().TrimEnd();
        }

        /// <summary>Which of the system's apps takes a view intent, by the scheme of its data.</summary>
        internal static string AppFor(Intent i) => (i.Data?.Scheme?.ToLowerInvariant()) switch
        {
            "http" or "https" => "the browser",
            "mailto" => "the mail app",
            "market" => "the market app",
            _ => null,
        };

        void Tree(StringBuilder sb, View v, int depth)
        {
            if (v.Visibility != ViewStates.Visible) return;
            var line = new StringBuilder(new string(' ', depth * 2)).Append(v.GetType().Name);
            var id = process.ResourceTable.IdName(v.Id);
            if (id != null) line.Append(" #").Append(id);
            if (v is TextView tv)
            {
                if (!string.IsNullOrEmpty(tv.Text)) line.Append(" \"").Append(tv.Text.Replace("\n", "\\n")).Append('"');
                else if (!string.IsNullOrEmpty(tv.Hint)) line.Append(" hint=\"").Append(tv.Hint).Append('"');
            }
            if (v is CompoundButton cb) line.Append(cb.Checked ? " [x]" : " [ ]");
            if (v is ImageView iv && iv.Source != null) line.Append(" src=").Append(iv.Source);
            if (v.Background?.AppColorFilter != null) line.Append(' ').Append(v.Background.AppColorFilter);
            if (v.Background is global::Android.Graphics.Drawables.GradientDrawable gd) line.Append(' ').Append(gd);
            if (!v.Enabled) line.Append(" (disabled)");
            var extra = v.DeviceDescription();
            if (extra != null) line.Append(' ').Append(extra);
            bool interesting = id != null || v is TextView || v is ImageView || extra != null || !(v is ViewGroup);
            if (interesting) sb.AppendLine(line.ToString());
            if (v is ViewGroup g)
                foreach (var c in g.Children.ToList()) Tree(sb, c, interesting ? depth + 1 : depth);
        }

        // ---------- finding views

        IEnumerable<View> Roots()
        {
            if (process.Activities.Outside.Count > 0) throw new InvalidOperationException("another app is in front: back returns to the app");
            var top = process.Activities.Top ?? throw new InvalidOperationException("no activity is showing");
            var dialog = top.Dialogs.LastOrDefault(d => d.IsShowing);
            return dialog != null ? new[] { dialog.Window.DecorView } : new[] { top.Window.DecorView };
        }

        View Find(string what)
        {
            var views = Roots().SelectMany(r => r.Walk()).Where(v => v.IsShown).ToList();
            return views.FirstOrDefault(v => process.ResourceTable.IdName(v.Id) == what)
                ?? views.Where(v => v is TextView t && t.Text.Trim() == what).OrderBy(v => v.HasClickHandler ? 0 : 1).FirstOrDefault()
                ?? views.FirstOrDefault(v => v is TextView t && string.IsNullOrEmpty(t.Text) && t.Hint == what)
                ?? views.FirstOrDefault(v => v.ContentDescription == what)
                ?? throw new InvalidOperationException("nothing on the screen is called " + what);
        }

        string Tap(string what) => Press(Find(what));

        static string Press(View v)
        {
            if (!v.Enabled) return "disabled";
            for (var target = v; target != null; target = target.Parent as View)
            {
                if (target.HasClickHandler || target is CompoundButton) { target.PerformClick(); return "tapped"; }
                if (target.HasTouchHandler)
                {
                    target.DispatchTouchEvent(new MotionEvent(MotionEventActions.Down, 10, 10));
                    target.DispatchTouchEvent(new MotionEvent(MotionEventActions.Up, 10, 10));
                    return "tapped";
                }
            }
            return "nothing happens";
        }

        string Type(string rest)
        {
            var space = rest.IndexOf(' ');
            var what = space < 0 ? rest : rest.Substring(0, space);
            var text = space < 0 ? "" : rest.Substring(space + 1);
            if (Find(what) is not TextView field) return what + " is not a text field";
            field.RequestFocus();
            field.Text = text;
            return "typed";
        }

        /// <summary>The keyboard's action key on a field: key &lt;id&gt; done|go|next|send|search.</summary>
        string Key(string rest)
        {
            var parts = rest.Split(' ', 2);
            if (Find(parts[0]) is not TextView field) return parts[0] + " is not a text field";
            var action = parts.Length > 1 && Enum.TryParse<Android.Views.InputMethods.ImeAction>(parts[1], true, out var a) ? a : Android.Views.InputMethods.ImeAction.Done;
            return field.OnEditorAction(action) ? "handled" : "not handled";
        }

        string Item(string rest)
        {
            var parts = rest.Split(' ');
            var list = Find(parts[0]);
            var n = int.Parse(parts[1]);
            if (list is ListView lv) return lv.PerformItemClick(n) ? "tapped" : "no such item";
            if (list is ViewGroup g)
            {
                var row = g.GetChildAt(n) ?? throw new InvalidOperationException(parts[0] + " has no item " + n);
                return Press(row.Walk().FirstOrDefault(v => v.HasClickHandler || v.HasTouchHandler) ?? row);
            }
            return parts[0] + " is not a list";
        }

        // ---------- the system

        string Link(string uri)
        {
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)).AddCategory(Intent.CategoryBrowsable).AddFlags(ActivityFlags.NewTask);
            process.Application.StartActivity(intent);
            return "opened";
        }

        string Start(string rest)
        {
            var parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var type = process.Manifest.ActivityTypes.FirstOrDefault(t => t.Name == parts[0] || t.FullName == parts[0])
                ?? throw new InvalidOperationException("no activity " + parts[0]);
            var intent = new Intent(process.Application, type).AddFlags(ActivityFlags.NewTask);
            foreach (var kv in parts.Skip(1))
            {
                var eq = kv.IndexOf('=');
                var key = kv.Substring(0, eq);
                var value = kv.Substring(eq + 1);
                if (key.EndsWith(":i")) intent.PutExtra(key.Substring(0, key.Length - 2), int.Parse(value));
                else if (value == "true" || value == "false") intent.PutExtra(key, value == "true");
                else intent.PutExtra(key, value);
            }
            process.Application.StartActivity(intent);
            return "started";
        }

        string Web(string url)
        {
            var web = Roots().SelectMany(r => r.Walk()).LastOrDefault(w => w.IsShown && Is(w.GetType(), "Android.Webkit.WebView"))
                ?? throw new InvalidOperationException("no web page is showing");
            if (url.StartsWith("new ")) Call(web, "OpenWindow", url.Substring(4).Trim()); else Call(web, "Navigate", url);
            return "navigated";
        }

        Service ServiceFor(string action)
        {
            var type = process.Manifest.Filters.Where(f => f.Filter.Actions.Contains(action)).Select(f => f.Type).FirstOrDefault(t => process.Manifest.Services.Contains(t))
                ?? throw new InvalidOperationException("the app has no service for " + action);
            var service = (Service)Activator.CreateInstance(type);
            service.OnCreate();
            return service;
        }

        string Push(string rest)
        {
            var data = new Dictionary<string, string>();
            foreach (var kv in Words(rest))
            {
                var eq = kv.IndexOf('=');
                data[kv.Substring(0, eq)] = kv.Substring(eq + 1);
            }
            var service = ServiceFor("com.google.firebase.MESSAGING_EVENT");
            var message = Activator.CreateInstance(typeof(Shell).Assembly.GetType("Firebase.Messaging.RemoteMessage", true), data);
            Call(service, "OnMessageReceived", message);
            return "delivered";
        }

        // The package stand-ins (Firebase, Android.Webkit) are reached by name, as the system reaches an app's components.
        static bool Is(Type t, string name) { for (; t != null; t = t.BaseType) if (t.FullName == name) return true; return false; }
        static object Call(object target, string method, params object[] args)
        {
            try { return (target.GetType().GetMethod(method, args.Select(a => a.GetType()).ToArray()) ?? target.GetType().GetMethod(method)).Invoke(target, args); }
            catch (System.Reflection.TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        /// <summary>Splits key=value words; a value may be quoted to hold spaces: title="Hello there".</summary>
        static IEnumerable<string> Words(string s)
        {
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (var c in s)
            {
                if (c == '"') { quoted = !quoted; continue; }
                if (c == ' ' && !quoted) { if (sb.Length > 0) yield return sb.ToString(); sb.Clear(); continue; }
                sb.Append(c);
            }
            if (sb.Length > 0) yield return sb.ToString();
        }

        string TapNotification(string rest)
        {
            (int Id, Notification Note) entry;
            lock (process.Notifications.Posted)
            {
                var n = int.Parse(rest);
                if (n < 1 || n > process.Notifications.Posted.Count) return "no notification " + n;
                entry = process.Notifications.Posted[n - 1];
                if (entry.Note.AutoCancel) process.Notifications.Posted.RemoveAt(n - 1);
            }
            if (entry.Note.ContentIntent == null) return "nothing happens";
            entry.Note.ContentIntent.Send();
            return "opened";
        }

        string Token(string value)
        {
            var ids = typeof(Shell).Assembly.GetType("Firebase.Iid.FirebaseInstanceId", true);
            Call(ids.GetProperty("Instance").GetValue(null), "SetToken", value);
            Call(ServiceFor("com.google.firebase.INSTANCE_ID_EVENT"), "OnTokenRefresh");
            return "token refreshed";
        }
    }
}

namespace Android.Views
{
    public partial class View
    {
        /// <summary>What the device's screen says of this view beyond its id and text (a web page's address…).</summary>
        public virtual string DeviceDescription() => null;
    }
}
