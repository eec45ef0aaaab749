// The device stand-in: it installs the built app (its assembly, with the manifest its attributes
// make) and runs it as a process of its own: each launch loads the app and the Android stand-in
// into a fresh AssemblyLoadContext, so a restart starts with fresh statics and the data kept.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace ZenvoRo.Device
{
    public sealed class Device : IDisposable
    {
        static readonly string[] ProcessAssemblies = { "Mono.Android", "ZenvoRo", "SQLite-net" };
        readonly string appPath;
        object shell;
        MethodInfo execute;

        /// <param name="dataDir">the device's data folder (preferences, database), kept across restarts</param>
        /// <param name="network">where the device's network goes, e.g. http://127.0.0.1:5080; null = offline</param>
        public Device(string dataDir, string network, string appPath = null)
        {
            DataDir = Path.GetFullPath(dataDir);
            Network = network;
            this.appPath = appPath ?? Path.Combine(AppContext.BaseDirectory, "ZenvoRo.dll");
            Launch();
        }

        public string DataDir { get; }
        public string Network { get; set; }

        sealed class AppProcessContext : AssemblyLoadContext
        {
            readonly string dir;
            public AppProcessContext(string dir) : base("app-process") { this.dir = dir; }
            protected override Assembly Load(AssemblyName name)
            {
                var path = Path.Combine(dir, name.Name + ".dll");
                return Array.IndexOf(ProcessAssemblies, name.Name) >= 0 && File.Exists(path) ? LoadFromAssemblyPath(path) : null;
            }
        }

        void Launch(string link = null)
        {
            var context = new AppProcessContext(Path.GetDirectoryName(appPath));
            var app = context.LoadFromAssemblyPath(appPath);
            var stub = context.LoadFromAssemblyName(new AssemblyName("Mono.Android"));
            var shellType = stub.GetType("Android.Host.Shell", true);
            shell = shellType.GetMethod("Boot").Invoke(null, new object[] { app, DataDir, Network, link });
            execute = shellType.GetMethod("Execute");
        }

        /// <summary>Runs one typed command and returns what the device shows.</summary>
        public string Run(string line)
        {
            switch (line.Trim())
            {
                case "restart": Stop(); Launch(); return "restarted";
                case "quit": Stop(); return "bye";
            }
            // "restart <uri>": the app is not running and a link starts it (a cold start).
            if (line.Trim().StartsWith("restart ")) { Stop(); Launch(line.Trim().Substring(8).Trim()); return "restarted"; }
            if (shell == null) return "the device is off";
            return (string)execute.Invoke(shell, new object[] { line });
        }

        void Stop()
        {
            if (shell == null) return;
            var process = shell.GetType().GetProperty("Process").GetValue(shell);
            process.GetType().GetMethod("Stop").Invoke(process, null);
            shell = null;
        }

        public void Dispose() => Stop();
    }
}
