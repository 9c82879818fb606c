/*
 * Both calls need the activity in front, which is read from MainApplication.CurrentActivity at the
 * moment of the call.
 */
using System.Threading.Tasks;

using SolleZa.Droid.Dependencies;
using SolleZa.Droid.Helpers;
using SolleZa.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(GoogleAds))]
namespace SolleZa.Droid.Dependencies
{
    /// <summary>
    /// IGoogleAds over GoogleAdsHelper, on the activity in front.
    /// </summary>
    public class GoogleAds : IGoogleAds
    {
        public void AddBanner()
        {
            // With no activity in front, no banner is added.
            if (MainApplication.CurrentActivity != null)
                GoogleAdsHelper.AddBanner(MainApplication.CurrentActivity);
        }

        public Task<int> AddInterstitial()
        {
            // Returns the task from GoogleAdsHelper as it is.
            return GoogleAdsHelper.AddInterstitial(MainApplication.CurrentActivity);
        }
    }
}
