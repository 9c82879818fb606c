/*
 * Decides on each counted calculation whether to show a full-screen interstitial ad through the
 * IGoogleAds dependency service, and records its state through Global. A single lazily created
 * instance keeps a count of calculations and the time of the last ad. Both are seeded from Global
 * when the instance is built.
 */
using System;
using SolleZa.Interfaces;
using Xamarin.Forms;

namespace SolleZa.Common
{
    public class BannerManager
    {
        private static readonly object _lock = new object();
        private static BannerManager instance = null;
        /// <summary>
        /// Calculations counted since startup or since the last ad shown.
        /// </summary>
        private long calcCount = 0;

        private long lastShowingCount;

        private DateTime lastShowedFullBannerTime;

        private BannerManager()
        {
            lastShowingCount = Global.BannerShowingCount;
            lastShowedFullBannerTime = Global.BannerLastTime;
        }

        public async void AddCount()
        {
            calcCount = calcCount + 1;

            // With ads removed, only the count and time are saved and nothing is shown.
            if (Global.RemoveBanner)
            {
                Global.SaveBannerState(lastShowedFullBannerTime, calcCount);
                return;
            }

            // With no saved time yet, the first call only starts the clock; no ad is shown.
            if (lastShowedFullBannerTime == DateTime.MinValue)
            {
                lastShowedFullBannerTime = DateTime.Now;
                Global.SaveBannerState(lastShowedFullBannerTime, calcCount);
            }
            else
            {
                bool needShowFullBanner = false;
                TimeSpan interval  = DateTime.Now - lastShowedFullBannerTime;

                // Days counts whole days, so 23 hours 59 minutes does not qualify.
                if (interval.Days >= 1)
                {
                    needShowFullBanner = true;
                }

                // Example: 45 minutes since the last ad, lastShowingCount 0 and calcCount 3 give 3
                // >= 3, so an ad is due.
                if (interval.TotalMinutes >= 30 && (calcCount - lastShowingCount >= 3))
                {
                    needShowFullBanner = true;
                }

                if (needShowFullBanner)
                {
                    DependencyService.Get<IGA>().SendScreen("Interstitial");
                    int ret = await DependencyService.Get<IGoogleAds>().AddInterstitial();

                    // Only a return of 0 stamps the time and restarts the count; any other value
                    // leaves both, so a later call tries again.
                    if (ret == 0)
                    {
                        lastShowedFullBannerTime = DateTime.Now;
                        Global.SaveBannerState(lastShowedFullBannerTime, lastShowingCount + calcCount);
                        calcCount = 0;
                    }
                }
            }
        }

        /// <summary>
        /// The null check is made again inside the lock, so two threads never each create an instance.
        /// </summary>
        public static BannerManager Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                            instance = new BannerManager();
                    }
                }
                return instance;
            }
        }
    }
}
