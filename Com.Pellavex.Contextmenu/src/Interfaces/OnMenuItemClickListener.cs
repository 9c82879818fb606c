using System;
using Android.Runtime;

namespace Com.Pellavex.Contextmenu.Interfaces
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.pellavex.contextmenu.interfaces']/interface[@name='OnMenuItemClickListener']"
	[Register ("com/pellavex/contextmenu/interfaces/OnMenuItemClickListener", "", "")]
	public partial interface IOnMenuItemClickListener : IJavaObject {
		// The Java side calls this with the tapped view and its position in the menu.
		[Register ("onMenuItemClick", "(Landroid/view/View;I)V", "")]
		void OnMenuItemClick (global::Android.Views.View p0, int p1);
	}

	public partial class MenuItemClickEventArgs : global::System.EventArgs {
		public MenuItemClickEventArgs (global::Android.Views.View p0, int p1)
		{
			this.p0 = p0;
			this.p1 = p1;
		}

		global::Android.Views.View p0;
		public global::Android.Views.View P0 {
			get { return p0; }
		}

		int p1;
		public int P1 {
			get { return p1; }
		}
	}

	// The Java object handed to setItemClickListener; it raises the managed ItemClick event.
	[global::Android.Runtime.Register ("mono/com/pellavex/contextmenu/interfaces/OnMenuItemClickListenerImplementor")]
	internal sealed partial class IOnMenuItemClickListenerImplementor : global::Java.Lang.Object, IOnMenuItemClickListener {
		object sender;

		public IOnMenuItemClickListenerImplementor (object sender)
		{
			this.sender = sender;
		}

		public EventHandler<MenuItemClickEventArgs> Handler;

		public void OnMenuItemClick (global::Android.Views.View p0, int p1)
		{
			var __h = Handler;
			if (__h != null)
				__h (sender, new MenuItemClickEventArgs (p0, p1));
		}
	}
}
