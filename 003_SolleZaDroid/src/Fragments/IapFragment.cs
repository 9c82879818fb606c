using Android.App;
using Android.Content;

using SolleZa.Droid.Views;

namespace SolleZa.Droid.Fragments
{
    /// <summary>
    /// The second settings tab (remove ads, donations, instructions); its views come with the
    /// settings screen.
    /// </summary>
    public class IapFragment : TKFragment
    {
        public override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }
    }
}
