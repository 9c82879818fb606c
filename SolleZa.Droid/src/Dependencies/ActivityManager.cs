using System;

using Android.App;
using Android.Content;

using SolleZa.Droid.Activities;
using SolleZa.Droid.Dependencies;
using SolleZa.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(SolleZa.Droid.Dependencies.ActivityManager))]
namespace SolleZa.Droid.Dependencies
{
    /// <summary>
    /// Opens the Android activities the Forms page asks for. The page names its iOS view
    /// controllers; "InstructionsViewController" is InstructionsActivity here.
    /// </summary>
    public class ActivityManager : IActivityManager
    {
        public void ShowActivity(string className)
        {
            var type = Type.GetType("SolleZa.Droid.Activities." + className) ?? Type.GetType("SolleZa.Droid." + className);
            if (type != null)
                Start(type);
        }

        public void ShowSettingsActivity()
        {
            Start(typeof(SettingsActivity));
        }

        public void ShowPopupActivity(string className)
        {
            if (className == "InstructionsViewController")
                Start(typeof(InstructionsActivity));
            else
                ShowActivity(className);
        }

        public void SetResideMenuForiOS()
        {
            // Android has no such menu to set up.
        }

        static void Start(Type type)
        {
            var context = Application.Context;
            var intent = new Intent(context, type);
            intent.AddFlags(ActivityFlags.NewTask);
            context.StartActivity(intent);
        }
    }
}
