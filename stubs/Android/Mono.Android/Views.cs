// Stand-in for Mono.Android's Android.Views and Android.Util: a view tree with real state and events, inflated
// from the app's Resources/layout XML; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Util
{
	public interface IAttributeSet : IJavaObject
	{
		string GetAttributeValue(string ns, string name);
	}

	// The attributes of one layout element, by local name ("id", "text", ...).
	public class XmlAttributes : Java.Lang.Object, IAttributeSet
	{
		readonly List<XAttribute> list;
		public XmlAttributes(XElement element) { list = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList(); }
		public string this[string name] => list.FirstOrDefault(a => a.Name.LocalName == name)?.Value;
		public string GetAttributeValue(string ns, string name) => this[name];
		internal static string Get(IAttributeSet attrs, string name) => (attrs as XmlAttributes)?[name];
	}

	public class DisplayMetrics : Java.Lang.Object
	{
		public float Density { get; set; } = 3f;
		public float ScaledDensity { get; set; } = 3f;
		public int WidthPixels { get; set; } = 1080;
		public int HeightPixels { get; set; } = 1920;
	}

	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

	public static class TypedValue
	{
		public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
			=> unit == ComplexUnitType.Dip ? value * metrics.Density : unit == ComplexUnitType.Sp ? value * metrics.ScaledDensity : value;
	}

	public class SparseBooleanArray : Java.Lang.Object
	{
		readonly SortedDictionary<int, bool> values = new SortedDictionary<int, bool>();
		public bool Get(int key) => values.TryGetValue(key, out var v) && v;
		public void Put(int key, bool value) => values[key] = value;
		public void Clear() => values.Clear();
	}

}

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
	public enum FocusSearchDirection { Right = 66, Down = 130 }
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }
	[Flags] public enum MetaKeyStates { None = 0 }
	public enum WindowManagerTypes { Application = 2 }
	[Flags] public enum WindowManagerFlags { DimBehind = 2 }

	[Flags] public enum GravityFlags { CenterHorizontal = 1, Center = 17, Bottom = 80 }

	public interface IViewParent : IJavaObject { }

	public class View : Java.Lang.Object
	{
		static readonly int LongPressTimeout = 500;
		bool pressed;
		EventHandler click;
		IOnClickListener clickListener;
		IOnLongClickListener longClickListener;
		IOnTouchListener touchListener;
		Drawable background;

		public View(Context context) { Context = context; }

		public View(Context context, IAttributeSet attrs) : this(context)
		{
			var id = XmlAttributes.Get(attrs, "id");
			if (id != null)
				Id = StandIn.Res.IdOf(id);
			var tag = XmlAttributes.Get(attrs, "tag");
			if (tag != null)
				Tag = StandIn.Res.Text(tag);
			var visibility = XmlAttributes.Get(attrs, "visibility");
			if (visibility != null)
				Visibility = visibility == "gone" ? ViewStates.Gone : visibility == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
			var bg = XmlAttributes.Get(attrs, "background");
			if (bg != null)
				background = StandIn.Res.DrawableOf(bg);
			Clickable = XmlAttributes.Get(attrs, "clickable") == "true" || Clickable;
			Enabled = XmlAttributes.Get(attrs, "enabled") != "false";
		}

		public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }
		public View(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : this(context, attrs) { }
		protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Context Context { get; private set; }
		public Resources Resources => Context.Resources;
		public virtual int Id { get; set; } = -1;
		public virtual Java.Lang.Object Tag { get; set; }
		public virtual ViewStates Visibility { get; set; }
		public virtual bool Enabled { get; set; } = true;
		public virtual bool Clickable { get; set; }
		public virtual bool LongClickable { get; set; }
		public virtual bool Selected { get; set; }
		public float Alpha { get; set; } = 1;
		public float TranslationX { get; set; }
		public float TranslationY { get; set; }
		public float X { get => Left + TranslationX; set => TranslationX = value - Left; }
		public float Y { get => Top + TranslationY; set => TranslationY = value - Top; }
		public float GetX() => X;
		public float GetY() => Y;
		public bool HorizontalScrollBarEnabled { get; set; } = true;
		public bool VerticalScrollBarEnabled { get; set; } = true;
		public int ScrollX { get; set; }
		public int ScrollY { get; set; }
		public virtual Drawable Background { get => background; set => background = value; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public IViewParent Parent { get; internal set; }
		public View RootView { get { var v = this; while (v.Parent is View p) v = p; return v; } }
		public bool IsShown { get { for (View v = this; v != null; v = v.Parent as View) if (v.Visibility != ViewStates.Visible) return false; return true; } }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
		public int Left { get; private set; }
		public int Top { get; private set; }
		public int Right { get; private set; }
		public int Bottom { get; private set; }
		public int Width => Right - Left;
		public int Height => Bottom - Top;
		public int MeasuredWidth { get; private set; }
		public int MeasuredHeight { get; private set; }

		public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
		public void SetBackgroundDrawable(Drawable d) => Background = d;
		public void Invalidate() { }
		public bool Post(Action action) { StandIn.Loop.Post(action); return true; }
		public bool Post(Java.Lang.IRunnable action) => Post(action.Run);
		public bool PostDelayed(Action action, long delayMillis) { StandIn.Loop.Post(action, delayMillis); return true; }
		public bool PostDelayed(Java.Lang.IRunnable action, long delayMillis) => PostDelayed(action.Run, delayMillis);

		protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
			=> SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
		protected void SetMeasuredDimension(int width, int height) { MeasuredWidth = width; MeasuredHeight = height; }

		public void Layout(int l, int t, int r, int b)
		{
			int ow = Width, oh = Height;
			Left = l; Top = t; Right = r; Bottom = b;
			if (ow != Width || oh != Height)
				OnSizeChanged(Width, Height, ow, oh);
			OnLayout(true, l, t, r, b);
		}

		protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
		protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
		protected virtual void OnDraw(Canvas canvas) { }
		protected virtual void OnFinishInflate() { }
		internal void FinishInflate() => OnFinishInflate();

		public event EventHandler Click
		{
			add { click += value; Clickable = true; }
			remove { click -= value; }
		}

		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<GenericMotionEventArgs> GenericMotion;

		public void SetOnClickListener(IOnClickListener l) { clickListener = l; Clickable = true; }
		public void SetOnLongClickListener(IOnLongClickListener l) { longClickListener = l; LongClickable = true; }
		public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;
		public bool HasOnClickListeners => click != null || clickListener != null;

		public virtual bool PerformClick()
		{
			if (!HasOnClickListeners)
				return false;
			click?.Invoke(this, EventArgs.Empty);
			clickListener?.OnClick(this);
			return true;
		}

		public virtual bool PerformLongClick() => longClickListener?.OnLongClick(this) ?? false;

		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (Enabled && Touch != null)
			{
				var args = new TouchEventArgs(true, e);
				Touch(this, args);
				if (args.Handled)
					return true;
			}
			if (Enabled && touchListener != null && touchListener.OnTouch(this, e))
				return true;
			return OnTouchEvent(e);
		}

		public virtual bool OnTouchEvent(MotionEvent e)
		{
			if (!Clickable && !LongClickable)
				return false;
			if (!Enabled)
				return true;
			switch (e.Action)
			{
				case MotionEventActions.Down:
					pressed = true;
					break;
				case MotionEventActions.Up:
					if (pressed)
					{
						pressed = false;
						var held = e.EventTime - e.DownTime >= LongPressTimeout;
						if (!(held && LongClickable && PerformLongClick()))
							PerformClick();
					}
					break;
				case MotionEventActions.Cancel:
					pressed = false;
					break;
			}
			return true;
		}

		public View FindViewById(int id) => id == -1 ? null : Find(v => v.Id == id);
		public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

		internal virtual View Find(Func<View, bool> match) => match(this) ? this : null;
		internal virtual IEnumerable<View> Children => Enumerable.Empty<View>();

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public class GenericMotionEventArgs : EventArgs
		{
			public GenericMotionEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public interface IOnClickListener : IJavaObject { void OnClick(View v); }
		public interface IOnLongClickListener : IJavaObject { bool OnLongClick(View v); }
		public interface IOnTouchListener : IJavaObject { bool OnTouch(View v, MotionEvent e); }

		public static class MeasureSpec
		{
			public static int GetSize(int spec) => spec & 0x3fffffff;
		}
	}


	public class ViewGroup : View, IViewParent
	{
		readonly List<View> children = new List<View>();

		public ViewGroup(Context context) : base(context) { }
		public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
		public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs) { }
		protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public int ChildCount => children.Count;
		public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;
		public int IndexOfChild(View child) => children.IndexOf(child);
		public void AddView(View child) => AddView(child, -1, child.LayoutParameters);
		public void AddView(View child, int index) => AddView(child, index, child.LayoutParameters);
		public void AddView(View child, LayoutParams lp) => AddView(child, -1, lp);
		public void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));

		public virtual void AddView(View child, int index, LayoutParams lp)
		{
			if (child.Parent != null)
				throw new Java.Lang.Exception("The specified child already has a parent. You must call removeView() on the child's parent first.");
			child.LayoutParameters = lp ?? child.LayoutParameters;
			child.Parent = this;
			children.Insert(index < 0 || index > children.Count ? children.Count : index, child);
		}

		public virtual void RemoveView(View child)
		{
			if (child != null && children.Remove(child))
				child.Parent = null;
		}

		public virtual void RemoveAllViews() { foreach (var c in children.ToList()) RemoveView(c); }
		internal override IEnumerable<View> Children => children;

		internal override View Find(Func<View, bool> match)
		{
			if (match(this))
				return this;
			foreach (var c in children)
			{
				var found = c.Find(match);
				if (found != null)
					return found;
			}
			return null;
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1, WrapContent = -2;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public LayoutParams(LayoutParams source) : this(source.Width, source.Height) { }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(int width, int height) : base(width, height) { }
			public MarginLayoutParams(LayoutParams source) : base(source) { }
			public int LeftMargin { get; set; }
		}

	}

	public sealed class MotionEvent : Java.Lang.Object
	{
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
			=> new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, RawX = x, RawY = y, X = x, Y = y };
		public MotionEventActions Action { get; set; }
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }
		public float RawX { get; private set; }
		public float RawY { get; private set; }
		public float X { get; private set; }
		public float Y { get; private set; }
		public float GetX() => X;
		public float GetY() => Y;
	}

	public class GestureDetector : Java.Lang.Object
	{
		const int DoubleTapTimeout = 300, LongPressTimeout = 500;
		readonly IOnGestureListener listener;
		MotionEvent down, previousUp;
		bool doubleTapping, secondTap;

		public GestureDetector(IOnGestureListener listener) { this.listener = listener; }
		public GestureDetector(Context context, IOnGestureListener listener) : this(listener) { }

		public bool OnTouchEvent(MotionEvent e)
		{
			var dt = listener as IOnDoubleTapListener;
			var handled = false;
			switch (e.Action)
			{
				case MotionEventActions.Down:
					doubleTapping = dt != null && previousUp != null && e.DownTime - previousUp.EventTime < DoubleTapTimeout;
					if (doubleTapping)
					{
						secondTap = true;
						handled |= dt.OnDoubleTap(down);
						handled |= dt.OnDoubleTapEvent(e);
					}
					down = e;
					handled |= listener.OnDown(e);
					break;
				case MotionEventActions.Move:
					if (down != null)
						handled |= doubleTapping ? dt.OnDoubleTapEvent(e) : listener.OnScroll(down, e, down.X - e.X, down.Y - e.Y);
					break;
				case MotionEventActions.Up:
					if (doubleTapping)
						handled |= dt.OnDoubleTapEvent(e);
					else if (down != null && e.EventTime - down.DownTime >= LongPressTimeout)
						listener.OnLongPress(down);
					else if (down != null && Math.Abs(e.X - down.X) > 50)
					{
						var seconds = Math.Max(1, e.EventTime - down.DownTime) / 1000f;
						handled |= listener.OnFling(down, e, (e.X - down.X) / seconds, (e.Y - down.Y) / seconds);
					}
					else
					{
						handled |= listener.OnSingleTapUp(e);
						if (dt != null)
						{
							secondTap = false;
							var tapDown = down;
							// Android queues OnSingleTapConfirmed from the Down event. Here it is
							// queued at Up, with a 300 ms delay, on StandIn.Loop, so it runs only
							// when that loop is pumped.
							StandIn.Loop.Post(() => { if (!secondTap) dt.OnSingleTapConfirmed(tapDown); }, DoubleTapTimeout);
						}
					}
					previousUp = doubleTapping ? null : e;
					doubleTapping = false;
					break;
			}
			return handled;
		}

		public interface IOnGestureListener : IJavaObject
		{
			bool OnDown(MotionEvent e);
			void OnShowPress(MotionEvent e);
			bool OnSingleTapUp(MotionEvent e);
			bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
			void OnLongPress(MotionEvent e);
			bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
		}

		public interface IOnDoubleTapListener : IJavaObject
		{
			bool OnSingleTapConfirmed(MotionEvent e);
			bool OnDoubleTap(MotionEvent e);
			bool OnDoubleTapEvent(MotionEvent e);
		}

		public class SimpleOnGestureListener : Java.Lang.Object, IOnGestureListener, IOnDoubleTapListener
		{
			public virtual bool OnDown(MotionEvent e) => false;
			public virtual void OnShowPress(MotionEvent e) { }
			public virtual bool OnSingleTapUp(MotionEvent e) => false;
			public virtual bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) => false;
			public virtual void OnLongPress(MotionEvent e) { }
			public virtual bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY) => false;
			public virtual bool OnSingleTapConfirmed(MotionEvent e) => false;
			public virtual bool OnDoubleTap(MotionEvent e) => false;
			public virtual bool OnDoubleTapEvent(MotionEvent e) => false;
		}
	}

	public class LayoutInflater : Java.Lang.Object
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public LayoutInflater(Context context) { Context = context; }
		public Context Context { get; }
		public static LayoutInflater From(Context context) => new LayoutInflater(context);
		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			var element = StandIn.Res.Xml("layout", resource).Root;
			if (element.Name.LocalName == "merge")
			{
				foreach (var child in element.Elements())
					root.AddView(Build(child, root));
				return root;
			}
			var view = Build(element, root);
			if (root != null && attachToRoot)
			{
				root.AddView(view);
				return root;
			}
			return view;
		}

		View Build(XElement element, ViewGroup parent)
		{
			var attrs = new XmlAttributes(element);
			var name = element.Name.LocalName;
			if (name == "include")
			{
				var included = Inflate(StandIn.Res.IdOf(attrs["layout"]), null, false);
				if (attrs["id"] != null)
					included.Id = StandIn.Res.IdOf(attrs["id"]);
				return included;
			}
			if (name == "fragment")
				return Android.Support.V4.App.FragmentManager.Inflate(Context, attrs["name"] ?? attrs["class"], attrs, parent);
			if (name == "view")
				name = attrs["class"];
			var type = ViewType(name);
			var ctor = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) })
				?? throw new MissingMethodException(type.FullName + "(Context, IAttributeSet)");
			View view;
			try { view = (View)ctor.Invoke(new object[] { Context, attrs }); }
			catch (TargetInvocationException e) { throw e.InnerException; }
			if (view is ViewGroup group)
				foreach (var child in element.Elements())
					group.AddView(Build(child, group));
			view.FinishInflate();
			return view;
		}

		internal static Type ViewType(string name)
		{
			lock (types)
			{
				if (types.TryGetValue(name, out var found))
					return found;
				var asm = typeof(View).Assembly;
				var type = name.Contains('.') ? null : asm.GetType("Android.Widget." + name) ?? asm.GetType("Android.Views." + name);
				if (type == null)
				{
					var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
						.Where(t => typeof(View).IsAssignableFrom(t) || typeof(Android.Support.V4.App.Fragment).IsAssignableFrom(t)).ToList();
					type = all.FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase))
						?? all.FirstOrDefault(t => t.GetCustomAttribute<RegisterAttribute>(false)?.Name.Replace('/', '.') == name)
						?? throw new TypeLoadException("view class not found: " + name);
				}
				return types[name] = type;
			}
		}
	}

	public interface IMenu : IJavaObject
	{
		IMenuItem Add(string title);
		IMenuItem Add(int groupId, int itemId, int order, string title);
		IMenuItem FindItem(int id);
		IMenuItem GetItem(int index);
		int Size();
	}

	public interface IMenuItem : IJavaObject
	{
		int ItemId { get; }
		string Title { get; }
		bool IsVisible { get; }
		IMenuItem SetTitle(string title);
		IMenuItem SetVisible(bool visible);
		IMenuItem SetIcon(int resId);
		IMenuItem SetIcon(Drawable icon);
	}

	public class Menu : Java.Lang.Object, IMenu
	{
		internal readonly List<Item> Items = new List<Item>();
		public IMenuItem Add(string title) => Add(0, 0, Items.Count, title);
		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var item = new Item { ItemId = itemId, Title = title };
			Items.Add(item);
			return item;
		}
		public IMenuItem FindItem(int id) => Items.FirstOrDefault(i => i.ItemId == id);
		public IMenuItem GetItem(int index) => Items[index];
		public int Size() => Items.Count;

		internal class Item : Java.Lang.Object, IMenuItem
		{
			public int ItemId { get; set; }
			public string Title { get; set; }
			public bool IsVisible { get; set; } = true;
			public IMenuItem SetTitle(string title) { Title = title; return this; }
			public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
			public IMenuItem SetIcon(int resId) => this;
			public IMenuItem SetIcon(Drawable icon) => this;
		}
	}

	public class MenuInflater : Java.Lang.Object
	{
		public MenuInflater(Context context) { }

		public void Inflate(int menuRes, IMenu menu)
		{
			foreach (var e in StandIn.Res.Xml("menu", menuRes).Root.Descendants().Where(e => e.Name.LocalName == "item"))
			{
				var a = new XmlAttributes(e);
				var item = menu.Add(0, a["id"] == null ? 0 : StandIn.Res.IdOf(a["id"]), menu.Size(), StandIn.Res.Text(a["title"]));
				item.SetVisible(a["visible"] != "false");
			}
		}
	}

	public class Window : Java.Lang.Object
	{
		internal Window(Context context)
		{
			DecorView = new Android.Widget.FrameLayout(context);
			DecorView.AddView(new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content });
		}
		public ViewGroup DecorView { get; }
		public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
		public void AddFlags(WindowManagerFlags flags) => Attributes.Flags |= flags;
		public void SetBackgroundDrawable(Drawable drawable) { }
		public View FindViewById(int id) => DecorView.FindViewById(id);
	}

	public class WindowManagerLayoutParams : ViewGroup.LayoutParams
	{
		public WindowManagerLayoutParams() : base(MatchParent, MatchParent) { }
		public WindowManagerLayoutParams(int w, int h, WindowManagerTypes type, WindowManagerFlags flags, Format format) : base(w, h) { Type = type; Flags = flags; }
		public WindowManagerTypes Type { get; set; }
		public WindowManagerFlags Flags { get; set; }
		public float DimAmount { get; set; }
		public GravityFlags Gravity { get; set; }
		public int X { get; set; }
		public int Y { get; set; }
	}

	public interface IWindowManager : IJavaObject
	{
		Display DefaultDisplay { get; }
	}

	public class WindowManager : Java.Lang.Object, IWindowManager
	{
		public Display DefaultDisplay { get; } = new Display();
	}

	public class Display : Java.Lang.Object
	{
		public void GetSize(Point size) { var m = StandIn.Metrics; size.X = m.WidthPixels; size.Y = m.HeightPixels; }
		public int Width => StandIn.Metrics.WidthPixels;
		public int Height => StandIn.Metrics.HeightPixels;
	}
}

