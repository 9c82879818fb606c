/*
 * Turns numbers into spoken words built from the localized resource strings, and lays out phone
 * numbers as dash-separated digit groups. NumberToWords and GetEulerStringForHumanReading choose a
 * Korean or a general routine by the current culture's two-letter language name, and the routines
 * call NumberToWords again for each group, so every group goes through the same culture choice. A
 * value whose string form contains 'E' is read digit by digit and then its exponent in words,
 * instead of being grouped. The static unitsMap field holds the ten digit words used by the
 * exponent readers; the number routines build their own local tables.
 */
using SolleZa.Resourses;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SolleZa.Common
{
	public class DigitHelper
	{
		/// <summary>
		/// Indexed by digit value 0 to 9. The exponent readers use its length to accept only the
		/// characters '0' to '9'.
		/// </summary>
		private static string[] unitsMap =
			{
				AppResources.Zero,
				AppResources.One,
				AppResources.Two,
				AppResources.Three,
				AppResources.Four,
				AppResources.Five,
				AppResources.Six,
				AppResources.Seven,
				AppResources.Eight,
				AppResources.Nine
			};

		/// <summary>
		/// Only an exact "ko" language name takes the Korean route; every other culture gets the
		/// grouped thousands form.
		/// </summary>
		public static string NumberToWords(double number_)
		{
			var twoLetterISO = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

			if (twoLetterISO == "ko")
			{
				return NumberToWordsForKorean(number_);
			}

			return NumberToWords_(number_);
		}

		private static string NumberToWords_(double number_)
		{
			// The integer part feeds the grouped words. Fraction digits come from the string form,
			// e.g. 12.05 gives number 12 and fraction "05".
			ulong number = (ulong)Math.Truncate(number_);

			// The invariant culture makes '.' the separator, so the Split below finds the fraction
			// whatever the device culture is.
			var numberStr = number_.ToString(CultureInfo.InvariantCulture);

			var parts = numberStr.Split('.');
			var fraction = "";
			if (parts.Length > 1)
			{
				fraction = parts[1];
			}

			// The zero and sign checks come before the exponent check, so a negative value in
			// exponent form gets the Minus word and then is read through the recursive call on its
			// absolute value.
			if (number_ == 0)
				return AppResources.Zero;
			if (number_ < 0)
				return AppResources.Minus + " " + NumberToWords(Math.Abs(number_));
			string words = "";

			// Very large or very small doubles print as, for example, "1E+16". They are read out
			// digit by digit by the exponent reader rather than grouped.
			if (numberStr.IndexOf('E') >= 0)
			{
				return GetEulerStringForHumanReading(numberStr);
			}

			// Each step divides out one scale, adds its words through a recursive call, and keeps
			// the remainder. For 1234, the thousands step adds the words for 1 and the Thousand
			// resource, and leaves 234. The hundreds step adds the words for 2 and the Hundred
			// resource, and leaves 34.
			if ((number / 1000000000000000) > 0)
			{
				words += NumberToWords(number / 1000000000000000) + " " + AppResources.Quadrillion + " ";
				number %= 1000000000000000;
			}
			if ((number / 1000000000000) > 0)
			{
				words += NumberToWords(number / 1000000000000) + " " + AppResources.Trillion + " ";
				number %= 1000000000000;
			}
			if ((number / 1000000000) > 0)
			{
				words += NumberToWords(number / 1000000000) + " " + AppResources.Billion + " ";
				number %= 1000000000;
			}
			if ((number / 1000000) > 0)
			{
				words += NumberToWords(number / 1000000) + " " + AppResources.Million + " ";
				number %= 1000000;
			}
			if ((number / 1000) > 0)
			{
				words += NumberToWords(number / 1000) + " " + AppResources.Thousand + " ";
				number %= 1000;
			}
			if ((number / 100) > 0)
			{
				words += NumberToWords(number / 100) + " " + AppResources.Hundred + " ";
				number %= 100;
			}
			if (number > 0)
			{
				// The literal "and " joins the last two digits to any group before them, for
				// example before 34 in 1234. It is not taken from the resources.
				if (words != "")
					words += "and ";

				string[] unitsMap =
			    {
				AppResources.Zero,
				AppResources.One,
				AppResources.Two,
				AppResources.Three,
				AppResources.Four,
				AppResources.Five,
				AppResources.Six,
				AppResources.Seven,
				AppResources.Eight,
				AppResources.Nine,
				AppResources.Ten,
				AppResources.Eleven,
				AppResources.Twelve,
				AppResources.Thirteen,
				AppResources.Fourteen,
				AppResources.Fifteen,
				AppResources.Sixteen,
				AppResources.Seventeen,
				AppResources.Eighteen,
				AppResources.Nineteen
			     };

				string[] tensMap =
			    {
				AppResources.Zero,
				AppResources.Ten,
				AppResources.Twenty,
				AppResources.Thirty,
				AppResources.Forty,
				AppResources.Fifty,
				AppResources.Sixty,
				AppResources.Seventy,
				AppResources.Eighty,
				AppResources.Ninety
			     };
				// Below 20, the number has its own word. Otherwise a tens word is followed
				// straight away by a unit word with no separator between them, so 34 gives the
				// Thirty and Four resources joined together.
				if (number < 20)
					words += unitsMap[number];
				else
				{
					words += tensMap[number / 10];
					if ((number % 10) > 0)
						words += unitsMap[number % 10];
				}
			}

			if (!string.IsNullOrEmpty(fraction))
			{
				// A pure fraction such as 0.5 has produced no words so far, so the Zero word is
				// added before the Point word.
				if (Math.Truncate(number_) == 0)
					words += AppResources.Zero;

				words += " " + AppResources.Point;

				string[] unitsMap =
			    {
				AppResources.Zero,
				AppResources.One,
				AppResources.Two,
				AppResources.Three,
				AppResources.Four,
				AppResources.Five,
				AppResources.Six,
				AppResources.Seven,
				AppResources.Eight,
				AppResources.Nine
			     };
				foreach (var c in fraction.ToCharArray())
				{
					// Subtracting 48, the code of '0', gives the digit value. Any other character
					// falls outside 0 to 9 and is skipped.
					var digit = c - 48;
					if ((0 <= digit && digit < unitsMap.Length))
					{
						words += " " + unitsMap[digit];
					}
				}
			}

			return words;
		}


		/// <summary>
		/// The groups are ten thousand, a hundred million and a trillion, named by the Zero4, Zero8
		/// and Zero12 resources. The thousand and hundred words attach with no space, and the
		/// fraction digits are joined without spaces.
		/// </summary>
		public static string NumberToWordsForKorean(double number_)
		{
			long number = (long)Math.Truncate(number_);

			// This uses the current culture's formatting, unlike the invariant form in the general
			// routine, so the '.' split depends on that culture's decimal separator.
			var numberStr = number_.ToString();

			var parts = numberStr.Split('.');
			var fraction = "";
			if (parts.Length > 1)
			{
				fraction = parts[1];
			}

			if (number_ == 0)
				return AppResources.Zero;
			if (number_ < 0)
				return AppResources.Minus + " " + NumberToWords(Math.Abs(number_));
			string words = "";

			if (numberStr.IndexOf('E') >= 0)
			{
				return GetEulerStringForHumanReading(number_.ToString());
			}

			// For 123456789, the 10^8 step adds the words for 1 and Zero8. The 10^4 step adds the
			// words for 2345 and Zero4. The rest, 6789, goes through thousands, hundreds and the
			// last two digits.
			if ((number / 1000000000000) > 0)
			{
				words += NumberToWords(number / 1000000000000) + AppResources.Zero12 + " ";
				number %= 1000000000000;
			}

			if ((number / 100000000) > 0)
			{
				words += NumberToWords(number / 100000000) + AppResources.Zero8 + " ";
				number %= 100000000;
			}

			if ((number / 10000) > 0)
			{
				words += NumberToWords(number / 10000) + AppResources.Zero4 + " ";
				number %= 10000;
			}

			if ((number / 1000) > 0)
			{
				words += NumberToWords(number / 1000) + AppResources.Thousand;
				number %= 1000;
			}
			if ((number / 100) > 0)
			{
				words += NumberToWords(number / 100) + AppResources.Hundred;
				number %= 100;
			}
			if (number > 0)
			{
				string[] unitsMap =
			    {
				AppResources.Zero,
				AppResources.One,
				AppResources.Two,
				AppResources.Three,
				AppResources.Four,
				AppResources.Five,
				AppResources.Six,
				AppResources.Seven,
				AppResources.Eight,
				AppResources.Nine,
				AppResources.Ten,
				AppResources.Eleven,
				AppResources.Twelve,
				AppResources.Thirteen,
				AppResources.Fourteen,
				AppResources.Fifteen,
				AppResources.Sixteen,
				AppResources.Seventeen,
				AppResources.Eighteen,
				AppResources.Nineteen
			     };

				string[] tensMap =
			    {
				AppResources.Zero,
				AppResources.Ten,
				AppResources.Twenty,
				AppResources.Thirty,
				AppResources.Forty,
				AppResources.Fifty,
				AppResources.Sixty,
				AppResources.Seventy,
				AppResources.Eighty,
				AppResources.Ninety
			     };
				if (number < 20)
					words += unitsMap[number];
				else
				{
					words += tensMap[number / 10];
					if ((number % 10) > 0)
						words += unitsMap[number % 10];
				}
			}

			if (!string.IsNullOrEmpty(fraction))
			{
				if (Math.Truncate(number_) == 0)
					words += AppResources.Zero;

				words += AppResources.Point;

				string[] unitsMap =
			    {
				AppResources.Zero,
				AppResources.One,
				AppResources.Two,
				AppResources.Three,
				AppResources.Four,
				AppResources.Five,
				AppResources.Six,
				AppResources.Seven,
				AppResources.Eight,
				AppResources.Nine
			     };
				foreach (var c in fraction.ToCharArray())
				{
					var digit = c - 48;
					if ((0 <= digit && digit < unitsMap.Length))
					{
						words += unitsMap[digit];
					}
				}
			}

			return words;
		}

		/// <summary>
		/// This uses fixed English words with a hyphen between the tens and units, such as
		/// "Twenty-Four". The fraction is dropped by the cast to long. The recursive calls go
		/// through NumberToWords, so the words for each group come from the resources and follow
		/// the culture choice.
		/// </summary>
		public static string NumberToWordsOrigin(double number_)
		{
			long number = (long)number_;

			if (number == 0)
				return "Zero";
			if (number < 0)
				return "Minus " + NumberToWords(Math.Abs(number));
			string words = "";

			if ((number / 1000000000000000) > 0)
			{
				words += NumberToWords(number / 1000000000000000) + " " + "Quadrillion" + " ";
				number %= 1000000000000000;
			}
			if ((number / 1000000000000) > 0)
			{
				words += NumberToWords(number / 1000000000000) + " " + "Trillion" + " ";
				number %= 1000000000000;
			}
			if ((number / 1000000000) > 0)
			{
				words += NumberToWords(number / 1000000000) + " " + "Billion" + " ";
				number %= 1000000000;
			}
			if ((number / 1000000) > 0)
			{
				words += NumberToWords(number / 1000000) + " " + "Million" + " ";
				number %= 1000000;
			}
			if ((number / 1000) > 0)
			{
				words += NumberToWords(number / 1000) + " " + "Thousand" + " ";
				number %= 1000;
			}
			if ((number / 100) > 0)
			{
				words += NumberToWords(number / 100) + " " + "Hundred" + " ";
				number %= 100;
			}
			if (number > 0)
			{
				if (words != "")
					words += "and ";

				string[] unitsMap =
			    {
				"Zero",
				"One",
				"Two",
				"Three",
				"Four",
				"Five",
				"Six",
				"Seven",
				"Eight",
				"Nine",
				"Ten",
				"Eleven",
				"Twelve",
				"Thirteen",
				"Fourteen",
				"Fifteen",
				"Sixteen",
				"Seventeen",
				"Eighteen",
				"Nineteen"
			     };

				string[] tensMap =
			    {
				"Zero",
				"Ten",
				"Twenty",
				"Thirty",
				"Forty",
				"Fifty",
				"Sixty",
				"Seventy",
				"Eighty",
				"Ninety"
			     };
				if (number < 20)
					words += unitsMap[number];
				else
				{
					words += tensMap[number / 10];
					if ((number % 10) > 0)
						words += "-" + unitsMap[number % 10];
				}
			}

			return words;
		}

		/// <summary>
		/// Walks the exponent string one character at a time. Mantissa digits and the decimal point
		/// become words, 'E' adds "^" and switches the walk to collecting exponent digits, and a
		/// '+' sign is skipped. For "1.5E+20", the text becomes the One, Point and Five words, then
		/// "^", then NumberToWords(20).
		/// </summary>
		private static string GetEulerStringForHumanReading_(string numberStr)
		{
			string text = "";

			char[] array = numberStr.ToCharArray();

			bool hat = false;
			string exp = "";

			for (int i = 0; i < array.Length; i++)
			{
				char c = array[i];

				int digit = c - 48;
				if ((0 <= digit && digit < unitsMap.Length))
				{
					if (hat)
					{
						exp += c.ToString();
					}
					else
					{
						text += unitsMap[digit] + " ";
					}
				}
				else if (c == '.')
				{
					text += AppResources.Point + " ";
				}
				else if (c == 'E')
				{
					text += "^";
					hat = true;
				}
				else if (c == '-')
				{
					// A '-' adds the Minus word where it appears. After 'E' this marks a negative
					// exponent, so "1E-05" reads One, ^, Minus, then the words for 5, because the
					// leading zero is lost by the parse.
					text += AppResources.Minus + " ";
				}
			}

			if (!string.IsNullOrEmpty(exp))
			{
				var exponent = double.Parse(exp);
				text += NumberToWords(exponent);
			}

			return text;
		}

		/// <summary>
		/// This follows the same walk as the general reader, except that the mantissa digit words
		/// and the Point word are joined without spaces.
		/// </summary>
		private static string GetEulerStringForHumanReadingForKorean(string numberStr)
		{
			string text = "";

			char[] array = numberStr.ToCharArray();

			bool hat = false;
			string exp = "";

			for (int i = 0; i < array.Length; i++)
			{
				char c = array[i];

				int digit = c - 48;
				if ((0 <= digit && digit < unitsMap.Length))
				{
					if (hat)
					{
						exp += c.ToString();
					}
					else
					{
						text += unitsMap[digit];
					}
				}
				else if (c == '.')
				{
					text += AppResources.Point;
				}
				else if (c == 'E')
				{
					text += "^";
					hat = true;
				}
				else if (c == '-')
				{
					text += AppResources.Minus + " ";
				}
			}

			if (!string.IsNullOrEmpty(exp))
			{
				var exponent = double.Parse(exp);
				text += NumberToWords(exponent);
			}

			return text;
		}

		public static string GetEulerStringForHumanReading(string numberStr)
		{
			var twoLetterISO = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
			if (twoLetterISO == "ko")
			{
				return GetEulerStringForHumanReadingForKorean(numberStr);
			}

			return GetEulerStringForHumanReading_(numberStr);
		}

		/// <summary>
		/// Non-digits are removed first, so any spacing or punctuation in the input is accepted.
		/// For example, "+82 10-1234-5678" gives "821012345678", which becomes "01012345678" and is
		/// returned as "010-1234-5678". A length that no case matches is returned as bare digits.
		/// </summary>
		public static string PhoneNumber(string value, string twoLetterCountryCode = "ko")
		{
			if (twoLetterCountryCode == "ko")
			{
				// 숫자만 골라내기
				value = new Regex(@"\D").Replace(value, string.Empty);

				// 국제전화 거는 상황을 대비해 82를 없애고 국내 번호의 0을 붙입니다
				if (value.StartsWith("82"))
					value = "0" + value.Substring(2);

				// 1588 같은 상담센터 번호는 8자리
				if (value.Length == 8)
				{
					return string.Format("{0}-{1}", value.Substring(0, 4), value.Substring(4));
				}

				// 02로 시작하는 서울 지역번호는 유일하게 02로 시작하니까요
				if (value.StartsWith("02"))
				{
					if (value.Length == 9)
					{
						// A 9-digit Seoul number splits 2-3-4 and a 10-digit one splits 2-4-4. Any
						// other "02" length falls through to the check for more than 11 digits.
						return string.Format("{0}-{1}-{2}", value.Substring(0, 2), value.Substring(2, 3), value.Substring(5));
					}

					if (value.Length == 10)
					{
						return string.Format("{0}-{1}-{2}", value.Substring(0, 2), value.Substring(2, 4), value.Substring(6));
					}
				}
				else
				{
					// 0505; 050으로 바뀌어가는 추세... 결국... 0505는 어디로 가는 것일까요..
					// (010 핸드폰 010-xxxx-xxxx 이구요)
					// (0502 선불폰 050x-1234-5678)
					// (지역번호 031-123-5678)
					// (지역번호 031-1234-5678)
					if (value.Length == 10)
					{
						return string.Format("{0}-{1}-{2}", value.Substring(0, 3), value.Substring(3, 3), value.Substring(6));
					}
					else if (value.Length == 11)
					{
						return string.Format("{0}-{1}-{2}", value.Substring(0, 3), value.Substring(3, 4), value.Substring(7));
					}
				}

				// Over 11 digits, from either branch, the first seven digits are split 3-4 and the
				// rest is kept whole as the last group.
				if (value.Length > 11)
				{
					return string.Format("{0}-{1}-{2}", value.Substring(0, 3), value.Substring(3, 4), value.Substring(7));
				}
			}
			else
			{
				//남미 유럽같은 곳은 몰라서 통일
				// 숫자만 골라내기
				value = new Regex(@"\D").Replace(value, string.Empty);

				// Every leading '1' is removed, not just one, so "1-555-123-4567" becomes
				// "5551234567" and then "555-123-4567".
				value = value.TrimStart(new[] { '1' });


				// Laid out from the digit string itself, so a leading 0 stays.
				if (value.Length == 7)
				{
					return string.Format("{0}-{1}", value.Substring(0, 3), value.Substring(3));
				}
				else if (value.Length == 10)
				{
					return string.Format("{0}-{1}-{2}", value.Substring(0, 3), value.Substring(3, 3), value.Substring(6));
				}
				else if (value.Length > 10)
				{
					// Digits past ten follow after a space, e.g. twelve digits become "555-123-4567 89".
					return string.Format("{0}-{1}-{2} {3}", value.Substring(0, 3), value.Substring(3, 3), value.Substring(6, 4), value.Substring(10));
				}
			}

			return value;
		}

	}
}
