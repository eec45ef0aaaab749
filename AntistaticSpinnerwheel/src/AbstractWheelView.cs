/*
 * Exposes the Java class antistatic/spinnerwheel/AbstractWheelView to C# through JNI, as a
 * subclass of AbstractWheel. Managed calls go out to Java through method IDs looked up once and
 * cached in static fields. Java calls come back in through static n_ handlers, which find the
 * managed wrapper and call its virtual or abstract member, so a C# subclass can take over drawing,
 * layout measuring and the coefficient, divider and alpha setters. The protected M-properties read
 * and write the Java instance fields directly, using field IDs cached on first use. The class
 * reference and every cached ID are static and shared by all instances.
 */
namespace Antistatic.Spinnerwheel {

	/// <summary>
	/// DoNotGenerateAcw = true stops a Java callable wrapper from being generated for this type
	/// itself, since the Java class already exists; concrete C# subclasses still get their own Java
	/// peer classes.
	/// </summary>
	[global::Android.Runtime.Register ("antistatic/spinnerwheel/AbstractWheelView", DoNotGenerateAcw = true)]
	public abstract class AbstractWheelView : global::Antistatic.Spinnerwheel.AbstractWheel {

		/// <summary>
		/// The Register attributes map these constants to static fields of the same names on the
		/// Java class; the values here are fixed copies and are not read back from Java.
		/// </summary>
		[global::Android.Runtime.Register ("DEF_ITEMS_DIMMED_ALPHA")]
		protected const int DefItemsDimmedAlpha = 50;

		[global::Android.Runtime.Register ("DEF_ITEM_OFFSET_PERCENT")]
		protected const int DefItemOffsetPercent = 10;

		[global::Android.Runtime.Register ("DEF_ITEM_PADDING")]
		protected const int DefItemPadding = 10;

		[global::Android.Runtime.Register ("DEF_SELECTION_DIVIDER_ACTIVE_ALPHA")]
		protected const int DefSelectionDividerActiveAlpha = 70;

		[global::Android.Runtime.Register ("DEF_SELECTION_DIVIDER_DIMMED_ALPHA")]
		protected const int DefSelectionDividerDimmedAlpha = 70;

		[global::Android.Runtime.Register ("DEF_SELECTION_DIVIDER_SIZE")]
		protected const int DefSelectionDividerSize = 2;

		/// <summary>
		/// These strings are the setSelectorPaintCoeff and setSeparatorsPaintAlpha method names
		/// without the "set" prefix and with a lower-case first letter.
		/// </summary>
		[global::Android.Runtime.Register ("PROPERTY_SELECTOR_PAINT_COEFF")]
		protected const string PropertySelectorPaintCoeff = "selectorPaintCoeff";

		[global::Android.Runtime.Register ("PROPERTY_SEPARATORS_PAINT_ALPHA")]
		protected const string PropertySeparatorsPaintAlpha = "separatorsPaintAlpha";

		/// <summary>
		/// Each JNI field ID starts as IntPtr.Zero and is filled by the first get or set of its
		/// property. Field IDs stay valid while the class is loaded, so if two threads race, both
		/// store the same value.
		/// </summary>
		static global::System.IntPtr mActiveCoeff_jfieldId;
		static global::System.IntPtr mDimSelectorWheelAnimator_jfieldId;
		static global::System.IntPtr mDimSeparatorsAnimator_jfieldId;
		static global::System.IntPtr mItemOffsetPercent_jfieldId;
		static global::System.IntPtr mItemsDimmedAlpha_jfieldId;
		static global::System.IntPtr mItemsPadding_jfieldId;
		static global::System.IntPtr mPassiveCoeff_jfieldId;
		static global::System.IntPtr mSelectionDivider_jfieldId;
		static global::System.IntPtr mSelectionDividerActiveAlpha_jfieldId;
		static global::System.IntPtr mSelectionDividerDimmedAlpha_jfieldId;
		static global::System.IntPtr mSelectorWheelPaint_jfieldId;
		static global::System.IntPtr mSeparatorsBitmap_jfieldId;
		static global::System.IntPtr mSeparatorsPaint_jfieldId;
		static global::System.IntPtr mSpinBitmap_jfieldId;

		/// <summary>
		/// Global class reference that FindClass fills through the ref argument the first time
		/// class_ref is read, and then reuses.
		/// </summary>
		internal static global::System.IntPtr java_class_handle;

		/// <summary>
		/// Constructor ID, looked up only on the branch of the public constructor that creates this
		/// exact Java class.
		/// </summary>
		static global::System.IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I;

