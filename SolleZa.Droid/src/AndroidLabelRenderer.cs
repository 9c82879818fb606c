/*
 * Renders ProLabel elements on Android and routes both the label's touch events and its
 * generic-motion events into one GestureDetector. The detector's listener is a ProGestureListener
 * bound to this renderer. The handlers are attached when the renderer first gets an element and
 * detached when its element goes away.
 */
using Android.Views;
using Android.Content;
using SolleZa.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Java.Util;
using Android.Runtime;
using Android.Graphics;
using Java.Lang;
using Android.Text;

[assembly: ExportRenderer(typeof(ProLabel), typeof(AndroidLabelRenderer))]
namespace SolleZa.Droid
{
	public class AndroidLabelRenderer : LabelRenderer
    {
        readonly ProGestureListener _listener;
        readonly GestureDetector _detector;

        public AndroidLabelRenderer()
        {
            // The listener keeps this renderer so it can read the current Element when a gesture
            // fires. The detector is created once and reused for every element.
            _listener = new ProGestureListener(this);
            _detector = new GestureDetector(_listener);
        }

		protected override  void OnElementChanged (ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged (e);

		    if (e.NewElement == null)
            {
                GenericMotion -= HandleGenericMotion;
                Touch -= HandleTouch;
            }
            if (e.OldElement == null)
            {
                GenericMotion += HandleGenericMotion;
                Touch += HandleTouch;
            }
        }
       
        void HandleTouch(object sender, TouchEventArgs e)
        {
            _detector.OnTouchEvent(e.Event);
        }

        void HandleGenericMotion (object sender, GenericMotionEventArgs e)
		{
            _detector.OnTouchEvent(e.Event);
        }
     }
}
