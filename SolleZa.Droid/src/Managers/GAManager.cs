/*
 * Sends screen views and events to Google Analytics through one tracker shared by all GAManager
 * instances. A GAManager must be constructed before either send method runs, because the tracker
 * stays null until then.
 */
using Android.Content;
using Android.Gms.Analytics;

using SolleZa.Common;

namespace SolleZa.Droid.Managers
{
    /// <summary>
    /// Sends screen views and events to Google Analytics through one tracker for the app.
    /// </summary>
    public class GAManager
    {
        static Tracker tracker;

        public GAManager(Context context)
        {
            // Only the first construction creates the tracker, so the context passed to later
            // instances is not used.
            if (tracker == null)
                tracker = GoogleAnalytics.GetInstance(context).NewTracker(Global.GA_ID);
        }

        public void SendScreen(string screenName)
        {
            // The screen name is set on the tracker before sending, so the screen view hit is
            // reported under that name.
            tracker.SetScreenName(screenName);
            tracker.Send(new HitBuilders.ScreenViewBuilder().Build());
        }

        public void SendAction(string category, string action, string label)
        {
            tracker.Send(new HitBuilders.EventBuilder().SetCategory(category).SetAction(action).SetLabel(label).Build());
        }
    }
}
