/*
 * Adds a banner, or an interstitial whose task returns an int.
 */
using System.Threading.Tasks;

namespace SolleZa.Interfaces
{
    public interface IGoogleAds
    {
        void AddBanner();

        Task<int> AddInterstitial();
    }
}
