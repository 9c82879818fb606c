/*
 * Looks up ISO 3166 region data from the cultures the runtime knows. GetCountriesByIso3166 builds
 * a deduplicated list sorted by English name. GetCountry and GetCountryForCurrency search that
 * list case-insensitively and return null on no match. Each lookup rebuilds the whole list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SolleZa.Droid.Helpers
{
	public class LocalizingHelper
	{
		/// <summary>
		/// "usa" becomes "USA", matches the region whose three-letter code is USA and gives "US";
		/// an unknown code gives null, any other length throws.
		/// </summary>
		public static string ConvertThreeLetterNameToTwoLetterName(string name)
		{
			if (name.Length != 3)
			{
				throw new ArgumentException("name must be three letters.");
			}

			name = name.ToUpper();
			return CultureInfo.GetCultures(CultureTypes.SpecificCultures)
				.Where(x => new RegionInfo(x.Name).ThreeLetterISORegionName.ToUpper() == name)
				.Select(x => new RegionInfo(x.Name).TwoLetterISORegionName)
				.FirstOrDefault();
		}

		// http://stackoverflow.com/questions/11275362/how-to-get-all-countries-from-regioninfogetcultures
		public static List<RegionInfo> GetCountriesByIso3166()
		{
			var lstCountries = new List<RegionInfo>();

			foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
			{
				var ri = new RegionInfo(ci.Name);

				// Several cultures share one region (en-US and es-US both map to US), so only the
				// first is kept.
				if (lstCountries.Count(p => p.Name == ri.Name) == 0)
				{
					Console.WriteLine(ri.ThreeLetterISORegionName);
					lstCountries.Add(ri);
				}
			}

			return lstCountries.OrderBy(p => p.EnglishName).ToList();
		}


		public static RegionInfo GetCountry(string twoOrthreeISOLetter)
		{
			// Any length other than 2 is searched as a three-letter code.
			if (twoOrthreeISOLetter.Length == 2)
				return GetCountriesByIso3166().Find(ri => ri.TwoLetterISORegionName.ToLower() == twoOrthreeISOLetter.ToLower());
			else
				return GetCountriesByIso3166().Find(ri => ri.ThreeLetterISORegionName.ToLower() == twoOrthreeISOLetter.ToLower());
		}

		public static RegionInfo GetCountryForCurrency(string currencyThreeLetter)
		{
			// Many countries share one currency, so this returns the first by English name.
			return GetCountriesByIso3166().Find(ri => ri.ISOCurrencySymbol.ToLower() == currencyThreeLetter.ToLower());
		}
	}
}
