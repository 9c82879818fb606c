#region

using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;

using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

#endregion

namespace SolleZa.Droid.Views
{
	/// <summary>
	/// Base class for fragments that receive activity results.
	/// </summary>
	public abstract class TKFragment : Fragment
	{
		public TKFragment()
		{
		}

		/// <summary>
		/// Extract the latest fragment that derives from this class from a fragment manager.
		/// </summary>
		/// <param name="fragmentManager">
		/// Fragment manager that will be used to look up fragments.
		/// </param>
		/// <returns>
		/// The currently active fragment, or null if none
		/// </returns>
		public static TKFragment GetCurrentTKFragment(FragmentManager fragmentManager)
		{
			IList<Fragment> fragments = fragmentManager.Fragments;
			if (fragments != null && fragments.Count > 0)
			{
				Fragment fragment = null;
				// The search walks from the newest entry down, skipping nulls and other fragment
				// types.
				for (int stackIndex = fragments.Count - 1; stackIndex >= 0; --stackIndex)
				{
					fragment = fragments[stackIndex];
					if (fragment != null && fragment is TKFragment)
					{
						break;
					}
				}

				// When nothing matches, fragment ends as the first entry or null, and the as cast
				// turns it into null.
				return fragment as TKFragment;
			}

			return null;
		}

		public abstract void OnActivityResult(int requestCode, Result resultCode, Intent data);
	}
}
