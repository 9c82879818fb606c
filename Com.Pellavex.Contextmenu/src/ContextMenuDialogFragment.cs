/*
 * Wraps the Java class com/pellavex/contextmenu/ContextMenuDialogFragment for C# through JNI. The
 * Java class reference is found once and kept in java_class_handle, and each Java method ID is
 * looked up on its first call and kept in a static field. NewInstance calls the Java static
 * factory with a MenuParams and wraps what it returns. SetItemClickListener hands a listener to
 * the Java object, and the ItemClick event is built on it so that C# handlers receive the item
 * clicks.
 */
using System;
using Android.Runtime;
using Com.Pellavex.Contextmenu.Interfaces;

namespace Com.Pellavex.Contextmenu
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.pellavex.contextmenu']/class[@name='ContextMenuDialogFragment']"
	[global::Android.Runtime.Register ("com/pellavex/contextmenu/ContextMenuDialogFragment", DoNotGenerateAcw=true)]
	public class ContextMenuDialogFragment : global::Android.Support.V4.App.DialogFragment {
		/// <summary>
		/// Cached JNI class reference; class_ref passes it by ref to JNIEnv.FindClass, so once it
		/// is filled the lookup is reused.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/pellavex/contextmenu/ContextMenuDialogFragment", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ContextMenuDialogFragment); }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer tells whether this wrapper takes over
		/// the JNI reference.
		/// </summary>
		protected ContextMenuDialogFragment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_newInstance_Lcom_pellavex_contextmenu_MenuParams_;
		[Register ("newInstance", "(Lcom/pellavex/contextmenu/MenuParams;)Lcom/pellavex/contextmenu/ContextMenuDialogFragment;", "")]
		public static unsafe global::Com.Pellavex.Contextmenu.ContextMenuDialogFragment NewInstance (global::Com.Pellavex.Contextmenu.MenuParams p0)
		{
			// IntPtr.Zero means the static method ID has not been looked up yet; after the first
			// call the stored ID is reused.
			if (id_newInstance_Lcom_pellavex_contextmenu_MenuParams_ == IntPtr.Zero)
				id_newInstance_Lcom_pellavex_contextmenu_MenuParams_ = JNIEnv.GetStaticMethodID (class_ref, "newInstance", "(Lcom/pellavex/contextmenu/MenuParams;)Lcom/pellavex/contextmenu/ContextMenuDialogFragment;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The factory returns a local reference, and TransferLocalRef hands it to the wrapper
			// that GetObject returns.
			return global::Java.Lang.Object.GetObject<global::Com.Pellavex.Contextmenu.ContextMenuDialogFragment> (JNIEnv.CallStaticObjectMethod (class_ref, id_newInstance_Lcom_pellavex_contextmenu_MenuParams_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_setItemClickListener_Lcom_pellavex_contextmenu_interfaces_OnMenuItemClickListener_;
		[Register ("setItemClickListener", "(Lcom/pellavex/contextmenu/interfaces/OnMenuItemClickListener;)V", "")]
		public virtual unsafe void SetItemClickListener (IOnMenuItemClickListener p0)
		{
			if (id_setItemClickListener_Lcom_pellavex_contextmenu_interfaces_OnMenuItemClickListener_ == IntPtr.Zero)
				id_setItemClickListener_Lcom_pellavex_contextmenu_interfaces_OnMenuItemClickListener_ = JNIEnv.GetMethodID (class_ref, "setItemClickListener", "(Lcom/pellavex/contextmenu/interfaces/OnMenuItemClickListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_setItemClickListener_Lcom_pellavex_contextmenu_interfaces_OnMenuItemClickListener_, __args);
		}

		IOnMenuItemClickListenerImplementor itemClickImplementor;

		// The event shares one listener object with the Java side; it is handed over with the first handler and taken
		// back when the last one is removed.
		public event EventHandler<MenuItemClickEventArgs> ItemClick {
			add {
				if (itemClickImplementor == null) {
					itemClickImplementor = new IOnMenuItemClickListenerImplementor (this);
					SetItemClickListener (itemClickImplementor);
				}
				// Every handler is combined into the one implementor's Handler delegate, so the
				// Java side holds a single listener however many handlers are added.
				itemClickImplementor.Handler += value;
			}
			remove {
				// Removing a handler before any was added does nothing.
				if (itemClickImplementor == null)
					return;
				itemClickImplementor.Handler -= value;
				if (itemClickImplementor.Handler == null) {
					SetItemClickListener (null);
					// With the implementor dropped, the next add creates a fresh one and registers
					// it again.
					itemClickImplementor = null;
				}
			}
		}
	}
}
