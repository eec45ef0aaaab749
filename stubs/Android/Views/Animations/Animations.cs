// Stand-in for Android.Views.Animations: an animation runs on the UI loop for its duration and
// tells its listener when it starts and ends; nothing moves on a screen.
using System;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Host;
using Android.Runtime;

namespace Android.Views.Animations
{
    public partial class Animation : Java.Lang.Object
    {
        IAnimationListener listener;
        public Animation() { }
        public Animation(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual long Duration { get; set; }
        public virtual long StartOffset { get; set; }
        public virtual bool FillAfter { get; set; }
        public virtual int RepeatCount { get; set; }
        public virtual RepeatMode RepeatMode { get; set; }
        public IInterpolator Interpolator { get; set; }
        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        public event EventHandler<AnimationRepeatEventArgs> AnimationRepeat;
        public void SetAnimationListener(IAnimationListener value) => listener = value;
        public bool HasEnded { get; private set; }
        /// <summary>
        /// Cancel here only sets HasEnded, so the pending end callback returns early and the
        /// listener never hears OnAnimationEnd; Android's cancel() fires the end callback for a
        /// started animation that has not yet ended.
        /// </summary>
        public void Cancel() { HasEnded = true; }

        internal void Run(View view)
        {
            HasEnded = false;
            var loop = AppProcess.Current.Loop;
            loop.Post(() =>
            {
                AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
                listener?.OnAnimationStart(this);
                // RepeatCount, RepeatMode, FillAfter and Interpolator are never read, so
                // AnimationRepeat and OnAnimationRepeat are never raised, and the end fires once
                // after a single Duration; Android repeats and reports each repeat.
                loop.Post(() =>
                {
                    if (HasEnded) return;
                    HasEnded = true;
                    AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
                    listener?.OnAnimationEnd(this);
                }, Duration);
            }, StartOffset);
        }

        public interface IAnimationListener : IJavaObject
        {
            void OnAnimationEnd(Animation animation);
            void OnAnimationRepeat(Animation animation);
            void OnAnimationStart(Animation animation);
        }

        public class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
        public class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
        public class AnimationRepeatEventArgs : EventArgs { public AnimationRepeatEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
    }

    public enum RepeatMode { Restart = 1, Reverse = 2 }
    public interface IInterpolator : IJavaObject { }
    public class LinearInterpolator : Java.Lang.Object, IInterpolator { }
    public class AccelerateDecelerateInterpolator : Java.Lang.Object, IInterpolator { }
    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator { }

    public partial class AlphaAnimation : Animation { public AlphaAnimation(float fromAlpha, float toAlpha) { } }
    public partial class TranslateAnimation : Animation { public TranslateAnimation(float fromX, float toX, float fromY, float toY) { } }
    public partial class ScaleAnimation : Animation { public ScaleAnimation(float fromX, float toX, float fromY, float toY) { } }
    public partial class RotateAnimation : Animation { public RotateAnimation(float fromDegrees, float toDegrees) { } }
    public partial class AnimationSet : Animation { public AnimationSet(bool shareInterpolator) { } public void AddAnimation(Animation a) { if (a.Duration > Duration) Duration = a.Duration; } }

    public static class AnimationUtils
    {
        /// <summary>Reads the anim resource: its duration (the longest of its parts) and start offset.</summary>
        public static Animation LoadAnimation(Context context, int id)
        {
            var name = AppProcess.Current.ResourceTable.Name(id) ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            var stream = AppProcess.Current.AppAssembly.GetManifestResourceStream("res/" + name.Replace("animation/", "anim/").Replace("anim/", "anim/") + ".xml")
                ?? throw new Android.Content.Res.Resources.NotFoundException(name);
            var root = XDocument.Load(stream).Root;
            XNamespace android = "http://schemas.android.com/apk/res/android";
            long Attr(XElement e, string n) => long.TryParse((string)e.Attribute(android + n), out var v) ? v : 0;
            var all = new[] { root }.Concat(root.Descendants()).ToList();
            // Returns a plain Animation whose Duration is the largest duration plus startOffset of
            // any element, and StartOffset stays 0. For example, duration 300 with startOffset 200
            // gives 500. Android instead builds the typed animation or set that the XML describes.
            return new Animation { Duration = all.Max(e => Attr(e, "duration") + Attr(e, "startOffset")) };
        }
    }
}
