// Stand-in for Mono.Android's Android.Widget and Android.Text: text and image views, layouts, lists and spinners
// with adapters and selection, toasts and popup menus, all holding real state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Text
{
	public interface IEditable : Java.Lang.ICharSequence { }

	public class Editable : Java.Lang.Object, IEditable
	{
		readonly string text;
		public Editable(string text) { this.text = text ?? ""; }
		public int Length() => text.Length;
		public char CharAt(int index) => text[index];
		public IEnumerator<char> GetEnumerator() => text.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => text.GetEnumerator();
		public override string ToString() => text;
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
		public IEditable Editable { get; }
	}

	public class TextPaint : Paint
	{
		public TextPaint() { }
		public TextPaint(Paint p) { Set(p); }
	}


}

// Namespaces the app imports and takes nothing from.
namespace Android.Text.Style
{
	public class ForegroundColorSpan : Java.Lang.Object { }
}

namespace Android.Net.Wifi
{
	public class WifiManager : Java.Lang.Object { }
}

namespace Android.Widget
{
	public enum ToastLength { Short = 0, Long = 1 }
	public enum Orientation { Horizontal = 0, Vertical = 1 }
	public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }
	public enum LayoutRules { AlignParentRight = 11, CenterVertical = 15 }

	public class TextView : View
	{
		string text = "";

		public TextView(Context context) : base(context) { }
		public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			text = StandIn.Res.Text(XmlAttributes.Get(attrs, "text")) ?? "";
			Hint = StandIn.Res.Text(XmlAttributes.Get(attrs, "hint"));
		}
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
		public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
		protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual string Text
		{
			get => text;
			set
			{
				var old = text;
				value ??= "";
				text = value;
				OnTextChanged(new Java.Lang.String(text), 0, old.Length, text.Length);
				AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(EditableText));
			}
		}

		/// <summary>
		/// Returns a new Editable holding a copy of the text on every call, unlike Android, where a
		/// TextView returns its live buffer when the text is editable and null when it is not.
		/// </summary>
		public IEditable EditableText => new Editable(text);
		public string Hint { get; set; }
		public Typeface Typeface { get; set; }
		public TextPaint Paint { get; } = new TextPaint { TextSize = 42 };
		public float TextSize { get => Paint.TextSize; set => SetTextSize(ComplexUnitType.Sp, value); }
		public GravityFlags Gravity { get; set; }
		public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

		public void SetTextSize(ComplexUnitType unit, float size) => Paint.TextSize = TypedValue.ApplyDimension(unit, size, StandIn.Metrics);
		/// <summary>
		/// The color is ignored in this stub, unlike Android, which sets the text color.
		/// </summary>
		public void SetTextColor(Color color) { }
		protected virtual void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { Clickable = true; }
		public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
		/// <summary>
		/// Does nothing in this stub, unlike Android, where it moves the cursor to the given index.
		/// </summary>
		public void SetSelection(int index) { }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { Clickable = true; }
		public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
	}

	public class CompoundButton : Button
	{
		bool isChecked;

		public CompoundButton(Context context) : base(context) { }
		public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { isChecked = XmlAttributes.Get(attrs, "checked") == "true"; }

		public bool Checked
		{
			get => isChecked;
			set
			{
				if (isChecked == value)
					return;
				isChecked = value;
				CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
			}
		}

		public event EventHandler<CheckedChangeEventArgs> CheckedChange;
		public void Toggle() => Checked = !Checked;
		public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }

		public class CheckedChangeEventArgs : EventArgs
		{
			public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
			public bool IsChecked { get; }
		}
	}

	public class Switch : CompoundButton
	{
		public Switch(Context context) : base(context) { }
		public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class CheckedTextView : TextView
	{
		public CheckedTextView(Context context) : base(context) { Clickable = true; }
		public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { Checked = XmlAttributes.Get(attrs, "checked") == "true"; }
		public bool Checked { get; set; }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
		public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			var src = XmlAttributes.Get(attrs, "src");
			if (src != null)
				Drawable = StandIn.Res.DrawableOf(src);
		}
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
		public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }

		public Drawable Drawable { get; private set; }
		ScaleType scaleType = ScaleType.FitCenter;
		public void SetScaleType(ScaleType type) => scaleType = type;
		public void SetImageResource(int resId) => Drawable = Context.Resources.GetDrawable(resId);
		public void SetImageBitmap(Bitmap bitmap) => Drawable = new BitmapDrawable(bitmap);
		public void SetImageDrawable(Drawable drawable) => Drawable = drawable;

		public sealed class ScaleType : Java.Lang.Object
		{
			readonly string name;
			ScaleType(string name) { this.name = name; }
			public static readonly ScaleType FitCenter = new ScaleType("FIT_CENTER"), FitXy = new ScaleType("FIT_XY"), CenterCrop = new ScaleType("CENTER_CROP"),
				CenterInside = new ScaleType("CENTER_INSIDE"), Center = new ScaleType("CENTER"), Matrix = new ScaleType("MATRIX");
			public override string ToString() => name;
		}
	}

	public class ImageButton : ImageView
	{
		public ImageButton(Context context) : base(context) { Clickable = true; }
		public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
		public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
		public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
	}

	public class LinearLayout : ViewGroup
	{
		public LinearLayout(Context context) : base(context) { }
		public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = XmlAttributes.Get(attrs, "orientation") == "vertical" ? Orientation.Vertical : Orientation.Horizontal; }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
		public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
		protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public Orientation Orientation { get; set; }
		public GravityFlags Gravity { get; set; }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public GravityFlags Gravity { get; set; }
		}
	}

	public class RelativeLayout : ViewGroup
	{
		public RelativeLayout(Context context) : base(context) { }
		public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public GravityFlags Gravity { get; set; }

		public new class LayoutParams : MarginLayoutParams
		{
			readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();
			public LayoutParams(int width, int height) : base(width, height) { }
			public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
			public void AddRule(LayoutRules verb) => rules[verb] = -1;
			public void AddRule(LayoutRules verb, int subject) => rules[verb] = subject;
		}
	}

	public class FrameLayout : ViewGroup
	{
		public FrameLayout(Context context) : base(context) { }
		public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public new class LayoutParams : MarginLayoutParams
		{
			public LayoutParams(int width, int height) : base(width, height) { }
			public GravityFlags Gravity { get; set; }
		}
	}

	public class ScrollView : FrameLayout
	{
		public ScrollView(Context context) : base(context) { }
		/// <summary>
		/// For Down this sets ScrollY to int.MaxValue instead of to the bottom of the content as
		/// Android does, so the value is not clamped to the content's height.
		/// </summary>
		public bool FullScroll(FocusSearchDirection direction) { ScrollY = direction == FocusSearchDirection.Down ? int.MaxValue : 0; return true; }
	}

	public class HorizontalScrollView : FrameLayout
	{
		public HorizontalScrollView(Context context) : base(context) { }
		public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		protected HorizontalScrollView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		/// <summary>
		/// For Right this sets ScrollX to int.MaxValue instead of to the right edge of the content
		/// as Android does, so the value is not clamped to the content's width.
		/// </summary>
		public bool FullScroll(FocusSearchDirection direction) { ScrollX = direction == FocusSearchDirection.Right ? int.MaxValue : 0; return true; }
	}

	public interface IAdapter : IJavaObject
	{
		int Count { get; }
		Java.Lang.Object GetItem(int position);
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
		/// <summary>
		/// Takes a plain callback in this stub, where Android takes a DataSetObserver.
		/// </summary>
		void RegisterDataSetObserver(Action observer);
	}

	public interface IListAdapter : IAdapter { }
	public interface ISpinnerAdapter : IAdapter { View GetDropDownView(int position, View convertView, ViewGroup parent); }

	public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
	{
		readonly List<Action> observers = new List<Action>();
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
		public void RegisterDataSetObserver(Action observer) => observers.Add(observer);
		public virtual void NotifyDataSetChanged() => observers.ToList().ForEach(o => o());
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem(int position) { object item = this[position]; return item as Java.Lang.Object ?? new Java.Lang.Box(item); }
	}

	public class ArrayAdapter<T> : BaseAdapter<T>
	{
		readonly Context context;
		readonly int resource;
		readonly List<T> items;
		int dropDownResource;

		/// <summary>
		/// Copies the given list, unlike Android's ArrayAdapter, which keeps the caller's list, so
		/// later changes to that list are not seen here.
		/// </summary>
		public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) { this.context = context; resource = dropDownResource = textViewResourceId; items = objects.ToList(); }

		public override T this[int position] => items[position];
		public override int Count => items.Count;
		public override long GetItemId(int position) => position;
		public override View GetView(int position, View convertView, ViewGroup parent) => Bind(resource, position, convertView);
		public override View GetDropDownView(int position, View convertView, ViewGroup parent) => Bind(dropDownResource, position, convertView);

		View Bind(int res, int position, View convertView)
		{
			// A resource that is not a layout gives a plain TextView in this stub, where Android
			// throws when it cannot inflate the resource.
			var view = convertView ?? (StandIn.Res.File("layout", res) != null ? LayoutInflater.From(context).Inflate(res, null, false) : new TextView(context));
			var text = view as TextView ?? view.FindViewById<TextView>(Android.Resource.Id.Text1);
			text.Text = items[position]?.ToString();
			return view;
		}
	}

	public class AdapterView : ViewGroup
	{
		IAdapter adapter;
		readonly Dictionary<int, View> rows = new Dictionary<int, View>();
		int selection = -1;

		public AdapterView(Context context) : base(context) { }
		public AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public IAdapter RawAdapter
		{
			get => adapter;
			set
			{
				adapter = value;
				rows.Clear();
				adapter?.RegisterDataSetObserver(() => { if (adapter == value) DataChanged(); });
				selection = adapter != null && adapter.Count > 0 && this is Spinner ? 0 : -1;
				ReportSelection();
			}
		}

		public int Count => adapter?.Count ?? 0;
		public int SelectedItemPosition => selection;
		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
		public event EventHandler<ItemSelectedEventArgs> ItemSelected;

		protected virtual void DataChanged()
		{
			foreach (var k in rows.Keys.Where(k => k >= Count).ToList())
				rows.Remove(k);
			if (selection >= Count)
				selection = Count - 1;
		}

		// The row views as the adapter binds them now, reusing each position's view as a list reuses rows.
		public IReadOnlyList<View> Rows()
		{
			var list = new List<View>();
			for (int i = 0; i < Count; i++)
			{
				rows.TryGetValue(i, out var old);
				var view = adapter.GetView(i, old, this);
				rows[i] = view;
				if (view.Parent == null)
					view.Parent = this;
				list.Add(view);
			}
			return list;
		}

		public virtual void SetSelection(int position)
		{
			selection = position;
			ReportSelection();
		}

		// A spinner tells its listener the selection once laid out (after the code that set it up), and again on
		// each change; a selection already told is not told again.
		void ReportSelection()
		{
			if (!(this is Spinner) || reportPending)
				return;
			reportPending = true;
			StandIn.Loop.Post(() =>
			{
				reportPending = false;
				if (selection == reported || selection < 0)
					return;
				reported = selection;
				ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, RowView(selection), selection, adapter.GetItemId(selection)));
			});
		}

		bool reportPending;
		int reported = -1;

		View RowView(int position) => position >= 0 && position < Count ? Rows()[position] : null;

		public virtual bool PerformItemClick(View view, int position, long id)
		{
			if (ItemClick == null)
				return false;
			ItemClick(this, new ItemClickEventArgs(this, view ?? RowView(position), position, id));
			return true;
		}

		public virtual bool PerformItemLongClick(int position)
		{
			if (ItemLongClick == null)
				return false;
			var args = new ItemLongClickEventArgs(true, this, RowView(position), position, adapter.GetItemId(position));
			ItemLongClick(this, args);
			return args.Handled;
		}

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; }
			public View View { get; }
			public int Position { get; }
			public long Id { get; }
		}

		public class ItemLongClickEventArgs : ItemClickEventArgs
		{
			public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { Handled = handled; }
			public bool Handled { get; set; }
		}

		public class ItemSelectedEventArgs : ItemClickEventArgs
		{
			public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) : base(parent, view, position, id) { }
		}

	}

	public class AbsListView : AdapterView
	{
		readonly SparseBooleanArray checkedItems = new SparseBooleanArray();

		public AbsListView(Context context) : base(context) { }
		public AbsListView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			var mode = XmlAttributes.Get(attrs, "choiceMode");
			ChoiceMode = mode == "multipleChoice" ? ChoiceMode.Multiple : mode == "singleChoice" ? ChoiceMode.Single : ChoiceMode.None;
		}

		public ChoiceMode ChoiceMode { get; set; }
		public SparseBooleanArray CheckedItemPositions => ChoiceMode == ChoiceMode.None ? null : checkedItems;
		public bool IsItemChecked(int position) => checkedItems.Get(position);

		public void SetItemChecked(int position, bool value)
		{
			if (ChoiceMode == ChoiceMode.Single && value)
				checkedItems.Clear();
			if (ChoiceMode != ChoiceMode.None)
				checkedItems.Put(position, value);
		}

		public override bool PerformItemClick(View view, int position, long id)
		{
			if (ChoiceMode == ChoiceMode.Multiple)
				SetItemChecked(position, !IsItemChecked(position));
			else if (ChoiceMode == ChoiceMode.Single)
				SetItemChecked(position, true);
			return base.PerformItemClick(view, position, id) || ChoiceMode != ChoiceMode.None;
		}

	}


	public class ListView : AbsListView
	{
		public ListView(Context context) : base(context) { }
		public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public IListAdapter Adapter { get => (IListAdapter)RawAdapter; set => RawAdapter = value; }
	}

	public class Spinner : AdapterView
	{
		public Spinner(Context context) : base(context) { Clickable = true; }
		public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
		public ISpinnerAdapter Adapter { get => (ISpinnerAdapter)RawAdapter; set => RawAdapter = value; }
	}

	public class Toast : Java.Lang.Object
	{
		string text;
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text, Duration = duration };
		public static Toast MakeText(Context context, Java.Lang.ICharSequence text, ToastLength duration) => MakeText(context, text?.ToString(), duration);
		public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.GetString(resId), duration);
		public ToastLength Duration { get; set; }
		/// <summary>
		/// Writes the text through StandIn.Print instead of showing it on screen, and Duration is
		/// never used.
		/// </summary>
		public void Show() => StandIn.Print("toast: " + text);
	}

	// A popup menu: shown by the host as a window whose items `choose` picks.
	public class PopupMenu : Java.Lang.Object
	{
		readonly Context context;
		Popup popup;
		/// <summary>
		/// The anchor is ignored in this stub, unlike Android, which places the menu beside it.
		/// </summary>
		public PopupMenu(Context context, View anchor) { this.context = context; }
		public IMenu Menu { get; } = new Menu();
		public event EventHandler<MenuItemClickEventArgs> MenuItemClick;

		public void Show()
		{
			var root = new LinearLayout(context) { Orientation = Orientation.Vertical };
			for (int i = 0; i < Menu.Size(); i++)
			{
				var item = Menu.GetItem(i);
				if (!item.IsVisible)
					continue;
				var view = new TextView(context) { Text = item.Title, Clickable = true };
				view.Click += (s, e) =>
				{
					Dismiss();
					MenuItemClick?.Invoke(this, new MenuItemClickEventArgs(true, item));
				};
				root.AddView(view);
			}
			popup = new Popup("popup", root, Dismiss);
			StandIn.Show(popup);
		}

		public void Dismiss()
		{
			if (popup == null || !StandIn.Windows.Contains(popup))
				return;
			StandIn.Close(popup);
		}

		public class MenuItemClickEventArgs : EventArgs
		{
			public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
			public bool Handled { get; set; }
			public IMenuItem Item { get; }
		}

	}

	// A popup window: its content view is shown by the host as a window while it is showing.

	public class TabWidget : LinearLayout
	{
		public TabWidget(Context context) : base(context) { }
		public TabWidget(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	public class TabHost : FrameLayout
	{
		public TabHost(Context context) : base(context) { }
		public TabHost(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public TabSpec NewTabSpec(string tag) => new TabSpec(tag);
		public event EventHandler<TabChangeEventArgs> TabChanged;
		protected void RaiseTabChanged(string tag) => TabChanged?.Invoke(this, new TabChangeEventArgs(tag));

		public class TabSpec : Java.Lang.Object
		{
			internal TabSpec(string tag) { Tag = tag; }
			public string Tag { get; }
			public string Indicator { get; private set; }
			public TabSpec SetIndicator(string label) { Indicator = label; return this; }
		}

		public class TabChangeEventArgs : EventArgs
		{
			public TabChangeEventArgs(string tabId) { TabId = tabId; }
			public string TabId { get; }
		}
	}
}
