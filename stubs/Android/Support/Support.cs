// Stand-in for the Android Support libraries the app uses: V4 Fragment/FragmentManager/FragmentTabHost/ViewPager/
// ActivityCompat/ContextCompat/ResourcesCompat, V7 AppCompatActivity and Toolbar, Design Snackbar and TabLayout.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public class FragmentActivity : Activity
	{
		FragmentManager manager;
		public FragmentActivity() { }
		protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public FragmentManager SupportFragmentManager => manager ??= new FragmentManager(this);
		internal override void Dispatch(Action<Fragment> step) { foreach (var f in SupportFragmentManager.Fragments) step(f); }
	}

	public class Fragment : Java.Lang.Object
	{
		int state;
		bool added;

		public Fragment() { }
		protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		// A bound library's fragment is a peer of a stand-in Java fragment: calls go to that one.
		internal Fragment Java => (Handle != IntPtr.Zero ? JNIEnv.Resolve(Handle) as Fragment : null) ?? this;
		public FragmentActivity Activity { get; internal set; }
		public Context Context => Activity;
		public View View { get; internal set; }
		public Bundle Arguments { get; set; }
		public bool IsAdded => Java.added;
		public bool IsDetached { get; internal set; }
		public string Tag { get; internal set; }
		public int Id { get; internal set; }
		public FragmentManager FragmentManager { get; internal set; }
		public Resources Resources => Activity.Resources;
		internal ViewGroup Container { get; set; }
		public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityForResult(intent, requestCode);

		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroy() { }
		public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }

		internal void Attach(FragmentActivity activity, FragmentManager manager)
		{
			Activity = activity;
			FragmentManager = manager;
			added = true;
			// Always passes null saved state, unlike Android, which passes the saved state when
			// the fragment is recreated.
			OnCreate(null);
		}

		internal virtual void CreateView(ViewGroup container)
		{
			Container = container;
			View = OnCreateView(new LayoutInflater(Activity), container, null);
		}

		internal void PerformActivityCreated() { if (state < 2) { state = 2; OnActivityCreated(null); } }
		internal virtual void PerformStart() { if (state < 3) { PerformActivityCreated(); state = 3; OnStart(); } }
		internal void PerformResume() { if (state < 4) { PerformStart(); state = 4; OnResume(); } }
		internal void PerformPause() { if (state == 4) { state = 3; OnPause(); } }
		internal virtual void PerformStop() { PerformPause(); if (state == 3) { state = 2; OnStop(); } }

		internal virtual void DestroyView()
		{
			PerformStop();
			state = 1;
			(View?.Parent as ViewGroup)?.RemoveView(View);
			View = null;
		}

		internal void PerformDestroy()
		{
			DestroyView();
			OnDestroy();
			added = false;
			state = 0;
		}

		internal void BringUp()
		{
			var stage = Activity?.Stage ?? 0;
			if (stage >= 1) PerformActivityCreated();
			if (stage >= 2) PerformStart();
			if (stage >= 3) PerformResume();
		}
	}

	public class DialogFragment : Fragment
	{
		public DialogFragment() { }
		protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
		public Android.App.Dialog Dialog { get; private set; }
		public bool Cancelable { get; set; } = true;
		public virtual Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new Android.App.Dialog(Activity);
		public virtual void Show(FragmentManager manager, string tag) => manager.BeginTransaction().Add(Java, tag).Commit();
		public virtual void Dismiss() { var self = (DialogFragment)Java; self.FragmentManager?.BeginTransaction().Remove(self).Commit(); }

		internal override void CreateView(ViewGroup container)
		{
			Dialog = OnCreateDialog(null);
			base.CreateView(null);
			if (View != null)
				Dialog.SetContentView(View);
			Dialog.SetCancelable(Cancelable);
			Dialog.DismissEvent += (s, e) => { if (IsAdded) Dismiss(); };
		}

		internal override void PerformStart()
		{
			var showing = Dialog?.IsShowing ?? true;
			base.PerformStart();
			if (!showing)
				Dialog.Show();
		}

		internal override void DestroyView()
		{
			var dialog = Dialog;
			Dialog = null;
			dialog?.Dismiss();
			base.DestroyView();
		}
	}

	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity activity;
		readonly List<Fragment> fragments = new List<Fragment>();
		readonly List<Action> pending = new List<Action>();

		internal FragmentManager(FragmentActivity activity) { this.activity = activity; }
		public IList<Fragment> Fragments => fragments.Where(f => !f.IsDetached).ToList();
		public Fragment FindFragmentById(int id) => fragments.LastOrDefault(f => f.Id == id)?.Peer();
		public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

		public bool ExecutePendingTransactions()
		{
			var any = pending.Count > 0;
			while (pending.Count > 0)
			{
				var next = pending[0];
				pending.RemoveAt(0);
				next();
			}
			return any;
		}

		internal void Enqueue(List<Action> ops)
		{
			pending.AddRange(ops);
			StandIn.Loop.Post(() => ExecutePendingTransactions());
		}

		// A <fragment> element of a layout: created at once, its view takes the element's place.
		internal static View Inflate(Context context, string className, XmlAttributes attrs, ViewGroup parent)
		{
			var activity = (FragmentActivity)context;
			var fragment = (Fragment)Activator.CreateInstance(LayoutInflater.ViewType(className));
			fragment.Id = attrs["id"] == null ? -1 : StandIn.Res.IdOf(attrs["id"]);
			fragment.Tag = attrs["tag"];
			var manager = activity.SupportFragmentManager;
			manager.fragments.Add(fragment);
			fragment.Attach(activity, manager);
			fragment.CreateView(parent);
			var view = fragment.View ?? throw new InvalidOperationException("Fragment " + className + " did not create a view");
			if (view.Id == -1)
				view.Id = fragment.Id;
			fragment.BringUp();
			return view;
		}

		internal void Add(Fragment f, int containerId, string tag)
		{
			f.Tag = tag;
			f.Id = containerId;
			fragments.Add(f);
			f.Attach(activity, this);
			Show(f);
		}

		void Show(Fragment f)
		{
			var container = f.Id == 0 || f.Id == -1 ? null : activity.FindViewById(f.Id) as ViewGroup;
			f.CreateView(container);
			if (f.View != null && container != null && !(f is DialogFragment))
				container.AddView(f.View);
			f.BringUp();
		}

		internal void Remove(Fragment f)
		{
			if (!fragments.Remove(f))
				return;
			f.PerformDestroy();
		}

		internal void Detach(Fragment f)
		{
			if (f.IsDetached)
				return;
			f.IsDetached = true;
			f.DestroyView();
		}

		internal void Attach(Fragment f)
		{
			if (!f.IsDetached)
				return;
			f.IsDetached = false;
			Show(f);
		}
	}

	static class Peers
	{
		public static Fragment Peer(this Fragment f) => JNIEnv.GetObject<Fragment>(f.Handle);
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager manager;
		readonly List<Action> ops = new List<Action>();
		internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }
		FragmentTransaction Op(Action op) { ops.Add(op); return this; }
		public FragmentTransaction Add(Fragment fragment, string tag) => Op(() => manager.Add(fragment.Java, 0, tag));
		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op(() => manager.Add(fragment.Java, containerViewId, tag));
		public FragmentTransaction Remove(Fragment fragment) => Op(() => manager.Remove(fragment.Java));
		public FragmentTransaction Detach(Fragment fragment) => Op(() => manager.Detach(fragment.Java));
		public FragmentTransaction Attach(Fragment fragment) => Op(() => manager.Attach(fragment.Java));
		/// <summary>
		/// Always returns 0, unlike Android, which returns a negative number when the transaction
		/// was not added to the back stack.
		/// </summary>
		public int Commit() { manager.Enqueue(ops); return 0; }
	}

	public class FragmentTabHost : TabHost
	{
		readonly List<(TabSpec Spec, Type Type, Bundle Args)> tabs = new List<(TabSpec, Type, Bundle)>();
		readonly Dictionary<int, Fragment> created = new Dictionary<int, Fragment>();
		readonly List<View> indicators = new List<View>();
		FragmentManager manager;
		int containerId;

		public FragmentTabHost(Context context) : base(context) { }
		public FragmentTabHost(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public int CurrentTab { get; private set; } = -1;

		/// <summary>
		/// The context argument is ignored in this stub.
		/// </summary>
		public void Setup(Context context, FragmentManager manager, int containerId)
		{
			this.manager = manager;
			this.containerId = containerId;
		}

		public void AddTab(TabSpec tabSpec, Java.Lang.Class clss, Bundle args)
		{
			var index = tabs.Count;
			tabs.Add((tabSpec, clss.Type, args));
			var indicator = new TextView(Context) { Text = tabSpec.Indicator };
			indicators.Add(indicator);
			indicator.Click += (s, e) => SetCurrentTab(index);
			(FindViewById(Android.Resource.Id.Tabs) as ViewGroup ?? this).AddView(indicator);
			if (CurrentTab < 0)
				SetCurrentTab(0);
		}

		public void SetCurrentTab(int index)
		{
			if (index == CurrentTab || index < 0 || index >= tabs.Count)
				return;
			var tx = manager.BeginTransaction();
			if (CurrentTab >= 0 && created.TryGetValue(CurrentTab, out var old))
				tx.Detach(old);
			if (created.TryGetValue(index, out var fragment))
				tx.Attach(fragment);
			else
			{
				fragment = created[index] = (Fragment)Activator.CreateInstance(tabs[index].Type);
				fragment.Arguments = tabs[index].Args;
				tx.Add(containerId, fragment, tabs[index].Spec.Tag);
			}
			tx.Commit();
			for (int i = 0; i < indicators.Count; i++)
				indicators[i].Selected = i == index;
			CurrentTab = index;
			RaiseTabChanged(tabs[index].Spec.Tag);
		}
	}

	public static class ActivityCompat
	{
		public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
		public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => activity.ShouldShowRequestPermissionRationale(permission);
	}
}

