// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init (platform services so DependencyService finds the app's
// [assembly: Dependency] classes), FormsAppCompatActivity and the renderer bases the app's renderers derive from.
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
	}

	public static class Forms
	{
		public static bool IsInitialized { get; private set; }
		public static Context Context { get; private set; }

		public static void Init(Context activity, Bundle bundle)
		{
			Context = activity;
			if (IsInitialized)
				return;
			IsInitialized = true;
			Device.PlatformServices = new PlatformServices();
			Device.Info = new Info();
			Device.SetIdiom(TargetIdiom.Phone);
			DependencyService.Register<ISystemResourcesProvider, SystemResources>();
		}

		class SystemResources : ISystemResourcesProvider
		{
			public IResourceDictionary GetSystemResources() => new ResourceDictionary();
		}

		class Info : DeviceInfo
		{
			public override Size PixelScreenSize => new Size(StandIn.Metrics.WidthPixels, StandIn.Metrics.HeightPixels);
			public override Size ScaledScreenSize => new Size(StandIn.Metrics.WidthPixels / ScalingFactor, StandIn.Metrics.HeightPixels / ScalingFactor);
			public override double ScalingFactor => StandIn.Metrics.Density;
		}

		class LoopTicker : Ticker
		{
			bool enabled;
			protected override void EnableTimer() { enabled = true; Tick(); }
			protected override void DisableTimer() => enabled = false;
			void Tick() => StandIn.Loop.Post(() => { if (enabled) { SendSignals(); Tick(); } }, 16);
		}

		class Storage : IIsolatedStorageFile
		{
			static string PathOf(string p) => System.IO.Path.Combine(StandIn.DataDir, "files", p);
			public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(PathOf(path)); return Task.CompletedTask; }
			public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(PathOf(path)));
			public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(PathOf(path)));
			public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(PathOf(path))));
			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
			{
				Directory.CreateDirectory(System.IO.Path.GetDirectoryName(PathOf(path)));
				return Task.FromResult<Stream>(new FileStream(PathOf(path), mode, access, share));
			}
		}

		class PlatformServices : IPlatformServices
		{
			public bool IsInvokeRequired => !StandIn.Loop.IsMainThread;
			public string RuntimePlatform => Device.Android;
			public OSAppTheme RequestedTheme => OSAppTheme.Light;
			public void BeginInvokeOnMainThread(Action action) => StandIn.Loop.Post(action);
			public Ticker CreateTicker() => new LoopTicker();
			public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
			public string GetHash(string input) => GetMD5Hash(input);
			public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
			public Color GetNamedColor(string name) => Color.Default;
			public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
			public IIsolatedStorageFile GetUserStoreForApplication() => new Storage();
			public void OpenUriAction(Uri uri) => StandIn.Print("intent: android.intent.action.VIEW data=" + uri);
			public void QuitApplication() => StandIn.Activities.ToList().ForEach(a => a.Finish());
			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(widthConstraint, 40));

			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
			{
				NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
				NamedSize.Title => 24, NamedSize.Caption => 12, NamedSize.Header => 14, _ => 14,
			};

			public void StartTimer(TimeSpan interval, Func<bool> callback)
				=> StandIn.Loop.Post(() => { if (callback()) StartTimer(interval, callback); }, (long)interval.TotalMilliseconds);
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	using AView = global::Android.Views.View;
	using EditText = global::Android.Widget.EditText;
	using FrameLayout = global::Android.Widget.FrameLayout;
	using ScrollView = global::Android.Widget.ScrollView;
	using TextView = global::Android.Widget.TextView;

	public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
	{
		public static int TabLayoutResource { get; set; }
		public static int ToolbarResource { get; set; }
		public Application Application { get; private set; }

		protected void LoadApplication(Application application)
		{
			Application.Current = application;
			Application = application;
			typeof(Application).GetMethod("SendStart", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(application, null);
		}
	}

	public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
	{
		public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
		public TElement OldElement { get; }
		public TElement NewElement { get; }
	}

	public class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
	{
		public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement) : base(oldElement, newElement) { }
	}

	public class VisualElementRenderer<TElement> : FrameLayout where TElement : VisualElement
	{
		public VisualElementRenderer() : base(Forms.Context) { }
		public VisualElementRenderer(Context context) : base(context) { }
		public TElement Element { get; private set; }
		public event EventHandler<VisualElementChangedEventArgs> ElementChanged;

		public void SetElement(TElement element)
		{
			var old = Element;
			if (old != null)
				old.PropertyChanged -= OnElementPropertyChanged;
			Element = element;
			if (element != null)
				element.PropertyChanged += OnElementPropertyChanged;
			OnElementChanged(new ElementChangedEventArgs<TElement>(old, element));
			ElementChanged?.Invoke(this, new VisualElementChangedEventArgs(old, element));
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
		public virtual SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint) => new SizeRequest(new Size(widthConstraint, heightConstraint));
	}

	public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : AView
	{
		public ViewRenderer() { }
		public ViewRenderer(Context context) : base(context) { }
		public TNativeView Control { get; private set; }

		protected void SetNativeControl(TNativeView control)
		{
			if (Control != null)
				RemoveView(Control);
			Control = control;
			AddView(control);
		}
	}

	public class ViewRenderer : ViewRenderer<View, AView>
	{
		public ViewRenderer() { }
		public ViewRenderer(Context context) : base(context) { }
	}

	public class LabelRenderer : ViewRenderer<Label, TextView>
	{
		public LabelRenderer() { }
		public LabelRenderer(Context context) : base(context) { }

		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null && Control == null)
				SetNativeControl(new TextView(Context));
			if (Control != null && e.NewElement != null)
				Control.Text = e.NewElement.Text;
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == Label.TextProperty.PropertyName && Control != null)
				Control.Text = Element.Text;
		}
	}

	public class PickerRenderer : ViewRenderer<Picker, EditText>
	{
		public PickerRenderer() { }
		public PickerRenderer(Context context) : base(context) { }

		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null && Control == null)
				SetNativeControl(new EditText(Context));
		}
	}

	public class ScrollViewRenderer : ScrollView
	{
		public ScrollViewRenderer() : base(Forms.Context) { }
		public ScrollViewRenderer(Context context) : base(context) { }
		public VisualElement Element { get; private set; }

		public void SetElement(VisualElement element)
		{
			var old = Element;
			Element = element;
			OnElementChanged(new VisualElementChangedEventArgs(old, element));
		}

		protected virtual void OnElementChanged(VisualElementChangedEventArgs e) { }
	}
}
