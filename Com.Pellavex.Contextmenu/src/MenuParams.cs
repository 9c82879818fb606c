/*
 * Wraps the Java class com/pellavex/contextmenu/MenuParams so managed code can create it, read and
 * write its menu settings, and pass it through an Android Parcel. Each property and method follows
 * one path: resolve the Java class through class_ref, look up a JNI method ID and cache it in a
 * static field on first use, then call into Java with arguments packed into stack-allocated JValue
 * slots. Calls go out virtually when the object is exactly MenuParams and non-virtually against
 * ThresholdClass when it is a managed subclass. In the other direction, each n_ callback lets Java
 * reach a managed override, and its delegate is built lazily by the handler method named in the
 * matching Register attribute.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;


using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Support.V4.View;
using Android.Util;
using Android.Widget;
using Java.Lang;

namespace Com.Pellavex.Contextmenu
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']"
	[global::Android.Runtime.Register ("com/pellavex/contextmenu/MenuParams", DoNotGenerateAcw=true)]
	public class MenuParams : global::Java.Lang.Object, global::Android.OS.IParcelable {
		/// <summary>
		/// Cached JNI field ID for the Java static CREATOR field. Zero means it has not been looked
		/// up yet; Creator fills it in on its first read.
		/// </summary>
		static IntPtr CREATOR_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/field[@name='CREATOR']"
		[Register ("CREATOR")]
		public static global::Android.OS.IParcelableCreator Creator {
			// Only the field ID is cached. The CREATOR object itself is fetched from Java on every
			// read and wrapped with TransferLocalRef, so the wrapper takes over the local
			// reference that JNI returned. Android's Parcelable contract reads this field to
			// rebuild MenuParams instances from a Parcel.
			get {
				if (CREATOR_jfieldId == IntPtr.Zero)
					CREATOR_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CREATOR", "Landroid/os/Parcelable$Creator;");
				return global::Java.Lang.Object.GetObject<global::Android.OS.IParcelableCreator> (JNIEnv.GetStaticObjectField (class_ref, CREATOR_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cache slot that JNIEnv.FindClass fills through its ref parameter, so the class lookup is
		/// resolved once and then reused by every member below.
		/// </summary>
		internal static IntPtr java_class_handle;
		/// <summary>
		/// Every method-ID and field-ID lookup in this class resolves against this Java class
		/// reference.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/pellavex/contextmenu/MenuParams", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class that non-virtual calls target when the runtime object is a managed
		/// subclass. It stays MenuParams's own class, not the subclass's Java type.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Each member compares this with GetType(). When they are equal, the object is exactly
		/// MenuParams and a plain virtual JNI call is used. When they differ, the object is a
		/// subclass and the non-virtual path is taken.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (MenuParams); }
		}

		/// <summary>
		/// The runtime uses this constructor to wrap a Java object that already exists. The
		/// transfer argument says whether this wrapper takes over the JNI reference in
		/// javaReference. No Java constructor runs here.
		/// </summary>
		protected MenuParams (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached JNI ID of the Java no-argument constructor. It is used only when constructing an
		/// exact MenuParams.
		/// </summary>
		static IntPtr id_ctor;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/constructor[@name='MenuParams' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public MenuParams ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when the Java side created the object first and the runtime
			// is attaching this managed peer. In that case no second Java instance is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// For a managed subclass, the Java instance must be of the subclass's own Java
				// type so that Java calls reach its overrides. For that reason StartCreateInstance
				// is given the managed type and the "()V" signature instead of the cached
				// MenuParams constructor. SetHandle attaches the new handle before
				// FinishCreateInstance runs the Java constructor.
				if (GetType () != typeof (MenuParams)) {
					SetHandle (
							JNIEnv.StartCreateInstance (GetType (), "()V"),
							JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "()V");
					return;
				}

				// For an exact MenuParams, the code allocates the Java object from class_ref,
				// attaches it, and then runs the cached constructor ID.
				if (id_ctor == IntPtr.Zero)
					id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
				SetHandle (
						JNIEnv.StartCreateInstance (class_ref, id_ctor),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
			} finally {
			}
		}

		/// <summary>
		/// Delegate through which Java's getActionBarSize reaches a managed override. It stays null
		/// until the handler below first builds it.
		/// </summary>
		static Delegate cb_getActionBarSize;
#pragma warning disable 0169
		/// <summary>
		/// Found through the name given in the getter's Register attribute rather than by a direct
		/// call. The delegate is created once and then reused for every later registration.
		/// </summary>
		static Delegate GetGetActionBarSizeHandler ()
		{
			if (cb_getActionBarSize == null)
				cb_getActionBarSize = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetActionBarSize);
			return cb_getActionBarSize;
		}

		/// <summary>
		/// Called from Java with the JNI environment and a reference to the Java object.
		/// DoNotTransfer leaves that reference owned by the caller. The lookup returns the managed
		/// peer, so the virtual property, including any override, supplies the value.
		/// </summary>
		static int n_GetActionBarSize (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ActionBarSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// Same lazy delegate cache as above, but for the setter, whose JNI signature takes one
		/// int.
		/// </summary>
		static Delegate cb_setActionBarSize_I;
#pragma warning disable 0169
		static Delegate GetSetActionBarSize_IHandler ()
		{
			if (cb_setActionBarSize_I == null)
				cb_setActionBarSize_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetActionBarSize_I);
			return cb_setActionBarSize_I;
		}

		/// <summary>
		/// Receives the new int from Java and assigns it through the managed property, so an
		/// overriding setter runs.
		/// </summary>
		static void n_SetActionBarSize_I (IntPtr jnienv, IntPtr native__this, int actionBarSize)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ActionBarSize = actionBarSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for the Java getter and setter. Each is looked up on the first use of its
		/// accessor.
		/// </summary>
		static IntPtr id_getActionBarSize;
		static IntPtr id_setActionBarSize_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='ActionBarSize']"
		public virtual unsafe int ActionBarSize {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='ActionBarSize']/getter"
			[Register ("getActionBarSize", "()I", "GetGetActionBarSizeHandler")]
			get {
				// The first use resolves the method ID against class_ref and stores it; later
				// calls reuse the stored ID.
				if (id_getActionBarSize == IntPtr.Zero)
					id_getActionBarSize = JNIEnv.GetMethodID (class_ref, "getActionBarSize", "()I");
				// Example: a subclass that overrides ActionBarSize and calls base.ActionBarSize
				// arrives here with GetType() unequal to ThresholdType, so the Java getter is
				// invoked non-virtually on MenuParams's class. A virtual call would dispatch to
				// the subclass's Java override, then back into n_GetActionBarSize and that same
				// managed override, recursing without end. The non-virtual branch looks its method
				// ID up on every call instead of caching it.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getActionBarSize);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getActionBarSize", "()I"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='ActionBarSize']/setter"
			[Register ("setActionBarSize", "(I)V", "GetSetActionBarSize_IHandler")]
			set {
				// Resolves the setter's ID once, packs the int into a one-slot JValue array on the
				// stack, then dispatches with the same exact-type test as the getter.
				if (id_setActionBarSize_I == IntPtr.Zero)
					id_setActionBarSize_I = JNIEnv.GetMethodID (class_ref, "setActionBarSize", "(I)V");
				// stackalloc keeps the argument block off the managed heap. The block lives until
				// this accessor returns, which covers the synchronous JNI call.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setActionBarSize_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setActionBarSize", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Delegate cache for Java's getAnimationDelay callback, built once by the handler below.
		/// </summary>
		static Delegate cb_getAnimationDelay;
#pragma warning disable 0169
		static Delegate GetGetAnimationDelayHandler ()
		{
			if (cb_getAnimationDelay == null)
				cb_getAnimationDelay = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAnimationDelay);
			return cb_getAnimationDelay;
		}

		/// <summary>
		/// Java-to-managed entry for the AnimationDelay getter. It resolves the peer without taking
		/// ownership of native__this and returns the value of the virtual property.
		/// </summary>
		static int n_GetAnimationDelay (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AnimationDelay;
		}
#pragma warning restore 0169

		static Delegate cb_setAnimationDelay_I;
#pragma warning disable 0169
		static Delegate GetSetAnimationDelay_IHandler ()
		{
			if (cb_setAnimationDelay_I == null)
				cb_setAnimationDelay_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetAnimationDelay_I);
			return cb_setAnimationDelay_I;
		}

		/// <summary>
		/// The Java argument named delay goes straight to the managed setter; no range check
		/// happens on this side.
		/// </summary>
		static void n_SetAnimationDelay_I (IntPtr jnienv, IntPtr native__this, int delay)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AnimationDelay = delay;
		}
#pragma warning restore 0169

		static IntPtr id_getAnimationDelay;
		static IntPtr id_setAnimationDelay_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='AnimationDelay']"
		public virtual unsafe int AnimationDelay {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='AnimationDelay']/getter"
			[Register ("getAnimationDelay", "()I", "GetGetAnimationDelayHandler")]
			get {
				// Cached ID for an exact MenuParams, and a fresh non-virtual lookup on
				// ThresholdClass for subclasses, matching every other accessor in this class.
				if (id_getAnimationDelay == IntPtr.Zero)
					id_getAnimationDelay = JNIEnv.GetMethodID (class_ref, "getAnimationDelay", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getAnimationDelay);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getAnimationDelay", "()I"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='AnimationDelay']/setter"
			[Register ("setAnimationDelay", "(I)V", "GetSetAnimationDelay_IHandler")]
			set {
				// Any int, negative or zero included, is passed to Java unchanged in a single
				// JValue.
				if (id_setAnimationDelay_I == IntPtr.Zero)
					id_setAnimationDelay_I = JNIEnv.GetMethodID (class_ref, "setAnimationDelay", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setAnimationDelay_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAnimationDelay", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Lazy delegate for the getAnimationDuration callback, shared by every later registration.
		/// </summary>
		static Delegate cb_getAnimationDuration;
#pragma warning disable 0169
		static Delegate GetGetAnimationDurationHandler ()
		{
			if (cb_getAnimationDuration == null)
				cb_getAnimationDuration = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetAnimationDuration);
			return cb_getAnimationDuration;
		}

		/// <summary>
		/// Returns AnimationDuration from the managed peer, so a subclass override answers Java's
		/// call.
		/// </summary>
		static int n_GetAnimationDuration (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.AnimationDuration;
		}
#pragma warning restore 0169

		static Delegate cb_setAnimationDuration_I;
#pragma warning disable 0169
		static Delegate GetSetAnimationDuration_IHandler ()
		{
			if (cb_setAnimationDuration_I == null)
				cb_setAnimationDuration_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetAnimationDuration_I);
			return cb_setAnimationDuration_I;
		}

		/// <summary>
		/// Assigns Java's duration argument through the managed setter, so an override sees the
		/// value first.
		/// </summary>
		static void n_SetAnimationDuration_I (IntPtr jnienv, IntPtr native__this, int duration)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.AnimationDuration = duration;
		}
#pragma warning restore 0169

		static IntPtr id_getAnimationDuration;
		static IntPtr id_setAnimationDuration_I;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='AnimationDuration']"
		public virtual unsafe int AnimationDuration {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='AnimationDuration']/getter"
			[Register ("getAnimationDuration", "()I", "GetGetAnimationDurationHandler")]
			get {
				// With an exact type, CallIntMethod runs with the cached ID; otherwise
				// CallNonvirtualIntMethod runs on ThresholdClass.
				if (id_getAnimationDuration == IntPtr.Zero)
					id_getAnimationDuration = JNIEnv.GetMethodID (class_ref, "getAnimationDuration", "()I");
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod  (Handle, id_getAnimationDuration);
				else
					return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getAnimationDuration", "()I"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='AnimationDuration']/setter"
			[Register ("setAnimationDuration", "(I)V", "GetSetAnimationDuration_IHandler")]
			set {
				// Mirrors the AnimationDelay setter: one stack JValue, then the same dispatch
				// split.
				if (id_setAnimationDuration_I == IntPtr.Zero)
					id_setAnimationDuration_I = JNIEnv.GetMethodID (class_ref, "setAnimationDuration", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setAnimationDuration_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setAnimationDuration", "(I)V"), __args);
			}
		}

		/// <summary>
		/// Boolean callbacks use Func&lt;IntPtr, IntPtr, bool&gt;, because the JNI Z type maps to a
		/// C# bool in the delegate.
		/// </summary>
		static Delegate cb_isClipToPadding;
#pragma warning disable 0169
		static Delegate GetIsClipToPaddingHandler ()
		{
			if (cb_isClipToPadding == null)
				cb_isClipToPadding = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsClipToPadding);
			return cb_isClipToPadding;
		}

		/// <summary>
		/// Returns the managed ClipToPadding value to Java, so an override decides the answer.
		/// </summary>
		static bool n_IsClipToPadding (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ClipToPadding;
		}
#pragma warning restore 0169

		static Delegate cb_setClipToPadding_Z;
#pragma warning disable 0169
		static Delegate GetSetClipToPadding_ZHandler ()
		{
			if (cb_setClipToPadding_Z == null)
				cb_setClipToPadding_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetClipToPadding_Z);
			return cb_setClipToPadding_Z;
		}

		/// <summary>
		/// Java's boolean arrives as a C# bool and is written through the managed ClipToPadding
		/// setter.
		/// </summary>
		static void n_SetClipToPadding_Z (IntPtr jnienv, IntPtr native__this, bool clipToPadding)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ClipToPadding = clipToPadding;
		}
#pragma warning restore 0169

		static IntPtr id_isClipToPadding;
		static IntPtr id_setClipToPadding_Z;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='ClipToPadding']"
		public virtual unsafe bool ClipToPadding {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='ClipToPadding']/getter"
			[Register ("isClipToPadding", "()Z", "GetIsClipToPaddingHandler")]
			get {
				// The Java getter is named isClipToPadding, so the lookup uses that name with the
				// ()Z signature rather than a get prefix.
				if (id_isClipToPadding == IntPtr.Zero)
					id_isClipToPadding = JNIEnv.GetMethodID (class_ref, "isClipToPadding", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isClipToPadding);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isClipToPadding", "()Z"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='ClipToPadding']/setter"
			[Register ("setClipToPadding", "(Z)V", "GetSetClipToPadding_ZHandler")]
			set {
				if (id_setClipToPadding_Z == IntPtr.Zero)
					id_setClipToPadding_Z = JNIEnv.GetMethodID (class_ref, "setClipToPadding", "(Z)V");
				JValue* __args = stackalloc JValue [1];
				// JValue(bool) carries the flag as a JNI boolean for the (Z)V setter.
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setClipToPadding_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setClipToPadding", "(Z)V"), __args);
			}
		}

		/// <summary>
		/// Delegate cache for the isClosableOutside callback, created on first request by the
		/// handler below.
		/// </summary>
		static Delegate cb_isClosableOutside;
#pragma warning disable 0169
		static Delegate GetIsClosableOutsideHandler ()
		{
			if (cb_isClosableOutside == null)
				cb_isClosableOutside = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsClosableOutside);
			return cb_isClosableOutside;
		}

		/// <summary>
		/// Lets Java read ClosableOutside through the managed peer, including any override of the
		/// property.
		/// </summary>
		static bool n_IsClosableOutside (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.ClosableOutside;
		}
#pragma warning restore 0169

		static Delegate cb_setClosableOutside_Z;
#pragma warning disable 0169
		static Delegate GetSetClosableOutside_ZHandler ()
		{
			if (cb_setClosableOutside_Z == null)
				cb_setClosableOutside_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetClosableOutside_Z);
			return cb_setClosableOutside_Z;
		}

		/// <summary>
		/// Writes the closableOutside flag from Java through the managed setter.
		/// </summary>
		static void n_SetClosableOutside_Z (IntPtr jnienv, IntPtr native__this, bool closableOutside)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ClosableOutside = closableOutside;
		}
#pragma warning restore 0169

		static IntPtr id_isClosableOutside;
		static IntPtr id_setClosableOutside_Z;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='ClosableOutside']"
		public virtual unsafe bool ClosableOutside {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='ClosableOutside']/getter"
			[Register ("isClosableOutside", "()Z", "GetIsClosableOutsideHandler")]
			get {
				// The getter resolves isClosableOutside once. A subclass instead pays a method-ID
				// lookup on ThresholdClass on every read.
				if (id_isClosableOutside == IntPtr.Zero)
					id_isClosableOutside = JNIEnv.GetMethodID (class_ref, "isClosableOutside", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isClosableOutside);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isClosableOutside", "()Z"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='ClosableOutside']/setter"
			[Register ("setClosableOutside", "(Z)V", "GetSetClosableOutside_ZHandler")]
			set {
				if (id_setClosableOutside_Z == IntPtr.Zero)
					id_setClosableOutside_Z = JNIEnv.GetMethodID (class_ref, "setClosableOutside", "(Z)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// The exact-type check decides between a virtual and a non-virtual Java setter
				// call, the same way it does for the other boolean properties.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setClosableOutside_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setClosableOutside", "(Z)V"), __args);
			}
		}

		/// <summary>
		/// Delegate cache for Java's isFitsSystemWindow callback.
		/// </summary>
		static Delegate cb_isFitsSystemWindow;
#pragma warning disable 0169
		static Delegate GetIsFitsSystemWindowHandler ()
		{
			if (cb_isFitsSystemWindow == null)
				cb_isFitsSystemWindow = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsFitsSystemWindow);
			return cb_isFitsSystemWindow;
		}

		/// <summary>
		/// Reads FitsSystemWindow from the managed peer found for native__this, without taking
		/// ownership of that reference.
		/// </summary>
		static bool n_IsFitsSystemWindow (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.FitsSystemWindow;
		}
#pragma warning restore 0169

		static Delegate cb_setFitsSystemWindow_Z;
#pragma warning disable 0169
		static Delegate GetSetFitsSystemWindow_ZHandler ()
		{
			if (cb_setFitsSystemWindow_Z == null)
				cb_setFitsSystemWindow_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetFitsSystemWindow_Z);
			return cb_setFitsSystemWindow_Z;
		}

		/// <summary>
		/// Stores the fitsSystemWindow flag from Java through the managed property.
		/// </summary>
		static void n_SetFitsSystemWindow_Z (IntPtr jnienv, IntPtr native__this, bool fitsSystemWindow)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.FitsSystemWindow = fitsSystemWindow;
		}
#pragma warning restore 0169

		static IntPtr id_isFitsSystemWindow;
		static IntPtr id_setFitsSystemWindow_Z;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='FitsSystemWindow']"
		public virtual unsafe bool FitsSystemWindow {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='FitsSystemWindow']/getter"
			[Register ("isFitsSystemWindow", "()Z", "GetIsFitsSystemWindowHandler")]
			get {
				// The ID is cached in id_isFitsSystemWindow after the first lookup against
				// class_ref.
				if (id_isFitsSystemWindow == IntPtr.Zero)
					id_isFitsSystemWindow = JNIEnv.GetMethodID (class_ref, "isFitsSystemWindow", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isFitsSystemWindow);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isFitsSystemWindow", "()Z"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='FitsSystemWindow']/setter"
			[Register ("setFitsSystemWindow", "(Z)V", "GetSetFitsSystemWindow_ZHandler")]
			set {
				// Packs the flag into one JValue and sends it to setFitsSystemWindow with the
				// usual virtual or non-virtual split.
				if (id_setFitsSystemWindow_Z == IntPtr.Zero)
					id_setFitsSystemWindow_Z = JNIEnv.GetMethodID (class_ref, "setFitsSystemWindow", "(Z)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setFitsSystemWindow_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setFitsSystemWindow", "(Z)V"), __args);
			}
		}

		/// <summary>
		/// Delegate cache for the isLeftMenu callback.
		/// </summary>
		static Delegate cb_isLeftMenu;
#pragma warning disable 0169
		static Delegate GetIsLeftMenuHandler ()
		{
			if (cb_isLeftMenu == null)
				cb_isLeftMenu = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsLeftMenu);
			return cb_isLeftMenu;
		}

		/// <summary>
		/// Java's isLeftMenu call is answered by the managed LeftMenu property, so a subclass can
		/// override it.
		/// </summary>
		static bool n_IsLeftMenu (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.LeftMenu;
		}
#pragma warning restore 0169

		static Delegate cb_setLeftMenu_Z;
#pragma warning disable 0169
		static Delegate GetSetLeftMenu_ZHandler ()
		{
			if (cb_setLeftMenu_Z == null)
				cb_setLeftMenu_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetLeftMenu_Z);
			return cb_setLeftMenu_Z;
		}

		/// <summary>
		/// Assigns Java's leftMenu flag through the managed setter.
		/// </summary>
		static void n_SetLeftMenu_Z (IntPtr jnienv, IntPtr native__this, bool leftMenu)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.LeftMenu = leftMenu;
		}
#pragma warning restore 0169

		static IntPtr id_isLeftMenu;
		static IntPtr id_setLeftMenu_Z;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='LeftMenu']"
		public virtual unsafe bool LeftMenu {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='LeftMenu']/getter"
			[Register ("isLeftMenu", "()Z", "GetIsLeftMenuHandler")]
			get {
				// Resolves isLeftMenu with signature ()Z once, then calls it directly for an exact
				// MenuParams.
				if (id_isLeftMenu == IntPtr.Zero)
					id_isLeftMenu = JNIEnv.GetMethodID (class_ref, "isLeftMenu", "()Z");
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod  (Handle, id_isLeftMenu);
				else
					return JNIEnv.CallNonvirtualBooleanMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isLeftMenu", "()Z"));
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='LeftMenu']/setter"
			[Register ("setLeftMenu", "(Z)V", "GetSetLeftMenu_ZHandler")]
			set {
				// The setter follows the same steps as the other boolean setters: cached ID, one
				// stack JValue, and a dispatch split on exact type.
				if (id_setLeftMenu_Z == IntPtr.Zero)
					id_setLeftMenu_Z = JNIEnv.GetMethodID (class_ref, "setLeftMenu", "(Z)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setLeftMenu_Z, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setLeftMenu", "(Z)V"), __args);
			}
		}

		/// <summary>
		/// Delegate cache for the list-returning callback. Its Func returns IntPtr because the
		/// result goes back to Java as a JNI object reference.
		/// </summary>
		static Delegate cb_getMenuObjects;
#pragma warning disable 0169
		static Delegate GetGetMenuObjectsHandler ()
		{
			if (cb_getMenuObjects == null)
				cb_getMenuObjects = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetMenuObjects);
			return cb_getMenuObjects;
		}

		/// <summary>
		/// Converts the managed list to a local JNI reference, which becomes the callback's return
		/// value handed to Java.
		/// </summary>
		static IntPtr n_GetMenuObjects (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JavaList<global::Com.Pellavex.Contextmenu.MenuObject>.ToLocalJniHandle (__this.MenuObjects);
		}
#pragma warning restore 0169

		static Delegate cb_setMenuObjects_Ljava_util_List_;
#pragma warning disable 0169
		static Delegate GetSetMenuObjects_Ljava_util_List_Handler ()
		{
			if (cb_setMenuObjects_Ljava_util_List_ == null)
				cb_setMenuObjects_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetMenuObjects_Ljava_util_List_);
			return cb_setMenuObjects_Ljava_util_List_;
		}

		/// <summary>
		/// Java passes a java.util.List reference. FromJniHandle wraps it with DoNotTransfer,
		/// leaving the caller's reference untouched, and the result is assigned through the managed
		/// setter.
		/// </summary>
		static void n_SetMenuObjects_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_menuObjects)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::System.Collections.Generic.IList<global::Com.Pellavex.Contextmenu.MenuObject> menuObjects = JavaList<global::Com.Pellavex.Contextmenu.MenuObject>.FromJniHandle (native_menuObjects, JniHandleOwnership.DoNotTransfer);
			__this.MenuObjects = menuObjects;
		}
#pragma warning restore 0169

		/// <summary>
		/// Method IDs for getMenuObjects and setMenuObjects, filled in on first use.
		/// </summary>
		static IntPtr id_getMenuObjects;
		static IntPtr id_setMenuObjects_Ljava_util_List_;
		// Metadata.xml XPath property reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='MenuObjects']"
		public virtual unsafe global::System.Collections.Generic.IList<global::Com.Pellavex.Contextmenu.MenuObject> MenuObjects {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='MenuObjects']/getter"
			[Register ("getMenuObjects", "()Ljava/util/List;", "GetGetMenuObjectsHandler")]
			get {
				if (id_getMenuObjects == IntPtr.Zero)
					id_getMenuObjects = JNIEnv.GetMethodID (class_ref, "getMenuObjects", "()Ljava/util/List;");
				// The Java list returned by getMenuObjects is turned into an IList of MenuObject
				// with TransferLocalRef, so the result takes over the local reference that the JNI
				// call produced.
				if (GetType () == ThresholdType)
					return JavaList<global::Com.Pellavex.Contextmenu.MenuObject>.FromJniHandle (JNIEnv.CallObjectMethod  (Handle, id_getMenuObjects), JniHandleOwnership.TransferLocalRef);
				else
					return JavaList<global::Com.Pellavex.Contextmenu.MenuObject>.FromJniHandle (JNIEnv.CallNonvirtualObjectMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getMenuObjects", "()Ljava/util/List;")), JniHandleOwnership.TransferLocalRef);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/property[@name='MenuObjects']/setter"
			[Register ("setMenuObjects", "(Ljava/util/List;)V", "GetSetMenuObjects_Ljava_util_List_Handler")]
			set {
				if (id_setMenuObjects_Ljava_util_List_ == IntPtr.Zero)
					id_setMenuObjects_Ljava_util_List_ = JNIEnv.GetMethodID (class_ref, "setMenuObjects", "(Ljava/util/List;)V");
				// ToLocalJniHandle produces a local JNI reference for the managed list. The
				// finally block deletes it once the Java setter returns or throws, so references
				// do not build up in the current JNI frame.
				IntPtr native_value = JavaList<global::Com.Pellavex.Contextmenu.MenuObject>.ToLocalJniHandle (value);
				try {
					JValue* __args = stackalloc JValue [1];
					__args [0] = new JValue (native_value);
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setMenuObjects_Ljava_util_List_, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setMenuObjects", "(Ljava/util/List;)V"), __args);
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Delegate cache for the describeContents callback, which is part of the Parcelable
		/// contract.
		/// </summary>
		static Delegate cb_describeContents;
#pragma warning disable 0169
		static Delegate GetDescribeContentsHandler ()
		{
			if (cb_describeContents == null)
				cb_describeContents = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_DescribeContents);
			return cb_describeContents;
		}

		/// <summary>
		/// Lets Java's describeContents call reach a managed override of DescribeContents.
		/// </summary>
		static int n_DescribeContents (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.DescribeContents ();
		}
#pragma warning restore 0169

		static IntPtr id_describeContents;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/method[@name='describeContents' and count(parameter)=0]"
		[Register ("describeContents", "()I", "GetDescribeContentsHandler")]
		public virtual unsafe int DescribeContents ()
		{
			// Returns whatever bit mask the Java describeContents computes; this wrapper adds no
			// logic of its own.
			if (id_describeContents == IntPtr.Zero)
				id_describeContents = JNIEnv.GetMethodID (class_ref, "describeContents", "()I");
			if (GetType () == ThresholdType)
				return JNIEnv.CallIntMethod  (Handle, id_describeContents);
			else
				return JNIEnv.CallNonvirtualIntMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "describeContents", "()I"));
		}

		/// <summary>
		/// Delegate cache for the writeToParcel callback, which takes the destination Parcel and an
		/// int of flags.
		/// </summary>
		static Delegate cb_writeToParcel_Landroid_os_Parcel_I;
#pragma warning disable 0169
		static Delegate GetWriteToParcel_Landroid_os_Parcel_IHandler ()
		{
			if (cb_writeToParcel_Landroid_os_Parcel_I == null)
				cb_writeToParcel_Landroid_os_Parcel_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_WriteToParcel_Landroid_os_Parcel_I);
			return cb_writeToParcel_Landroid_os_Parcel_I;
		}

		/// <summary>
		/// Converts both native arguments before the managed call. The Parcel reference is wrapped
		/// without taking ownership, and the int flags are cast to ParcelableWriteFlags, keeping
		/// any bits the enum does not name.
		/// </summary>
		static void n_WriteToParcel_Landroid_os_Parcel_I (IntPtr jnienv, IntPtr native__this, IntPtr native_dest, int native_flags)
		{
			global::Com.Pellavex.Contextmenu.MenuParams __this = global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.MenuParams> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.Parcel dest = global::Java.Lang.Object.GetObject<global::Android.OS.Parcel> (native_dest, JniHandleOwnership.DoNotTransfer);
			global::Android.OS.ParcelableWriteFlags flags = (global::Android.OS.ParcelableWriteFlags) native_flags;
			__this.WriteToParcel (dest, flags);
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for writeToParcel with signature (Landroid/os/Parcel;I)V.
		/// </summary>
		static IntPtr id_writeToParcel_Landroid_os_Parcel_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuParams']/method[@name='writeToParcel' and count(parameter)=2 and parameter[1]['android.os.Parcel:p0'] and parameter[2]['android.os.Parcelable_ParcelableWriteFlags:p1']]"
		[Register ("writeToParcel", "(Landroid/os/Parcel;I)V", "GetWriteToParcel_Landroid_os_Parcel_IHandler")]
		public virtual unsafe void WriteToParcel (global::Android.OS.Parcel p0, [global::Android.Runtime.GeneratedEnum] global::Android.OS.ParcelableWriteFlags p1)
		{
			// The serialization itself happens in Java. The Parcel wrapper goes in slot 0 and the
			// flags, cast back to int, go in slot 1.
			if (id_writeToParcel_Landroid_os_Parcel_I == IntPtr.Zero)
				id_writeToParcel_Landroid_os_Parcel_I = JNIEnv.GetMethodID (class_ref, "writeToParcel", "(Landroid/os/Parcel;I)V");
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue ((int) p1);
			// Same exact-type split as the accessors, so a subclass override of WriteToParcel can
			// call the base method to write the Java fields and then add its own.
			if (GetType () == ThresholdType)
				JNIEnv.CallVoidMethod  (Handle, id_writeToParcel_Landroid_os_Parcel_I, __args);
			else
				JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "writeToParcel", "(Landroid/os/Parcel;I)V"), __args);
		}

	}
}
