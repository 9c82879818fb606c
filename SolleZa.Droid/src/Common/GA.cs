/*
 * Implements IGA, registered for Xamarin.Forms DependencyService. Each call makes a new GAManager
 * on the application context and passes the screen or action on, so nothing is kept between calls;
 * Instance lazily creates one GA for the Android code.
 */
using Android.App;

using SolleZa.Droid.Managers;
using SolleZa.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(SolleZa.Droid.Common.GA))]
namespace SolleZa.Droid.Common
{
    /// <summary>
    /// IGA for the shared code, handing on to GAManager.
    /// </summary>
    public class GA : IGA
    {
        static GA instance;

        public static GA Instance
        {
            get { return instance ?? (instance = new GA()); }
        }

        public void SendScreen(string screenName)
        {
            new GAManager(Application.Context).SendScreen(screenName);
        }

        public void SendAction(string category, string action, string label)
        {
            new GAManager(Application.Context).SendAction(category, action, label);
        }
    }
}
