// Stand-in for Android.Webkit.WebSettings: a WebView's settings, stored as they are set; the
// renderer that would read them is not rebuilt.
namespace Android.Webkit
{
    public partial class WebSettings : Java.Lang.Object
    {
        internal WebSettings() { }

        public virtual bool JavaScriptEnabled { get; set; }
        public virtual bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public virtual bool LoadWithOverviewMode { get; set; }
        public virtual bool UseWideViewPort { get; set; }
        public virtual bool SaveFormData { get; set; } = true;
        public virtual bool BuiltInZoomControls { get; set; }
        public virtual bool DisplayZoomControls { get; set; } = true;
        public virtual bool DomStorageEnabled { get; set; }
        public virtual bool DatabaseEnabled { get; set; }
        public virtual bool AllowFileAccess { get; set; } = true;
        public virtual bool AllowContentAccess { get; set; } = true;
        public virtual bool PluginsEnabled { get; set; }
        public virtual bool MediaPlaybackRequiresUserGesture { get; set; } = true;
        public virtual bool LoadsImagesAutomatically { get; set; } = true;
        public virtual CacheModes CacheMode { get; set; } = CacheModes.Default;
        public virtual MixedContentHandling MixedContentMode { get; set; } = MixedContentHandling.NeverAllow;
        public virtual ZoomDensity DefaultZoom { get; set; } = ZoomDensity.Medium;
        /// <summary>
        /// A fixed string, not the device's own agent; setting null or an empty string stores it as
        /// given, whereas Android then goes back to its default user agent.
        /// </summary>
        public virtual string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 10; Device) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/80.0.3987.99 Mobile Safari/537.36";
        public virtual int TextZoom { get; set; } = 100;

        public bool SupportMultipleWindows { get; private set; }
        public bool SupportZoom { get; private set; } = true;
        public bool GeolocationEnabled { get; private set; } = true;
        public bool AppCacheEnabled { get; private set; }
        public long AppCacheMaxSize { get; private set; }
        public string AppCachePath { get; private set; }
        public LayoutAlgorithm Layout { get; private set; } = LayoutAlgorithm.Normal;
        public PluginState Plugins { get; private set; } = PluginState.Off;
        public RenderPriority Priority { get; private set; } = RenderPriority.Normal;

        public virtual void SetSupportMultipleWindows(bool support) => SupportMultipleWindows = support;
        public virtual void SetSupportZoom(bool support) => SupportZoom = support;
        public virtual void SetGeolocationEnabled(bool flag) => GeolocationEnabled = flag;
        public virtual void SetAppCacheEnabled(bool flag) => AppCacheEnabled = flag;
        public virtual void SetAppCacheMaxSize(long appCacheMaxSize) => AppCacheMaxSize = appCacheMaxSize;
        public virtual void SetAppCachePath(string appCachePath) => AppCachePath = appCachePath;
        public virtual void SetLayoutAlgorithm(LayoutAlgorithm l) => Layout = l;
        public virtual void SetPluginState(PluginState state) => Plugins = state;
        public virtual void SetRenderPriority(RenderPriority priority) => Priority = priority;

        /// <summary>Java enums of WebSettings, bound as classes with one instance a value.</summary>
        public sealed partial class ZoomDensity : Java.Lang.Object
        {
            readonly string name;
            ZoomDensity(string name) { this.name = name; }
            public static ZoomDensity Far { get; } = new ZoomDensity("FAR");
            public static ZoomDensity Medium { get; } = new ZoomDensity("MEDIUM");
            public static ZoomDensity Close { get; } = new ZoomDensity("CLOSE");
            public override string ToString() => name;
        }

        public sealed partial class LayoutAlgorithm : Java.Lang.Object
        {
            readonly string name;
            LayoutAlgorithm(string name) { this.name = name; }
            public static LayoutAlgorithm Normal { get; } = new LayoutAlgorithm("NORMAL");
            public static LayoutAlgorithm SingleColumn { get; } = new LayoutAlgorithm("SINGLE_COLUMN");
            public static LayoutAlgorithm NarrowColumns { get; } = new LayoutAlgorithm("NARROW_COLUMNS");
            public static LayoutAlgorithm TextAutosizing { get; } = new LayoutAlgorithm("TEXT_AUTOSIZING");
            public override string ToString() => name;
        }

        public sealed partial class PluginState : Java.Lang.Object
        {
            readonly string name;
            PluginState(string name) { this.name = name; }
            public static PluginState On { get; } = new PluginState("ON");
            public static PluginState OnDemand { get; } = new PluginState("ON_DEMAND");
            public static PluginState Off { get; } = new PluginState("OFF");
            public override string ToString() => name;
        }

        public sealed partial class RenderPriority : Java.Lang.Object
        {
            readonly string name;
            RenderPriority(string name) { this.name = name; }
            public static RenderPriority Normal { get; } = new RenderPriority("NORMAL");
            public static RenderPriority High { get; } = new RenderPriority("HIGH");
            public static RenderPriority Low { get; } = new RenderPriority("LOW");
            public override string ToString() => name;
        }
    }
}
