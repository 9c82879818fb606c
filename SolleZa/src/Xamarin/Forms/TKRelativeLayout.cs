/*
 * RelativeLayout that turns four gesture calls, down, single tap up, double tap and long press,
 * into matching events for subscribers. Each public method raises its event with the args it is
 * given. It returns true only if at least one handler was attached, so the caller can tell whether
 * anyone listened.
 */
using System;

namespace Xamarin.Forms
{
    public class TKRelativeLayout : RelativeLayout
    {
        #region 事件
        public event EventHandler OnSingleTapUp;
        public event EventHandler OnDown;
        public event EventHandler OnDoubleTap;
        public event EventHandler OnLongPress;

        #endregion
        #region Methods


        public bool Down(EventArgs e)
        {
            if (OnDown != null)
            {
                OnDown(this, e);
                return true;
            }

            // With no subscriber nothing is raised and the result is false.
            return false;
        }

        public bool SingleTapUp(EventArgs e)
        {
            if (OnSingleTapUp != null)
            {
                OnSingleTapUp(this, e);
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
