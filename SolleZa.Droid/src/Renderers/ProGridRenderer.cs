using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ProGrid), typeof(SolleZa.Droid.Renderers.ProGridRenderer))]
namespace SolleZa.Droid.Renderers
{
	/// <summary>
	/// Grid renderer for Android that tells the ProGrid when a touch on it ends.
	/// </summary>
	public class ProGridRenderer : ViewRenderer
	{
		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement == null)
				this.Touch -= HandleTouch;
			if (e.OldElement == null)
				this.Touch += HandleTouch;
		}

		private void HandleTouch(object sender, TouchEventArgs e)
		{
			if (e.Event.Action == MotionEventActions.Up)
				(Element as ProGrid)?.OnTouchUp();
		}
	}
}
