/*
 * Hosts the settings screen as two tabs, optional functions and in-app purchase settings, each a
 * fragment class created by a FragmentTabHost. Activity results are passed on to whichever
 * TKFragment is current, and opening and closing use custom transitions.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.App;

using SolleZa.Droid.Fragments;
using SolleZa.Droid.Views;

namespace SolleZa.Droid.Activities
{
    [Activity(Label = "SettingsActivity", Theme = "@style/MyBaseTheme")]
    public class SettingsActivity : FragmentActivity
    {
        public static readonly int REQ_MASK = 0x00010000;

        public static readonly int REQ_INSTRUCTION = 5;

        private FragmentTabHost tabHost;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.layout_tabs);

            this.OverridePendingTransition(Resource.Animation.abc_grow_fade_in_from_bottom, Resource.Animation.fade_in);

            Title = Resourses.AppResources.Settings;

            tabHost = FindViewById<FragmentTabHost>(Android.Resource.Id.TabHost);
            // Setup has to run before AddTab; tab fragments are placed in the realtabcontent
            // container.
            tabHost.Setup(this, this.SupportFragmentManager, Resource.Id.realtabcontent);
                
            // Each tab is registered by fragment class with no arguments, under the tags "nmode"
            // and "iap".
            tabHost.AddTab(tabHost.NewTabSpec("nmode").SetIndicator(Resourses.AppResources.OptionalFunctions), Java.Lang.Class.FromType(typeof(NbbangFragment)), null);
            tabHost.AddTab(tabHost.NewTabSpec("iap").SetIndicator(Resourses.AppResources.Settings), Java.Lang.Class.FromType(typeof(IapFragment)), null);
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected override void OnStart()
        {
            base.OnStart();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            // When no current TKFragment is found the result is dropped.
            var currentFragment = TKFragment.GetCurrentTKFragment(this.SupportFragmentManager);
            if (currentFragment != null)
                currentFragment.OnActivityResult(requestCode, resultCode, data);
        }

        public override void Finish()
        {
            base.Finish();

            this.OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.slide_down);
        }
    }
}
