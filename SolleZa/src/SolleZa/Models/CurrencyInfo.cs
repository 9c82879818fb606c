/*
 * Holds a region's ISO currency code and symbol, converts them to and from JSON with Json.NET's
 * default settings, and shows them as the code followed by the symbol in parentheses, e.g. "KRW
 * (₩)".
 */
using Newtonsoft.Json;

namespace SolleZa.Models
{
    public class CurrencyInfo
    {
        /// <summary>
        /// Country code as Locale.Default.Country gives it, e.g. "KR".
        /// </summary>
        public string RegionName { get; set; }

        public string ISOCurrencySymbol { get; set; }

        public string CurrencySymbol { get; set; }

        public string Serialize()
        {
            return JsonConvert.SerializeObject(this);
        }

        public static CurrencyInfo Deserialize(string serializedData)
        {
            return JsonConvert.DeserializeObject<CurrencyInfo>(serializedData);
        }

        public override string ToString()
        {
            // A null code or symbol prints as nothing, leaving e.g. " ($)".
            return string.Format("{0} ({1})", ISOCurrencySymbol, CurrencySymbol);
        }
    }
}
