// Stand-in for the NineOldAndroids binding (Xamarin.NineOldAndroids.Animations): value and object
// animators driven by their play time. An ObjectAnimator finds its target's setter by the property
// name ("selectorPaintCoeff" -> setSelectorPaintCoeff(F)V) and calls it as Java does, virtually.
using System;
using Android.Runtime;

namespace Xamarin.NineOldAndroids.Animations
{
    [Register("com/nineoldandroids/animation/Animator", DoNotGenerateAcw = true)]
    public abstract partial class Animator : Java.Lang.Object
    {
        public abstract long Duration { get; }
        public abstract Animator SetDuration(long duration);
    }

    [Register("com/nineoldandroids/animation/ValueAnimator", DoNotGenerateAcw = true)]
    public partial class ValueAnimator : Animator
    {
        float[] floats;
        int[] ints;
        long duration = 300, playTime;

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator { floats = values };
        public static ValueAnimator OfInt(params int[] values) => new ValueAnimator { ints = values };
        private protected void SetValues(float[] floatValues, int[] intValues) { floats = floatValues; ints = intValues; }

        public override long Duration => duration;
        public override Animator SetDuration(long duration)
        {
            if (duration < 0) throw new Java.Lang.Exception("java.lang.IllegalArgumentException: Animators cannot have negative duration: " + duration);
            this.duration = duration;
            return this;
        }

        /// <summary>Setting the play time runs one step: the value at that time is computed and applied.</summary>
        public long CurrentPlayTime
        {
            get => playTime;
            set
            {
                playTime = value;
                float t = duration == 0 ? 1f : Math.Clamp((float)value / duration, 0f, 1f);
                AnimatedFraction = (float)(Math.Cos((t + 1) * Math.PI) / 2 + 0.5); // the default accelerate-decelerate interpolator
                // With a single value, last is 0 and the animated value stays at that value
                // throughout; NineOldAndroids instead animates from a start value (0 for a
                // ValueAnimator, the property's current value read through its getter for an
                // ObjectAnimator) to the given one.
                int last = (floats?.Length ?? ints.Length) - 1;
                float position = AnimatedFraction * last;
                int i = Math.Min((int)position, Math.Max(last - 1, 0));
                float f = position - i;
                if (floats != null)
                    AnimatedValue = last == 0 ? floats[0] : floats[i] + f * (floats[i + 1] - floats[i]);
                else
                    AnimatedValue = last == 0 ? ints[0] : (int)(ints[i] + f * (ints[i + 1] - ints[i]));
                Apply(AnimatedValue);
            }
        }

        public float AnimatedFraction { get; private set; }
        public object AnimatedValue { get; private set; }

        private protected virtual void Apply(object value) { }
    }

    [Register("com/nineoldandroids/animation/ObjectAnimator", DoNotGenerateAcw = true)]
    public sealed partial class ObjectAnimator : ValueAnimator
    {
        IntPtr target;

        public static ObjectAnimator OfFloat(IJavaObject target, string propertyName, params float[] values) => New(target, propertyName, values, null);
        public static ObjectAnimator OfInt(IJavaObject target, string propertyName, params int[] values) => New(target, propertyName, null, values);

        static ObjectAnimator New(IJavaObject target, string propertyName, float[] floats, int[] ints)
        {
            var a = new ObjectAnimator { target = JNIEnv.ToLocalJniHandle(target), PropertyName = propertyName };
            a.SetValues(floats, ints);
            return a;
        }

        public string PropertyName { get; private set; }

        /// <summary>The target's setter, found by name; like NineOldAndroids, a missing setter is logged and skipped.</summary>
        private protected override void Apply(object value)
        {
            string setter = "set" + char.ToUpperInvariant(PropertyName[0]) + PropertyName.Substring(1), signature = value is float ? "(F)V" : "(I)V";
            var self = JavaVM.Deref(target);
            // NineOldAndroids logs the missing setter through Android's Log under this tag; this
            // stub writes the message to the standard error stream instead.
            if (self.Class.FindMethod(setter, signature) == null)
                Console.Error.WriteLine("PropertyValuesHolder: Couldn't find setter " + setter + signature + " on " + self.Class.Name);
            else
                self.Call(setter, signature, value);
        }
    }
}
