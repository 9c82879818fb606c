/*
 * Exposes the static helpers of a Java class to C# through JNI. Each helper resolves its Java
 * method ID once, caches it in a static field, and packs its arguments into a stack-allocated
 * JValue array. It then calls the static method on the class handle from class_ref, and wraps any
 * returned object reference in a managed peer. class_ref resolves the Java class lazily and is
 * shared by every member. The public constructor creates a new Java instance, taking a separate
 * path when the object is a managed subclass.
 */
using System;
using Android.Runtime;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Com.Pellavex.Contextmenu
{
    /// <summary>
    /// Binds the Java class com/pellavex/contextmenu/Utils so its static helpers can be called from
    /// C#. DoNotGenerateAcw means no Java wrapper is generated for this type; the Java class must
    /// already exist in the app.
    /// </summary>
    [global::Android.Runtime.Register ("com/pellavex/contextmenu/Utils", DoNotGenerateAcw=true)]
    public class Utils : global::Java.Lang.Object {
        /// <summary>
        /// Holds the resolved class handle. It is passed by ref so that FindClass can store the
        /// handle it finds and reuse it on later reads; 'new' hides the base member of the same
        /// name.
        /// </summary>
        internal new static IntPtr java_class_handle;
        internal static IntPtr class_ref {
            get {
                return JNIEnv.FindClass ("com/pellavex/contextmenu/Utils", ref java_class_handle);
            }
        }

        /// <summary>
        /// Reports this binding's Java class and managed type to the Java.Lang.Object base, pairing
        /// the handle from class_ref with typeof(Utils).
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return typeof (Utils); }
        }

        /// <summary>
        /// Used when wrapping an existing Java reference; transfer decides whether this wrapper
        /// takes ownership of javaReference.
        /// </summary>
        protected Utils (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        static IntPtr id_ctor;

        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe Utils () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A nonzero Handle means a Java object is already attached, so creating another one
            // would replace it.
            if (Handle != IntPtr.Zero)
                return;

            try {
                // For a managed subclass, the instance is created from the runtime type, so the
                // subclass's Java type is constructed rather than plain Utils.
                if (GetType () != typeof (Utils)) {
                    SetHandle (JNIEnv.StartCreateInstance (GetType (), "()V"), JniHandleOwnership.TransferLocalRef);
                    JNIEnv.FinishCreateInstance (Handle, "()V");
                    return;
                }

                // The constructor ID is looked up only on first use; later constructions reuse the
                // cached value.
                if (id_ctor == IntPtr.Zero)
                    id_ctor = JNIEnv.GetMethodID (class_ref, "<init>", "()V");
                // StartCreateInstance returns a local reference, and SetHandle takes ownership of
                // it. FinishCreateInstance reads Handle, so it must run after SetHandle.
                SetHandle (JNIEnv.StartCreateInstance (class_ref, id_ctor), JniHandleOwnership.TransferLocalRef);
                JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor);
            } finally {
            }
        }

        /// <summary>
        /// Zero means the method ID has not been resolved yet; the first call fills it and later
        /// calls skip the lookup.
        /// </summary>
        static IntPtr id_getDefaultActionBarSize_Landroid_content_Context_;
        [global::Android.Runtime.Register ("getDefaultActionBarSize", "(Landroid/content/Context;)I", "")]
        public static unsafe int GetDefaultActionBarSize (global::Android.Content.Context p0)
        {
            if (id_getDefaultActionBarSize_Landroid_content_Context_ == IntPtr.Zero)
                id_getDefaultActionBarSize_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "getDefaultActionBarSize", "(Landroid/content/Context;)I");
            // One JValue slot per Java parameter, in signature order. The array lives on the stack
            // only for this call.
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (p0);
            // A primitive int comes back directly, so no peer wrapping or reference handling is
            // needed.
            var __rm = JNIEnv.CallStaticIntMethod  (class_ref, id_getDefaultActionBarSize_Landroid_content_Context_, __args);
            return __rm;
        }

        static IntPtr id_getDivider_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_;
        [global::Android.Runtime.Register ("getDivider", "(Landroid/content/Context;Lcom/pellavex/contextmenu/MenuObject;)Landroid/view/View;", "")]
        public static unsafe global::Android.Views.View GetDivider (global::Android.Content.Context p0, global::Com.Pellavex.Contextmenu.MenuObject p1)
        {
            // Same lazy ID lookup as above; the descriptor string must match the Java signature
            // exactly, or GetStaticMethodID finds no method.
            if (id_getDivider_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_ == IntPtr.Zero)
                id_getDivider_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_ = JNIEnv.GetStaticMethodID (class_ref, "getDivider", "(Landroid/content/Context;Lcom/pellavex/contextmenu/MenuObject;)Landroid/view/View;");
            JValue* __args = stackalloc JValue [2];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            // The returned local reference is handed to GetObject with TransferLocalRef, so the
            // managed View takes ownership of it.
            var __rm = global::Java.Lang.Object.GetObject<global::Android.Views.View> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getDivider_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_, __args), JniHandleOwnership.TransferLocalRef);
            return __rm;
        }

        static IntPtr id_getImageWrapper_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_ILandroid_view_View_OnClickListener_Landroid_view_View_OnLongClickListener_Z;
        [global::Android.Runtime.Register ("getImageWrapper", "(Landroid/content/Context;Lcom/pellavex/contextmenu/MenuObject;ILandroid/view/View$OnClickListener;Landroid/view/View$OnLongClickListener;Z)Landroid/widget/RelativeLayout;", "")]
        public static unsafe global::Android.Widget.RelativeLayout GetImageWrapper (global::Android.Content.Context p0, global::Com.Pellavex.Contextmenu.MenuObject p1, int p2, global::Android.Views.View.IOnClickListener p3, global::Android.Views.View.IOnLongClickListener p4, bool p5)
        {
            if (id_getImageWrapper_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_ILandroid_view_View_OnClickListener_Landroid_view_View_OnLongClickListener_Z == IntPtr.Zero)
                id_getImageWrapper_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_ILandroid_view_View_OnClickListener_Landroid_view_View_OnLongClickListener_Z = JNIEnv.GetStaticMethodID (class_ref, "getImageWrapper", "(Landroid/content/Context;Lcom/pellavex/contextmenu/MenuObject;ILandroid/view/View$OnClickListener;Landroid/view/View$OnLongClickListener;Z)Landroid/widget/RelativeLayout;");
            // Six slots are filled in the order of the descriptor: Context, MenuObject, int (I),
            // click listener, long-click listener, and boolean (Z).
            JValue* __args = stackalloc JValue [6];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            __args [2] = new JValue (p2);
            __args [3] = new JValue (p3);
            __args [4] = new JValue (p4);
            // p5 is packed as a JNI boolean, matching the trailing Z.
            __args [5] = new JValue (p5);
            // The result is wrapped as a RelativeLayout peer that owns the returned local
            // reference.
            var __rm = global::Java.Lang.Object.GetObject<global::Android.Widget.RelativeLayout> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getImageWrapper_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_ILandroid_view_View_OnClickListener_Landroid_view_View_OnLongClickListener_Z, __args), JniHandleOwnership.TransferLocalRef);
            return __rm;
        }

        static IntPtr id_getItemImageButton_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_;
        [global::Android.Runtime.Register ("getItemImageButton", "(Landroid/content/Context;Lcom/pellavex/contextmenu/MenuObject;)Landroid/widget/ImageView;", "")]
        public static unsafe global::Android.Widget.ImageView GetItemImageButton (global::Android.Content.Context p0, global::Com.Pellavex.Contextmenu.MenuObject p1)
        {
            if (id_getItemImageButton_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_ == IntPtr.Zero)
                id_getItemImageButton_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_ = JNIEnv.GetStaticMethodID (class_ref, "getItemImageButton", "(Landroid/content/Context;Lcom/pellavex/contextmenu/MenuObject;)Landroid/widget/ImageView;");
            // Two slots hold the Context and the MenuObject, matching the two parameters in the
            // descriptor.
            JValue* __args = stackalloc JValue [2];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            // The returned reference becomes an ImageView peer, and ownership of the local
            // reference is transferred to it.
            var __rm = global::Java.Lang.Object.GetObject<global::Android.Widget.ImageView> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getItemImageButton_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_, __args), JniHandleOwnership.TransferLocalRef);
            return __rm;
        }

        static IntPtr id_getItemTextView_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_ILandroid_view_View_OnClickListener_Landroid_view_View_OnLongClickListener_;
        [global::Android.Runtime.Register ("getItemTextView", "(Landroid/content/Context;Lcom/pellavex/contextmenu/MenuObject;ILandroid/view/View$OnClickListener;Landroid/view/View$OnLongClickListener;)Landroid/widget/TextView;", "")]
        public static unsafe global::Android.Widget.TextView GetItemTextView (global::Android.Content.Context p0, global::Com.Pellavex.Contextmenu.MenuObject p1, int p2, global::Android.Views.View.IOnClickListener p3, global::Android.Views.View.IOnLongClickListener p4)
        {
            if (id_getItemTextView_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_ILandroid_view_View_OnClickListener_Landroid_view_View_OnLongClickListener_ == IntPtr.Zero)
                id_getItemTextView_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_ILandroid_view_View_OnClickListener_Landroid_view_View_OnLongClickListener_ = JNIEnv.GetStaticMethodID (class_ref, "getItemTextView", "(Landroid/content/Context;Lcom/pellavex/contextmenu/MenuObject;ILandroid/view/View$OnClickListener;Landroid/view/View$OnLongClickListener;)Landroid/widget/TextView;");
            // Five slots mirror the image-wrapper helper's arguments, but without the trailing
            // boolean, matching this signature.
            JValue* __args = stackalloc JValue [5];
            __args [0] = new JValue (p0);
            __args [1] = new JValue (p1);
            __args [2] = new JValue (p2);
            __args [3] = new JValue (p3);
            __args [4] = new JValue (p4);
            // The returned object is wrapped as a TextView peer, and the local reference passes to
            // it under TransferLocalRef.
            var __rm = global::Java.Lang.Object.GetObject<global::Android.Widget.TextView> (JNIEnv.CallStaticObjectMethod  (class_ref, id_getItemTextView_Landroid_content_Context_Lcom_pellavex_contextmenu_MenuObject_ILandroid_view_View_OnClickListener_Landroid_view_View_OnLongClickListener_, __args), JniHandleOwnership.TransferLocalRef);
            return __rm;
        }
    }
}
