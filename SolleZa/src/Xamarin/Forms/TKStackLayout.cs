/*
 * StackLayout that turns five touch calls, up, down, cancel, double tap and long press, into
 * matching events. Each method passes its args to the handlers. It returns true when a handler is
 * attached and false when none is, letting the caller see whether the touch reached a listener.
 * Nothing in the class calls these methods itself, so they run only when outside code invokes
 * them.
 */
using System;

namespace Xamarin.Forms
{
    public class TKStackLayout : StackLayout
    {
        #region 事件
        public event EventHandler OnUp;
        public event EventHandler OnDown;
        public event EventHandler OnCancel;
        public event EventHandler OnDoubleTap;
        public event EventHandler OnLongPress;

        #endregion
        #region Methods


        public bool Up(EventArgs e)
        {
            if (OnUp != null)
            {
                OnUp(this, e);
                return true;
            }

            return false;
        }

        public bool Down(EventArgs e)
        {
            if (OnDown != null)
            {
                OnDown(this, e);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Cancel has its own event, separate from Up; a handler on OnUp is not told of a cancel.
        /// </summary>
        public bool Cancel(EventArgs e)
        {
            if (OnCancel != null)
            {
                OnCancel(this, e);
                return true;
            }

            return false;
        }

        public bool DoubleTap(EventArgs e)
        {
            if (OnDoubleTap != null)
            {
                OnDoubleTap(this, e);
                return true;
            }

            return false;
        }

        public bool LongPress(EventArgs e)
        {
            if (OnLongPress != null)
            {
                OnLongPress(this, e);
                return true;
            }

            return false;
        }

        #endregion
    }
}
