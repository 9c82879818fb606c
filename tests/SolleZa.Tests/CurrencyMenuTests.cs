using System.Threading.Tasks;
using SolleZa.Droid.Helpers;
using SolleZa.Resourses;
using Xunit;
using static SolleZa.Tests.SharedTestHost;

namespace SolleZa.Tests
{
    public class CurrencyMenuTests
    {
        [Fact]
        public async Task SwipeOpensTheMenuOfConvertedValuesFromCachedRates()
        {
            var (server, app) = await ServerTests.StartServer("{\"USDKRW\": 1300, \"USDJPY\": 150}");
            Host.Phone phone;
            await using (app)
            {
                phone = MainScreen();
                Assert.Contains("tooltip: " + AppResources.Tooltip_CurrencyMenuSwipe, phone.Screen());
                // The 1 key and two 00 keys enter 10000. The KRW row checked below then reads 1300
                // × 10,000 = ₩13,000,000.
                Run(phone, "tap TextViewNumber1", "tap TextViewOperatorDoubleZero", "tap TextViewOperatorDoubleZero");
                // No menu list is on screen until the swipe.
                Assert.DoesNotContain("android:list", phone.Screen());

                Run(phone, "swipe left");
                Assert.DoesNotContain(AppResources.Tooltip_CurrencyMenuSwipe, phone.Screen());
                Assert.Contains("KRW | 1300 | ₩13,000,000", phone.Screen());

                // KRW (row 0 under the USD base) becomes the base with a raised priority.
                Run(phone, "row android:list 0");
                Assert.Equal("KRW", Text(phone, "tvName"));
                // The priority map stored in preferences must hold this entry for KRW once the row
                // is picked.
                Assert.Contains("\"KRW\":38", UserPreferenceHelper.GetString("Key_CurrencyPriority"));
                // With KRW as the base, USD is 1/1300 ≈ 0.000769, shown as 0.0008. The 10,000
                // entered is 10,000 / 1300 ≈ 7.69 dollars.
                Assert.Contains("USD | 0.0008 | $7.69", phone.Screen());

                Run(phone, "tap MenuListItemShareButton");
                Assert.Contains("clipboard: $7.69", phone.Log);
                Assert.Contains("toast: " + string.Format(AppResources.ToastCopyToClipboard, "USD", "$7.69"), phone.Log);

                Run(phone, "swipe right");
                Assert.DoesNotContain("android:list", phone.Screen());

                // A restart within 8 hours keeps the cached rates and shows no swipe hint.
                phone = Restart(phone);
                Run(phone, "swipe left");
                // The counter is still 1, so the restarted app asked the server nothing.
                Assert.Equal(1, server.CurrencyRequests);
                Assert.DoesNotContain(AppResources.Tooltip_CurrencyMenuSwipe, phone.Screen());
                Assert.Contains("JPY | 150 | ¥1,500,000", phone.Screen());
            }

            // With the server down the menu still opens, its rows without rates.
            phone = MainScreen();
            // The app was disposed when the using block ended, but HttpClient.DefaultProxy still
            // points at its port, so the rate fetch has nowhere to go.
            Run(phone, "swipe left");
            Assert.Contains("JPY | 0 | ¥0", phone.Screen());
        }
    }
}
