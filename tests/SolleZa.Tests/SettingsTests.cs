/*
 * Checks the settings screens reached from the bottom bar of the native main screen. Settings
 * opens them on the optional-functions tab. Those options change the shown result and the shared
 * text, and they persist after a restart. The purchase tab's remove-ads and donation buttons are
 * answered "unpaid" by the simulated store. The one exception is when PlayStore.PayNext was called
 * for that product first, in which case removing ads disables the banner.
 */
using SolleZa.Common;
using SolleZa.Droid.Helpers;
using SolleZa.Resourses;
using Xamarin.InAppBilling;
using Xunit;
using static SolleZa.Tests.SharedTestHost;

namespace SolleZa.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The phone is returned with SettingsActivity on top and the optional-functions tab
        /// selected.
        /// </summary>
        static Host.Phone Settings()
        {
            var phone = MainScreen();
            Run(phone, "tap LinearLayoutBottom", "choose " + AppResources.Settings);
            return phone;
        }

        [Fact]
        public void BottomBarMenuClosesOrOpensSettingsAndSms()
        {
            var phone = MainScreen();
            Run(phone, "tap LinearLayoutBottom");
            Assert.Contains($"dialog: @drawable/icon_close | {AppResources.Settings} | {AppResources.ManageSms}", phone.Screen());

            Run(phone, "choose @drawable/icon_close");
            Assert.DoesNotContain("dialog:", phone.Screen());
            Assert.Equal("MainActivity", phone.Top.GetType().Name);

            Run(phone, "tap LinearLayoutBottom", "choose " + AppResources.Settings);
            Assert.Contains(AppResources.OptionalFunctions + " [selected]", phone.Screen());

            Run(phone, "back", "tap LinearLayoutBottom", "choose " + AppResources.ManageSms);
            Assert.Equal("SmsActivity", phone.Top.GetType().Name);
        }

        [Fact]
        public void OptionalFunctionsChangeResultAndSharedTextAndSurviveRestart()
        {
            var phone = Settings();
            // Row 4 of the currency spinner is KRW. With zero skip on and skip-count row 2, typing
            // 12 = gives 12,000, and 12,000 / 3 = ₩4,000 each.
            Run(phone, "row currency_spinner 4", "tap useZeroSkipSwitch", "row skipCountSpinner 2",
                "type bankingNameEditText Woori", "type accountNumberEditText 1002-123", "back",
                "tap EditTextPerson", "choose 3", "tap TextViewNumber1", "tap TextViewNumber2", "tap TextViewOperatorEqual");
            Assert.Equal("12,000 (Each ₩4,000)", Text(phone, "TextViewCalculatedResult"));

            Run(phone, "tap TextViewOperatorShare", "choose " + AppResources.PopupMenu_HistoryMenu_Share);
            // The log is joined with real line breaks, while the shared text inside it keeps its
            // escaped \n.
            Assert.Contains($"\\n{AppResources.BankName}: Woori\\n{AppResources.BankAccountNumber}: 1002-123\\n", string.Join("\n", phone.Log));

            phone = Restart(phone);
            Run(phone, "tap TextViewNumber5", "tap TextViewOperatorEqual");
            // 5 becomes 5,000, and 5,000 / 3 ≈ 1,666.67 is shown as ₩1,667.
            Assert.Equal("5,000 (Each ₩1,667)", Text(phone, "TextViewCalculatedResult"));
            Run(phone, "tap LinearLayoutBottom", "choose " + AppResources.Settings);
            var screen = phone.Screen();
            Assert.Contains("[4] KRW (₩) [selected]", screen);
            Assert.Contains("useZeroSkipSwitch:  [on]", screen);
            Assert.Contains("bankingNameEditText: Woori", screen);
        }

        [Fact]
        public void SecondTabPurchasesAnswerUnpaidUnlessPaidAndShowsInstructions()
        {
            var phone = Settings();
            Run(phone, "tap " + AppResources.Settings, "tap removeAdsButton");
            Assert.Contains("billing: remove_ad_4900 unpaid", phone.Log);
            Assert.Contains("toast: " + AppResources.Failure, phone.Log);
            // Each product id is "donation_once_" plus the amount without commas, for example
            // 29,000 gives donation_once_29000.
            foreach (var amount in new[] { "1,900", "3,900", "4,900", "9,900", "29,000", "49,000", "99,000" })
            {
                Run(phone, "tap donationButton", "choose ₩" + amount);
                Assert.Contains("billing: donation_once_" + amount.Replace(",", "") + " unpaid", phone.Log);
            }
            // Unpaid purchases leave the banner flag off and the ad view in place.
            Assert.False(Global.RemoveBanner);
            Assert.NotNull(GoogleAdsHelper.AdView);

            // Closing instructions opened from settings returns to SettingsActivity.
            Run(phone, "tap instructionsButton", "tap cancelImageButton");
            Assert.Equal("SettingsActivity", phone.Top.GetType().Name);

            // Once PayNext is called for the remove-ads product, the same tap must set
            // RemoveBanner, drop the ad view and disable the button.
            PlayStore.PayNext(Global.IAP_Remove_AD_4900);
            Run(phone, "tap removeAdsButton");
            Assert.True(Global.RemoveBanner);
            Assert.Null(GoogleAdsHelper.AdView);
            Assert.Contains("removeAdsButton: Remove ads [disabled]", phone.Screen());
        }
    }
}
