using System.Threading.Tasks;
using SolleZa.Common;
using SolleZa.Resourses;
using Xunit;
using static SolleZa.Tests.SharedTestHost;

namespace SolleZa.Tests
{
    public class NativeHistoryTests
    {
        // The host prints line breaks as \n.
        static string Printed(string text) => text.Replace("\n", "\\n");

        [Fact]
        public void HistoryRowsAlternateRestoreAndActFromTheirMenu()
        {
            var phone = MainScreen();
            Assert.Contains("historyPlaceholder: Calculation History", phone.Screen());
            Run(phone, "tap TextViewNumber1", "tap TextViewOperatorPlus", "tap TextViewNumber2", "tap TextViewOperatorEqual",
                "tap TextViewNumber3", "tap TextViewOperatorPlus", "tap TextViewNumber4", "tap TextViewOperatorEqual");
            // Rows alternate between background colours #FF222222 and #FF414141.
            Assert.Contains("[0] 1+2 = | 3 #FF222222\n  [1] 3+4 = | 7 #FF414141", phone.Screen());
            // The bank settings set here are what put the "Bank: KB" line into the e-mail below.
            Settings.Instance.BankName = "KB";
            Settings.Instance.BankAccountNumber = "123-45";

            phone = Restart(phone);
            Assert.Contains("[1] 3+4 = | 7", phone.Screen());
            Assert.DoesNotContain("historyPlaceholder", phone.Screen());

            // Tapping a row or long-tapping it both open that row's menu.
            Run(phone, "row historyListView 1", "choose Copy  3+4 = 7");
            Assert.Contains("clipboard: 3+4 = 7", phone.Log);
            Run(phone, "longrow historyListView 0", "choose Send by e-mail");
            Assert.Contains(phone.Log, l => l.StartsWith(Printed("intent: android.intent.action.SENDTO data=mailto: SUBJECT=Calculation History TEXT=\n\n1+2 =3\n3+4 =7\n\n\nBank: KB\n")) && l.EndsWith(Printed(Global.Signature())));
            Run(phone, "row historyListView 0", "choose Share");
            Assert.Contains(phone.Log, l => l.StartsWith(Printed("intent: android.intent.action.CHOOSER INTENT={android.intent.action.SEND type=text/plain TEXT=\n\n1+2 = 3\n")));

            Run(phone, "row historyListView 0", "choose Remove");
            // After removal, the remaining row moves to index 0 but keeps the colour it had.
            Assert.Contains("[0] 3+4 = | 7 #FF414141", phone.Screen());
            phone = Restart(phone);
            // Removals are saved, so a restart finds one row and then none.
            Assert.Contains("historyListView: 1 rows", phone.Screen());
            Run(phone, "row historyListView 0", "choose Remove all");
            Assert.Contains("historyPlaceholder: Calculation History", phone.Screen());
            phone = Restart(phone);
            Assert.Contains("historyListView: 0 rows", phone.Screen());
        }

        [Fact]
        public void ShareKeyMenuActsOnTheCurrentResult()
        {
            var phone = MainScreen();
            Run(phone, "tap TextViewNumber1", "tap TextViewNumber2", "tap TextViewOperatorPlus", "tap TextViewNumber3", "tap TextViewOperatorShare");
            // The share key's dialog lacks the Remove item that row menus have.
            Assert.Contains("dialog: History | [Copy  12+3 = 15, Send by e-mail, Remove all, Share] | (Cancel)", phone.Screen());
            Run(phone, "choose Copy  12+3 = 15", "tap TextViewOperatorShare", "choose Share");
            Assert.Contains("clipboard: 12+3 = 15", phone.Log);
            Assert.Contains(phone.Log, l => l.Contains(Printed("TEXT=\n\n12+3 = 15\n\n" + Global.Signature())));
        }

        [Fact]
        public async Task DoubleTapPastesNumbersAndCardsAndReportsFailures()
        {
            // An empty rates file is enough here, since the server is only needed for the bug
            // report.
            var (server, app) = await ServerTests.StartServer("{}");
            await using (app)
            {
                var phone = MainScreen();
                Settings.Instance.CurrencyInfo = Settings.Instance.CurrencyInfos.Find(c => c.ISOCurrencySymbol == "KRW");
                // Commas in the clipboard are dropped on paste, so 1234 + 5 = 1239, shown as
                // "1,239".
                Run(phone, "clipboard 1,234+5", "doubletap LayoutTop", "choose " + AppResources.Paste);
                Assert.Equal("1,239", Text(phone, "TextViewCalculatedResult"));

                Run(phone, "clipboard [Web발신] KB국민카드1*2*승인 홍*동님 90,000원 일시불 05/12 12:30 스타벅스", "doubletap LayoutTop", "choose " + AppResources.PasteCard);
                // PasteCard appends the SMS amount, 90,000, as a new term.
                Assert.Equal("1234+5+90000", Text(phone, "TextViewCalculatedProcess"));

                // "hello 12" has no card amount, so parsing fails. After OK, the report stored on
                // the server has its digits masked as x.
                Run(phone, "clipboard hello 12", "doubletap LayoutTop", "choose " + AppResources.PasteCard);
                Assert.Contains("dialog: " + AppResources.Failure, phone.Screen());
                Run(phone, "choose " + AppResources.OK);
                Assert.Equal("hello xx", server.SmsBugReports[0].Sms);
            }
        }
    }
}
