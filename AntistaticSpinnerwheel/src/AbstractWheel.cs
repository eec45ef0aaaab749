/*
 * Exposes a Java view class as an abstract managed class so that Java's calls to two of its
 * abstract methods reach managed overrides. Each Register attribute names the Java method, its JNI
 * signature and a static handler getter. That getter builds a delegate around a static n_ method
 * on first use and caches it. The n_ method turns the native this pointer into the managed object
 * and calls the abstract member that a subclass implements.
 */
namespace Antistatic.Spinnerwheel {

	/// <summary>
	/// Managed view over the Java class antistatic/spinnerwheel/AbstractWheel, the base of
	/// AbstractWheelView. Only the members AbstractWheelView uses are bound.
	/// </summary>
	[global::Android.Runtime.Register ("antistatic/spinnerwheel/AbstractWheel", DoNotGenerateAcw = true)]
	public abstract class AbstractWheel : global::Android.Views.View {

		/// <summary>
		/// Cached JNI class handle. It is empty until the first class_ref read, when FindClass
		/// fills it through the ref parameter.
		/// </summary>
		internal static global::System.IntPtr java_class_handle;

		/// <summary>
		/// Callback delegates that stay null until their handler getter first runs, and are then
		/// reused for every call.
		/// </summary>
		static global::System.Delegate cb_getMaxOverScrollDimension;
		static global::System.Delegate cb_recreateAssets_II;

		internal static global::System.IntPtr class_ref {
			get {
				// Because FindClass takes the handle by ref, later reads reuse the stored handle
				// instead of looking the class up again.
				return global::Android.Runtime.JNIEnv.FindClass ("antistatic/spinnerwheel/AbstractWheel", ref java_class_handle);
			}
		}

		/// <summary>
		/// The runtime compares these with the object's actual type to decide whether a call may go
		/// straight to this Java class or must dispatch virtually.
		/// </summary>
		protected override global::System.IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AbstractWheel); }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer says whether this wrapper takes ownership of the
		/// JNI reference.
		/// </summary>
		protected AbstractWheel (global::System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static global::System.Delegate GetGetMaxOverScrollDimensionHandler ()
		{
			// Built only on the first request; after that the cached delegate is returned.
			if (cb_getMaxOverScrollDimension == null)
				cb_getMaxOverScrollDimension = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new global::System.Func<global::System.IntPtr, global::System.IntPtr, int> (n_GetMaxOverScrollDimension));
			return cb_getMaxOverScrollDimension;
		}

		static int n_GetMaxOverScrollDimension (global::System.IntPtr jnienv, global::System.IntPtr native__this)
		{
			// DoNotTransfer, because the handle belongs to the incoming JNI call and the wrapper
			// must not release it.
			AbstractWheel __this = global::Java.Lang.Object.GetObject<AbstractWheel> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.MaxOverScrollDimension;
		}

		/// <summary>Abstract in Java; AbstractWheelView implements it.</summary>
		protected abstract int MaxOverScrollDimension {
			// JNI signature "()I" means no arguments and an int result.
			[global::Android.Runtime.Register ("getMaxOverScrollDimension", "()I", "GetGetMaxOverScrollDimensionHandler")]
			get;
		}

		static global::System.Delegate GetRecreateAssets_IIHandler ()
		{
			if (cb_recreateAssets_II == null)
				cb_recreateAssets_II = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new global::System.Action<global::System.IntPtr, global::System.IntPtr, int, int> (n_RecreateAssets_II));
			return cb_recreateAssets_II;
		}

		/// <summary>
		/// Java's int width and height arrive unchanged and go straight to the managed override.
		/// </summary>
		static void n_RecreateAssets_II (global::System.IntPtr jnienv, global::System.IntPtr native__this, int width, int height)
		{
			AbstractWheel __this = global::Java.Lang.Object.GetObject<AbstractWheel> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.RecreateAssets (width, height);
		}

		/// <summary>Abstract in Java; AbstractWheelView implements it.</summary>
		[global::Android.Runtime.Register ("recreateAssets", "(II)V", "GetRecreateAssets_IIHandler")]
		protected abstract void RecreateAssets (int width, int height);
	}
}
