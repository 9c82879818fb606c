// Stand-in for the Android device itself: the main looper, the app's resources, the phone's clipboard, SMS inbox,
// permissions and data folder, the activity stack and the windows (dialogs, popups) shown over it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Host")]

namespace Android.Runtime
{
	public static class StandIn
	{
		public static UiLoop Loop { get; private set; } = new UiLoop();
		public static event Action<string> Output;
		public static string DataDir { get; private set; } = Path.Combine(Path.GetTempPath(), "standin-phone");
		public static string BaseDir => AppContext.BaseDirectory;
		public static Util.DisplayMetrics Metrics { get; } = new Util.DisplayMetrics();
		public static List<Activity> Activities { get; } = new List<Activity>();
		public static List<Popup> Windows { get; } = new List<Popup>();
		public static Activity Top => Activities.LastOrDefault();
		public static ResourceTable Res { get; private set; } = new ResourceTable();
		public static Assembly AppAssembly { get; set; }
		public static List<Sms> Inbox { get; private set; } = new List<Sms>();
		public static Dictionary<string, bool> Permissions { get; private set; } = new Dictionary<string, bool>();
		public static (double Latitude, double Longitude)? Location { get; set; }
		internal static List<(Activity Activity, int Code, string[] Permissions)> PendingPermissions { get; } = new List<(Activity, int, string[])>();

		public static void Print(string line) => Output?.Invoke(line?.Replace("\r", "").Replace("\n", "\\n"));

		public static void Reset(string dataDir)
		{
			DataDir = Path.GetFullPath(dataDir);
			Directory.CreateDirectory(DataDir);
			Loop = new UiLoop();
			Activities.Clear();
			Windows.Clear();
			PendingPermissions.Clear();
			Res = new ResourceTable();
			Inbox = Load<List<Sms>>("inbox.json") ?? new List<Sms>();
			Permissions = Load<Dictionary<string, bool>>("permissions.json") ?? new Dictionary<string, bool>();
			Android.Content.ClipboardManager.Reset();
		}

