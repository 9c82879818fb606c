/*
 * Gets the current CultureInfo and sets the locale from one.
 */
using System.Globalization;

namespace SolleZa.Interfaces
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();

        void SetLocale(CultureInfo ci);
    }
}
