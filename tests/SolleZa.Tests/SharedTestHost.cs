using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using SolleZa.Interfaces;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolleZa.Tests
{
    /// <summary>
    /// In-memory doubles for the interfaces the shared library asks DependencyService for.
    /// </summary>
    public static class SharedTestHost
    {
        static bool registered;

        public static void Init(string culture = "en-US")
        {
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(culture);
            Resourses.AppResources.Culture = null;
            if (registered)
            {
                MemoryPreference.Values.Clear();
                return;
            }
            registered = true;
            Device.PlatformServices = new TestPlatformServices();
            DependencyService.Register<IUserPreference, MemoryPreference>();
            DependencyService.Register<IGA, NullGA>();
            DependencyService.Register<ILocalize, CurrentLocalize>();
            DependencyService.Register<IAppInfo, TestAppInfo>();
        }

        public class MemoryPreference : IUserPreference
        {
            public static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
            T Get<T>(string key, T fallback) => Values.TryGetValue(key, out var v) ? (T)v : fallback;
            public void SetString(string key, string value) => Values[key] = value;
            public string GetString(string key) => Get(key, "");
            public void SetInt(string key, int value) => Values[key] = value;
            public int GetInt(string key) => Get(key, 0);
            public void SetLong(string key, long value) => Values[key] = value;
            public long GetLong(string key) => Get(key, 0L);
            public void SetBool(string key, bool value) => Values[key] = value;
            public bool GetBool(string key) => Get(key, false);
        }

        public class NullGA : IGA
        {
            public void SendScreen(string screenName) { }
            public void SendAction(string category, string action, string label) { }
        }

        public class CurrentLocalize : ILocalize
        {
            public CultureInfo GetCurrentCultureInfo() => CultureInfo.CurrentUICulture;
            public void SetLocale(CultureInfo ci) { }
        }

        public class TestAppInfo : IAppInfo
        {
            public string AppVersion() => "1.0";
            public int Width() => 720;
            public int Height() => 1280;
            public string ApplicationName() => "SolleZa";
            public DateTime InstalledDate() => new DateTime(2026, 1, 1);
            public string UID() => "uid";
            public string PackageName() => "solleza";
        }

        class TestPlatformServices : Xamarin.Forms.Internals.IPlatformServices
        {
            public bool IsInvokeRequired => false;
            public string RuntimePlatform => "Test";
            public void BeginInvokeOnMainThread(Action action) => action();
            public Xamarin.Forms.Internals.Ticker CreateTicker() => null;
            public System.Reflection.Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
            public string GetHash(string input) => input;
            public string GetMD5Hash(string input) => input;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
            public Task<System.IO.Stream> GetStreamAsync(Uri uri, System.Threading.CancellationToken cancellationToken) => null;
            public Xamarin.Forms.Internals.IIsolatedStorageFile GetUserStoreForApplication() => null;
            public void OpenUriAction(Uri uri) { }
            public void StartTimer(TimeSpan interval, Func<bool> callback) { }
            public void QuitApplication() { }
            public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
            public Color GetNamedColor(string name) => Color.Default;
        }
    }
}
