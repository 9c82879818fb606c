/*
 * Replaces the Android renderer for every Xamarin.Forms Picker so that, once the base renderer has
 * built the native control, its text is centered.
 */
using SolleZa;
using SolleZa.Droid;
using SolleZa.Droid.Renderers;

using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using Android.Views;    //GravityFlags
using Android.Widget;   //TextView

[assembly: ExportRenderer(typeof(Picker), typeof(CustomPickerRenderer))]
namespace SolleZa.Droid.Renderers
{
	public class CustomPickerRenderer : PickerRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			base.OnElementChanged(e);
			//중앙 정렬
			Control.Gravity = GravityFlags.Center;
		}
	}
}
