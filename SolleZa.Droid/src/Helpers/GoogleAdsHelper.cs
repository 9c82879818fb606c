/*
 * Keeps one shared banner view and one interstitial ad in static fields, for use across
 * activities. Init must run before either interstitial method, since both use the interstitial
 * field without a null check. AddBanner and RemoveBanner attach and detach the banner in the
 * activity's content view. Resume, Pause and Destroy pass lifecycle calls on to the banner and do
 * nothing while no banner exists. AddInterstitial and RequestNewInterstitial load the interstitial
 * if needed, then show it.
 */
using System;
using Android.App;
using Android.Gms.Ads;
using Android.Views;
using Android.Widget;
using System.Threading.Tasks;

namespace SolleZa.Droid.Helpers
{
	public class GoogleAdsHelper
	{
		public static AdView AdView;
		public static InterstitialAd InterstitialAd;

		/// <summary>
		/// Replaces any earlier interstitial, so handlers attached to the old object no longer
		/// apply.
		/// </summary>
		public static void Init(Activity activity)
		{
			InterstitialAd = new InterstitialAd(activity);
			InterstitialAd.AdUnitId = "ca-app-pub-0000000000000000/0000000000";
		}

		public static void AddBanner(Activity activity)
		{
			var viewGroup = activity.FindViewById(Android.Resource.Id.Content) as ViewGroup;

			// The banner is built and attached only once; later calls skip this block and just
			// load a new ad into the existing view.
			if (AdView == null)
			{
				AdView = new AdView(activity);
				var adParams = new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
				// The content view is normally a FrameLayout, so this gravity places the banner
				// centred along the bottom edge.
				adParams.Gravity = GravityFlags.CenterHorizontal | GravityFlags.Bottom;
				AdView.LayoutParameters = adParams;
				AdView.AdSize = AdSize.Banner;
				AdView.AdUnitId = "ca-app-pub-0000000000000000/1111111111";
				viewGroup.AddView(AdView);
			}

			var requestBanner = new AdRequest.Builder().Build();
			AdView.LoadAd(requestBanner);
		}

		public static void RemoveBanner(Activity activity)
		{
			var viewGroup = activity.FindViewById(Android.Resource.Id.Content) as ViewGroup;
			if (AdView != null)
				viewGroup.RemoveView(AdView);
			// Clearing the field means the next AddBanner builds and attaches a new banner.
			AdView = null;
		}

		/// <summary>
		/// The task's result is 0 when an ad is shown or about to be shown, the load error code on
		/// failure, and int.MaxValue when no activity is given.
		/// </summary>
		public static Task<int> AddInterstitial(Activity activity)
		{
			var _task = new TaskCompletionSource<int>();

			if (activity == null)
			{
				_task.TrySetResult(int.MaxValue);
				return _task.Task;
			}

			// Show is posted to the UI thread because the loaded event can arrive on another
			// thread.
			if (!InterstitialAd.IsLoaded)
			{
				var request = new AdRequest.Builder().Build();
				// This load's handlers take themselves off when it ends, so those of earlier calls
				// never run again nor keep their activity.
				EventHandler loaded = null;
				EventHandler<Android.Gms.Ads.Reward.RewardedVideoAdFailedToLoadEventArgs> failed = null;
				InterstitialAd.RewardedVideoAdLoaded += loaded = (s, e) =>
				{
					InterstitialAd.RewardedVideoAdLoaded -= loaded;
					InterstitialAd.RewardedVideoAdFailedToLoad -= failed;
					_task.TrySetResult(0);
					activity.RunOnUiThread(() =>
					{
						InterstitialAd.Show();
					});
				};

				InterstitialAd.RewardedVideoAdFailedToLoad += failed = (s, e) =>
				{
					InterstitialAd.RewardedVideoAdLoaded -= loaded;
					InterstitialAd.RewardedVideoAdFailedToLoad -= failed;
					_task.TrySetResult(e.ErrorCode);
				};

				InterstitialAd.LoadAd(request);
			}
			else
			{
				_task.TrySetResult(0);
				activity.RunOnUiThread(() =>
				{
					InterstitialAd.Show();
				});
			}

			return _task.Task;
		}

		static void ShowInterstitial()
		{
			InterstitialAd.Show();
		}

		/// <summary>
		/// Unlike AddInterstitial, this always starts a new load, shows the ad once loaded and
		/// reports only failures; failureHandler may be null.
		/// </summary>
		public static void RequestNewInterstitial(Action<int> failureHandler)
		{
			var request = new AdRequest.Builder().Build();
			// As in AddInterstitial, this load's handlers take themselves off when it ends.
			EventHandler loaded = null;
			EventHandler<Android.Gms.Ads.Reward.RewardedVideoAdFailedToLoadEventArgs> failed = null;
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
			};

			InterstitialAd.LoadAd(request);
		}

		public static void Resume()
		{
			if (AdView != null)
				AdView.Resume();
		}

		public static void Pause()
		{
			if (AdView != null)
				AdView.Pause();
		}

		public static void Destroy()
		{
			if (AdView != null)
				AdView.Destroy();
		}
	}
}
