// Stand-in for the Java side of the context-menu library that 001 binds (com.pellavex.contextmenu): MenuObject,
// MenuParams, Utils and ContextMenuDialogFragment, reached only through JNIEnv by Java class and method name.
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace ContextMenuJava
{
	[JavaClass("com/pellavex/contextmenu/MenuObject")]
	public class MenuObject : Java.Lang.Object
	{
		int resource, bgColor = Color.Transparent;
		string title;
		public MenuObject() { }
		public MenuObject(string title) { this.title = title; }
		public int getResource() => resource;
		public void setResource(int value) => resource = value;
		public int getBgColor() => bgColor;
		public void setBgColor(int value) => bgColor = value;
		public string getTitle() => title;
		public void setTitle(string value) => title = value;
	}

	[JavaClass("com/pellavex/contextmenu/MenuParams")]
	public class MenuParams : Java.Lang.Object, IParcelable
	{
		int actionBarSize, animationDelay, animationDuration = 100;
		bool clipToPadding = true, closableOutside, fitsSystemWindow, leftMenu;
		JavaList menuObjects = new JavaList();
		public int getActionBarSize() => actionBarSize;
		public void setActionBarSize(int value) => actionBarSize = value;
		public int getAnimationDelay() => animationDelay;
		public void setAnimationDelay(int value) => animationDelay = value;
		public int getAnimationDuration() => animationDuration;
		public void setAnimationDuration(int value) => animationDuration = value;
		public bool isClipToPadding() => clipToPadding;
		public void setClipToPadding(bool value) => clipToPadding = value;
		public bool isClosableOutside() => closableOutside;
		public void setClosableOutside(bool value) => closableOutside = value;
		public bool isFitsSystemWindow() => fitsSystemWindow;
		public void setFitsSystemWindow(bool value) => fitsSystemWindow = value;
		public bool isLeftMenu() => leftMenu;
		public void setLeftMenu(bool value) => leftMenu = value;
		public JavaList getMenuObjects() => menuObjects;
		public void setMenuObjects(JavaList value) => menuObjects = value ?? new JavaList();
		public int describeContents() => 0;
		/// <summary>
		/// Writes nothing to the parcel. Android's Parcelable contract has writeToParcel flatten
		/// the object's state, so the fragment's saved arguments here carry none of these settings.
		/// </summary>
		public void writeToParcel(Parcel dest, int flags) { }
		public int DescribeContents() => 0;
		public void WriteToParcel(Parcel dest, ParcelableWriteFlags flags) { }
	}

	[JavaClass("com/pellavex/contextmenu/Utils")]
	public static class Utils
	{
		public static int getDefaultActionBarSize(Context context) => (int)(56 * context.Resources.DisplayMetrics.Density);

		public static TextView getItemTextView(Context context, MenuObject item, int menuItemSize, View.IOnClickListener click, View.IOnLongClickListener longClick)
		{
			var text = new TextView(context) { Text = item.getTitle() ?? "", LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, menuItemSize) };
			text.SetOnClickListener(click);
			text.SetOnLongClickListener(longClick);
			return text;
		}

		public static ImageView getItemImageButton(Context context, MenuObject item)
		{
			var image = new ImageButton(context) { Clickable = false };
			if (item.getResource() != 0)
				image.SetImageResource(item.getResource());
			return image;
		}

		public static RelativeLayout getImageWrapper(Context context, MenuObject item, int menuItemSize, View.IOnClickListener click, View.IOnLongClickListener longClick, bool showDivider)
		{
			var wrapper = new RelativeLayout(context) { LayoutParameters = new ViewGroup.LayoutParams(menuItemSize, menuItemSize) };
			wrapper.SetBackgroundColor(new Color(item.getBgColor()));
			wrapper.AddView(getItemImageButton(context, item));
			if (showDivider)
				wrapper.AddView(getDivider(context, item));
			wrapper.SetOnClickListener(click);
			wrapper.SetOnLongClickListener(longClick);
			return wrapper;
		}

		public static View getDivider(Context context, MenuObject item)
			=> new View(context) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, 1) };
	}

	// Lists the menu objects, an icon and a title each, and reports a tap on either to the item-click listener.
	[JavaClass("com/pellavex/contextmenu/ContextMenuDialogFragment")]
	public class ContextMenuDialogFragment : Android.Support.V4.App.DialogFragment, View.IOnClickListener, View.IOnLongClickListener
	{
		MenuParams menuParams;
		Java.Lang.Object itemClickListener, itemLongClickListener;
		LinearLayout wrapperButtons, wrapperText;

		public static ContextMenuDialogFragment newInstance(MenuParams menuParams)
		{
			var fragment = new ContextMenuDialogFragment { menuParams = menuParams, Arguments = new Bundle() };
			fragment.Arguments.PutParcelable("menu_params", menuParams);
			return fragment;
		}

		// The host shows the items in order, an untitled one by its icon (`choose @drawable/icon_close`).
		public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new MenuDialog(Activity, this);

		sealed class MenuDialog : Android.App.Dialog
		{
			readonly ContextMenuDialogFragment menu;
			public MenuDialog(Context context, ContextMenuDialogFragment menu) : base(context) { this.menu = menu; }
			internal override string Summary() => string.Join(" | ", menu.menuParams.getMenuObjects().Items.Cast<MenuObject>()
				.Select((item, i) => string.IsNullOrEmpty(item.getTitle()) ? ((ImageView)((ViewGroup)menu.wrapperButtons.GetChildAt(i)).GetChildAt(0)).Drawable?.ToString() : item.getTitle()));
		}

		public void setItemClickListener(Java.Lang.Object listener) => itemClickListener = listener;
		public void setItemLongClickListener(Java.Lang.Object listener) => itemLongClickListener = listener;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var context = Activity;
			var root = new LinearLayout(context) { Orientation = Orientation.Horizontal };
			wrapperButtons = new LinearLayout(context) { Orientation = Orientation.Vertical };
			wrapperText = new LinearLayout(context) { Orientation = Orientation.Vertical };
			var size = menuParams.getActionBarSize() > 0 ? menuParams.getActionBarSize() : Utils.getDefaultActionBarSize(context);
			var items = menuParams.getMenuObjects();
			for (int i = 0; i < items.Items.Count; i++)
			{
				var item = (MenuObject)items.Items[i];
				wrapperText.AddView(Utils.getItemTextView(context, item, size, this, this));
				wrapperButtons.AddView(Utils.getImageWrapper(context, item, size, this, this, i != items.Items.Count - 1));
			}
			root.AddView(menuParams.isLeftMenu() ? wrapperButtons : wrapperText);
			root.AddView(menuParams.isLeftMenu() ? wrapperText : wrapperButtons);
			Cancelable = menuParams.isClosableOutside();
			return root;
		}

		int PositionOf(View v) => v.Parent == wrapperText ? wrapperText.IndexOfChild(v) : wrapperButtons.IndexOfChild(v);

		public void OnClick(View v)
		{
			var position = PositionOf(v);
			if (itemClickListener != null)
				JNIEnv.CallJava(itemClickListener, "onMenuItemClick", v, position);
			Dismiss();
		}

		public bool OnLongClick(View v)
		{
			var position = PositionOf(v);
			if (itemLongClickListener != null)
				JNIEnv.CallJava(itemLongClickListener, "onMenuItemLongClick", v, position);
			Dismiss();
			return true;
		}
	}
}