		/// <summary>
		/// Each cb_ field caches the delegate its handler factory hands to the runtime, so the same
		/// delegate object stays reachable for as long as Java may call it. The abstract members
		/// (drawItems, measureLayout, setSelectorPaintCoeff) have only a cb_ field and no id_
		/// field, because the managed side never calls them through Java.
		/// </summary>
		static global::System.Delegate cb_getMaxOverScrollDimension;
		static global::System.IntPtr id_getMaxOverScrollDimension;
		static global::System.Delegate cb_drawItems_Landroid_graphics_Canvas_;
		static global::System.Delegate cb_measureLayout;
		static global::System.Delegate cb_recreateAssets_II;
		static global::System.IntPtr id_recreateAssets_II;
		static global::System.Delegate cb_setActiveCoeff_F;
		static global::System.IntPtr id_setActiveCoeff_F;
		static global::System.Delegate cb_setPassiveCoeff_F;
		static global::System.IntPtr id_setPassiveCoeff_F;
		static global::System.Delegate cb_setSelectionDivider_Landroid_graphics_drawable_Drawable_;
		static global::System.IntPtr id_setSelectionDivider_Landroid_graphics_drawable_Drawable_;
		static global::System.Delegate cb_setSelectorPaintCoeff_F;
		static global::System.Delegate cb_setSeparatorsPaintAlpha_I;
		static global::System.IntPtr id_setSeparatorsPaintAlpha_I;

		/// <summary>
		/// Java calls drawItems, which reaches this through n_DrawItems_Landroid_graphics_Canvas_;
		/// each concrete subclass must supply the drawing, because no Java implementation can be
		/// called from here.
		/// </summary>
		[global::Android.Runtime.Register ("drawItems", "(Landroid/graphics/Canvas;)V", "GetDrawItems_Landroid_graphics_Canvas_Handler")]
		protected abstract void DrawItems (global::Android.Graphics.Canvas canvas);

		/// <summary>
		/// Reached from Java's measureLayout through n_MeasureLayout; subclasses must implement it,
		/// and a C# call to it goes straight to the override with no JNI round trip.
		/// </summary>
		[global::Android.Runtime.Register ("measureLayout", "()V", "GetMeasureLayoutHandler")]
		protected abstract void MeasureLayout ();

		/// <summary>
		/// Public and abstract: Java's setSelectorPaintCoeff(float) lands here through
		/// n_SetSelectorPaintCoeff_F, and the subclass override decides what the coefficient
		/// changes.
		/// </summary>
		[global::Android.Runtime.Register ("setSelectorPaintCoeff", "(F)V", "GetSetSelectorPaintCoeff_FHandler")]
		public abstract void SetSelectorPaintCoeff (float coeff);

		/// <summary>
		/// Reads and writes the Java float field mActiveCoeff ("F" is the JNI signature for float)
		/// directly. Writing here does not call setActiveCoeff, so any work that Java method does
		/// is skipped.
		/// </summary>
		[global::Android.Runtime.Register ("mActiveCoeff")]
		protected float MActiveCoeff {
			get {
				if (mActiveCoeff_jfieldId == global::System.IntPtr.Zero)
					mActiveCoeff_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mActiveCoeff", "F");
				// GetFloatField returns a primitive, so there is no JNI reference to release,
				// unlike the object-typed fields below.
				return global::Android.Runtime.JNIEnv.GetFloatField (Handle, mActiveCoeff_jfieldId);
			}
			set {
				if (mActiveCoeff_jfieldId == global::System.IntPtr.Zero)
					mActiveCoeff_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mActiveCoeff", "F");
				global::Android.Runtime.JNIEnv.SetField (Handle, mActiveCoeff_jfieldId, value);
			}
		}

		/// <summary>
		/// Object-typed field: the getter wraps the returned JNI reference and the setter passes a
		/// temporary local reference. The type signature must match the Java field exactly, or
		/// GetFieldID fails.
		/// </summary>
		[global::Android.Runtime.Register ("mDimSelectorWheelAnimator")]
		protected global::Xamarin.NineOldAndroids.Animations.Animator MDimSelectorWheelAnimator {
			get {
				if (mDimSelectorWheelAnimator_jfieldId == global::System.IntPtr.Zero)
					mDimSelectorWheelAnimator_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mDimSelectorWheelAnimator", "Lcom/nineoldandroids/animation/Animator;");
				global::System.IntPtr fieldValue = global::Android.Runtime.JNIEnv.GetObjectField (Handle, mDimSelectorWheelAnimator_jfieldId);
				// GetObjectField yields a local reference. TransferLocalRef hands it to the
				// wrapper, which releases it, so repeated reads do not pile up local references.
				return global::Java.Lang.Object.GetObject<global::Xamarin.NineOldAndroids.Animations.Animator> (fieldValue, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mDimSelectorWheelAnimator_jfieldId == global::System.IntPtr.Zero)
					mDimSelectorWheelAnimator_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mDimSelectorWheelAnimator", "Lcom/nineoldandroids/animation/Animator;");
				// ToLocalJniHandle makes a fresh local reference to the value's Java object for
				// the length of this call only.
				global::System.IntPtr valueHandle = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					global::Android.Runtime.JNIEnv.SetField (Handle, mDimSelectorWheelAnimator_jfieldId, valueHandle);
				} finally {
					// Deleting in finally frees the local reference even when SetField throws; the
					// Java field keeps its own reference to the object, so this only drops the
					// temporary.
					global::Android.Runtime.JNIEnv.DeleteLocalRef (valueHandle);
				}
			}
		}