namespace Android.Support.V4.Content
{
	public static class ContextCompat
	{
		public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
		public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
	}
}

namespace Android.Support.V4.Content.Res
{
	public static class ResourcesCompat
	{
		/// <summary>
		/// The theme argument is ignored in this stub, unlike the support library, which uses it to
		/// resolve themed attributes.
		/// </summary>
		public static Drawable GetDrawable(Resources res, int id, Resources.Theme theme) => res.GetDrawable(id);
	}
}

namespace Android.Support.V4.View
{
	public abstract class PagerAdapter : Java.Lang.Object
	{
		public const int PositionUnchanged = -1, PositionNone = -2;
		internal Action Changed;
		public abstract int Count { get; }
		public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object objectValue);
		public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("InstantiateItem must be overridden");
		public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object objectValue) { }
		public virtual int GetItemPosition(Java.Lang.Object objectValue) => PositionUnchanged;
		public void NotifyDataSetChanged() => Changed?.Invoke();
	}

	// Keeps the current page instantiated; a swipe across it turns the page.
	public class ViewPager : ViewGroup
	{
		readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
		IOnPageChangeListener single;
		PagerAdapter adapter;
		(int Position, Java.Lang.Object Key)? page;
		float downX;

		public ViewPager(Context context) : base(context) { }
		public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
		public int CurrentItem { get; private set; }

		public PagerAdapter Adapter
		{
			get => adapter;
			set
			{
				adapter = value;
				CurrentItem = 0;
				if (adapter != null)
					adapter.Changed = Populate;
				Populate();
			}
		}

		/// <summary>
		/// smoothScroll is ignored: the page changes at once, and listeners hear settling,
		/// scrolled, selected and idle within this one call.
		/// </summary>
		public void SetCurrentItem(int item, bool smoothScroll)
		{
			if (adapter == null)
				return;
			item = Math.Max(0, Math.Min(item, adapter.Count - 1));
			if (item == CurrentItem)
				return;
			Each(l => l.OnPageScrollStateChanged(ScrollStateSettling));
			CurrentItem = item;
			Populate();
			Each(l => l.OnPageScrolled(item, 0, 0));
			Each(l => l.OnPageSelected(item));
			Each(l => l.OnPageScrollStateChanged(ScrollStateIdle));
		}

		public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);
		public void SetOnPageChangeListener(IOnPageChangeListener listener) => single = listener;
		public const int ScrollStateIdle = 0, ScrollStateSettling = 2;

		void Each(Action<IOnPageChangeListener> action)
		{
			if (single != null)
				action(single);
			listeners.ToList().ForEach(action);
		}

		/// <summary>
		/// Only the current page stays instantiated, unlike Android's ViewPager, which by default
		/// also keeps one page on each side.
		/// </summary>
		void Populate()
		{
			if (adapter == null)
				return;
			if (page != null && (page.Value.Position != CurrentItem || adapter.GetItemPosition(page.Value.Key) == PagerAdapter.PositionNone))
			{
				adapter.DestroyItem(this, page.Value.Position, page.Value.Key);
				page = null;
			}
			if (page == null && CurrentItem < adapter.Count)
				page = (CurrentItem, adapter.InstantiateItem(this, CurrentItem));
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (e.Action == MotionEventActions.Down)
				downX = e.X;
			else if (e.Action == MotionEventActions.Up && Math.Abs(e.X - downX) > 100)
				SetCurrentItem(CurrentItem + (e.X < downX ? 1 : -1), true);
			return true;
		}

		public interface IOnPageChangeListener : IJavaObject
		{
			void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
			void OnPageSelected(int position);
			void OnPageScrollStateChanged(int state);
		}

	}
}