		internal static T Load<T>(string name) where T : class
		{
			var path = Path.Combine(DataDir, name);
			return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path)) : null;
		}

		internal static void Save(string name, object value) => File.WriteAllText(Path.Combine(DataDir, name), JsonSerializer.Serialize(value));

		public static void AddSms(string address, long date, string body)
		{
			Inbox.Add(new Sms { Address = address, Date = date, Body = body });
			Save("inbox.json", Inbox);
		}

		public static string PermissionName(string p) => p.Contains('.') ? p : "android.permission." + p.ToUpperInvariant();

		// The phone's answer to permission P: kept, and given to every request waiting for it.
		public static void Answer(string permission, bool granted)
		{
			permission = PermissionName(permission);
			Permissions[permission] = granted;
			Save("permissions.json", Permissions);
			foreach (var request in PendingPermissions.ToList())
				if (request.Permissions.All(Permissions.ContainsKey))
				{
					PendingPermissions.Remove(request);
					Windows.RemoveAll(w => w.Kind == "permission" && w.Tag == request.Activity);
					request.Activity.DeliverPermissions(request.Code, request.Permissions);
				}
		}

		public static void Show(Popup popup)
		{
			if (!Windows.Contains(popup))
				Windows.Add(popup);
			Print(popup.Kind + ": " + popup.Describe());
		}

		public static void Close(Popup popup) => Windows.Remove(popup);

		public class Sms
		{
			public string Address { get; set; }
			public long Date { get; set; }
			public string Body { get; set; }
		}
	}

	// A window over the activity: a dialog, popup, menu, snackbar, tooltip or permission question.
	public class Popup
	{
		public Popup(string kind, View root, Action dismiss = null) { Kind = kind; Root = root; Dismiss = dismiss ?? (() => StandIn.Close(this)); }
		public string Kind { get; }
		public View Root { get; set; }
		public Action Dismiss { get; }
		public object Tag { get; set; }
		public Func<string> Summary { get; set; }
		public string Describe() => Summary?.Invoke() ?? string.Join(" | ", Texts(Root));

		public static IEnumerable<string> Texts(View root)
		{
			if (root == null || root.Visibility != ViewStates.Visible)
				yield break;
			if (root is Android.Widget.TextView tv && !string.IsNullOrEmpty(tv.Text))
				yield return tv.Text;
			foreach (var c in root.Children)
				foreach (var t in Texts(c))
					yield return t;
		}
	}

	public sealed class UiLoop : SynchronizationContext
	{
		readonly object gate = new object();
		readonly List<(long Due, long Seq, Action Work)> items = new List<(long, long, Action)>();
		readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
		long seq, skew;

		public UiLoop() { MainThread = Thread.CurrentThread; }
		public Thread MainThread { get; set; }
		/// <summary>
		/// The clock starts at 1000 ms rather than zero, and skew only grows, so Now never goes
		/// backwards even when delayed work is run early.
		/// </summary>
		public long Now { get { lock (gate) return clock.ElapsedMilliseconds + skew + 1000; } }
		public bool IsMainThread => Thread.CurrentThread == MainThread;

		public void Post(Action work, long delayMillis = 0)
		{
			lock (gate)
			{
				items.Add((Now + Math.Max(0, delayMillis), seq++, work));
				Monitor.PulseAll(gate);
			}
		}

		public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

		public override void Send(SendOrPostCallback d, object state)
		{
			if (IsMainThread) { d(state); return; }
			var done = new ManualResetEventSlim();
			Post(() => { try { d(state); } finally { done.Set(); } });
			done.Wait();
		}

		/// <summary>
		/// The same loop is handed out instead of a copy, so work posted through any captured
		/// context lands in this one queue.
		/// </summary>
		public override SynchronizationContext CreateCopy() => this;

		bool RunNext(long horizon)
		{
			Action work;
			lock (gate)
			{
				if (items.Count == 0)
					return false;
				var next = items.OrderBy(i => i.Due).ThenBy(i => i.Seq).First();
				if (next.Due > horizon)
					return false;
				items.Remove(next);
				// When Pump runs a delayed item before it is due, the clock jumps forward by the
				// gap, so Now reads as if the delay had passed. An Android Looper would instead
				// wait out the delay in real time.
				if (next.Due > Now)
					skew += next.Due - Now;
				work = next.Work;
			}
			work();
			return true;
		}

		// Runs posted work, delayed work due within the horizon and continuations of awaited tasks, until nothing
		// has arrived for the quiet period (or busy() says work is still out), bounded by maxMillis of real time.
		public void Pump(int quietMillis = 100, long horizonMillis = 5000, int maxMillis = 10000, Func<bool> busy = null)
		{
			var previous = Current;
			SetSynchronizationContext(this);
			try
			{
				var start = Environment.TickCount64;
				var horizon = Now + horizonMillis;
				while (Environment.TickCount64 - start < maxMillis)
				{
					if (RunNext(Now))
						continue;
					lock (gate)
					{
						if (!items.Any(i => i.Due <= Now))
							Monitor.Wait(gate, quietMillis);
						if (items.Any(i => i.Due <= Now))
							continue;
					}
					if (busy != null && busy())
						continue;
					if (!RunNext(horizon))
						break;
				}
			}
			finally { SetSynchronizationContext(previous); }
		}
	}

	// The app's resources: the nested classes of its Resource type, and the XML files under Resources/.
	public class ResourceTable
	{
		static readonly Dictionary<string, string> folders = new Dictionary<string, string>
		{
			["anim"] = "Animation", ["dimen"] = "Dimension", ["bool"] = "Boolean", ["integer"] = "Integer", ["attr"] = "Attribute",
		};
		readonly Dictionary<(string, string), int> ids = new Dictionary<(string, string), int>();
		readonly Dictionary<int, (string Kind, string Name)> names = new Dictionary<int, (string, string)>();
		Dictionary<string, XElement> values;
		bool loaded;

		static string Kind(string folder) => folders.TryGetValue(folder, out var k) ? k : char.ToUpperInvariant(folder[0]) + folder.Substring(1);
		public string Dir => Path.Combine(StandIn.BaseDir, "Resources");

		void Load()
		{
			if (loaded)
				return;
			loaded = true;
			var resource = StandIn.AppAssembly?.GetType(StandIn.AppAssembly.GetName().Name + ".Resource")
				?? AppDomain.CurrentDomain.GetAssemblies().Where(a => a != typeof(StandIn).Assembly)
					.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException) { return Type.EmptyTypes; } })
					.FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
			foreach (var (kind, type) in new[] { ("Android", typeof(Android.Resource)), ("App", resource) })
				if (type != null)
					foreach (var nested in type.GetNestedTypes())
						foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
						{
							var id = (int)f.GetValue(null);
							var key = kind == "Android" ? "android:" + f.Name.ToLowerInvariant() : f.Name;
							ids[(nested.Name, key)] = id;
							names.TryAdd(id, (nested.Name, kind == "Android" ? key : f.Name));
						}
		}

		// "@+id/name", "@id/name", "@android:id/list", "@layout/x", "@drawable/x" ...
		public int IdOf(string reference)
		{
			Load();
			var android = reference.StartsWith("@android:") || reference.StartsWith("@+android:");
			var parts = reference.TrimStart('@', '+').Replace("android:", "").Split('/');
			var key = (Kind(parts[0]), android ? "android:" + parts[1].ToLowerInvariant().Replace("_", "") : parts[1]);
			if (ids.TryGetValue(key, out var id))
				return id;
			if (android && ids.TryGetValue((key.Item1, "android:" + parts[1].ToLowerInvariant()), out id))
				return id;
			throw new KeyNotFoundException("resource not in Resource." + key.Item1 + ": " + reference);
		}

		public (string Kind, string Name) NameOf(int id)
		{
			Load();
			return names.TryGetValue(id, out var n) ? n : (null, null);
		}

		public string IdName(int id) => id == -1 ? null : NameOf(id).Name;

		IEnumerable<string> ValueDirs()
		{
			var culture = CultureInfo.CurrentUICulture;
			if (culture.Name.Contains('-'))
				yield return "values-" + culture.TwoLetterISOLanguageName + "-r" + culture.Name.Split('-').Last();
			yield return "values-" + culture.TwoLetterISOLanguageName;
			yield return "values";
		}

		XElement Value(string type, string name)
		{
			if (values == null)
			{
				values = new Dictionary<string, XElement>();
				foreach (var dir in ValueDirs().Reverse())
				{
					var path = Path.Combine(Dir, dir);
					if (Directory.Exists(path))
						foreach (var file in Directory.GetFiles(path, "*.xml"))
							foreach (var e in XDocument.Load(file).Root.Elements())
								values[Tag(e.Name.LocalName) + "/" + (string)e.Attribute("name")] = e;
				}
			}
			return values.TryGetValue(type + "/" + name, out var v) ? v : null;
		}

		static string Tag(string element) => element == "string-array" || element == "array" || element == "integer-array" ? "array" : element;

		static string Unescape(string s) => s.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"").Trim('"');

		public string GetString(int id)
		{
			var name = NameOf(id).Name;
			// A missing string throws KeyNotFoundException here, where Android's Resources throws
			// Resources.NotFoundException.
			return Unescape(Value("string", name)?.Value ?? throw new KeyNotFoundException("string resource " + name));
		}

		public string[] GetStringArray(int id)
			=> Value("array", NameOf(id).Name).Elements().Select(e => Text(e.Value)).ToArray();

		// A text attribute: a literal or a @string/ reference.
		public string Text(string value)
		{
			if (value == null)
				return null;
			if (value.StartsWith("@string/"))
				return Unescape(Value("string", value.Substring(8))?.Value ?? value);
			if (value.StartsWith("@android:string/"))
				return value.EndsWith("/ok") ? "OK" : value.EndsWith("/cancel") ? "Cancel" : value.Substring(16);
			return Unescape(value);
		}

		public Color ColorOf(string value)
		{
			if (value.StartsWith("@color/"))
				value = Value("color", value.Substring(7))?.Value ?? "#000000";
			if (value.StartsWith("@android:color/"))
				value = value.EndsWith("white") ? "#FFFFFF" : value.EndsWith("transparent") ? "#00000000" : "#000000";
			return Color.ParseColor(value.Trim());
		}

		public Drawable DrawableOf(string value)
		{
			if (value.StartsWith("#") || value.Contains("color/"))
				return new ColorDrawable(ColorOf(value));
			// A bitmap drawable here carries only the resource id, and a value in any other form
			// gives null.
			return value.StartsWith("@drawable/") || value.StartsWith("@mipmap/") ? new BitmapDrawable(IdOf(value)) : null;
		}

		public string File(string folder, int id)
		{
			var name = NameOf(id).Name ?? throw new KeyNotFoundException("no resource " + id);
			var dir = Path.Combine(Dir, folder);
			return Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => System.IO.Path.GetFileNameWithoutExtension(f) == name) : null;
		}

		public XDocument Xml(string folder, int id) => XDocument.Load(File(folder, id) ?? throw new FileNotFoundException($"Resources/{folder}/{NameOf(id).Name}.xml"));
	}
}

namespace Android
{
	public static class Resource
	{
		public static class Id
		{
			public const int Content = 16908290, List = 16908298, Message = 16908299, TabContent = 16908305, TabHost = 16908306, Tabs = 16908307,
				Text1 = 16908308, Title = 16908310, Button1 = 16908313, Button2 = 16908314;
		}
	}

	public static class Manifest
	{
		public static class Permission
		{
			public const string ReadSms = "android.permission.READ_SMS", AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION",
				AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
		}
	}
}
