// The phone: starts the app on the Android stand-in, plays the user's actions and reads the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using DiagnosticListener = System.Diagnostics.DiagnosticListener;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

namespace Host
{
	public class Phone
	{
		static int inflight;
		long timers;
		static IDisposable httpWatch;
		(View View, long Down)? pressed;

		public Phone(string dataDir, Action<string> output = null)
		{
			DataDir = Path.GetFullPath(dataDir);
			Output = output;
			WatchHttp();
			StandIn.Reset(DataDir);
			StandIn.Output += line => { lock (Log) Log.Add(line); Output?.Invoke(line); };
			StandIn.Loop.MainThread = Thread.CurrentThread;
		}

		public string DataDir { get; }
		public Action<string> Output { get; set; }
		public List<string> Log { get; } = new List<string>();
		public int QuietMillis { get; set; } = 100;
		public Assembly App { get; set; } = typeof(SolleZa.Droid.MainActivity).Assembly;
		public Activity Top => StandIn.Top;

		// Starts the [Application] class, then the launcher activity or the one named.
		public void Start(string activity = null)
		{
			StandIn.AppAssembly = App;
			timers = Timer.ActiveCount;
			Directory.CreateDirectory(Path.Combine(DataDir, "files"));
			// Xamarin.Android keeps Personal files in the app's files folder; .NET takes Personal from XDG_DOCUMENTS_DIR.
			Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Path.Combine(DataDir, "files"));
			StandIn.Loop.MainThread = Thread.CurrentThread;
			Application.Forget();
			Guard(() =>
			{
				var appType = App.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null && typeof(Application).IsAssignableFrom(t));
				var app = appType == null ? new Application()
					: (Application)(appType.GetConstructor(new[] { typeof(IntPtr), typeof(JniHandleOwnership) })?.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }) ?? Activator.CreateInstance(appType));
				app.OnCreate();
				var type = App.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && (activity == null
					? t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true
					: t.Name == activity || t.FullName == activity)) ?? throw new ArgumentException("no activity " + (activity ?? "with MainLauncher = true"));
				Activity.Launch(new Intent(app, type), null, -1);
			});
			Pump();
		}

		// The phone's own settings (clipboard, inbox, permissions, location) may come before the app starts.
		public static bool IsSetup(string line) => new[] { "clipboard", "sms", "grant", "deny", "location" }.Contains(line.Trim().Split(' ')[0]);

		// Runs one action line, then the work it set going.
		public void Run(string line)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				return;
			var parts = line.Split(' ', 2);
			var rest = parts.Length > 1 ? parts[1].Trim() : "";
			timers = Timer.ActiveCount;
			Guard(() => Act(parts[0], rest));
			Pump();
		}

		void Act(string action, string rest)
		{
			string[] Args(int n) => rest.Split(' ', n, StringSplitOptions.RemoveEmptyEntries);
			switch (action)
			{
				case "tap": Touch(Find(rest), 50); break;
				case "longtap": Touch(Find(rest), 800); break;
				case "doubletap": Touch(Find(rest), 50, true); break;
				case "press": var v = Find(rest); pressed = (v, StandIn.Loop.Now); Deliver(v, Event(MotionEventActions.Down, pressed.Value.Down, 0)); break;
				case "release":
					var p = pressed ?? (Find(rest), StandIn.Loop.Now);
					Deliver(p.View, Event(MotionEventActions.Up, p.Down, Math.Max(50, StandIn.Loop.Now - p.Down)));
					pressed = null;
					break;
				case "type":
					// The text is replaced in one assignment, so text-change listeners see a
					// single change rather than one per key, as a keyboard would send.
					var (target, text) = SplitTarget(rest);
					((TextView)Find(target)).Text = text;
					break;
				case "row": case "longrow": case "check":
					var a = Args(2);
					var list = Find(a[0]) as AdapterView ?? throw new ArgumentException(a[0] + " is not a list or spinner");
					var n = int.Parse(a[1]);
					if (n < 0 || n >= list.Count)
						throw new ArgumentException($"{a[0]} has {list.Count} rows");
					if (action == "longrow")
						list.PerformItemLongClick(n);
					else if (list is Spinner)
						list.SetSelection(n);
					else if (action == "check" && list is AbsListView abs)
						abs.SetItemChecked(n, !abs.IsItemChecked(n));
					else
						list.PerformItemClick(list.Rows()[n], n, list.RawAdapter.GetItemId(n));
					break;
				case "choose": Choose(rest); break;
				case "menu": Menu(rest); break;
				case "back": Back(); break;
				case "swipe": Swipe(rest == "left"); break;
				case "clipboard": ClipboardManager.SetPhoneText(rest); break;
				case "sms":
					var s = Args(3);
					StandIn.AddSms(s[0], long.Parse(s[1]), s.Length > 2 ? s[2] : "");
					break;
				case "grant": StandIn.Answer(rest, true); break;
				case "deny": StandIn.Answer(rest, false); break;
				case "location": var l = Args(2); StandIn.Location = (double.Parse(l[0], CultureInfo.InvariantCulture), double.Parse(l[1], CultureInfo.InvariantCulture)); break;
				case "screen": Print(Screen()); break;
				default: throw new ArgumentException("unknown action: " + action);
			}
		}

		static (string, string) SplitTarget(string rest)
		{
			var i = rest.IndexOf(' ');
			return i < 0 ? (rest, "") : (rest.Substring(0, i), rest.Substring(i + 1));
		}

		void Print(string text)
		{
			foreach (var line in text.TrimEnd('\n').Split('\n'))
				StandIn.Print(line);
		}

		// The user's actions run on the main looper, so awaits in the app's handlers come back to it.
		void Guard(Action action)
		{
			var previous = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(StandIn.Loop);
			try { action(); }
			catch (Exception e)
			{
				var inner = e is TargetInvocationException t ? t.InnerException : e;
				StandIn.Print("error: " + inner.GetType().Name + ": " + inner.Message);
				Console.Error.WriteLine(inner);
			}
			finally { SynchronizationContext.SetSynchronizationContext(previous); }
		}

		public void Pump()
		{
			for (var round = 0; round < 1000; round++)
				try
				{
					// Work is still out while a request is in flight or a delay the action started (Task.Delay) runs.
					StandIn.Loop.Pump(QuietMillis, busy: () => Volatile.Read(ref inflight) > 0 || Timer.ActiveCount > timers);
					return;
				}
				catch (Exception e)
				{
					StandIn.Print("crash: " + e.GetType().Name + ": " + e.Message);
					Console.Error.WriteLine(e);
				}
		}

		static void WatchHttp()
		{
			httpWatch ??= DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
			{
				if (listener.Name == "HttpHandlerDiagnosticListener")
					listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
					{
						if (e.Key.EndsWith("HttpRequestOut.Start")) Interlocked.Increment(ref inflight);
						else if (e.Key.EndsWith("HttpRequestOut.Stop")) Interlocked.Decrement(ref inflight);
					}), (name, a, b) => true);
			}));
		}

		sealed class Observer<T> : IObserver<T>
		{
			readonly Action<T> next;
			public Observer(Action<T> next) { this.next = next; }
			public void OnNext(T value) => next(value);
			public void OnError(Exception error) { }
			public void OnCompleted() { }
		}

		// Views on screen: the windows from the top down, then the front activity's.
		static IEnumerable<Popup> Windows()
			=> StandIn.Windows.Where(w => !(w.Root?.Context is Activity a) || a == StandIn.Top).ToList();

		IEnumerable<View> Roots()
		{
			foreach (var w in Windows().Reverse())
				yield return w.Root;
			if (Top != null)
				yield return Top.Window.DecorView;
		}

		static IEnumerable<View> Visible(View root)
		{
			if (root == null || root.Visibility != ViewStates.Visible)
				yield break;
			yield return root;
			var children = root is AdapterView list && list.RawAdapter != null ? list.Rows() : root.Children;
			foreach (var c in children.ToList())
				foreach (var v in Visible(c))
					yield return v;
		}

		// A view's id name, or the x:Name of the Forms element it renders.
		static string IdName(View v) => StandIn.Res.IdName(v.Id) ?? (v as Xamarin.Forms.Platform.Android.IVisualElementRenderer)?.Element?.StyleId;

		// A Forms element is touched on its native control, the view under the finger.
		static View Native(View v)
			=> v is Xamarin.Forms.Platform.Android.IVisualElementRenderer && v.Children.FirstOrDefault() is View c && !(c is Xamarin.Forms.Platform.Android.IVisualElementRenderer) ? c : v;

		// A view id name, or a text on screen.
		public View Find(string target)
		{
			foreach (var root in Roots())
			{
				var all = Visible(root).ToList();
				var found = all.FirstOrDefault(v => IdName(v) == target)
					?? all.FirstOrDefault(v => (v as TextView)?.Text == target && (v.Clickable || v.LongClickable))
					?? all.FirstOrDefault(v => (v as TextView)?.Text == target)
					?? all.FirstOrDefault(v => string.Equals(IdName(v), target, StringComparison.OrdinalIgnoreCase))
					?? all.FirstOrDefault(v => string.Equals((v as TextView)?.Text?.Trim(), target, StringComparison.OrdinalIgnoreCase));
				if (found != null)
					return Native(found);
			}
			throw new ArgumentException("nothing on screen is " + target);
		}

		/// <summary>
		/// Every touch lands at the same fixed point (540, 600) whatever view is targeted. The view
		/// is chosen by Deliver, not by these coordinates as on a real screen.
		/// </summary>
		static MotionEvent Event(MotionEventActions action, long down, long after, float x = 540, float y = 600)
			=> MotionEvent.Obtain(down, down + after, action, x, y, MetaKeyStates.None);

		// The view under the finger takes the touch, or the nearest parent that wants it; a row of a list
		// that nothing in it takes is clicked as a row.
		static View Deliver(View target, MotionEvent e)
		{
			View child = null;
			// Unlike Android, which dispatches a touch from the window root down to the view under
			// the finger, this walks up from the found view through its parents. The first view
			// whose DispatchTouchEvent returns true takes the gesture.
			for (var v = target; v != null; child = v, v = v.Parent as View)
			{
				if (v is AdapterView list && child != null && e.Action == MotionEventActions.Up)
				{
					var index = list.Rows().ToList().IndexOf(child);
					if (index >= 0)
					{
						list.PerformItemClick(child, index, list.RawAdapter.GetItemId(index));
						return list;
					}
				}
				if (v.DispatchTouchEvent(e))
					return v;
			}
			return null;
		}

		void Touch(View target, long hold, bool twice = false)
		{
			var down = StandIn.Loop.Now;
			var taker = Deliver(target, Event(MotionEventActions.Down, down, 0));
			(taker ?? target).DispatchTouchEvent(Event(MotionEventActions.Up, down, hold));
			if (taker == null)
				Deliver(target, Event(MotionEventActions.Up, down, hold));
			if (!twice)
				return;
			var second = down + hold + 50;
			taker = Deliver(target, Event(MotionEventActions.Down, second, 0));
			(taker ?? target).DispatchTouchEvent(Event(MotionEventActions.Up, second, 50));
		}

		void Choose(string text)
		{
			foreach (var w in Windows().Reverse())
			{
				var views = Visible(w.Root).OfType<TextView>().ToList();
				var view = views.FirstOrDefault(v => v.Text == text) ?? views.FirstOrDefault(v => string.Equals(v.Text?.Trim(), text, StringComparison.OrdinalIgnoreCase))
					?? Visible(w.Root).OfType<ImageView>().FirstOrDefault(v => v.Drawable?.ToString() == text) as View; // an item shown by its icon
				if (view != null)
				{
					if (Deliver(view, Event(MotionEventActions.Down, StandIn.Loop.Now, 0)) is View taker)
						taker.DispatchTouchEvent(Event(MotionEventActions.Up, StandIn.Loop.Now, 50));
					return;
				}
			}
			throw new ArgumentException("no window shows " + text);
		}

		void Menu(string id)
		{
			var menu = Top?.OptionsMenu ?? throw new InvalidOperationException("no activity");
			for (int i = 0; i < menu.Size(); i++)
			{
				var item = menu.GetItem(i);
				if (IdName(item.ItemId) == id || item.Title == id)
				{
					Top.TriggerMenu(item);
					return;
				}
			}
			throw new ArgumentException("no menu item " + id);
		}

		static string IdName(int id) => StandIn.Res.IdName(id);

		void Back()
		{
			var window = Windows().LastOrDefault();
			if (window?.Tag is Dialog dialog)
				dialog.OnBackPressed();
			else if (window != null)
				window.Dismiss();
			else
				Top?.OnBackPressed();
		}

		void Swipe(bool left)
		{
			var pager = Roots().SelectMany(Visible).OfType<ViewPager>().FirstOrDefault();
			float from = left ? 1000 : 80, to = left ? 80 : 1000;
			var down = StandIn.Loop.Now;
			var events = new[] { Event(MotionEventActions.Down, down, 0, from), Event(MotionEventActions.Move, down, 100, (from + to) / 2), Event(MotionEventActions.Up, down, 200, to) };
			foreach (var e in events)
				if (pager != null) pager.DispatchTouchEvent(e); else Top?.DispatchTouchEvent(e);
		}

		// Each visible view with an id as `id: text [state]`, lists with their rows, then the windows.
		public string Screen()
		{
			var lines = new List<string> { "activity: " + (Top?.GetType().Name ?? "(none)") };
			if (Top != null)
				Describe(Top.Window.DecorView, lines);
			foreach (var w in Windows())
				lines.Add(w.Kind + ": " + w.Describe());
			return string.Join("\n", lines);
		}

		static void Describe(View view, List<string> lines)
		{
			if (view == null || view.Visibility != ViewStates.Visible)
				return;
			var name = IdName(view);
			if (name != null && !(view is Android.Widget.FrameLayout && name == "android:content"))
				lines.Add((name + ": " + State(view)).TrimEnd());
			if (view is AdapterView list)
			{
				if (list.RawAdapter == null)
					return;
				var rows = list.Rows();
				for (int i = 0; i < rows.Count; i++)
				{
					var row = string.Join(" | ", Popup.Texts(rows[i]));
					var marks = (list as AbsListView)?.IsItemChecked(i) == true ? " [checked]" : "";
					if (list is Spinner && i == list.SelectedItemPosition) marks += " [selected]";
					if (rows[i].Background is Android.Graphics.Drawables.ColorDrawable c) marks += " " + c.Color;
					lines.Add($"  [{i}] {row}{marks}");
				}
				return;
			}
			foreach (var c in view.Children.ToList())
				Describe(c, lines);
		}

		// The texts in a group that no view with an id of its own holds (tab indicators, labels).
		static IEnumerable<string> Loose(View v)
		{
			foreach (var c in v.Children.Where(c => c.Visibility == ViewStates.Visible && IdName(c) == null))
			{
				if (c is TextView t && !string.IsNullOrEmpty(t.Text))
					yield return t.Text + (t.Selected ? " [selected]" : "");
				foreach (var inner in Loose(c))
					yield return inner;
			}
		}

		static string State(View v)
		{
			var s = v switch
			{
				CompoundButton b => b.Text + (b.Checked ? " [on]" : " [off]"),
				CheckedTextView c => c.Text + (c.Checked ? " [checked]" : ""),
				TextView t => t.Text,
				ImageView i => i.Drawable?.ToString() ?? "",
				AdapterView a => a.Count + " rows",
				ViewGroup g => string.Join(" | ", Loose(g)),
				_ => v.ToString(),
			};
			if (!v.Enabled)
				s += " [disabled]";
			return s.Replace("\n", "\\n");
		}
	}
}