		[global::Android.Runtime.Register ("mDimSeparatorsAnimator")]
		protected global::Xamarin.NineOldAndroids.Animations.Animator MDimSeparatorsAnimator {
			get {
				if (mDimSeparatorsAnimator_jfieldId == global::System.IntPtr.Zero)
					mDimSeparatorsAnimator_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mDimSeparatorsAnimator", "Lcom/nineoldandroids/animation/Animator;");
				global::System.IntPtr fieldValue = global::Android.Runtime.JNIEnv.GetObjectField (Handle, mDimSeparatorsAnimator_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Xamarin.NineOldAndroids.Animations.Animator> (fieldValue, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mDimSeparatorsAnimator_jfieldId == global::System.IntPtr.Zero)
					mDimSeparatorsAnimator_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mDimSeparatorsAnimator", "Lcom/nineoldandroids/animation/Animator;");
				global::System.IntPtr valueHandle = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					global::Android.Runtime.JNIEnv.SetField (Handle, mDimSeparatorsAnimator_jfieldId, valueHandle);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (valueHandle);
				}
			}
		}

		/// <summary>
		/// Integer field (JNI signature "I"), read and written with no conversion or range check on
		/// the managed side.
		/// </summary>
		[global::Android.Runtime.Register ("mItemOffsetPercent")]
		protected int MItemOffsetPercent {
			get {
				if (mItemOffsetPercent_jfieldId == global::System.IntPtr.Zero)
					mItemOffsetPercent_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mItemOffsetPercent", "I");
				return global::Android.Runtime.JNIEnv.GetIntField (Handle, mItemOffsetPercent_jfieldId);
			}
			set {
				if (mItemOffsetPercent_jfieldId == global::System.IntPtr.Zero)
					mItemOffsetPercent_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mItemOffsetPercent", "I");
				global::Android.Runtime.JNIEnv.SetField (Handle, mItemOffsetPercent_jfieldId, value);
			}
		}

		/// <summary>
		/// Java int field mItemsDimmedAlpha. Its default in the constant above is only a C# copy;
		/// the Java field holds whatever the Java side assigned to it.
		/// </summary>
		[global::Android.Runtime.Register ("mItemsDimmedAlpha")]
		protected int MItemsDimmedAlpha {
			get {
				if (mItemsDimmedAlpha_jfieldId == global::System.IntPtr.Zero)
					mItemsDimmedAlpha_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mItemsDimmedAlpha", "I");
				return global::Android.Runtime.JNIEnv.GetIntField (Handle, mItemsDimmedAlpha_jfieldId);
			}
			set {
				if (mItemsDimmedAlpha_jfieldId == global::System.IntPtr.Zero)
					mItemsDimmedAlpha_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mItemsDimmedAlpha", "I");
				global::Android.Runtime.JNIEnv.SetField (Handle, mItemsDimmedAlpha_jfieldId, value);
			}
		}

		/// <summary>
		/// Java int field mItemsPadding, accessed the same way as the other int fields.
		/// </summary>
		[global::Android.Runtime.Register ("mItemsPadding")]
		protected int MItemsPadding {
			get {
				if (mItemsPadding_jfieldId == global::System.IntPtr.Zero)
					mItemsPadding_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mItemsPadding", "I");
				return global::Android.Runtime.JNIEnv.GetIntField (Handle, mItemsPadding_jfieldId);
			}
			set {
				if (mItemsPadding_jfieldId == global::System.IntPtr.Zero)
					mItemsPadding_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mItemsPadding", "I");
				global::Android.Runtime.JNIEnv.SetField (Handle, mItemsPadding_jfieldId, value);
			}
		}

		/// <summary>
		/// Counterpart of MActiveCoeff for the float field mPassiveCoeff. Writing it bypasses
		/// setPassiveCoeff in the same way.
		/// </summary>
		[global::Android.Runtime.Register ("mPassiveCoeff")]
		protected float MPassiveCoeff {
			get {
				if (mPassiveCoeff_jfieldId == global::System.IntPtr.Zero)
					mPassiveCoeff_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mPassiveCoeff", "F");
				return global::Android.Runtime.JNIEnv.GetFloatField (Handle, mPassiveCoeff_jfieldId);
			}
			set {
				if (mPassiveCoeff_jfieldId == global::System.IntPtr.Zero)
					mPassiveCoeff_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mPassiveCoeff", "F");
				global::Android.Runtime.JNIEnv.SetField (Handle, mPassiveCoeff_jfieldId, value);
			}
		}

		/// <summary>
		/// Direct access to the divider Drawable. Assigning through this property does not run
		/// setSelectionDivider, so anything that method does in Java is skipped.
		/// </summary>
		[global::Android.Runtime.Register ("mSelectionDivider")]
		protected global::Android.Graphics.Drawables.Drawable MSelectionDivider {
			get {
				if (mSelectionDivider_jfieldId == global::System.IntPtr.Zero)
					mSelectionDivider_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSelectionDivider", "Landroid/graphics/drawable/Drawable;");
				global::System.IntPtr fieldValue = global::Android.Runtime.JNIEnv.GetObjectField (Handle, mSelectionDivider_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (fieldValue, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mSelectionDivider_jfieldId == global::System.IntPtr.Zero)
					mSelectionDivider_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSelectionDivider", "Landroid/graphics/drawable/Drawable;");
				global::System.IntPtr valueHandle = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					global::Android.Runtime.JNIEnv.SetField (Handle, mSelectionDivider_jfieldId, valueHandle);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (valueHandle);
				}
			}
		}

