// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init (platform services so DependencyService finds the app's
// [assembly: Dependency] classes, and [assembly: ExportRenderer] registrations), FormsAppCompatActivity showing the
// application's page through a renderer per element, the renderer bases the app's renderers derive from, and the
// page's action sheets and alerts shown as windows the host answers.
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
			// The idiom is always Phone here, while Xamarin.Forms on Android chooses Tablet for
			// screens whose smallest width is 600 dp or more.
			Device.SetIdiom(TargetIdiom.Phone);
			DependencyService.Register<ISystemResourcesProvider, SystemResources>();
			Platform.Android.Platform.Init();
		}

		class SystemResources : ISystemResourcesProvider
		{
			/// <summary>
			/// Returns an empty dictionary, so the Device.Styles keys resolve to nothing here,
			/// unlike Xamarin.Forms, which fills them from the Android theme.
			/// </summary>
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
			/// <summary>
			/// Always Light here, while Xamarin.Forms reads the night mode from the Android
			/// configuration.
			/// </summary>
			public OSAppTheme RequestedTheme => OSAppTheme.Light;
			public void BeginInvokeOnMainThread(Action action) => StandIn.Loop.Post(action);
			public Ticker CreateTicker() => new LoopTicker();
			public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
			public string GetHash(string input) => GetMD5Hash(input);
			public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
			public Color GetNamedColor(string name) => Color.Default;
			public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
			public IIsolatedStorageFile GetUserStoreForApplication() => new Storage();
			/// <summary>
			/// Only passes a description of the VIEW intent to StandIn.Print, while Xamarin.Forms
			/// starts an activity with that intent.
			/// </summary>
			public void OpenUriAction(Uri uri) => StandIn.Print("intent: android.intent.action.VIEW data=" + uri);
			public void QuitApplication() => StandIn.Activities.ToList().ForEach(a => a.Finish());

			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
			{
				var d = StandIn.Metrics.Density;
				int Px(double dp) => double.IsInfinity(dp) || dp * d > int.MaxValue ? int.MaxValue : (int)(dp * d);
				var size = Platform.Android.Platform.GetRenderer(view)?.GetDesiredSize(Px(widthConstraint), Px(heightConstraint)).Request ?? Size.Zero;
				return new SizeRequest(new Size(size.Width / d, size.Height / d));
			}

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
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;
	using AButton = global::Android.Widget.Button;
	using AView = global::Android.Views.View;
	using EditText = global::Android.Widget.EditText;
	using FrameLayout = global::Android.Widget.FrameLayout;
	using HorizontalScrollView = global::Android.Widget.HorizontalScrollView;
	using LinearLayout = global::Android.Widget.LinearLayout;
	using Popup = global::Android.Runtime.Popup;
	using ScrollView = global::Android.Widget.ScrollView;
	using TextView = global::Android.Widget.TextView;
	using ViewGroup = global::Android.Views.ViewGroup;
	using ViewStates = global::Android.Views.ViewStates;

	public interface IVisualElementRenderer
	{
		VisualElement Element { get; }
		AView View { get; }
		void SetElement(VisualElement element);
		SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint);
	}

	// Makes and keeps the renderers: the registered one for an element's type, or a plain group.
	public static class Platform
	{
		static readonly ConditionalWeakTable<VisualElement, IVisualElementRenderer> renderers = new ConditionalWeakTable<VisualElement, IVisualElementRenderer>();
		static readonly object subscriber = new object();

		internal static void Init()
		{
			Registrar.Registered.Register(typeof(Label), typeof(LabelRenderer));
			Registrar.Registered.Register(typeof(Button), typeof(ButtonRenderer));
			Registrar.Registered.Register(typeof(Picker), typeof(PickerRenderer));
			Registrar.Registered.Register(typeof(Xamarin.Forms.ScrollView), typeof(ScrollViewRenderer));
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
			MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, a)
				=> Sheet("actionsheet", a.Title, a.Buttons.Append(a.Destruction).Append(a.Cancel), a.Cancel, a.SetResult));
			MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, a)
				=> Sheet("dialog", a.Title + "\n" + a.Message, new[] { a.Accept, a.Cancel }, a.Cancel, text => a.SetResult(text == a.Accept)));
		}

		// A window with a title and a button per choice; back answers the cancel choice.
		internal static void Sheet(string kind, string title, IEnumerable<string> choices, string cancel, Action<string> answer)
		{
			var context = Forms.Context;
			var root = new LinearLayout(context);
			Popup popup = null;
			var answered = false;
			void Answer(string text)
			{
				if (answered)
					return;
				answered = true;
				StandIn.Close(popup);
				answer(text);
			}
			if (!string.IsNullOrEmpty(title))
				root.AddView(new TextView(context) { Text = title });
			foreach (var choice in choices.Where(c => c != null))
			{
				var button = new AButton(context) { Text = choice };
				button.Click += (s, e) => Answer(choice);
				root.AddView(button);
			}
			popup = new Popup(kind, root, () => Answer(cancel));
			StandIn.Show(popup);
		}

		public static IVisualElementRenderer GetRenderer(VisualElement element)
			=> element != null && renderers.TryGetValue(element, out var renderer) ? renderer : null;

		public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
		{
			var type = Registrar.Registered.GetHandlerType(element.GetType()) ?? typeof(DefaultRenderer);
			var renderer = (IVisualElementRenderer)(type.GetConstructor(new[] { typeof(Context) }) != null
				? Activator.CreateInstance(type, context) : Activator.CreateInstance(type));
			renderers.AddOrUpdate(element, renderer);
			element.IsPlatformEnabled = true;
			renderer.SetElement(element);
			return renderer;
		}

		internal static int Px(double dp) => (int)Math.Round(dp * StandIn.Metrics.Density);

		// Renders the element's children into host and follows them as they come and go (history rows), and
		// the element's visibility and bounds.
		internal static void Follow(VisualElement element, AView view, ViewGroup host, Action layout)
		{
			IEnumerable<VisualElement> Children() => ((IElementController)element).LogicalChildren.OfType<VisualElement>();
			foreach (var child in Children())
				host.AddView(CreateRendererWithContext(child, view.Context).View);
			element.ChildAdded += (s, e) =>
			{
				if (e.Element is VisualElement child)
					host.AddView(CreateRendererWithContext(child, view.Context).View, Children().ToList().IndexOf(child));
			};
			element.ChildRemoved += (s, e) => host.RemoveView(GetRenderer(e.Element as VisualElement)?.View);
			element.PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == VisualElement.IsVisibleProperty.PropertyName)
					view.Visibility = element.IsVisible ? ViewStates.Visible : ViewStates.Gone;
				else if (new[] { "X", "Y", "Width", "Height", "Text" }.Contains(e.PropertyName) && element.Width >= 0)
					layout();
			};
			view.Visibility = element.IsVisible ? ViewStates.Visible : ViewStates.Gone;
		}

		class DefaultRenderer : VisualElementRenderer<VisualElement>
		{
		}
	}

	public class FormsAppCompatActivity : global::Android.Support.V7.App.AppCompatActivity
	{
		bool appeared;

		public static int TabLayoutResource { get; set; }
		public static int ToolbarResource { get; set; }
		public Application Application { get; private set; }

		// Shows the application's page and starts the application.
		protected void LoadApplication(Application application)
		{
			Application.Current = application;
			Application = application;
			var page = application.MainPage;
			SetContentView(Platform.CreateRendererWithContext(page, this).View);
			var d = StandIn.Metrics.Density;
			page.Layout(new Rectangle(0, 0, StandIn.Metrics.WidthPixels / d, StandIn.Metrics.HeightPixels / d));
			application.SendStart();
		}

		protected override void OnResume()
		{
			base.OnResume();
			if (!appeared && Application?.MainPage != null)
			{
				appeared = true;
				Application.MainPage.SendAppearing();
			}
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

	public class VisualElementRenderer<TElement> : FrameLayout, IVisualElementRenderer where TElement : VisualElement
	{
		public VisualElementRenderer() : base(Forms.Context) { }
		public VisualElementRenderer(Context context) : base(context) { }
		public TElement Element { get; private set; }
		public event EventHandler<VisualElementChangedEventArgs> ElementChanged;
		VisualElement IVisualElementRenderer.Element => Element;
		AView IVisualElementRenderer.View => this;
		void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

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
			if (old == null && element != null)
				Platform.Follow(element, this, this, UpdateLayout);
		}

		// Measures and places the view at the element's bounds, as Forms' layout sets them.
		void UpdateLayout()
		{
			int x = Platform.Px(Element.X), y = Platform.Px(Element.Y), w = Platform.Px(Element.Width), h = Platform.Px(Element.Height);
			OnMeasure(w, h);
			Layout(x, y, x + w, y + h);
		}

		protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }
		protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) { }
		/// <summary>
		/// Returns zero for every constraint here, while Xamarin.Forms measures the native view
		/// against the given constraints.
		/// </summary>
		public virtual SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint) => new SizeRequest(Size.Zero);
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

		// A text control is as wide as its longest line and a line is 1.2 text sizes high.
		public override SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
		{
			// The estimate comes from string widths alone, so a line wider than the constraint is
			// capped rather than wrapped onto more lines; Xamarin.Forms measures the native
			// TextView itself.
			if (!(Control is TextView text))
				return base.GetDesiredSize(widthConstraint, heightConstraint);
			var lines = text.Text.Split('\n');
			var width = lines.Max(l => text.Paint.MeasureText(l));
			return new SizeRequest(new Size(Math.Min(widthConstraint, Math.Ceiling(width)), lines.Length * Math.Ceiling(text.Paint.TextSize * 1.2)));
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

	public class ButtonRenderer : ViewRenderer<Button, AButton>
	{
		public ButtonRenderer() { }
		public ButtonRenderer(Context context) : base(context) { }

		protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null && Control == null)
			{
				SetNativeControl(new AButton(Context));
				Control.Click += (s, a) => ((IButtonController)Element).SendClicked();
			}
			if (Control != null && e.NewElement != null)
				Control.Text = e.NewElement.Text;
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == Button.TextProperty.PropertyName)
				Control.Text = Element.Text;
		}
	}

	// The picker shows the chosen item; a tap or Focus() opens the list as a window to choose from.
	public class PickerRenderer : ViewRenderer<Picker, EditText>
	{
		public PickerRenderer() { }
		public PickerRenderer(Context context) : base(context) { }

		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null && Control == null)
			{
				SetNativeControl(new EditText(Context));
				Control.Click += (s, a) => Element.Focus();
				e.NewElement.FocusChangeRequested += OnFocusChangeRequested;
			}
			UpdateText();
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == Picker.SelectedIndexProperty.PropertyName || e.PropertyName == Picker.TitleProperty.PropertyName)
				UpdateText();
		}

		void UpdateText() => Control.Text = Element.SelectedIndex < 0 ? Element.Title : Element.Items[Element.SelectedIndex];

		void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
		{
			e.Result = true;
			if (!e.Focus || Element.IsFocused)
				return;
			var controller = (IElementController)Element;
			controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
			Platform.Sheet("picker", Element.Title, Element.Items, null, item =>
			{
				if (item != null)
					controller.SetValueFromRenderer(Picker.SelectedIndexProperty, Element.Items.IndexOf(item));
				controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
			});
		}
	}

	// A vertical scroll view holds the content's view; a horizontal one holds it in a HorizontalScrollView.
	public class ScrollViewRenderer : ScrollView, IVisualElementRenderer
	{
		public ScrollViewRenderer() : base(Forms.Context) { }
		public ScrollViewRenderer(Context context) : base(context) { }
		public VisualElement Element { get; private set; }
		AView IVisualElementRenderer.View => this;

		public void SetElement(VisualElement element)
		{
			var old = Element;
			Element = element;
			if (old == null && element is Xamarin.Forms.ScrollView scroll)
			{
				ViewGroup host = this;
				if (scroll.Orientation != ScrollOrientation.Vertical)
					AddView(host = new HorizontalScrollView(Context));
				Platform.Follow(element, this, host, () =>
				{
					int x = Platform.Px(Element.X), y = Platform.Px(Element.Y);
					Layout(x, y, x + Platform.Px(Element.Width), y + Platform.Px(Element.Height));
				});
				((IScrollViewController)scroll).ScrollToRequested += OnScrollToRequested;
			}
			OnElementChanged(new VisualElementChangedEventArgs(old, element));
		}

		/// <summary>
		/// Jumps to the target at once whatever ShouldAnimate says, while Xamarin.Forms animates
		/// the scroll when it is asked to.
		/// </summary>
		void OnScrollToRequested(object sender, ScrollToRequestedEventArgs e)
		{
			var controller = (IScrollViewController)Element;
			var to = e.Mode == ScrollToMode.Element
				? controller.GetScrollPositionForElement((VisualElement)e.Element, e.Position) : new Point(e.ScrollX, e.ScrollY);
			ScrollY = Platform.Px(to.Y);
			if (GetChildAt(0) is HorizontalScrollView horizontal)
				horizontal.ScrollX = Platform.Px(to.X);
			controller.SetScrolledPosition(to.X, to.Y);
			controller.SendScrollFinished();
		}

		protected virtual void OnElementChanged(VisualElementChangedEventArgs e) { }
		public SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint) => new SizeRequest(Size.Zero);
	}
}
