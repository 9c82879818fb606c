/*
 * Wraps the Java class com/pellavex/contextmenu/MenuObject, a menu item that is created empty or
 * from a string and carries a background color and an icon resource id. The two constructors
 * create the Java object. For a managed subclass, the object is built from the subclass's own type
 * with the matching constructor signature; for the exact type, it goes through the cached <init>
 * method ID on class_ref. BgColor and Resource read and write through the Java getters and
 * setters, looking each method ID up once and keeping it in a static field.
 */
using System;
using Android.Runtime;

namespace Com.Pellavex.Contextmenu
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='MenuObject']"
	[global::Android.Runtime.Register ("com/pellavex/contextmenu/MenuObject", DoNotGenerateAcw=true)]
	public class MenuObject : global::Java.Lang.Object {
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/pellavex/contextmenu/MenuObject", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (MenuObject); }
		}

		/// <summary>
		/// Wraps an existing Java object instead of creating a new one.
		/// </summary>
		protected MenuObject (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_ctor;
		[Register (".ctor", "()V", "")]
		public unsafe MenuObject ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means a Java instance is attached, so no second one is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// For a managed subclass, the Java object is made from the subclass's own registered
			// type, so that type's peer is created rather than a plain MenuObject.
			if (GetType () != typeof (MenuObject)) {
				SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "()V");
				return;
			}

			// The <init> method ID is looked up only on the first construction and kept for later
			// ones.
			if (id_ctor == IntPtr.Zero)
				id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
			SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
			// The Java object is started and then finished on the new Handle; TransferLocalRef
			// gives the wrapper ownership of the reference.
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
		}

		static IntPtr id_ctor_Ljava_lang_String_;
		[Register (".ctor", "(Ljava/lang/String;)V", "")]
		public unsafe MenuObject (string p0)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			// The title crosses as a new Java string that this constructor owns and frees.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				if (GetType () != typeof (MenuObject)) {
					SetHandle (JNIEnv.StartCreateInstance (GetType (), "(Ljava/lang/String;)V", __args [0]), JniHandleOwnership.TransferLocalRef);
					JNIEnv.FinishCreateInstance (Handle, "(Ljava/lang/String;)V", __args [0]);
					// Returning here still runs the finally block, so the string reference is
					// freed on this path as well.
					return;
				}

				if (id_ctor_Ljava_lang_String_ == IntPtr.Zero)
					id_ctor_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Ljava/lang/String;)V");
				SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Ljava_lang_String_, __args);
			} finally {
				// Runs whether construction succeeds, returns early or throws.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_getBgColor;
		static IntPtr id_setBgColor_I;
		public virtual unsafe int BgColor {
			[Register ("getBgColor", "()I", "")]
			get {
				if (id_getBgColor == IntPtr.Zero)
					id_getBgColor = JNIEnv.GetMethodID (class_ref, "getBgColor", "()I");
				// The Java int comes back unchanged.
				return JNIEnv.CallIntMethod (Handle, id_getBgColor);
			}
			[Register ("setBgColor", "(I)V", "")]
			set {
				if (id_setBgColor_I == IntPtr.Zero)
					id_setBgColor_I = JNIEnv.GetMethodID (class_ref, "setBgColor", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				// value goes on as a Java int without any range check.
				JNIEnv.CallVoidMethod (Handle, id_setBgColor_I, __args);
			}
		}

		static IntPtr id_getResource;
		static IntPtr id_setResource_I;
		// The drawable resource id of the item's icon.
		public virtual unsafe int Resource {
			[Register ("getResource", "()I", "")]
			get {
				if (id_getResource == IntPtr.Zero)
					id_getResource = JNIEnv.GetMethodID (class_ref, "getResource", "()I");
				return JNIEnv.CallIntMethod (Handle, id_getResource);
			}
			[Register ("setResource", "(I)V", "")]
			set {
				if (id_setResource_I == IntPtr.Zero)
					id_setResource_I = JNIEnv.GetMethodID (class_ref, "setResource", "(I)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				JNIEnv.CallVoidMethod (Handle, id_setResource_I, __args);
			}
		}
	}
}
