/*
 * Starts the Xamarin.Forms app on Android, times its loading for analytics, prepares an
 * interstitial ad and then tries to get one location fix. On API 23 and later this goes through a
 * runtime permission request whose answer comes back in OnRequestPermissionsResult, which shows a
 * snackbar and, if granted, reads the location. TKViewRenderer feeds every touch and generic
 * motion event of a TKView or TKStackLayout into a GestureDetector. Its TKGestureListener hands
 * the recognised gestures to the element, while the renderer itself reports finger-up and cancel
 * to TKStackLayout.
 */
using Android;
using Android.App;
using Android.Content.PM;
using Android.Gms.Ads;
using Android.Gms.Ads.Reward;
using Android.OS;
using SolleZa.Droid.Common;
using SolleZa.Droid.Dependencies;
using SolleZa.Resourses;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

using AndroidView = Android.Views.View;
using AndroidViewGroup = Android.Views.ViewGroup;
using AndroidSnackbar = Android.Support.Design.Widget.Snackbar;
using Permission = Android.Content.PM.Permission;
using ContextCompat = Android.Support.V4.Content.ContextCompat;
using ActivityCompat = Android.Support.V4.App.ActivityCompat;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.TKStackLayout), typeof(SolleZa.Droid.TKViewRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.TKView), typeof(SolleZa.Droid.TKViewRenderer))]
namespace SolleZa.Droid
{
    /// <summary>
    /// With orientation and screen size listed in ConfigurationChanges, Android does not recreate
    /// the activity on those changes, so OnCreate and the location request are not repeated when
    /// the device rotates.
    /// </summary>
    [Activity(Label = "@string/ApplicationName", Icon = "@drawable/icon"
        , Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    public class OldMainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Both permissions are requested in one dialog, but only the fine-location state is
        /// checked before asking.
        /// </summary>
        private readonly string[] PermissionsLocation =
        {
            Manifest.Permission.AccessCoarseLocation,
            Manifest.Permission.AccessFineLocation
        };

        /// <summary>
        /// OnRequestPermissionsResult acts only on this request code and ignores any other.
        /// </summary>
        const int RequestLocationId = 0;
        /// <summary>
        /// Anchor for every snackbar here; it is assigned in OnCreate before the permission flow
        /// that uses it starts.
        /// </summary>
        AndroidView rootView;
        /// <summary>
        /// Public so that other code can set it; the lifecycle overrides pass pause, resume and
        /// destroy to it only when it is non-null.
        /// </summary>
        public AdView AdView;
        
        /// <summary>
        /// Created once in OnCreate and reused by every RequestNewInterstitial call, which is why
        /// each call takes its handlers off again.
        /// </summary>
        public InterstitialAd InterstitialAd;

        /// <summary>
        /// Lifecycle overrides cannot return Task, so this is async void: Android gets control back
        /// at the first incomplete await while the location work goes on.
        /// </summary>
        protected override async void OnCreate(Bundle bundle)
        {
            // Set before base.OnCreate so the base class inflates these tab and toolbar layouts.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            TKInstallation.Instance(this).CheckInstalledDateTime();

            // Measures only Forms.Init plus LoadApplication; a TimeSpan of 1.5 s is sent as the
            // text "00:00:01.5000000".
            var preDt = DateTime.Now;
            Xamarin.Forms.Forms.Init(this, bundle);
            // The dependencies show the banner on the activity in front.
            MainApplication.CurrentActivity = this;
            LoadApplication(new App());
            GA.Instance.SendAction("AndroidMain", "LoadingTime", "" + (DateTime.Now - preDt));
            // The platform content frame, cast to a ViewGroup so that snackbars can find a parent
            // to attach to.
            rootView = FindViewById(Android.Resource.Id.Content) as AndroidViewGroup;

           

            // Get an Interstitial Ads
            InterstitialAd = new InterstitialAd(this);
            InterstitialAd.AdUnitId = "ca-app-pub-0000000000000000/0000000000";            

            // Runs last, after the Forms UI is loaded, so any permission prompt or snackbar
            // appears over the app.
            await TryGetLocationAsync();
        }

        protected override void OnPause()
        {
            // The ad is paused before base.OnPause, while it is resumed only after base.OnResume
            // below.
            if (AdView != null)
            {
                AdView.Pause();
            }
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (AdView != null)
            {
                AdView.Resume();
            }
        }

        protected override void OnDestroy()
        {
            if (AdView != null)
            {
                AdView.Destroy();
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Below API 23 permissions are granted at install time, so the location can be read at
        /// once; newer versions must check and request them at runtime.
        /// </summary>
        async Task TryGetLocationAsync()
        {
            if ((int)Build.VERSION.SdkInt < 23)
            {
                await GetLocationAsync();
                return;
            }

            await GetLocationPermissionAsync();
        }

        /// <summary>
        /// Asks for roughly 100 m accuracy with a 20000 ms (20 s) timeout. The returned position is
        /// not stored by this method, and any exception, such as a timeout or missing permission,
        /// is swallowed, so callers never see a failure.
        /// </summary>
        async Task GetLocationAsync()
        {
            try
            {
                var locator = CrossGeolocator.Current;
                locator.DesiredAccuracy = 100;

                await locator.GetPositionAsync(20000);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// A granted permission reads the location straight away. If Android says a rationale
        /// should be shown, an indefinite snackbar waits for OK before asking; otherwise the dialog
        /// opens at once. The answer arrives asynchronously in OnRequestPermissionsResult, not
        /// here.
        /// </summary>
        async Task GetLocationPermissionAsync()
        {
            if (CheckSelfPermission(Manifest.Permission.AccessFineLocation) == Permission.Granted)
            {
                await GetLocationAsync();
                return;
            }

            if (ShouldShowRequestPermissionRationale(Manifest.Permission.AccessFineLocation))
            {
                AndroidSnackbar.Make(rootView
                    , AppResources.Android_LocationPermissionRequired
                                , Android.Support.Design.Widget.Snackbar.LengthIndefinite)
                  .SetAction(AppResources.OK, v => RequestPermissions(PermissionsLocation, RequestLocationId))
                  .Show();
            }
            else
            {
                RequestPermissions(PermissionsLocation, RequestLocationId);
            }
        }

        /// <summary>
        /// grantResults follow the order of PermissionsLocation, so index 0 is the coarse-location
        /// result; an empty array, as when the dialog is dismissed, counts as denied.
        /// </summary>
        public override async void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            switch (requestCode)
            {
                case RequestLocationId:
                    {
                        if (grantResults.Length > 0 && grantResults[0] == Permission.Granted)
                        {
                            AndroidSnackbar.Make(rootView, AppResources.Android_LocationPermissionSuccess, Android.Support.Design.Widget.Snackbar.LengthShort)
                                .Show();
                            await GetLocationAsync();
                        }
                        else
                        {
                            AndroidSnackbar.Make(rootView, AppResources.Android_LocationPermissionDenied, Android.Support.Design.Widget.Snackbar.LengthLong)
                                .Show();
                        }
                    }
                    break;
            }
        }

        // check permission compat
        async Task GetLocationCompatAsync()
        {
            // Same flow as GetLocationPermissionAsync, but the check and rationale go through the
            // support-library compat helpers, which also work below API 23.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessFineLocation) == Permission.Granted)
            {
                await GetLocationAsync();
                return;
            }

            if (ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.AccessFineLocation))
            {
                AndroidSnackbar.Make(rootView, AppResources.Android_LocationPermissionRequired, Android.Support.Design.Widget.Snackbar.LengthIndefinite)
                              .SetAction(AppResources.OK, v => RequestPermissions(PermissionsLocation, RequestLocationId))
                              .Show();
            }
            else
            {
                RequestPermissions(PermissionsLocation, RequestLocationId);
            }
        }

        void ShowInterstitial()
        {
            InterstitialAd.Show();
        }
        /// <summary>
        /// Builds a default request and shows the ad as soon as it loads. On failure it passes the
        /// error code to failureHandler, which may be null.
        /// </summary>
        public void RequestNewInterstitial(Action<int> failureHandler)
        {
            // create the ad and load it
            var adRequest = new AdRequest.Builder()
            .Build();

            // Each call adds a pair of handlers to the same ad object; they take themselves off
            // when this load ends, so handlers from earlier calls never fire again.
            EventHandler loaded = null;
            EventHandler<RewardedVideoAdFailedToLoadEventArgs> failed = null;
            InterstitialAd.RewardedVideoAdLoaded += loaded = (s, e) =>
            {
                InterstitialAd.RewardedVideoAdLoaded -= loaded;
                InterstitialAd.RewardedVideoAdFailedToLoad -= failed;
                ShowInterstitial();
            };

            InterstitialAd.RewardedVideoAdFailedToLoad += failed = (s, e) =>
            {
                InterstitialAd.RewardedVideoAdLoaded -= loaded;
                InterstitialAd.RewardedVideoAdFailedToLoad -= failed;
                failureHandler?.Invoke(e.ErrorCode);
                return;
            };

            // start loading the ad in the background
            InterstitialAd.LoadAd(adRequest);
        }
    }

    /// <summary>
    /// Each renderer owns one detector and one listener; the listener keeps a reference back to the
    /// renderer so it reads the current Element when a gesture fires.
    /// </summary>
    public class TKViewRenderer : Xamarin.Forms.Platform.Android.ViewRenderer
    {
        private readonly TKGestureListener _listener;
        private readonly Android.Views.GestureDetector _detector;

        public TKViewRenderer()
        {
            _listener = new TKGestureListener(this);
            _detector = new Android.Views.GestureDetector(_listener);
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            // Handlers come off when the element is removed and go on when the first element
            // arrives. When one element replaces another, both are non-null and nothing changes,
            // so the handlers are attached only once.
            if (e.NewElement == null)
            {
                this.GenericMotion -= HandleGenericMotion;
                this.Touch -= HandleTouch;
            }
            if (e.OldElement == null)
            {
                this.GenericMotion += HandleGenericMotion;
                this.Touch += HandleTouch;
            }
        }

        private void HandleTouch(object sender, TouchEventArgs e)
        {
            // The detector's return value is ignored, so the listener's true or false results do
            // not decide anything here.
            _detector.OnTouchEvent(e.Event);

            // The gesture listener has no callback for every finger-up or for cancel, so both are
            // forwarded to TKStackLayout here after the detector has seen the event.
            if (e.Event.Action == Android.Views.MotionEventActions.Up)
            {
                (Element as Xamarin.Forms.TKStackLayout)?.Up(null);
            }
            else if (e.Event.Action == Android.Views.MotionEventActions.Cancel)
                (Element as Xamarin.Forms.TKStackLayout)?.Cancel(null);
        }

        /// <summary>
        /// Generic motion events go through the same detector as touches, so they can produce the
        /// same gestures.
        /// </summary>
        private void HandleGenericMotion(object sender, GenericMotionEventArgs e)
        {
            _detector.OnTouchEvent(e.Event);
        }
    }

    /// <summary>
    /// TKView gets every gesture; TKStackLayout gets only Down and LongPress. All events are passed
    /// on as null, so elements get no coordinates, only fling velocities and scroll distances.
    /// </summary>
    public class TKGestureListener : Android.Views.GestureDetector.SimpleOnGestureListener
    {
        private ViewRenderer renderer;

        public TKGestureListener(ViewRenderer renderer)
        {
            this.renderer = renderer;
        }

        public override void OnLongPress(Android.Views.MotionEvent e)
        {
            base.OnLongPress(e);
            (renderer.Element as Xamarin.Forms.TKView)?.LongPress(null);
            (renderer.Element as Xamarin.Forms.TKStackLayout)?.LongPress(null);
        }
        public override bool OnDoubleTap(Android.Views.MotionEvent e)
        {
            var tkView = renderer.Element as Xamarin.Forms.TKView;
            // For an element that is not a TKView, the base listener's result is returned instead.
            return tkView?.DoubleTap(null) ?? base.OnDoubleTap(e);
        }

        public override bool OnDoubleTapEvent(Android.Views.MotionEvent e)
        {
            var tkView = renderer.Element as Xamarin.Forms.TKView;
            return tkView?.DoubleTapEvent(null) ?? base.OnDoubleTapEvent(e);
        }

        public override bool OnSingleTapUp(Android.Views.MotionEvent e)
        {
            var tkView = renderer.Element as Xamarin.Forms.TKView;
            return tkView?.SingleTapUp(null) ?? base.OnSingleTapUp(e);
        }

        /// <summary>
        /// TKStackLayout is told first; the return value then comes from TKView or, failing that,
        /// from the base listener.
        /// </summary>
        public override bool OnDown(Android.Views.MotionEvent e)
        {
            (renderer.Element as Xamarin.Forms.TKStackLayout)?.Down(null);
            var tkView = renderer.Element as Xamarin.Forms.TKView;
            return tkView?.Down(null) ?? base.OnDown(e);
        }

        /// <summary>
        /// Velocities are in pixels per second; the start and end MotionEvents are not passed on.
        /// </summary>
        public override bool OnFling(Android.Views.MotionEvent e1, Android.Views.MotionEvent e2, float velocityX, float velocityY)
        {
            var tkView = renderer.Element as Xamarin.Forms.TKView;
            return tkView?.Fling(null, null, velocityX, velocityY) ?? base.OnFling(e1, e2, velocityX, velocityY);
        }

        /// <summary>
        /// Distances are measured since the previous OnScroll call, not from where the gesture
        /// started.
        /// </summary>
        public override bool OnScroll(Android.Views.MotionEvent e1, Android.Views.MotionEvent e2, float distanceX, float distanceY)
        {
            var tkView = renderer.Element as Xamarin.Forms.TKView;
            return tkView?.Scroll(null, null, distanceX, distanceY) ?? base.OnScroll(e1, e2, distanceX, distanceY);
        }

        /// <summary>
        /// Has no return value, so the fallback to the base listener is written out as an explicit
        /// else.
        /// </summary>
        public override void OnShowPress(Android.Views.MotionEvent e)
        {
            var tkView = renderer.Element as Xamarin.Forms.TKView;
            if (tkView != null) tkView.ShowPress(null);
            else base.OnShowPress(e);
        }

        /// <summary>
        /// Fires only once the double-tap timeout has passed without a second tap, whereas
        /// OnSingleTapUp fires on the up of every tap.
        /// </summary>
        public override bool OnSingleTapConfirmed(Android.Views.MotionEvent e)
        {
            var tkView = renderer.Element as Xamarin.Forms.TKView;
            return tkView?.SingleTapConfirmed(null) ?? base.OnSingleTapConfirmed(e);
        }
    }
}
