/*
 * Drives the Forms calculator page and its renderers through commands sent to a simulated phone.
 * FirstRun starts a new process and applies setup commands, such as a location fix, before
 * OldMainActivity launches. MainPage then swipes to the last instruction page, closes it and
 * denies location, so tests begin on the calculator page. Page reads the page on top of the Forms
 * navigation stack, and Screen pulls one named element's line out of the printed screen. Tests
 * check results through both the screen text and the live Forms elements.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Views;
using Android.Widget;
using SolleZa.Common;
using SolleZa.Controls;
using SolleZa.Droid;
using SolleZa.Droid.Helpers;
using SolleZa.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace SolleZa.Tests
{
    /// <summary>
    /// The Forms front end (OldMainActivity → App → MainPage), jobs 14 to 17, played on the phone.
    /// </summary>
    public class FormsFrontEndTests
    {
        static Host.Phone FirstRun(params string[] setup)
        {
            SharedTestHost.NewProcess();
            var phone = SharedTestHost.Init();
            SharedTestHost.Run(phone, setup);
            phone.Start("OldMainActivity");
            return phone;
        }

        /// <summary>
        /// Two swipes reach the last instruction page, where the close button appears. The Deny
        /// choice answers the location prompt, and DeniedLocationAsksAgainWithReason depends on
        /// that answer.
        /// </summary>
        static Host.Phone MainPage()
        {
            var phone = FirstRun();
            SharedTestHost.Run(phone, "swipe left", "swipe left", "tap cancelImageButton", "choose Deny");
            return phone;
        }

        /// <summary>
        /// The casts throw if the main page is not a NavigationPage with a MainPage on top, so this
        /// is only usable once MainPage has run.
        /// </summary>
        static MainPage Page => (MainPage)((NavigationPage)Xamarin.Forms.Application.Current.MainPage).CurrentPage;

        /// <summary>
        /// Single throws unless exactly one printed line starts with the name and a colon. For
        /// example, "historyContainer: 12+8 = | 20" gives "12+8 = | 20".
        /// </summary>
        static string Screen(Host.Phone phone, string name)
            => phone.Screen().Split('\n').Single(l => l.StartsWith(name + ":")).Substring(name.Length + 1).Trim();

        [Fact]
        public void KeypadPickerSettingsAndShareKeys()
        {
            var phone = MainPage();
            SharedTestHost.Run(phone, "tap 1", "tap 2", "tap +", "tap 8", "tap =");
            Assert.Equal("12+8 = | 20", Screen(phone, "historyContainer"));
            Assert.Equal("20 | Twenty", Screen(phone, "statePanelLayout"));

            // The N key with 2 people splits the 20 into $10 each. Choosing 4 in the picker then
            // gives 20 / 4 = $5.
            SharedTestHost.Run(phone, "tap N", "choose 2");
            Assert.StartsWith("20 (Each $10)", Screen(phone, "statePanelLayout"));
            SharedTestHost.Run(phone, "tap personCountPicker", "choose 4");
            Assert.Equal("4", Screen(phone, "personCountPicker"));
            Assert.StartsWith("20 (Each $5)", Screen(phone, "statePanelLayout"));

            SharedTestHost.Run(phone, "tap ⇪");
            Assert.Equal("actionsheet: History | Copy  12+8 = 20 (Each $5) | Send by e-mail | Remove all | Share | Cancel", phone.Log.Last());
            SharedTestHost.Run(phone, "back", "tap ⚙");
            Assert.Equal("activity: SettingsActivity", phone.Log.Last(l => l.StartsWith("activity:")));
        }

        [Fact]
        public void HistoryRowMenuAndRestart()
        {
            var phone = MainPage();
            // Pressing and releasing a history row opens that row's menu, which has a Remove item
            // that the ⇪ key's sheet lacks.
            SharedTestHost.Run(phone, "tap 1", "tap +", "tap 2", "tap =", "tap 4", "tap ×", "tap 5", "tap =", "press 1+2 =", "release 1+2 =");
            Assert.Equal("actionsheet: History | Copy  1+2 = 3 | Send by e-mail | Remove | Remove all | Share | Cancel", phone.Log.Last());

            SharedTestHost.Run(phone, "choose Copy  1+2 = 3");
            Assert.Equal("clipboard: 1+2 = 3", phone.Log.Last());
            SharedTestHost.Run(phone, "tap 4×5 =", "choose Send by e-mail");
            // The e-mail body writes rows with no space before the result ("=3"), while the shared
            // text below keeps it ("= 20").
            Assert.StartsWith("intent: android.intent.action.SENDTO data=mailto: SUBJECT=Calculation History TEXT=\\n\\n1+2 =3\\n4×5 =20", phone.Log.Last());
            SharedTestHost.Run(phone, "tap 4×5 =", "choose Share");
            Assert.StartsWith("intent: android.intent.action.CHOOSER INTENT={android.intent.action.SEND type=text/plain TEXT=\\n\\n4×5 = 20", phone.Log.Last());
            SharedTestHost.Run(phone, "tap 1+2 =", "choose Remove");
            Assert.Equal("4×5 = | 20", Screen(phone, "historyContainer"));

            // History and the last expression are both reloaded after a restart.
            phone = SharedTestHost.Restart(phone, "OldMainActivity");
            Assert.Equal("4×5 = | 20", Screen(phone, "historyContainer"));
            Assert.Equal("4×5", Screen(phone, "processLabelContainer"));
            SharedTestHost.Run(phone, "tap 4×5 =", "choose Remove all");
            Assert.Equal("", Screen(phone, "historyContainer"));
            Assert.Equal("Calculation History", Screen(phone, "historyPlaceholderLabel"));

            // With 101 rows kept, a new row pushes out the oldest.
            Global.SaveHistory(string.Concat(Enumerable.Range(1, 101).Select(n => $"{n}+0 ={n}\n")));
            phone = SharedTestHost.Restart(phone, "OldMainActivity");
            SharedTestHost.Run(phone, "tap 7", "tap =");
            var rows = Page.FindByName<StackLayout>("historyContainer").Children;
            // The 101 saved rows go from "1+0" to "101+0". Calculating 7 = drops "1+0", leaving
            // "2+0 =" first and "7 =" at index 100. Child 1 of each row is its expression label.
            Assert.Equal(new[] { "2+0 =", "7 =" }, new[] { rows[0], rows[100] }.Select(r => ((Label)((StackLayout)r).Children[1]).Text));
        }

        [Fact]
        public async Task FirstRunInstructionsBannerRegistrationAndLocation()
        {
            var (server, app) = await ServerTests.StartServer("{\"USDKRW\": 1300}");
            await using (app)
            {
                var phone = FirstRun("location 37.5 127");
                Assert.Equal("activity: InstructionsActivity", phone.Log.Last(l => l.StartsWith("activity:")));
                Assert.Contains(phone.Log, l => l.StartsWith("ad request: banner"));
                // Single requires exactly one registration. Its id must match both the stored
                // preference and Global.Device.
                var device = server.Devices.Single();
                Assert.Equal(UserPreferenceHelper.GetString("DeviceUID"), device.Uid);
                Assert.Equal(device.Id, UserPreferenceHelper.GetInt("DeviceId"));
                Assert.Equal(device.Id, Global.Device.Id);

                SharedTestHost.Run(phone, "swipe left", "swipe left", "tap cancelImageButton", "choose Allow");
                Assert.Equal(new[] { "snackbar: Location permission was granted.", "location: 37.5 127" }, phone.Log.TakeLast(2));
            }
        }

        [Fact]
        public void DeniedLocationAsksAgainWithReason()
        {
            var phone = MainPage();
            // The denial made in MainPage gives this snackbar. After a restart, the reason with an
            // OK action shows, and OK asks again.
            Assert.Equal("snackbar: Location permission was denied.", phone.Log.Last());
            phone = SharedTestHost.Restart(phone, "OldMainActivity");
            Assert.Equal("snackbar: Location permission is needed to pick your currency. | OK", phone.Log.Last(l => l.StartsWith("snackbar:")));
            SharedTestHost.Run(phone, "choose OK");
            Assert.Equal("snackbar: Location permission was denied.", phone.Log.Last());
        }

        [Fact]
        public void RenderersTakePart()
        {
            var phone = MainPage();
            phone.QuietMillis = 10;
            // Eight rounds of "987654 ×" leave 987654⁸ ≈ 9.05 × 10⁴⁷ as the result. That number is
            // too wide for the label and the line, which is what the renderer checks need.
            foreach (var _ in Enumerable.Range(0, 8))
                SharedTestHost.Run(phone, "tap 9", "tap 8", "tap 7", "tap 6", "tap 5", "tap 4", "tap ×");
            var scroll = (ScrollViewExRenderer)Platform.GetRenderer(Page.FindByName<ScrollViewEx>("processLabelContainerScrollView"));
            var line = (HorizontalScrollView)scroll.GetChildAt(0);
            Assert.Equal(int.MaxValue, line.ScrollX);
            Assert.False(line.HorizontalScrollBarEnabled);

            var fit = (FitLabelRenderer)Platform.GetRenderer(((IElementController)Page).Descendants().OfType<FitLabel>().Single());
            Assert.Equal("9.053960922942458E+47", fit.Control.Text);
            // The fitted text size must fall between 30 and 42 × 0.8 = 33.6.
            Assert.InRange(fit.Control.TextSize, 30, 42 * 0.8f);
            Assert.Equal(GravityFlags.Center, ((CustomPickerRenderer)phone.Find("personCountPicker").Parent).Control.Gravity);

            SharedTestHost.Run(phone, "tap 2", "tap =");
            // "2 =" adds the first history row, which must be drawn by TKViewRenderer.
            Assert.IsType<TKViewRenderer>(Platform.GetRenderer(Page.FindByName<StackLayout>("historyContainer").Children[0]));
            // A ProLabel added at run time must raise LongPress when the host long-taps its text.
            var label = new ProLabel { Text = "hold" };
            var held = false;
            label.LongPress += (s, e) => held = true;
            Page.FindByName<StackLayout>("historyRootView").Children.Add(label);
            SharedTestHost.Run(phone, "longtap hold");
            Assert.True(held);

            // A vertical scroll view has no inner horizontal one; its content growing is no crash.
            var vertical = new ScrollViewEx { Content = new Label { Text = "a" } };
            Page.FindByName<StackLayout>("historyRootView").Children.Add(vertical);
            ((Label)vertical.Content).Text = "a\nb\nc\nd";
            // The screen command makes the host print the view tree. The test only needs this to
            // finish without an exception.
            SharedTestHost.Run(phone, "screen");
        }
    }
}
