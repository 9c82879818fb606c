using System.Globalization;
using System.Threading;

using SolleZa.Droid.Dependencies;
using SolleZa.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(Localize))]
namespace SolleZa.Droid.Dependencies
{
    /// <summary>
    /// The phone's locale as a .NET culture: "ko_KR" becomes ko-KR. A locale .NET does not know
    /// falls back to its language alone, and then to English.
    /// </summary>
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            var locale = Java.Util.Locale.Default;
            try
            {
                return new CultureInfo(locale.ToString().Replace("_", "-"));
            }
            catch (CultureNotFoundException)
            {
                try
                {
                    return new CultureInfo(locale.Language);
                }
                catch (CultureNotFoundException)
                {
                    return new CultureInfo("en");
                }
            }
        }

        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}
