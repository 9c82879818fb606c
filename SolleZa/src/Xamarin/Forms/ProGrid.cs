/*
 * Grid whose Touched event fires, with empty args, each time OnTouchUp is called.
 */
using System;

namespace Xamarin.Forms
{
    public class ProGrid : Grid
    {
        #region 觸碰
        public event EventHandler Touched;

        public void OnTouchUp()
        {
            // The local copy keeps an unsubscribe between check and call from causing a null call.
            var hand = Touched;
            if (hand != null)
            {
                hand(this, EventArgs.Empty);
            }
        }
        #endregion
        public ProGrid()
        {
        }

    }
}
