using System.Globalization;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolleZa.Tests
{
    /// <summary>
    /// Gives the shared library the phone stand-in's platform services and the app's own
    /// dependencies, over a fresh data folder.
    /// </summary>
    public static class SharedTestHost
    {
        public static Host.Phone Init(string culture = "en-US")
        {
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(culture);
            Resourses.AppResources.Culture = null;
            var phone = new Host.Phone(Directory.CreateTempSubdirectory().FullName);
            Xamarin.Forms.Forms.Init(Android.App.Application.Context, null);
            return phone;
        }

        /// <summary>
        /// Forgets the app's process-wide singletons, as a new process would.
        /// </summary>
        public static void NewProcess()
        {
            foreach (var (type, field) in new[] { (typeof(Common.Settings), "_instance"), (typeof(Common.CurrencyManager), "instance"), (typeof(Common.BannerManager), "instance") })
            {
                type.GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            Droid.Helpers.GoogleAdsHelper.AdView = null;
        }

        public static Host.Phone Restart(Host.Phone phone, string activity = null)
        {
            NewProcess();
            var next = new Host.Phone(phone.DataDir);
            next.Start(activity);
            return next;
        }

        /// <summary>
        /// A first run on a new phone, past the instructions, on the main screen.
        /// </summary>
        public static Host.Phone MainScreen()
        {
            NewProcess();
            var phone = Init();
            phone.Start();
            Run(phone, "swipe left", "swipe left", "tap cancelImageButton");
            return phone;
        }

        public static void Run(Host.Phone phone, params string[] lines)
        {
            foreach (var line in lines)
            {
                phone.Run(line);
            }
        }

        public static string Text(Host.Phone phone, string id) => ((Android.Widget.TextView)phone.Find(id)).Text;
    }
}
