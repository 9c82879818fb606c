/*
 * Holds the app's constants (ad unit ids, license key parts, purchase ids, preference keys,
 * analytics screen names and service URLs) and static accessors that persist small values through
 * IUserPreference. Each accessor resolves IUserPreference from DependencyService on every call
 * instead of caching it, so the stored value is always the one read or written. The only in-memory
 * state is the cached device record, whose Id mirrors the DeviceId preference. Signature builds
 * the footer that DisplayHelper.GetStringForShare appends to shared text.
 */
using System;
using Xamarin.Forms;
using SolleZa.Interfaces;
using SolleZa.Resourses;
using SolleZa.Models;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SolleZa.Common
{
	/// <summary>
	/// App constants, preference keys, service URLs and accessors over IUserPreference.
	/// </summary>
	public class Global
	{
		public const string BannerId = "YOUR_IOS_BANNER_AD_UNIT_ID";
		public const string InterstitialId = "YOUR_IOS_INTERSTITIAL_AD_UNIT_ID";

		public const string AndroidBannerId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
		public const string AndroidInterstitialId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";

		public const string GoogleAppLicenseKey_1 = "YOUR_LICENSE_KEY_PART_1";
		public const string GoogleAppLicenseKey_2 = "YOUR_LICENSE_KEY_PART_2";
		public const string GoogleAppLicenseKey_3 = "YOUR_LICENSE_KEY_PART_3";
		public const string GoogleAppLicenseKey_4 = "YOUR_LICENSE_KEY_PART_4";
		public const string GoogleAppLicenseKey_5 = "YOUR_LICENSE_KEY_PART_5";

		public const string IAP_Remove_AD_4900 = "remove_ad_4900";
		public const string IAP_Donation_Once_1900 = "donation_once_1900";
		public const string IAP_Donation_Once_3900 = "donation_once_3900";
		public const string IAP_Donation_Once_4900 = "donation_once_4900";
		public const string IAP_Donation_Once_9900 = "donation_once_9900";
		public const string IAP_Donation_Once_29000 = "donation_once_29000";
		public const string IAP_Donation_Once_49000 = "donation_once_49000";
		public const string IAP_Donation_Once_99000 = "donation_once_99000";

		/// <summary>
		/// These key strings name values already stored on devices; renaming one loses what was
		/// saved under it.
		/// </summary>
		public const string Key_HistorySave = "HistorySave";

		public const string Key_UseNmode = "UseNmode";

		public const string Key_PersonCount = "PersonCount";

		public const string Key_UseZeroSkip = "UseZeroSkip";

		public const string Key_ZeroSkipCount = "ZeroSkipCount";

		public const string Key_BankName = "BankName";

		public const string Key_BankAccountNumber = "BankAccountNumber";

		public const string Key_BannerTimestamps = "BannerTimeStamps";

		public const string Key_BannerShowingCount = "BannerShowingCount";

		public const string Key_SaveCalculationProcess = "BankAccountNumber";

		public const string Key_RemoveBanner = "RemoveBanner";

		public const string Key_Uid = "DeviceUID";

		public const string Key_InstalledUtcDate = "InstalledUtcDate";

		public const string Key_DeviceId = "DeviceId";

		public const string Key_ShowedInstructionsView = "ShowedInstructionsView";

		#region currency
		/// <summary>
		/// These three stored key strings carry the "Key_" prefix inside the value itself, unlike
		/// the earlier keys, so the saved name matches the constant name exactly.
		/// </summary>
		public const string Key_RegionName = "Key_RegionName";

		public const string Key_CurrencyPriority = "Key_CurrencyPriority";

		public const string Key_CurrencyRates = "Key_CurrencyRates";
		#endregion currency

		#region Google Analytics
		public const string GA_ID = "YOUR_GA_TRACKING_ID";

		public const string ScreenName_Main = "Main";

		public const string ScreenName_Settings_OptionalFunction = "Settings_OptionalFunction";

		public const string ScreenName_Settings_Settings = "Settings_Settings";

		public const string ScreenName_SmsManager = "SmsManager";

		public const string ScreenName_CurrencyMenu = "CurrencyMenu";

		#endregion

		public const string Key_CurrencyMenuOpened = "Key_CurrencyMenuOpened";

		public const string SiteURL = "http://calculator-site.example";

		public const string DeveloperEmail = "support@calculator-site.example";

		/// <summary>
		/// Cached device record, reloaded from preferences while its Id is 0.
		/// </summary>
		static SolleZa.Models.Device device;

		/// <summary>
		/// URL.SiteURL is a separate field from the Global.SiteURL constant, so editing one leaves
		/// the other and every URL built here unchanged.
		/// </summary>
		public class URL
		{
			public static readonly string SiteURL = "http://calculator-site.example";

			/// <summary>
			/// Signature appends "/" plus a two-letter language code to this value.
			/// </summary>
			public static readonly string CalculatorHome = SiteURL + "/calculator";

			/// <summary>
			/// Path begins and ends with '/', so SiteURL + Path + "sms_bug_reports" joins into a
			/// single well-formed path with no doubled or missing slash.
			/// </summary>
			public static readonly string Path = "/calculator/api/";

			/// <summary>
			/// Device and Currency skip Path and hang directly off the site root.
			/// </summary>
			public static readonly string Device = SiteURL + "/common/api/devices";

			public static readonly string SmsBugReport = SiteURL + Path + "sms_bug_reports";

			public static readonly string AosReceipt = SiteURL + Path + "aos_receipts";

			public static readonly string IosReceipt = SiteURL + Path + "ios_receipts";

			public static readonly string Currency = SiteURL + "/api/currency";

			/// <summary>
			/// Apple receipt verification endpoints, production and sandbox.
			/// </summary>
			public static readonly string VerifyReceiptiOS = "https://buy.itunes.apple.com/verifyReceipt";

			public static readonly string VerifyReceiptiOSTest = "https://sandbox.itunes.apple.com/verifyReceipt";
		}

		/// <summary>
		/// Appended to shared text: a divider, the app name, and the calculator page for the
		/// current language, e.g. ending "/calculator/ko".
		/// </summary>
		public static string Signature()
		{
			// The language here comes from ILocalize, while DigitHelper checks
			// CultureInfo.CurrentCulture, so the footer link and the spelled-out words can follow
			// different sources.
			var appInfo = DependencyService.Get<IAppInfo>();
			var currentCultureInfo = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();

			return string.Format("----------------\n{0}\n{1}", appInfo.ApplicationName(), Global.URL.CalculatorHome + "/" + currentCultureInfo.TwoLetterISOLanguageName);
		}

		/// <summary>
		/// The whole history is kept as one string under a single key, and each save overwrites the
		/// previous one; DisplayHelper.ParseHistory splits it back into "expression = result"
		/// lines.
		/// </summary>
		public static void SaveHistory(string history)
		{
			DependencyService.Get<IUserPreference>().SetString(Key_HistorySave, history);
		}

		public static string GetHistory()
		{
			return DependencyService.Get<IUserPreference>().GetString(Key_HistorySave);
		}

		/// <summary>
		/// The time and the count are written as two separate preference entries, so a reader can
		/// see one updated before the other.
		/// </summary>
		public static void SaveBannerState(DateTime date, long showingCount)
		{
			var userPreference = DependencyService.Get<IUserPreference>();
			// Stored as ticks; see BannerLastTime for the unset case.
			userPreference.SetLong(Key_BannerTimestamps, date.Ticks);
			userPreference.SetLong(Key_BannerShowingCount, showingCount);
		}

		public static DateTime BannerLastTime
		{
			get
			{
				var ticks = DependencyService.Get<IUserPreference>().GetLong(Key_BannerTimestamps);
				// A stored 0 means never saved and maps to DateTime.MinValue.
				if (ticks != 0)
				{
					return new DateTime(ticks);
				}

				return DateTime.MinValue;
			}
		}

		/// <summary>
		/// Assigning this property updates only the count and leaves the stored timestamp as it
		/// was; SaveBannerState writes both.
		/// </summary>
		public static long BannerShowingCount
		{
			get
			{
				return DependencyService.Get<IUserPreference>().GetLong(Key_BannerShowingCount);
			}
			set
			{
				DependencyService.Get<IUserPreference>().SetLong(Key_BannerShowingCount, value);
			}
		}

		/// <summary>
		/// A bool stored under its own key, read fresh from preferences on each access.
		/// </summary>
		public static bool RemoveBanner
		{
			get
			{
				return DependencyService.Get<IUserPreference>().GetBool(Key_RemoveBanner);
			}
			set
			{
				DependencyService.Get<IUserPreference>().SetBool(Key_RemoveBanner, value);
			}
		}

		public static SolleZa.Models.Device Device
		{
			get
			{
				// Id 0 counts as unregistered, so every access re-reads the preference until a
				// nonzero Id exists.
				if (device != null && device.Id != 0)
				{
					return device;
				}

				var userPerferences = DependencyService.Get<IUserPreference>();
				// Only the Id comes back from preferences, so every other field of the rebuilt
				// device keeps its default value.
				device = new SolleZa.Models.Device
				{
					Id = userPerferences.GetInt(Key_DeviceId)
				};

				return device;
			}
			set
			{
				// The assigned device must be non-null, because its Id is read right away to save
				// it.
				device = value;
				// Only the Id is persisted; other fields of the assigned device stay in memory.
				DependencyService.Get<IUserPreference>().SetInt(Key_DeviceId, device.Id);
			}
		}
	}
}
