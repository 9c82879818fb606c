/*
 * View that exposes ten gesture events and a method to raise each, passing the given args to any
 * handlers. Unlike the TK layouts, its return values do not report handling: LongPress and
 * ShowPress return nothing, and the other eight always return false.
 */
using System;

namespace Xamarin.Forms
{
    public class TKView : View
    {
        #region 事件
        public event EventHandler OnLongPress;
        public event EventHandler OnDoubleTap;
        public event EventHandler OnDoubleTapEvent;
        public event EventHandler OnUp;
        public event EventHandler OnDown;
        public event EventHandler OnFling;
        public event EventHandler OnScroll;
        public event EventHandler OnShowPress;
        public event EventHandler OnSingleTapUp;
        public event EventHandler OnSingleTapConfirmed;
        #endregion
        #region Methods


        public void LongPress(EventArgs e)
        {
            if (OnLongPress != null)
            {
                OnLongPress(this, e);
            }
        }

        /// <summary>
        /// The result is false whether or not a handler exists.
        /// </summary>
        public bool DoubleTap(EventArgs e)
        {
            if (OnDoubleTap != null)
            {
                OnDoubleTap(this, e);
            }
            return false;
        }

        /// <summary>
        /// OnDoubleTapEvent is a separate event from OnDoubleTap; subscribing to one does not
        /// receive the other.
        /// </summary>
        public bool DoubleTapEvent(EventArgs e)
        {
            if (OnDoubleTapEvent != null)
            {
                OnDoubleTapEvent(this, e);
            }
            return false;
        }

        public bool Up(EventArgs e)
        {

            if (OnUp != null)
            {
                OnUp(this, e);
            }

            return false;
        }

        public bool Down(EventArgs e)
        {

            if (OnDown != null)
            {
                OnDown(this, e);
            }

            return false;
        }

        /// <summary>
        /// The two event args and the velocities are not passed on; handlers get the view as sender
        /// and null as args.
        /// </summary>
        public bool Fling(EventArgs e1, EventArgs e2, float velocityX, float velocityY)
        {

            if (OnFling != null)
            {
                OnFling(this, null);
            }

            return false;
        }

        /// <summary>
        /// As with Fling, the distances and both args stay here; OnScroll handlers receive null
        /// args.
        /// </summary>
        public bool Scroll(EventArgs e1, EventArgs e2, float distanceX, float distanceY)
        {

            if (OnScroll != null)
            {
                OnScroll(this, null);
            }

            return false;
        }

        public void ShowPress(EventArgs e)
        {
            if (OnShowPress != null)
            {
                OnShowPress(this, e);
            }
        }

        public bool SingleTapUp(EventArgs e)
        {
            if (OnSingleTapUp != null)
            {
                OnSingleTapUp(this, e);
            }

            return false;
        }

        /// <summary>
        /// Separate from SingleTapUp; each raises only its own event.
        /// </summary>
        public bool SingleTapConfirmed(EventArgs e)
        {
            if (OnSingleTapConfirmed != null)
            {
                OnSingleTapConfirmed(this, e);
            }
            return false;
        }




        #endregion




    }
}