		[global::Android.Runtime.Register ("mSelectionDividerActiveAlpha")]
		protected int MSelectionDividerActiveAlpha {
			get {
				if (mSelectionDividerActiveAlpha_jfieldId == global::System.IntPtr.Zero)
					mSelectionDividerActiveAlpha_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSelectionDividerActiveAlpha", "I");
				return global::Android.Runtime.JNIEnv.GetIntField (Handle, mSelectionDividerActiveAlpha_jfieldId);
			}
			set {
				if (mSelectionDividerActiveAlpha_jfieldId == global::System.IntPtr.Zero)
					mSelectionDividerActiveAlpha_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSelectionDividerActiveAlpha", "I");
				global::Android.Runtime.JNIEnv.SetField (Handle, mSelectionDividerActiveAlpha_jfieldId, value);
			}
		}

		[global::Android.Runtime.Register ("mSelectionDividerDimmedAlpha")]
		protected int MSelectionDividerDimmedAlpha {
			get {
				if (mSelectionDividerDimmedAlpha_jfieldId == global::System.IntPtr.Zero)
					mSelectionDividerDimmedAlpha_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSelectionDividerDimmedAlpha", "I");
				return global::Android.Runtime.JNIEnv.GetIntField (Handle, mSelectionDividerDimmedAlpha_jfieldId);
			}
			set {
				if (mSelectionDividerDimmedAlpha_jfieldId == global::System.IntPtr.Zero)
					mSelectionDividerDimmedAlpha_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSelectionDividerDimmedAlpha", "I");
				global::Android.Runtime.JNIEnv.SetField (Handle, mSelectionDividerDimmedAlpha_jfieldId, value);
			}
		}

		/// <summary>
		/// Paint object held by the Java view. The getter returns a wrapper around the same Java
		/// Paint, so changes made through the wrapper affect that Java object.
		/// </summary>
		[global::Android.Runtime.Register ("mSelectorWheelPaint")]
		protected global::Android.Graphics.Paint MSelectorWheelPaint {
			get {
				if (mSelectorWheelPaint_jfieldId == global::System.IntPtr.Zero)
					mSelectorWheelPaint_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSelectorWheelPaint", "Landroid/graphics/Paint;");
				global::System.IntPtr fieldValue = global::Android.Runtime.JNIEnv.GetObjectField (Handle, mSelectorWheelPaint_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Paint> (fieldValue, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mSelectorWheelPaint_jfieldId == global::System.IntPtr.Zero)
					mSelectorWheelPaint_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSelectorWheelPaint", "Landroid/graphics/Paint;");
				global::System.IntPtr valueHandle = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					global::Android.Runtime.JNIEnv.SetField (Handle, mSelectorWheelPaint_jfieldId, valueHandle);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (valueHandle);
				}
			}
		}

		/// <summary>
		/// Bitmap held in the Java field mSeparatorsBitmap, read and replaced through JNI like the
		/// other object fields.
		/// </summary>
		[global::Android.Runtime.Register ("mSeparatorsBitmap")]
		protected global::Android.Graphics.Bitmap MSeparatorsBitmap {
			get {
				if (mSeparatorsBitmap_jfieldId == global::System.IntPtr.Zero)
					mSeparatorsBitmap_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSeparatorsBitmap", "Landroid/graphics/Bitmap;");
				global::System.IntPtr fieldValue = global::Android.Runtime.JNIEnv.GetObjectField (Handle, mSeparatorsBitmap_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (fieldValue, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mSeparatorsBitmap_jfieldId == global::System.IntPtr.Zero)
					mSeparatorsBitmap_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSeparatorsBitmap", "Landroid/graphics/Bitmap;");
				global::System.IntPtr valueHandle = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					global::Android.Runtime.JNIEnv.SetField (Handle, mSeparatorsBitmap_jfieldId, valueHandle);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (valueHandle);
				}
			}
		}

		/// <summary>
		/// Java Paint field mSeparatorsPaint; same get and set pattern as MSelectorWheelPaint.
		/// </summary>
		[global::Android.Runtime.Register ("mSeparatorsPaint")]
		protected global::Android.Graphics.Paint MSeparatorsPaint {
			get {
				if (mSeparatorsPaint_jfieldId == global::System.IntPtr.Zero)
					mSeparatorsPaint_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSeparatorsPaint", "Landroid/graphics/Paint;");
				global::System.IntPtr fieldValue = global::Android.Runtime.JNIEnv.GetObjectField (Handle, mSeparatorsPaint_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Paint> (fieldValue, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mSeparatorsPaint_jfieldId == global::System.IntPtr.Zero)
					mSeparatorsPaint_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSeparatorsPaint", "Landroid/graphics/Paint;");
				global::System.IntPtr valueHandle = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					global::Android.Runtime.JNIEnv.SetField (Handle, mSeparatorsPaint_jfieldId, valueHandle);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (valueHandle);
				}
			}
		}

