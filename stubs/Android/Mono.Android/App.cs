// Stand-in for Mono.Android's Android.App, Android.Content (+ .PM, .Res), Android.Database, Android.Net and Android.Media:
// contexts, activities with their lifecycle, intents, preferences kept in the data folder, dialogs, toasts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.Content
{

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; }
	}

	public enum FileCreationMode { Private = 0, Append = 32768 }
	[Flags] public enum ActivityFlags { NewTask = 268435456 }

	public class ActivityNotFoundException : Java.Lang.Exception
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}

	public class Context : Java.Lang.Object
	{
		public const string ClipboardService = "clipboard", WindowService = "window", LayoutInflaterService = "layout_inflater";
		static readonly Dictionary<string, Prefs> prefs = new Dictionary<string, Prefs>();

		public Context() { }
		protected Context(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public virtual Resources Resources => Resources.App;
		public virtual AssetManager Assets { get; } = new AssetManager();
		public virtual string PackageName => PackageManager.Manifest?.Root?.Attribute("package")?.Value ?? "com.standin.app";
		public virtual PackageManager PackageManager { get; } = new PackageManager();
		public virtual ContentResolver ContentResolver { get; } = new ContentResolver();
		public string GetString(int resId) => Resources.GetString(resId);
		public string GetString(int resId, params Java.Lang.Object[] args) => string.Format(Resources.GetString(resId), args.Select(a => (object)a?.ToString()).ToArray());

		public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
		{
			lock (prefs)
			{
				var path = Path.Combine(StandIn.DataDir, "shared_prefs", name + ".json");
				if (!prefs.TryGetValue(path, out var p))
					prefs[path] = p = new Prefs(path);
				return p;
			}
		}

		public virtual Java.Lang.Object GetSystemService(string name) => name switch
		{
			ClipboardService => new ClipboardManager(),
			WindowService => new WindowManager(),
			LayoutInflaterService => new LayoutInflater(this),
			_ => null,
		};

		public virtual Permission CheckSelfPermission(string permission)
			=> StandIn.Permissions.TryGetValue(permission, out var granted) && granted ? Permission.Granted : Permission.Denied;

		/// <summary>
		/// This launches without checking the intent's flags, while Android throws when a
		/// non-activity context starts an activity without the new-task flag.
		/// </summary>
		public virtual void StartActivity(Intent intent) => Android.App.Activity.Launch(intent, null, -1);
		public void StartActivity(Type type) => StartActivity(new Intent(this, type));
	}

	public class ContextWrapper : Context
	{
		public ContextWrapper() { }
		protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public class ContextThemeWrapper : ContextWrapper
	{
		public ContextThemeWrapper() { }
		protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
	}

	public interface ISharedPreferences : IJavaObject
	{
		IDictionary<string, object> All { get; }
		bool Contains(string key);
		string GetString(string key, string defValue);
		int GetInt(string key, int defValue);
		long GetLong(string key, long defValue);
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor : IJavaObject
	{
		ISharedPreferencesEditor PutString(string key, string value);
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutLong(string key, long value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		ISharedPreferencesEditor Remove(string key);
		ISharedPreferencesEditor Clear();
		bool Commit();
		void Apply();
	}

	// Preferences kept as JSON in DATA/shared_prefs/NAME.json.
	class Prefs : Java.Lang.Object, ISharedPreferences
	{
		readonly string path;
		readonly Dictionary<string, JsonElement> values;

		public Prefs(string path)
		{
			this.path = path;
			values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>();
		}

		T Get<T>(string key, T def) => values.TryGetValue(key, out var v) ? v.Deserialize<T>() : def;
		/// <summary>
		/// Each value comes back as its JSON text here, so a stored int or bool reads as a string,
		/// unlike Android, which returns the typed value.
		/// </summary>
		public IDictionary<string, object> All => values.ToDictionary(p => p.Key, p => (object)p.Value.ToString());
		public bool Contains(string key) => values.ContainsKey(key);
		public string GetString(string key, string defValue) => Get(key, defValue);
		public int GetInt(string key, int defValue) => Get(key, defValue);
		public long GetLong(string key, long defValue) => Get(key, defValue);
		public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
		public ISharedPreferencesEditor Edit() => new Editor(this);

		class Editor : Java.Lang.Object, ISharedPreferencesEditor
		{
			readonly Prefs prefs;
			readonly List<Action<Dictionary<string, JsonElement>>> changes = new List<Action<Dictionary<string, JsonElement>>>();
			public Editor(Prefs prefs) { this.prefs = prefs; }
			ISharedPreferencesEditor Put<T>(string key, T value) { changes.Add(d => d[key] = JsonSerializer.SerializeToElement(value)); return this; }
			public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
			public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
			public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
			public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
			public ISharedPreferencesEditor Remove(string key) { changes.Add(d => d.Remove(key)); return this; }
			public ISharedPreferencesEditor Clear() { changes.Add(d => d.Clear()); return this; }
			/// <summary>
			/// Apply writes the file at once and on the calling thread, like Commit, whereas
			/// Android's Apply updates memory and writes to disk in the background.
			/// </summary>
			public void Apply() => Commit();

			public bool Commit()
			{
				lock (prefs.values)
				{
					// Changes run in call order here, so a Clear after a Put wipes that Put;
					// Android always applies Clear first, whatever the order of calls on the
					// editor.
					changes.ForEach(c => c(prefs.values));
					Directory.CreateDirectory(System.IO.Path.GetDirectoryName(prefs.path));
					File.WriteAllText(prefs.path, JsonSerializer.Serialize(prefs.values));
				}
				return true;
			}
		}
	}

	public class Intent : Java.Lang.Object
	{
		public const string ActionSend = "android.intent.action.SEND", ActionSendto = "android.intent.action.SENDTO", ActionChooser = "android.intent.action.CHOOSER",
			ExtraText = "android.intent.extra.TEXT", ExtraSubject = "android.intent.extra.SUBJECT", ExtraIntent = "android.intent.extra.INTENT", ExtraTitle = "android.intent.extra.TITLE";

		public Intent(string action) { Action = action; }
		public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
		public Intent(Context context, Type type) { Component = type; }

		public Type Component { get; set; }
		public string Action { get; set; }
		public Android.Net.Uri Data { get; set; }
		public string Type { get; set; }
		public ActivityFlags Flags { get; set; }
		/// <summary>
		/// Extras is never null here, even with no extras put, unlike Android, whose Extras is null
		/// until an extra is added.
		/// </summary>
		public Bundle Extras { get; private set; } = new Bundle();
		public Intent SetType(string type) { Type = type; return this; }
		public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
		public Intent PutExtra(string name, string value) { Extras.Values[name] = value; return this; }
		public Intent PutExtra(string name, bool value) { Extras.Values[name] = value; return this; }
		public Intent PutExtra(string name, int value) { Extras.Values[name] = value; return this; }
		public bool GetBooleanExtra(string name, bool defaultValue) => Extras.GetBoolean(name, defaultValue);

		public static Intent CreateChooser(Intent target, string title)
		{
			var chooser = new Intent(ActionChooser);
			chooser.Extras.Values[ExtraIntent] = target;
			chooser.Extras.Values[ExtraTitle] = title;
			return chooser;
		}

		public string Describe()
		{
			var parts = new List<string> { Action ?? Component?.Name };
			if (Data != null) parts.Add("data=" + Data);
			if (Type != null) parts.Add("type=" + Type);
			foreach (var p in Extras.Values)
				parts.Add(p.Key.Replace("android.intent.extra.", "") + "=" + (p.Value is Intent i ? "{" + i.Describe() + "}" : p.Value is string[] a ? string.Join(",", a) : p.Value?.ToString()));
			return string.Join(" ", parts);
		}
	}

	public class ClipData : Java.Lang.Object
	{
		readonly List<Item> items = new List<Item>();
		public static ClipData NewPlainText(string label, string text) { var clip = new ClipData(); clip.items.Add(new Item(text)); return clip; }
		public static ClipData NewPlainText(Java.Lang.ICharSequence label, Java.Lang.ICharSequence text) => NewPlainText(label?.ToString(), text?.ToString());
		public int ItemCount => items.Count;
		public Item GetItemAt(int index) => items[index];

		public class Item : Java.Lang.Object
		{
			public Item(string text) { Text = text; }
			public string Text { get; }
		}
	}

	// The phone's clipboard, kept in DATA/clipboard.txt.
	public class ClipboardManager : Java.Lang.Object
	{
		static string text;
		static string FilePath => System.IO.Path.Combine(StandIn.DataDir, "clipboard.txt");
		internal static void Reset() => text = File.Exists(FilePath) ? File.ReadAllText(FilePath) : null;

		public static void SetPhoneText(string value)
		{
			text = value;
			File.WriteAllText(FilePath, value ?? "");
		}

		public string Text { get => text; set { SetPhoneText(value); StandIn.Print("clipboard: " + value); } }
		public ClipData PrimaryClip { get => text == null ? null : ClipData.NewPlainText("text", text); set => Text = value?.ItemCount > 0 ? value.GetItemAt(0).Text : null; }
	}

	public class ContentResolver : Java.Lang.Object
	{
		public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			if (!uri.ToString().StartsWith("content://sms"))
				return null;
			// Selection, selection arguments and sort order are ignored: every message is
			// returned, always newest first, whereas the real SMS provider filters and sorts by
			// them.
			if (!(StandIn.Permissions.TryGetValue(Manifest.Permission.ReadSms, out var granted) && granted))
				throw new Java.Lang.SecurityException("Permission Denial: reading " + uri + " requires android.permission.READ_SMS");
			var columns = projection ?? new[] { "_id", "address", "date", "body", "read", "type", "error_code" };
			var rows = StandIn.Inbox.Select((m, i) => (i, m)).OrderByDescending(r => r.m.Date)
				.Select(r => columns.Select(c => c switch
				{
					"_id" => (r.i + 1).ToString(), "address" => r.m.Address, "date" => r.m.Date.ToString(), "body" => r.m.Body,
					"read" => "1", "type" => "1", "error_code" => "0", _ => null
				}).ToArray()).ToList();
			return new Android.Database.ListCursor(columns, rows);
		}
	}
}

namespace Java.Lang
{
	public class SecurityException : Exception
	{
		public SecurityException(string message) : base(message) { }
	}
}

namespace Android.Database
{
	public interface ICursor : IJavaObject
	{
		int Count { get; }
		int ColumnCount { get; }
		bool MoveToFirst();
		bool MoveToNext();
		bool MoveToPosition(int position);
		int GetColumnIndex(string name);
		string GetColumnName(int index);
		string GetString(int index);
		void Close();
	}

	class ListCursor : Java.Lang.Object, ICursor
	{
		readonly string[] columns;
		readonly List<string[]> rows;
		public ListCursor(string[] columns, List<string[]> rows) { this.columns = columns; this.rows = rows; Position = -1; }
		public int Count => rows.Count;
		public int ColumnCount => columns.Length;
		public int Position { get; private set; }
		public bool MoveToFirst() => MoveToPosition(0);
		public bool MoveToNext() => MoveToPosition(Position + 1);
		public bool MoveToPosition(int position) { Position = Math.Min(position, rows.Count); return position >= 0 && position < rows.Count; }
		public int GetColumnIndex(string name) => Array.IndexOf(columns, name);
		public string GetColumnName(int index) => columns[index];
		public string GetString(int index) => rows[Position][index];
		public void Close() { }
	}
}

namespace Android.Net
{
	public class Uri : Java.Lang.Object
	{
		readonly string value;
		Uri(string value) { this.value = value; }
		public static Uri Parse(string value) => new Uri(value);
		public override string ToString() => value;
	}
}

namespace Android.Content.PM
{
	public enum Permission { Granted = 0, Denied = -1 }
	[Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024 }
	public enum ScreenOrientation { Portrait = 1 }
	[Flags] public enum PackageInfoFlags { None = 0 }

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
		public string VersionName { get; set; }
	}

	public class PackageManager : Java.Lang.Object
	{
		static XDocument manifest;
		internal static XDocument Manifest
		{
			get
			{
				var path = System.IO.Path.Combine(StandIn.BaseDir, "Properties", "AndroidManifest.xml");
				return manifest ??= File.Exists(path) ? XDocument.Load(path) : null;
			}
		}

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			XNamespace android = "http://schemas.android.com/apk/res/android";
			var root = Manifest?.Root;
			// This never throws NameNotFoundException: any package name gets the manifest's
			// version, or "1.0" without a manifest, unlike Android, which throws for a package
			// that is not installed.
			return new PackageInfo
			{
				PackageName = packageName,
				VersionName = (string)root?.Attribute(android + "versionName") ?? "1.0",
			};
		}
	}
}

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		internal static Resources App { get; } = new Resources();
		public Android.Util.DisplayMetrics DisplayMetrics => StandIn.Metrics;
		public string GetString(int id) => StandIn.Res.GetString(id);
		public string GetString(int id, params Java.Lang.Object[] args) => string.Format(GetString(id), args.Select(a => (object)a?.ToString()).ToArray());
		public string[] GetStringArray(int id) => StandIn.Res.GetStringArray(id);
		public Color GetColor(int id) => StandIn.Res.ColorOf("@color/" + StandIn.Res.NameOf(id).Name);
		public Drawable GetDrawable(int id) => StandIn.Res.NameOf(id).Kind is "Drawable" or "Mipmap" ? new BitmapDrawable(id) : throw new NotFoundException("Resource ID #0x" + id.ToString("x"));

		public class Theme : Java.Lang.Object { }

		public class NotFoundException : Java.Lang.Exception
		{
			public NotFoundException(string message) : base(message) { }
		}
	}

	// Assets are the files of Assets/ beside the program.
	public class AssetManager : Java.Lang.Object
	{
		static string Dir => System.IO.Path.Combine(StandIn.BaseDir, "Assets");
		public Stream Open(string fileName) => File.OpenRead(System.IO.Path.Combine(Dir, fileName));
	}
}

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1 }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
		public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
	}

	public class Application : ContextWrapper
	{
		static Application current;

		public Application() { current = this; }
		public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { current = this; }
		public static new Context Context => current ?? (current = new Application());
		internal static Application Current => current;
		internal static void Forget() => current = null;
		public virtual void OnCreate() { }

	}

	public class Activity : ContextThemeWrapper
	{
		Activity caller;
		int requestCode = -1;
		Result result = Result.Canceled;
		Intent resultData;
		bool resumed;
		string title;

		public Activity() { Window = new Window(this); }
		protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { Window = new Window(this); }

		public Intent Intent { get; set; }
		public Window Window { get; }
		public bool IsFinishing { get; private set; }
		public Application Application => Application.Current;
		public IWindowManager WindowManager => new WindowManager();
		public LayoutInflater LayoutInflater => new LayoutInflater(this);
		public MenuInflater MenuInflater => new MenuInflater(this);
		public string Title { get => title ?? Label(); set => title = value; }
		internal IMenu OptionsMenu { get; private set; }
		internal int Stage { get; private set; }

		string Label()
		{
			var label = GetType().GetCustomAttributes(typeof(ActivityAttribute), false).Cast<ActivityAttribute>().FirstOrDefault()?.Label;
			return StandIn.Res.Text(label) ?? GetType().Name;
		}

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnRestart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
		public virtual void OnBackPressed() => Finish();
		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
		public virtual bool OnTouchEvent(MotionEvent e) => false;

		public virtual bool DispatchTouchEvent(MotionEvent e)
			=> (Window.DecorView.GetChildAt(0)?.DispatchTouchEvent(e) ?? false) || OnTouchEvent(e);

		public void SetContentView(int layoutResID)
		{
			var content = (ViewGroup)Window.DecorView.FindViewById(Android.Resource.Id.Content);
			content.RemoveAllViews();
			LayoutInflater.Inflate(layoutResID, content, true);
		}

		public void SetContentView(View view)
		{
			var content = (ViewGroup)Window.DecorView.FindViewById(Android.Resource.Id.Content);
			content.RemoveAllViews();
			content.AddView(view);
		}

		public View FindViewById(int id) => Window.DecorView.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);
		public void SetResult(Result resultCode) => SetResult(resultCode, null);
		public void SetResult(Result resultCode, Intent data) { result = resultCode; resultData = data; }
		public void OverridePendingTransition(int enterAnim, int exitAnim) { }
		public void RunOnUiThread(Action action) { if (StandIn.Loop.IsMainThread) action(); else StandIn.Loop.Post(action); }
		public override void StartActivity(Intent intent) => Launch(intent, this, -1);
		public void StartActivityForResult(Intent intent, int requestCode) => Launch(intent, this, requestCode);

		public virtual void Finish()
		{
			if (IsFinishing)
				return;
			IsFinishing = true;
			StandIn.Loop.Post(Close);
		}

		public bool ShouldShowRequestPermissionRationale(string permission)
			=> StandIn.Permissions.TryGetValue(permission, out var granted) && !granted;

		public void RequestPermissions(string[] permissions, int requestCode)
		{
			StandIn.PendingPermissions.Add((this, requestCode, permissions));
			// Permissions already answered, denied ones included, raise no new prompt here;
			// Android asks again for a denied permission unless the user chose not to be asked.
			var missing = permissions.Where(p => !StandIn.Permissions.ContainsKey(p)).ToList();
			if (missing.Count == 0)
			{
				StandIn.Answer(permissions[0], StandIn.Permissions[permissions[0]]);
				return;
			}
			var root = new LinearLayout(this);
			root.AddView(new TextView(this) { Text = "Allow " + Title + " to use " + string.Join(", ", missing) + "?" });
			var allow = new Button(this) { Text = "Allow" };
			allow.Click += (s, e) => missing.ForEach(p => StandIn.Answer(p, true));
			var deny = new Button(this) { Text = "Deny" };
			deny.Click += (s, e) => missing.ForEach(p => StandIn.Answer(p, false));
			root.AddView(allow);
			root.AddView(deny);
			StandIn.Show(new Popup("permission", root) { Tag = this });
		}

		internal void DeliverPermissions(int code, string[] permissions)
			=> StandIn.Loop.Post(() => OnRequestPermissionsResult(code, permissions, permissions.Select(p => CheckSelfPermission(p)).ToArray()));

		internal static void Launch(Intent intent, Activity caller, int requestCode)
		{
			// An intent without a component is only printed, never resolved, so no
			// ActivityNotFoundException is thrown, unlike Android, which starts a matching
			// activity or throws.
			if (intent.Component == null)
			{
				StandIn.Print("intent: " + intent.Describe());
				return;
			}
			StandIn.Loop.Post(() =>
			{
				var previous = StandIn.Top;
				if (previous != null && previous.resumed)
					previous.Pause();
				var activity = (Activity)Activator.CreateInstance(intent.Component);
				activity.Intent = intent;
				activity.caller = caller;
				activity.requestCode = requestCode;
				StandIn.Activities.Add(activity);
				activity.OnCreate(null);
				activity.Stage = 1;
				activity.Dispatch(f => f.PerformActivityCreated());
				activity.Start();
				activity.Resume();
				if (previous != null)
					previous.Stop();
			});
		}

		internal virtual void Dispatch(Action<Android.Support.V4.App.Fragment> step) { }

		void Start()
		{
			OnStart();
			Stage = 2;
			Dispatch(f => f.PerformStart());
		}

		void Resume()
		{
			OnResume();
			resumed = true;
			Stage = 3;
			Dispatch(f => f.PerformResume());
			if (OptionsMenu == null)
				CreateMenu();
			StandIn.Print("activity: " + GetType().Name);
		}

		void CreateMenu()
		{
			var menu = new Menu();
			OnCreateOptionsMenu(menu);
			OptionsMenu = menu;
		}

		void Pause()
		{
			Dispatch(f => f.PerformPause());
			OnPause();
			resumed = false;
			Stage = 2;
		}

		void Stop()
		{
			Dispatch(f => f.PerformStop());
			OnStop();
			Stage = 1;
		}

		void Close()
		{
			if (!StandIn.Activities.Contains(this))
				return;
			if (resumed)
				Pause();
			StandIn.Activities.Remove(this);
			StandIn.Windows.RemoveAll(w => w.Tag == this || (w.Root?.Context == this));
			var next = StandIn.Top;
			// The result reaches the caller before its OnRestart and OnStart here; Android
			// delivers OnActivityResult after those, just before OnResume.
			if (caller != null && requestCode >= 0 && caller == next)
				next.OnActivityResult(requestCode, result, resultData);
			if (next != null && !next.resumed)
			{
				next.OnRestart();
				next.Start();
				next.Resume();
			}
			Stop();
			Dispatch(f => f.PerformDestroy());
			OnDestroy();
			if (next == null)
				StandIn.Print("activity: (none)");
		}

		internal bool TriggerMenu(IMenuItem item) => OnOptionsItemSelected(item);
	}

	public class Dialog : Java.Lang.Object
	{
		Popup popup;
		bool created, cancelable = true;

		public Dialog(Context context) { Context = context; Window = new Window(context); }
		public Dialog(Context context, int themeResId) : this(context) { }
		public Context Context { get; }
		public Window Window { get; }
		public bool IsShowing => popup != null && StandIn.Windows.Contains(popup);
		public LayoutInflater LayoutInflater => new LayoutInflater(Context);
		public event EventHandler DismissEvent;
		internal virtual string Summary() => string.Join(" | ", Popup.Texts(Window.DecorView));

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnStop() { }
		public virtual void OnBackPressed() { if (cancelable) Cancel(); }
		public void SetContentView(int layoutResID) { var content = (ViewGroup)Window.FindViewById(Android.Resource.Id.Content); content.RemoveAllViews(); LayoutInflater.Inflate(layoutResID, content, true); }
		public void SetContentView(View view) { var content = (ViewGroup)Window.FindViewById(Android.Resource.Id.Content); content.RemoveAllViews(); content.AddView(view); }
		public void SetCancelable(bool flag) => cancelable = flag;
		/// <summary>
		/// A plain Dialog drops its title here, unlike Android's Dialog, which passes the title to
		/// its window.
		/// </summary>
		public virtual void SetTitle(string title) { }

		public virtual void Create()
		{
			if (created)
				return;
			created = true;
			OnCreate(null);
		}

		public virtual void Show()
		{
			Create();
			OnStart();
			popup ??= new Popup("dialog", Window.DecorView, Dismiss) { Tag = this, Summary = Summary };
			StandIn.Show(popup);
		}

		public virtual void Dismiss()
		{
			if (!IsShowing)
				return;
			StandIn.Close(popup);
			OnStop();
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}

		public virtual void Cancel() => Dismiss();
	}

	public class AlertDialog : Dialog
	{
		string title, message;
		string[] items;
		int checkedItem = -1;
		bool singleChoice;
		EventHandler<DialogClickEventArgs> itemHandler;
		View customView;
		readonly SortedDictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new SortedDictionary<int, (string, EventHandler<DialogClickEventArgs>)>();

		protected AlertDialog(Context context) : base(context) { }
		public override void SetTitle(string title) => this.title = title;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			var root = new LinearLayout(Context);
			if (title != null)
				root.AddView(new TextView(Context) { Text = title, Id = Android.Resource.Id.Title });
			if (message != null)
				root.AddView(new TextView(Context) { Text = message, Id = Android.Resource.Id.Message });
			for (int i = 0; items != null && i < items.Length; i++)
			{
				var which = i;
				var item = new CheckedTextView(Context) { Text = items[i], Checked = i == checkedItem };
				item.Click += (s, e) =>
				{
					checkedItem = which;
					itemHandler?.Invoke(this, new DialogClickEventArgs(which));
					if (!singleChoice)
						Dismiss();
				};
				root.AddView(item);
			}
			if (customView != null)
				root.AddView(customView);
			foreach (var b in buttons.Reverse())
			{
				var which = b.Key;
				var button = new Button(Context) { Text = b.Value.Text, Id = which == -1 ? Android.Resource.Id.Button1 : which == -2 ? Android.Resource.Id.Button2 : -1 };
				button.Click += (s, e) =>
				{
					buttons[which].Handler?.Invoke(this, new DialogClickEventArgs(which));
					Dismiss();
				};
				root.AddView(button);
			}
			SetContentView(root);
		}

		internal override string Summary()
		{
			var parts = new List<string>();
			if (title != null) parts.Add(title);
			if (message != null) parts.Add(message);
			if (items != null) parts.Add("[" + string.Join(", ", items.Select((t, i) => i == checkedItem ? "*" + t : t)) + "]");
			if (customView != null) parts.AddRange(Popup.Texts(customView));
			parts.AddRange(buttons.Values.Reverse().Select(b => "(" + b.Text + ")"));
			return string.Join(" | ", parts);
		}

		public class Builder : Java.Lang.Object
		{
			readonly Context context;
			readonly List<Action<AlertDialog>> steps = new List<Action<AlertDialog>>();
			bool cancelable = true;

			public Builder(Context context) { this.context = context; }
			public Builder(Context context, int themeResId) : this(context) { }
			Builder Step(Action<AlertDialog> step) { steps.Add(step); return this; }
			public Builder SetTitle(string title) => Step(d => d.title = title);
			public Builder SetMessage(string message) => Step(d => d.message = message);
			public Builder SetView(View view) => Step(d => d.customView = view);
			public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
			public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) => Step(d => { d.items = items; d.itemHandler = handler; });
			public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler)
				=> Step(d => { d.items = items; d.checkedItem = checkedItem; d.itemHandler = handler; d.singleChoice = true; });
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.buttons[-1] = (text, handler));
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Step(d => d.buttons[-2] = (text, handler));

			public AlertDialog Create()
			{
				var dialog = new AlertDialog(context);
				steps.ForEach(s => s(dialog));
				dialog.SetCancelable(cancelable);
				return dialog;
			}

			public AlertDialog Show()
			{
				var dialog = Create();
				dialog.Show();
				return dialog;
			}
		}
	}

}

namespace Android.Media
{
	public enum Stream { Music = 3 }

	// Sounds are loaded from Resources/raw and "played" silently.
	public class SoundPool : Java.Lang.Object
	{
		readonly List<string> sounds = new List<string>();
		int streams;
		public SoundPool(int maxStreams, Stream streamType, int srcQuality) { }

		public int Load(Context context, int resId, int priority)
		{
			var file = StandIn.Res.File("raw", resId);
			// A missing raw resource gives sound id 0 here instead of the NotFoundException that
			// Android's resource lookup throws.
			if (file == null)
				return 0;
			sounds.Add(file);
			return sounds.Count;
		}

		public int Play(int soundId, float leftVolume, float rightVolume, int priority, int loop, float rate)
			=> soundId > 0 && soundId <= sounds.Count ? ++streams : 0;

		public void Release() => sounds.Clear();
	}
}
