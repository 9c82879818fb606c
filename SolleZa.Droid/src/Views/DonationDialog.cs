/*
 * Dialog that covers the whole window over a strongly dimmed backdrop and shows the donation
 * layout. Its window attributes are replaced in OnCreate before the content view is set.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Content;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using Android.Views;

namespace SolleZa.Droid.Views
{
	public class DonationDialog : Dialog
	{
		public DonationDialog(Context context) : base(context)
		{

		}

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			IWindowManager wm = Context.GetSystemService("window").JavaCast<IWindowManager>();
			WindowManagerLayoutParams lp = new WindowManagerLayoutParams(
				WindowManagerLayoutParams.MatchParent,
				WindowManagerLayoutParams.MatchParent,
				WindowManagerTypes.Application,
				WindowManagerFlags.DimBehind,
				Android.Graphics.Format.Translucent
			);
			// With DimBehind set, 0.8 darkens whatever lies behind the dialog by 80%.
			lp.DimAmount = 0.8F;
			Window.Attributes = lp;

			SetContentView(Resource.Layout.content_donation_dialog);
		}
	}
}
