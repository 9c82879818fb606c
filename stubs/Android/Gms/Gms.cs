// Stand-in for Google Play services ads and analytics (Android.Gms.Ads, Android.Gms.Analytics): an ad request is
// printed and never served (no fill); an analytics hit is printed and sent nowhere.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Views;

namespace Android.Gms.Ads
{
	public class AdRequest : Java.Lang.Object
	{
		public const int ErrorCodeNoFill = 3;

		public class Builder : Java.Lang.Object
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdSize : Java.Lang.Object
	{
		readonly string name;
		AdSize(string name) { this.name = name; }
		public static readonly AdSize Banner = new AdSize("BANNER"), SmartBanner = new AdSize("SMART_BANNER"), LargeBanner = new AdSize("LARGE_BANNER");
		public override string ToString() => name;
	}

	public class AdView : Android.Widget.FrameLayout
	{
		public AdView(Context context) : base(context) { }
		public AdView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
		public AdSize AdSize { get; set; }
		public string AdUnitId { get; set; }

		public void LoadAd(AdRequest request)
		{
			StandIn.Print($"ad request: banner {AdSize} {AdUnitId} (no fill)");
		}

		public void Pause() { }
		public void Resume() { }
		public void Destroy() { }
	}

	public class InterstitialAd : Java.Lang.Object
	{
		public InterstitialAd(Context context) { }
		public string AdUnitId { get; set; }
		public bool IsLoaded => false;
		public event EventHandler RewardedVideoAdLoaded;
		public event EventHandler<Reward.RewardedVideoAdFailedToLoadEventArgs> RewardedVideoAdFailedToLoad;

		public void LoadAd(AdRequest request)
		{
			StandIn.Print($"ad request: interstitial {AdUnitId} (no fill)");
			StandIn.Loop.Post(() =>
			{
				RewardedVideoAdFailedToLoad?.Invoke(this, new Reward.RewardedVideoAdFailedToLoadEventArgs(AdRequest.ErrorCodeNoFill));
			});
		}

		/// <summary>
		/// Show does nothing in this stub, unlike the real InterstitialAd, which displays a loaded
		/// ad; IsLoaded is always false here, so no ad is ever ready.
		/// </summary>
		public void Show() { }
	}
}

namespace Android.Gms.Ads.Reward
{
	public class RewardedVideoAdFailedToLoadEventArgs : EventArgs
	{
		public RewardedVideoAdFailedToLoadEventArgs(int errorCode) { ErrorCode = errorCode; }
		public int ErrorCode { get; }
	}
}

namespace Android.Gms.Analytics
{
	public class GoogleAnalytics : Java.Lang.Object
	{
		static readonly GoogleAnalytics instance = new GoogleAnalytics();
		public static GoogleAnalytics GetInstance(Context context) => instance;
		public Tracker NewTracker(string trackingId) => new Tracker(trackingId);
		/// <summary>
		/// The resource id itself becomes the tracking id here, where the real library reads the
		/// tracking id from that XML configuration resource.
		/// </summary>
		public Tracker NewTracker(int configResId) => new Tracker(configResId.ToString());
	}

	public class Tracker : Java.Lang.Object
	{
		readonly Dictionary<string, string> values = new Dictionary<string, string>();
		internal Tracker(string trackingId) { values["&tid"] = trackingId; }
		public void SetScreenName(string screenName) => values["&cd"] = screenName;
		public void Set(string key, string value) => values[key] = value;

		public void Send(IDictionary<string, string> hit)
		{
			var all = values.Concat(hit).GroupBy(p => p.Key).ToDictionary(g => g.Key, g => g.Last().Value);
			string Get(string k) => all.TryGetValue(k, out var v) ? v : null;
			var type = Get("&t");
			StandIn.Print("analytics: " + (type == "screenview" ? "screen " + Get("&cd") : type + " " + string.Join("/", new[] { Get("&ec"), Get("&ea"), Get("&el") }.Where(x => x != null))));
		}
	}

	public static class HitBuilders
	{
		public class HitBuilder : Java.Lang.Object
		{
			protected readonly Dictionary<string, string> values = new Dictionary<string, string>();
			public IDictionary<string, string> Build() => new Dictionary<string, string>(values);
		}

		public class ScreenViewBuilder : HitBuilder
		{
			public ScreenViewBuilder() { values["&t"] = "screenview"; }
		}

		public class EventBuilder : HitBuilder
		{
			public EventBuilder() { values["&t"] = "event"; }
			public EventBuilder(string category, string action) : this() { SetCategory(category); SetAction(action); }
			public EventBuilder SetCategory(string category) { values["&ec"] = category; return this; }
			public EventBuilder SetAction(string action) { values["&ea"] = action; return this; }
			public EventBuilder SetLabel(string label) { values["&el"] = label; return this; }
			public EventBuilder SetValue(long value) { values["&ev"] = value.ToString(); return this; }
		}
	}
}
