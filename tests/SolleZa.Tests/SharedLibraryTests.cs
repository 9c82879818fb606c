/*
 * Tests the shared calculator, display, SMS, currency and wire-encoding code by driving each
 * through its public calls and checking the exact text or value it gives back. Every test uses the
 * same Settings.Instance, so the constructor resets it before each test, and a test that needs
 * other settings sets them first. Typed builds a calculator from a key string, and the tests then
 * read the result through Calculate.
 */
using System.Collections.Generic;
using SolleZa.Common;
using SolleZa.Models;
using Xunit;

namespace SolleZa.Tests
{
    public class SharedLibraryTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test. Settings are
        /// loaded first and then zero skip and split mode are turned off, so that values a test
        /// gives in are shown as they are.
        /// </summary>
        public SharedLibraryTests()
        {
            SharedTestHost.Init();
            Settings.Instance.Load();
            Settings.Instance.UseZeroSkip = false;
            Settings.Instance.UseNmode = false;
        }

        /// <summary>
        /// Fails the test at once if any key in the string is refused, so later checks never run on
        /// a half-typed expression.
        /// </summary>
        static ActionContainer Typed(string keys)
        {
            var container = new ActionContainer();
            Assert.True(container.AddExpression(keys));
            return container;
        }

        [Fact]
        public void CalculatesWithPrecedenceBracketsPercentSignAndDelete()
        {
            // Multiplication goes first: 3×2.5 = 7.5, and 12 + 7.5 = 19.5.
            Assert.Equal(19.5, Typed("12+3×2.5").Calculate().Value);
            Assert.Equal(30, Typed("(12+3)×2").Calculate().Value);
            // A percent stands for value/100 here: 50% becomes 0.5 and adds to 100, giving 100.5.
            Assert.Equal(100.5, Typed("100+50%").Calculate().Value);
            Assert.Equal(0.05, Typed("(2+3)%").Calculate().Value, 10);
            Assert.Equal(8, Typed("5-(-3)").Calculate().Value);
            // Runs left to right: 6÷-(3) = -2, and -2×2 = -4.
            Assert.Equal(-4, Typed("6÷-(3)×2").Calculate().Value);

            var negated = Typed("12+3");
            negated.AddOperator("positive_or_negative");
            Assert.Equal("-(12+3)", negated.Calculate().ExpressionString);
            Assert.Equal(-15, negated.Calculate().Value);

            var deleted = Typed("2×3+45");
            // Removes only the last digit, so 45 becomes 4 and 2×3+4 = 10.
            deleted.DeleteLastNode();
            Assert.Equal(10, deleted.Calculate().Value);

            // A ")" typed with no "(" gets one at the front, and deleting it takes both away.
            var closed = Typed("2+3)");
            Assert.Equal("(2+3)", closed.Calculate().ExpressionString);
            closed.DeleteLastNode();
            Assert.Equal("2+3", closed.Calculate().ExpressionString);

            // Deleting a ")" leaves the user's own "(" open; a deleted "(" is no longer pending.
            var reopened = Typed("2×(3+4)");
            reopened.DeleteLastNode();
            reopened.AddOperator(")");
            Assert.Equal("2×(3+4)", reopened.Calculate().ExpressionString);
            var unopened = Typed("2+(");
            unopened.DeleteLastNode();
            unopened.AddExpression("3)");
            Assert.Equal("(2+3)", unopened.Calculate().ExpressionString);

            // Division by zero is reported through ThrowedException rather than thrown.
            Assert.True(Typed("1÷0").Calculate().ThrowedException);
            // A letter is refused, so AddExpression returns false.
            Assert.False(new ActionContainer().AddExpression("1+a"));
        }

        [Fact]
        public void ExpressionSurvivesSaveAndRestore()
        {
            var container = Typed("12+3)×2");
            var restored = new ActionContainer();
            // Rebuilds a fresh container from the JSON alone. The automatic "(" for the lone ")"
            // must survive this, and the last node must still be a number so that further typing
            // carries on.
            restored.SetJson(container.ToJson());

            Assert.Equal("(12+3)×2", restored.Calculate().ExpressionString);
            Assert.Equal(30, restored.Calculate().Value);
            Assert.True(restored.LastNode() is Operand);
        }

        [Fact]
        public void ResultTextAppliesZeroSkipAndSplit()
        {
            Settings.Instance.CurrencyInfo = new CurrencyInfo { ISOCurrencySymbol = "KRW", CurrencySymbol = "₩", RegionName = "KR" };
            Settings.Instance.UseZeroSkip = true;
            Settings.Instance.ZeroSkipCount = 3;
            Settings.Instance.UseNmode = true;
            Settings.Instance.PersonCount = 3;

            // Zero skip adds three zeros, so 10 becomes 10,000, and splitting it among 3 people
            // gives 3,333.33…. The text shows each share rounded up to ₩3,334, while the words
            // keep two decimals.
            DisplayHelper.GetCalculatedResult(10, out var text, out var words);

            Assert.Equal("10,000 (Each ₩3,334)", text);
            Assert.StartsWith("Each Three Thousand Three Hundred and Thirty Three Point Three Three", words);
        }

