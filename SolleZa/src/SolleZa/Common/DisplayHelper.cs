/*
 * Turns a calculated double into the strings the screens show. That means a comma-grouped number,
 * the same value in words through DigitHelper, and, when the per-person mode is on, an amount per
 * person. All of these read from Settings.Instance. The class also splits saved history text into
 * "left = right" pairs for a callback, and builds the text to share, adding bank details when both
 * are set.
 */
using System;
using SolleZa.Resourses;
using System.Text;
using Xamarin.Forms;
using SolleZa.Models;
using SolleZa.Interfaces;

namespace SolleZa.Common
{
	public class DisplayHelper
	{
		public static void ParseHistory(string historyString, Action<string, string> handler)
		{
			if (!string.IsNullOrWhiteSpace(historyString))
			{
				string[] perLines = historyString.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

				foreach (string perLine in perLines)
				{
					if (!string.IsNullOrWhiteSpace(perLine))
					{
						// Empty pieces are removed, so a line with nothing on one side of '=' is
						// skipped. Only the first two pieces go to the handler, so "a=b=c" passes
						// "a" and "b".
						var perItems = perLine.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);

						if ((perItems.Length >= 2))
						{
							if (handler != null)
							{
								handler(perItems[0].Trim(), perItems[1].Trim());
							}
						}
					}
				}
			}
		}

		public static void GetCalculatedResult(double result, out string calcResult, out string calcResultLetter)
		{
			try
			{
				// Zero skip scales the result up before anything is formatted. For example, 12
				// with a count of 3 becomes 12000.
				if (Settings.Instance.UseZeroSkip && Settings.Instance.ZeroSkipCount > 0)
				{
					result = result * Math.Pow(10, Settings.Instance.ZeroSkipCount);
				}

				string nmodeCalcResult = "";

				calcResultLetter = DigitHelper.NumberToWords(result);

				if (Settings.Instance.UseNmode)
				{
					string prefix = AppResources.Each + " ";

					CurrencyInfo currencyInfo = Settings.Instance.CurrencyInfo;
					if (currencyInfo != null)
					{
						prefix = prefix + currencyInfo.CurrencySymbol;
					}
					else
					{
						prefix = prefix + "$";
					}

					double preResult = result / Settings.Instance.PersonCount;
					// The words use the per-person share cut to two decimals, so 10000 over 3
					// people reads as 3333.33. The per-person amount in the text, by contrast,
					// goes through the KRW check.
					calcResultLetter = AppResources.Each + " " + DigitHelper.NumberToWords(Math.Truncate(preResult * 100) / 100);

					//korean won support
					if (currencyInfo != null && currencyInfo.ISOCurrencySymbol == "KRW")
					{
						// For won, the share is rounded up to a whole unit, so 3333.33 becomes
						// 3334.
						preResult = Math.Ceiling(preResult);
					}
					nmodeCalcResult = " (" + prefix + FormatNumberString(preResult, 2) + ")";

				}

				calcResult = FormatNumberString(result) + nmodeCalcResult;
			}
			catch (Exception ex)
			{
				// Any failure is reported through the IGA dependency service with its stack trace.
				// Both outputs are then set to empty strings rather than the exception being
				// thrown.
				DependencyService.Get<IGA>().SendAction("GetCalculatedResult", "ERROR", ex.StackTrace);

				calcResult = "";
				calcResultLetter = "";
			}
		}

		public static string GetStringWithComma(string value)
		{
			StringBuilder builder = new StringBuilder();
			string sign = "";
			char[] array = null;

			// A '-' anywhere in the value makes the first character the sign.
			if (value.IndexOf('-') < 0)
			{
				array = value.ToCharArray();
			}
			else
			{
				sign = value.Substring(0, 1);
				array = value.Substring(1).ToCharArray();
			}

			for (int i = array.Length; i > 0; i--)
			{
				// i counts the digits still to be written, and a comma goes in front of a digit
				// when that count is a multiple of three, except at the start. For "1234567", this
				// gives "1,234,567".
				if (i != array.Length && i % 3 == 0)
				{
					builder.Append(',');
				}
				builder.Append(array[array.Length - i]);
			}

			return sign + builder.ToString();
		}

		public static string FormatNumberString(double value, int roundValue = 0)
		{
			const char decimalSeparator = '.';
			var result = "";

			string numString = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
			var splitResult = numString.Split(decimalSeparator);

			if (splitResult.Length > 1)
			{
				if (roundValue == 0)
				{
					roundValue = splitResult[1].Length;
				}
				// The fraction is cut to roundValue digits only when it has more than two digits.
				// So 3333.3333 with 2 gives "3,333.33", and 2.5 keeps "2.5".
				string fraction = (splitResult[1].Length > 2) ? splitResult[1].Substring(0, roundValue) : splitResult[1];
				result = GetStringWithComma(splitResult[0]) + decimalSeparator + fraction;
			}
			else
			{
				long val;
				if (long.TryParse(numString, out val))
				{
					result = GetStringWithComma(numString);
				}
				else
				{
					// A value that has no '.' and does not parse as a long, such as exponent form
					// like "1E+16", is returned unchanged.
					result = numString;
				}
			}

			return result;
		}

		public static string GetStringForShare(string content)
		{
			string bankInfo = "";
			if (!string.IsNullOrWhiteSpace(Settings.Instance.BankName) && !string.IsNullOrWhiteSpace(Settings.Instance.BankAccountNumber))
			{
				bankInfo = string.Format("\n{0}: {1}\n{2}: {3}", AppResources.BankName, Settings.Instance.BankName, AppResources.BankAccountNumber, Settings.Instance.BankAccountNumber);
			}

			return string.Format("\n\n{0}\n{1}\n{2}", content, bankInfo, Global.Signature());
		}
	}
}
