/*
 * Gesture listener for the label renderer that turns a long press into a call to the rendered
 * ProLabel's OnLongPress. Every other gesture callback defers to the base SimpleOnGestureListener.
 */
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform;
using Xamarin.Forms.Platform.Android;
using SolleZa.Droid;

namespace SolleZa.Droid
{
    public class ProGestureListener : GestureDetector.SimpleOnGestureListener
    {
        /// <summary>
        /// The renderer's Element is looked up when a gesture fires, not when this listener is
        /// created.
        /// </summary>
        LabelRenderer labelRenderer;
        public ProGestureListener(LabelRenderer labelRenderer)
        {
            this.labelRenderer = labelRenderer;
        }

        /// <summary>
        /// Reads the current Element on each press, so it follows element changes. A press does
        /// nothing while the element is null or is not a ProLabel. The argument passed on is null
        /// rather than the motion event.
        /// </summary>
        public override void OnLongPress(MotionEvent e)
        {
            base.OnLongPress(e);
            var control = labelRenderer.Element as Xamarin.Forms.ProLabel;
            if (control != null)
            {
                control.OnLongPress(null);
            }
            
        }

        public override bool OnDoubleTap(MotionEvent e)
        {
            return base.OnDoubleTap(e);
        }

        public override bool OnDoubleTapEvent(MotionEvent e)
        {
            return base.OnDoubleTapEvent(e);
        }

        public override bool OnSingleTapUp(MotionEvent e)
        {
            return base.OnSingleTapUp(e);
        }

        public override bool OnDown(MotionEvent e)
        {
            return base.OnDown(e);
        }

        public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            return base.OnFling(e1, e2, velocityX, velocityY);
        }

        public override bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return base.OnScroll(e1, e2, distanceX, distanceY);
        }

        public override void OnShowPress(MotionEvent e)
        {
            base.OnShowPress(e);
        }

        public override bool OnSingleTapConfirmed(MotionEvent e)
        {
            return base.OnSingleTapConfirmed(e);
        }
    }
}