        [Fact]
        public void NumbersAreSpelledInEnglishAndKorean()
        {
            // 21047 has no hundreds, so "and" comes straight before the tens.
            Assert.Equal("Twenty One Thousand and Forty Seven", DigitHelper.NumberToWords(21047));

            // A phone that writes 1,5 for one and a half still calculates, shows and spells the fraction.
            SharedTestHost.Init("de-DE");
            DisplayHelper.GetCalculatedResult(Typed("50%+1.25").Calculate().Value, out var text, out var words);
            // 0.5 + 1.25 = 1.75 is shown with a point even under a culture that uses a comma for
            // decimals.
            Assert.Equal("1.75", text);
            Assert.Equal("One Point Seven Five", words);

            SharedTestHost.Init("ko-KR");
            // Korean groups digits in fours: 1 is read in the 억 group, 2345 in the 만 group and
            // 6789 alone, with a space between groups.
            Assert.Equal("일억 이천삼백사십오만 육천칠백팔십구", DigitHelper.NumberToWords(123456789));
        }

        [Fact]
        public void KoreanCardSmsBecomesASum()
        {
            Settings.Instance.CurrencyInfo = new CurrencyInfo { ISOCurrencySymbol = "KRW", CurrencySymbol = "₩", RegionName = "KR" };
            var sms = "[Web발신]\nKB국민카드 1*2*\n홍*동님\n12/06 21:26\n90,000원\nG마켓\n누적 856,517원";

            var parser = new SmsParser();
            Assert.True(parser.Parse(sms));
            // The charge is picked instead of the later cumulative total, and its grouping comma
            // is dropped.
            Assert.Equal("90000", parser.CreateExpression());

            // An amount with cents found inside a message keeps its decimal point.
            Settings.Instance.CurrencyInfo = new CurrencyInfo { ISOCurrencySymbol = "USD", CurrencySymbol = "$", RegionName = "US" };
            parser = new SmsParser();
            Assert.True(parser.Parse("The balance of account no.123456789 as at 17/10/11 is SGD 1,250.00. To amend your alerts"));
            // The amount is found even though the message's currency is not the one set in
            // Settings.
            Assert.Equal("1250.00", parser.CreateExpression());
        }

        [Fact]
        public void CurrencyConvertsFromNonUsdBase()
        {
            Settings.Instance.CurrencyInfos = new List<CurrencyInfo>
            {
                new CurrencyInfo { ISOCurrencySymbol = "KRW" },
                new CurrencyInfo { ISOCurrencySymbol = "USD" },
                new CurrencyInfo { ISOCurrencySymbol = "JPY" },
            };
            // Rates are quoted from USD, so a KRW amount first goes through USD: 13000 / 1300 = 10
            // USD, and 10 × 130 = 1300 JPY.
            CurrencyManager.Instance.SetCurrencyRates(new List<CurrencyRate>
            {
                new CurrencyRate { Id = "USDKRW", Rate = 1300 },
                new CurrencyRate { Id = "USDJPY", Rate = 130 },
            });

            var values = CurrencyManager.Instance.GetCurrencyValues(new CurrencyInfo { ISOCurrencySymbol = "KRW" }, 13000);

            Assert.Equal(10, values["USD"].TranslatedMoney, 6);
            Assert.Equal(1300, values["JPY"].TranslatedMoney, 6);
            // The rate given is per unit of the source currency: 130 / 1300 = 0.1 JPY for each
            // KRW.
            Assert.Equal(0.1, values["JPY"].Rate, 6);
        }

        [Fact]
        public void WireEncodingRoundTripsAndRejectsForeignAuth()
        {
            var report = new SmsBugReport { DeviceId = 7, Sms = "xx,xxx원 카드" };
            var body = report.GetEncryptedJson(out var auth);

            // The field name must not appear in the body, so the encoded form hides the keys as
            // well as the values.
            Assert.DoesNotContain("sms", body);
            var decoded = BaseModel.GetDecryptedResponse(body, auth);
            Assert.Equal(7L, decoded["device_id"]);
            Assert.Equal("xx,xxx원 카드", decoded["sms"]);

            new Device { Id = 1 }.GetEncryptedJson(out var otherAuth);
            // A body can only be read back with the auth value made with it, and any other auth
            // gives null.
            Assert.Null(BaseModel.GetDecryptedResponse(body, otherAuth));

            var cipher = new XorCipher();
            Assert.Equal("", cipher.Decrypt(cipher.Encrypt("", 5), 5));
        }
    }
}