namespace Android.Support.V7.App
{
	public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
	{
		public AppCompatActivity() { }
		protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

}

namespace Android.Support.V7.Widget
{
	public class Toolbar : ViewGroup
	{
		public Toolbar(Context context) : base(context) { }
		public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}

namespace Android.Support.Design.Widget
{
	public class TabLayout : HorizontalScrollView
	{
		public TabLayout(Context context) : base(context) { }
		public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}

	// Shown by the host as a window; its action is a button that `choose` presses.
	public class Snackbar : Java.Lang.Object
	{
		public const int LengthIndefinite = -2, LengthShort = -1, LengthLong = 0;
		string text, actionText;
		Action<Android.Views.View> action;
		int duration;
		Popup popup;
		Android.Views.View parent;

		public static Snackbar Make(Android.Views.View view, string text, int duration)
		{
			if (view == null)
				throw new ArgumentException("No suitable parent found from the given view. Please provide a valid view.");
			return new Snackbar { parent = view, text = text, duration = duration };
		}

		public Snackbar SetAction(string text, Action<Android.Views.View> clickHandler) { actionText = text; action = clickHandler; return this; }

		public void Show()
		{
			var context = parent.Context;
			var root = new LinearLayout(context);
			root.AddView(new TextView(context) { Text = text });
			if (actionText != null)
			{
				var button = new Button(context) { Text = actionText };
				button.Click += (s, e) => { Dismiss(); action?.Invoke(button); };
				root.AddView(button);
			}
			popup = new Popup("snackbar", root, Dismiss);
			StandIn.Show(popup);
			if (duration != LengthIndefinite)
				StandIn.Loop.Post(Dismiss, duration == LengthShort ? 1500 : 2750);
		}

		public void Dismiss()
		{
			if (popup != null)
				StandIn.Close(popup);
		}
	}
}