		/// <summary>
		/// Java Bitmap field mSpinBitmap; same pattern as MSeparatorsBitmap.
		/// </summary>
		[global::Android.Runtime.Register ("mSpinBitmap")]
		protected global::Android.Graphics.Bitmap MSpinBitmap {
			get {
				if (mSpinBitmap_jfieldId == global::System.IntPtr.Zero)
					mSpinBitmap_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSpinBitmap", "Landroid/graphics/Bitmap;");
				global::System.IntPtr fieldValue = global::Android.Runtime.JNIEnv.GetObjectField (Handle, mSpinBitmap_jfieldId);
				return global::Java.Lang.Object.GetObject<global::Android.Graphics.Bitmap> (fieldValue, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (mSpinBitmap_jfieldId == global::System.IntPtr.Zero)
					mSpinBitmap_jfieldId = global::Android.Runtime.JNIEnv.GetFieldID (class_ref, "mSpinBitmap", "Landroid/graphics/Bitmap;");
				global::System.IntPtr valueHandle = global::Android.Runtime.JNIEnv.ToLocalJniHandle (value);
				try {
					global::Android.Runtime.JNIEnv.SetField (Handle, mSpinBitmap_jfieldId, valueHandle);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (valueHandle);
				}
			}
		}

		/// <summary>
		/// Every field and method ID lookup in this class goes through this class reference. Only
		/// the first read does the JNI lookup; later reads reuse java_class_handle.
		/// </summary>
		internal static global::System.IntPtr class_ref {
			get {
				return global::Android.Runtime.JNIEnv.FindClass ("antistatic/spinnerwheel/AbstractWheelView", ref java_class_handle);
			}
		}

		/// <summary>
		/// With ThresholdType, this tells the dispatch checks which Java class to use when a base
		/// implementation must be called non-virtually.
		/// </summary>
		protected override global::System.IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Dispatch compares GetType() with this: equal means a plain virtual JNI call, anything
		/// else means a managed subclass, so non-virtual calls are used.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (AbstractWheelView); }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java object that already exists; transfer says whether the
		/// wrapper takes over javaReference or leaves it with the caller.
		/// </summary>
		protected AbstractWheelView (global::System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		/// <summary>
		/// The base is given IntPtr.Zero so no Java object exists yet; this body creates it. The
		/// Java constructor receives context, attrs and defStyle in that order, matching the
		/// signature string.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe AbstractWheelView (global::Android.Content.Context context, global::Android.Util.IAttributeSet attrs, int defStyle)
			: base (global::System.IntPtr.Zero, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
		{
			// If a handle is already bound when this body runs, the Java object already exists for
			// this wrapper, and creating another would give one managed object two Java peers.
			if (Handle != global::System.IntPtr.Zero)
				return;

			// The three JNI arguments live on the stack only for the length of this constructor;
			// the order must match the (Context, AttributeSet, int) signature.
			global::Android.Runtime.JValue* args = stackalloc global::Android.Runtime.JValue [3];
			args [0] = new global::Android.Runtime.JValue (context);
			args [1] = new global::Android.Runtime.JValue (attrs);
			args [2] = new global::Android.Runtime.JValue (defStyle);
			// For a managed subclass, the Java object is created from the subclass's own Java peer
			// class, chosen from GetType(), so Java-side calls to overridden methods reach the C#
			// overrides.
			if (GetType () != typeof (AbstractWheelView)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", args),
						global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
				// Creation is split in two: SetHandle binds the new Java object to this wrapper
				// before the Java constructor runs, so callbacks made during Java construction can
				// already find the managed object.
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", args);
				return;
			}

			// The constructor ID is cached in a static field and reused on every later
			// construction along this path.
			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I == global::System.IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I = global::Android.Runtime.JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, args),
					global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, args);
		}

		/// <summary>
		/// The runtime calls this factory when it registers the native method named in the Register
		/// attribute; it builds the delegate once and returns the cached one after that.
		/// </summary>
		static global::System.Delegate GetGetMaxOverScrollDimensionHandler ()
		{
			if (cb_getMaxOverScrollDimension == null)
				cb_getMaxOverScrollDimension = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new global::System.Func<global::System.IntPtr, global::System.IntPtr, int> (n_GetMaxOverScrollDimension));
			return cb_getMaxOverScrollDimension;
		}

		/// <summary>
		/// Entry point for Java's getMaxOverScrollDimension. DoNotTransfer is used because the JNI
		/// frame owns native__this; the managed value then goes back to Java as an int.
		/// </summary>
		static int n_GetMaxOverScrollDimension (global::System.IntPtr jnienv, global::System.IntPtr native__this)
		{
			AbstractWheelView __this = global::Java.Lang.Object.GetObject<AbstractWheelView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			return __this.MaxOverScrollDimension;
		}

