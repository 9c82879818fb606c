/*
 * Checks the native MainActivity by tapping views by id on a simulated phone. The tests cover
 * expression evaluation and the result in words, N-person splits, and state kept across restarts.
 * They also cover showing the instructions only once and when banner and interstitial ads are
 * requested. Keys taps each space-separated id in order, and Restart swaps in a new phone whose
 * state must survive.
 */
using System.Linq;
using SolleZa.Common;
using SolleZa.Droid.Helpers;
using Xunit;
using static SolleZa.Tests.SharedTestHost;

namespace SolleZa.Tests
{
    public class MainScreenTests
    {
        /// <summary>
        /// Ids are split on single spaces, so an id cannot contain a space, and a doubled space
        /// sends a tap with an empty id.
        /// </summary>
        static void Keys(Host.Phone phone, string keys)
        {
            foreach (var id in keys.Split(' '))
            {
                phone.Run("tap " + id);
            }
        }

        [Fact]
        public void KeypadShowsProcessResultAndWords()
        {
            var phone = MainScreen();
            // TextViewOperatorBlank acts as the decimal point here. The result applies precedence:
            // 12 + 3 × 2.5 = 12 + 7.5 = 19.5.
            Keys(phone, "TextViewNumber1 TextViewNumber2 TextViewOperatorPlus TextViewNumber3 TextViewOperatorMultifly TextViewNumber2 TextViewOperatorBlank TextViewNumber5");

            Assert.Equal("12+3×2.5", Text(phone, "TextViewCalculatedProcess"));
            Assert.Equal("19.5", Text(phone, "TextViewCalculatedResult"));
            Assert.Equal("Nineteen Point Five", Text(phone, "TextViewCalculatedResultLetter"));

            // A digit typed after = starts a new expression instead of extending the old one.
            Keys(phone, "TextViewOperatorEqual TextViewNumber4");
            Assert.Equal("4", Text(phone, "TextViewCalculatedProcess"));

            Keys(phone, "ImageButtonOperatorPositiveOrNegative");
            Assert.Equal("-4", Text(phone, "TextViewCalculatedResult"));
            Keys(phone, "ImageButtonOperatorPositiveOrNegative TextViewNumber0 TextViewOperatorAllClear");
            Assert.Equal("0.4", Text(phone, "TextViewCalculatedResult"));
            Keys(phone, "ImageButtonOperatorDelete");
            Assert.Equal("40", Text(phone, "TextViewCalculatedResult"));
            Keys(phone, "TextViewOperatorDeleteAll");
            Assert.Equal("0", Text(phone, "TextViewCalculatedProcess"));
        }

        [Fact]
        public void SplitAndExpressionSurviveRestart()
        {
            var phone = MainScreen();
            // The 9, 00 and 0 keys enter 9000, and + 3 makes 9003. With 3 people, the asserted
            // result is 9003 / 3 = 3001 each.
            Keys(phone, "TextViewNumber9 TextViewOperatorDoubleZero TextViewNumber0 TextViewOperatorPlus TextViewNumber3");
            Run(phone, "tap EditTextPerson", "choose 3");

            Assert.Equal("9,003 (Each $3,001)", Text(phone, "TextViewCalculatedResult"));
            // Choosing a person count turns on N mode and stores the count in Settings.
            Assert.True(Settings.Instance.UseNmode);
            Assert.Equal(3, Settings.Instance.PersonCount);

            phone = Restart(phone);
            Assert.Equal("9000+3", Text(phone, "TextViewCalculatedProcess"));
            Assert.Equal("9,003 (Each $3,001)", Text(phone, "TextViewCalculatedResult"));
            Assert.Equal("3", Text(phone, "EditTextPerson"));
        }

        [Fact]
        public void InstructionsShowOnceWithCloseOnTheLastPage()
        {
            // A fresh process with no saved state launches straight into the instructions.
            NewProcess();
            var phone = Init();
            phone.Start();
            Assert.Equal("InstructionsActivity", phone.Top.GetType().Name);
            // The close button only appears on the last page, two swipes in.
            Assert.DoesNotContain("cancelImageButton", phone.Screen());

            Run(phone, "swipe left", "swipe left");
            Assert.Contains("cancelImageButton", phone.Screen());
            Run(phone, "tap cancelImageButton");
            Assert.Equal("MainActivity", phone.Top.GetType().Name);

            phone = Restart(phone);
            Assert.DoesNotContain("activity: InstructionsActivity", phone.Log);
        }

        [Fact]
        public void AdsFollowRemovalAndTheInterstitialRules()
        {
            var phone = MainScreen();
            Assert.Contains(phone.Log, l => l.StartsWith("ad request: banner"));

            // The first calculation only starts the clock; a day later the next one asks for an interstitial.
            Keys(phone, "TextViewNumber1 TextViewOperatorPlus TextViewNumber1 TextViewOperatorEqual");
            Assert.DoesNotContain(phone.Log, l => l.StartsWith("ad request: interstitial"));
            // The saved banner state is backdated two days before the restart, so the next
            // calculation finds the day has passed.
            Global.SaveBannerState(System.DateTime.Now.AddDays(-2), 1);
            phone = Restart(phone);
            Keys(phone, "TextViewNumber1 TextViewOperatorPlus TextViewNumber1 TextViewOperatorEqual");
            Assert.Contains(phone.Log, l => l.StartsWith("ad request: interstitial"));

            // Over thirty minutes after the last one, the third calculation asks for one.
            Global.SaveBannerState(System.DateTime.Now.AddMinutes(-31), 0);
            // The state is backdated 31 minutes with a count of 0. Two calculations after the
            // restart ask for nothing, and the third does.
            phone = Restart(phone);
            Keys(phone, "TextViewNumber1 TextViewOperatorEqual TextViewNumber1 TextViewOperatorEqual");
            Assert.DoesNotContain(phone.Log, l => l.StartsWith("ad request: interstitial"));
            Keys(phone, "TextViewNumber1 TextViewOperatorEqual");
            Assert.Contains(phone.Log, l => l.StartsWith("ad request: interstitial"));

            // With the remove-banner preference set, the next launch requests no banner.
            UserPreferenceHelper.SetBool(Global.Key_RemoveBanner, true);
            phone = Restart(phone);
            Assert.DoesNotContain(phone.Log, l => l.StartsWith("ad request: banner"));
        }
    }
}
