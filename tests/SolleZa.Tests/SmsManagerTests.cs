/*
 * Drives the SMS screen on a simulated phone through text commands and reads back its screen, log
 * and clipboard file. It covers how the inbox is ordered and shown, copying messages, and each
 * path through the READ_SMS permission request.
 */
using System.IO;
using Android.Views;
using SolleZa.Droid.Helpers;
using Xunit;
using static SolleZa.Tests.SharedTestHost;

namespace SolleZa.Tests
{
    public class SmsManagerTests
    {
        /// <summary>
        /// The simulated phone keeps its clipboard as a file in its data directory.
        /// </summary>
        static string Clipboard(Host.Phone phone) => File.ReadAllText(Path.Combine(phone.DataDir, "clipboard.txt"));

        /// <summary>
        /// Formats dates the same way the list is expected to, in English.
        /// </summary>
        static string Date(long ms) => DateTimeHelper.DateTimeFormatMonDay(DateTimeHelper.JavaTimeStampToDateTime(ms), "en");

        [Fact]
        public void InboxListsNewestFirstAndCopiesCheckedBodies()
        {
            var phone = SharedTestHost.Init();
            Run(phone, "grant READ_SMS", "sms 5551234 1700000000000 first body",
                "sms 15551234567 1700000100000 second body", "sms 5559876543 1700000200000 third body", "sms 0123456789 1690000000000 fourth body");
            phone.Start("SmsActivity");

            var screen = phone.Screen();
            Assert.Contains("[0] 555-987-6543 | " + Date(1700000200000) + " | third body", screen);
            Assert.Contains("[1] 555-123-4567 | " + Date(1700000100000) + " | second body", screen);
            Assert.Contains("[2] 555-1234 | " + Date(1700000000000) + " | first body", screen);
            // This message has the oldest timestamp, so it comes last even though it was added
            // last.
            Assert.Contains("[3] 012-345-6789 | ", screen);
            Assert.DoesNotContain("placeholderTextView", screen);

            Run(phone, "check listView 0", "check listView 2", "menu copy");
            // The bodies of the checked rows are copied in list order, each one followed by a
            // newline.
            Assert.Equal("third body\nfirst body\n", Clipboard(phone));
            Assert.Contains("toast: " + Resourses.AppResources.CompleteCopy, phone.Log);

            Run(phone, "clipboard -", "longrow listView 1");
            // A long press alone leaves the clipboard unchanged until the dialog is confirmed.
            Assert.Equal("-", Clipboard(phone));
            Run(phone, "choose OK");
            // Confirming copies the checked rows, not the row that was long-pressed.
            Assert.Equal("third body\nfirst body\n", Clipboard(phone));

            // A Korean phone shows a number in international form as the national one.
            phone = SharedTestHost.Init("ko-KR");
            Run(phone, "grant READ_SMS", "sms +82212345678 1700000000000 body");
            phone.Start("SmsActivity");
            Assert.Contains("[0] 02-1234-5678 | ", phone.Screen());
        }

        [Fact]
        public void PermissionGrantedDeniedAndRationale()
        {
            // Granted from the question: the empty inbox shows the placeholder.
            var phone = SharedTestHost.Init();
            phone.Start("SmsActivity");
            Run(phone, "grant READ_SMS");
            Assert.Equal(0, ((Android.Widget.ListView)phone.Find("listView")).Count);
            Assert.Equal(ViewStates.Visible, phone.Find("placeholderTextView").Visibility);

            phone = SharedTestHost.Init();
            phone.Start("SmsActivity");
            Run(phone, "deny READ_SMS");
            Assert.Contains("snackbar: " + Resourses.AppResources.Android_SmsPermissionDenied, phone.Log);

            // Denied before: the reason shows first, and its action asks again, then finishes.
            phone = new Host.Phone(phone.DataDir);
            phone.Start("SmsActivity");
            Assert.Contains("snackbar: " + Resourses.AppResources.Android_SmsPermissionRequired + " | " + Resourses.AppResources.OK, phone.Log);
            Run(phone, "choose " + Resourses.AppResources.OK, "choose OK");
            // After the second answer the activity closes and no screen is left open.
            Assert.Null(phone.Top);
        }
    }
}