		/// <summary>
		/// Overrides the AbstractWheel member; without a C# override in a subclass, the value comes
		/// from Java's getMaxOverScrollDimension.
		/// </summary>
		protected override int MaxOverScrollDimension {
			[global::Android.Runtime.Register ("getMaxOverScrollDimension", "()I", "GetGetMaxOverScrollDimensionHandler")]
			get {
				if (id_getMaxOverScrollDimension == global::System.IntPtr.Zero)
					id_getMaxOverScrollDimension = global::Android.Runtime.JNIEnv.GetMethodID (class_ref, "getMaxOverScrollDimension", "()I");

				// Example: a subclass overrides this getter and reads base.MaxOverScrollDimension.
				// GetType() is then the subclass, so the non-virtual call runs AbstractWheelView's
				// Java method directly. A virtual call would reach the subclass's Java override,
				// return through n_GetMaxOverScrollDimension to the C# override, and loop. The
				// method ID on the non-virtual branch is looked up on each call, not cached.
				if (GetType () == ThresholdType)
					return global::Android.Runtime.JNIEnv.CallIntMethod (Handle, id_getMaxOverScrollDimension);
				else
					return global::Android.Runtime.JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, global::Android.Runtime.JNIEnv.GetMethodID (ThresholdClass, "getMaxOverScrollDimension", "()I"));
			}
		}

		/// <summary>
		/// Cached delegate factory for Java's drawItems(Canvas), named in the Register attribute of
		/// DrawItems.
		/// </summary>
		static global::System.Delegate GetDrawItems_Landroid_graphics_Canvas_Handler ()
		{
			if (cb_drawItems_Landroid_graphics_Canvas_ == null)
				cb_drawItems_Landroid_graphics_Canvas_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr> (n_DrawItems_Landroid_graphics_Canvas_));
			return cb_drawItems_Landroid_graphics_Canvas_;
		}

		/// <summary>
		/// Wraps both the view and the canvas from borrowed JNI references, then passes control to
		/// the subclass's DrawItems.
		/// </summary>
		static void n_DrawItems_Landroid_graphics_Canvas_ (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_canvas)
		{
			AbstractWheelView __this = global::Java.Lang.Object.GetObject<AbstractWheelView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			// The canvas is wrapped without taking ownership, because the JNI frame owns
			// native_canvas. A wrapper kept past the call must not rely on the underlying reference
			// still being valid.
			global::Android.Graphics.Canvas canvas = global::Java.Lang.Object.GetObject<global::Android.Graphics.Canvas> (native_canvas, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.DrawItems (canvas);
		}

		/// <summary>
		/// Factory for the measureLayout callback; the delegate is built once and then reused.
		/// </summary>
		static global::System.Delegate GetMeasureLayoutHandler ()
		{
			if (cb_measureLayout == null)
				cb_measureLayout = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new global::System.Action<global::System.IntPtr, global::System.IntPtr> (n_MeasureLayout));
			return cb_measureLayout;
		}

		/// <summary>
		/// Java's measureLayout enters here and goes straight to the abstract MeasureLayout
		/// override.
		/// </summary>
		static void n_MeasureLayout (global::System.IntPtr jnienv, global::System.IntPtr native__this)
		{
			AbstractWheelView __this = global::Java.Lang.Object.GetObject<AbstractWheelView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.MeasureLayout ();
		}

		/// <summary>
		/// Factory for recreateAssets(int, int); registered only for Java peers whose C# class
		/// overrides RecreateAssets.
		/// </summary>
		static global::System.Delegate GetRecreateAssets_IIHandler ()
		{
			if (cb_recreateAssets_II == null)
				cb_recreateAssets_II = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new global::System.Action<global::System.IntPtr, global::System.IntPtr, int, int> (n_RecreateAssets_II));
			return cb_recreateAssets_II;
		}

		/// <summary>
		/// Passes width and height from Java to RecreateAssets unchanged, with no check on the
		/// managed side.
		/// </summary>
		static void n_RecreateAssets_II (global::System.IntPtr jnienv, global::System.IntPtr native__this, int width, int height)
		{
			AbstractWheelView __this = global::Java.Lang.Object.GetObject<AbstractWheelView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.RecreateAssets (width, height);
		}

		/// <summary>
		/// Overrides AbstractWheel's member and forwards to Java's recreateAssets. A subclass that
		/// overrides it and calls base reaches the Java implementation non-virtually, as traced for
		/// MaxOverScrollDimension.
		/// </summary>
		[global::Android.Runtime.Register ("recreateAssets", "(II)V", "GetRecreateAssets_IIHandler")]
		protected override unsafe void RecreateAssets (int width, int height)
		{
			// The ID of the Java method itself is cached once; the non-virtual branch below looks
			// up the ThresholdClass method separately.
			if (id_recreateAssets_II == global::System.IntPtr.Zero)
				id_recreateAssets_II = global::Android.Runtime.JNIEnv.GetMethodID (class_ref, "recreateAssets", "(II)V");
			// Arguments are packed in the order of the (II)V signature, width first and then
			// height.
			global::Android.Runtime.JValue* args = stackalloc global::Android.Runtime.JValue [2];
			args [0] = new global::Android.Runtime.JValue (width);
			args [1] = new global::Android.Runtime.JValue (height);

			// Same threshold test as the other forwarding members: the virtual call for this exact
			// type, the non-virtual call for subclasses, so a base call cannot loop back through
			// the subclass's Java override.
			if (GetType () == ThresholdType)
				global::Android.Runtime.JNIEnv.CallVoidMethod (Handle, id_recreateAssets_II, args);
			else
				global::Android.Runtime.JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, global::Android.Runtime.JNIEnv.GetMethodID (ThresholdClass, "recreateAssets", "(II)V"), args);
		}

		/// <summary>
		/// Delegate factory for setActiveCoeff(float), built once and cached in
		/// cb_setActiveCoeff_F.
		/// </summary>
		static global::System.Delegate GetSetActiveCoeff_FHandler ()
		{
			if (cb_setActiveCoeff_F == null)
				cb_setActiveCoeff_F = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new global::System.Action<global::System.IntPtr, global::System.IntPtr, float> (n_SetActiveCoeff_F));
			return cb_setActiveCoeff_F;
		}

		/// <summary>
		/// Java's setActiveCoeff lands here; the float arrives unboxed and goes to the virtual
		/// SetActiveCoeff without change.
		/// </summary>
		static void n_SetActiveCoeff_F (global::System.IntPtr jnienv, global::System.IntPtr native__this, float coeff)
		{
			AbstractWheelView __this = global::Java.Lang.Object.GetObject<AbstractWheelView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetActiveCoeff (coeff);
		}

		/// <summary>
		/// Forwards to Java's setActiveCoeff. Overriding this in C# also overrides the Java method,
		/// through the n_ handler above.
		/// </summary>
		[global::Android.Runtime.Register ("setActiveCoeff", "(F)V", "GetSetActiveCoeff_FHandler")]
		public virtual unsafe void SetActiveCoeff (float coeff)
		{
			if (id_setActiveCoeff_F == global::System.IntPtr.Zero)
				id_setActiveCoeff_F = global::Android.Runtime.JNIEnv.GetMethodID (class_ref, "setActiveCoeff", "(F)V");
			global::Android.Runtime.JValue* args = stackalloc global::Android.Runtime.JValue [1];
			args [0] = new global::Android.Runtime.JValue (coeff);

			if (GetType () == ThresholdType)
				global::Android.Runtime.JNIEnv.CallVoidMethod (Handle, id_setActiveCoeff_F, args);
			else
				global::Android.Runtime.JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, global::Android.Runtime.JNIEnv.GetMethodID (ThresholdClass, "setActiveCoeff", "(F)V"), args);
		}

		/// <summary>
		/// Delegate factory for setPassiveCoeff(float), cached in cb_setPassiveCoeff_F.
		/// </summary>
		static global::System.Delegate GetSetPassiveCoeff_FHandler ()
		{
			if (cb_setPassiveCoeff_F == null)
				cb_setPassiveCoeff_F = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new global::System.Action<global::System.IntPtr, global::System.IntPtr, float> (n_SetPassiveCoeff_F));
			return cb_setPassiveCoeff_F;
		}

		/// <summary>
		/// Java-to-managed bridge for setPassiveCoeff: it finds the wrapper and calls the virtual
		/// method.
		/// </summary>
		static void n_SetPassiveCoeff_F (global::System.IntPtr jnienv, global::System.IntPtr native__this, float coeff)
		{
			AbstractWheelView __this = global::Java.Lang.Object.GetObject<AbstractWheelView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetPassiveCoeff (coeff);
		}

		/// <summary>
		/// Mirrors SetActiveCoeff for the passive coefficient, with the same choice between virtual
		/// and non-virtual dispatch.
		/// </summary>
		[global::Android.Runtime.Register ("setPassiveCoeff", "(F)V", "GetSetPassiveCoeff_FHandler")]
		public virtual unsafe void SetPassiveCoeff (float coeff)
		{
			if (id_setPassiveCoeff_F == global::System.IntPtr.Zero)
				id_setPassiveCoeff_F = global::Android.Runtime.JNIEnv.GetMethodID (class_ref, "setPassiveCoeff", "(F)V");
			global::Android.Runtime.JValue* args = stackalloc global::Android.Runtime.JValue [1];
			args [0] = new global::Android.Runtime.JValue (coeff);

			if (GetType () == ThresholdType)
				global::Android.Runtime.JNIEnv.CallVoidMethod (Handle, id_setPassiveCoeff_F, args);
			else
				global::Android.Runtime.JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, global::Android.Runtime.JNIEnv.GetMethodID (ThresholdClass, "setPassiveCoeff", "(F)V"), args);
		}

		/// <summary>
		/// Factory for the setSelectionDivider(Drawable) callback delegate.
		/// </summary>
		static global::System.Delegate GetSetSelectionDivider_Landroid_graphics_drawable_Drawable_Handler ()
		{
			if (cb_setSelectionDivider_Landroid_graphics_drawable_Drawable_ == null)
				cb_setSelectionDivider_Landroid_graphics_drawable_Drawable_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new global::System.Action<global::System.IntPtr, global::System.IntPtr, global::System.IntPtr> (n_SetSelectionDivider_Landroid_graphics_drawable_Drawable_));
			return cb_setSelectionDivider_Landroid_graphics_drawable_Drawable_;
		}

		/// <summary>
		/// Both the view and the Drawable are wrapped without taking ownership, because the JNI
		/// frame owns native__this and native_divider for the duration of the call.
		/// </summary>
		static void n_SetSelectionDivider_Landroid_graphics_drawable_Drawable_ (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_divider)
		{
			AbstractWheelView __this = global::Java.Lang.Object.GetObject<AbstractWheelView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			global::Android.Graphics.Drawables.Drawable divider = global::Java.Lang.Object.GetObject<global::Android.Graphics.Drawables.Drawable> (native_divider, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetSelectionDivider (divider);
		}

		/// <summary>
		/// Forwards the Drawable to Java's setSelectionDivider, unlike assigning MSelectionDivider,
		/// which writes the field alone.
		/// </summary>
		[global::Android.Runtime.Register ("setSelectionDivider", "(Landroid/graphics/drawable/Drawable;)V", "GetSetSelectionDivider_Landroid_graphics_drawable_Drawable_Handler")]
		public virtual unsafe void SetSelectionDivider (global::Android.Graphics.Drawables.Drawable divider)
		{
			if (id_setSelectionDivider_Landroid_graphics_drawable_Drawable_ == global::System.IntPtr.Zero)
				id_setSelectionDivider_Landroid_graphics_drawable_Drawable_ = global::Android.Runtime.JNIEnv.GetMethodID (class_ref, "setSelectionDivider", "(Landroid/graphics/drawable/Drawable;)V");
			global::Android.Runtime.JValue* args = stackalloc global::Android.Runtime.JValue [1];
			// JValue holds the Drawable's JNI handle for the call; no new reference is made, so
			// divider must stay alive until the call returns.
			args [0] = new global::Android.Runtime.JValue (divider);

			if (GetType () == ThresholdType)
				global::Android.Runtime.JNIEnv.CallVoidMethod (Handle, id_setSelectionDivider_Landroid_graphics_drawable_Drawable_, args);
			else
				global::Android.Runtime.JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, global::Android.Runtime.JNIEnv.GetMethodID (ThresholdClass, "setSelectionDivider", "(Landroid/graphics/drawable/Drawable;)V"), args);
		}

		/// <summary>
		/// Factory for the abstract setSelectorPaintCoeff callback; there is no managed-to-Java
		/// counterpart, so this delegate is the only link.
		/// </summary>
		static global::System.Delegate GetSetSelectorPaintCoeff_FHandler ()
		{
			if (cb_setSelectorPaintCoeff_F == null)
				cb_setSelectorPaintCoeff_F = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new global::System.Action<global::System.IntPtr, global::System.IntPtr, float> (n_SetSelectorPaintCoeff_F));
			return cb_setSelectorPaintCoeff_F;
		}

		/// <summary>
		/// Java's setSelectorPaintCoeff reaches the subclass override through here.
		/// </summary>
		static void n_SetSelectorPaintCoeff_F (global::System.IntPtr jnienv, global::System.IntPtr native__this, float coeff)
		{
			AbstractWheelView __this = global::Java.Lang.Object.GetObject<AbstractWheelView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetSelectorPaintCoeff (coeff);
		}

		/// <summary>
		/// Delegate factory for setSeparatorsPaintAlpha(int), cached in
		/// cb_setSeparatorsPaintAlpha_I.
		/// </summary>
		static global::System.Delegate GetSetSeparatorsPaintAlpha_IHandler ()
		{
			if (cb_setSeparatorsPaintAlpha_I == null)
				cb_setSeparatorsPaintAlpha_I = global::Android.Runtime.JNINativeWrapper.CreateDelegate (new global::System.Action<global::System.IntPtr, global::System.IntPtr, int> (n_SetSeparatorsPaintAlpha_I));
			return cb_setSeparatorsPaintAlpha_I;
		}

		/// <summary>
		/// Bridges Java's setSeparatorsPaintAlpha into the virtual managed method, passing the int
		/// unchanged.
		/// </summary>
		static void n_SetSeparatorsPaintAlpha_I (global::System.IntPtr jnienv, global::System.IntPtr native__this, int alpha)
		{
			AbstractWheelView __this = global::Java.Lang.Object.GetObject<AbstractWheelView> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer);
			__this.SetSeparatorsPaintAlpha (alpha);
		}

		/// <summary>
		/// Forwards the alpha to Java's setSeparatorsPaintAlpha; no range check or clamping happens
		/// on the managed side.
		/// </summary>
		[global::Android.Runtime.Register ("setSeparatorsPaintAlpha", "(I)V", "GetSetSeparatorsPaintAlpha_IHandler")]
		public virtual unsafe void SetSeparatorsPaintAlpha (int alpha)
		{
			if (id_setSeparatorsPaintAlpha_I == global::System.IntPtr.Zero)
				id_setSeparatorsPaintAlpha_I = global::Android.Runtime.JNIEnv.GetMethodID (class_ref, "setSeparatorsPaintAlpha", "(I)V");
			global::Android.Runtime.JValue* args = stackalloc global::Android.Runtime.JValue [1];
			args [0] = new global::Android.Runtime.JValue (alpha);

			if (GetType () == ThresholdType)
				global::Android.Runtime.JNIEnv.CallVoidMethod (Handle, id_setSeparatorsPaintAlpha_I, args);
			else
				global::Android.Runtime.JNIEnv.CallNonvirtualVoidMethod (Handle, ThresholdClass, global::Android.Runtime.JNIEnv.GetMethodID (ThresholdClass, "setSeparatorsPaintAlpha", "(I)V"), args);
		}
	}
}
