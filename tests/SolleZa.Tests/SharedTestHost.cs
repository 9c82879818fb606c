using System.Globalization;
using System.IO;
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
    }
}
