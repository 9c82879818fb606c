/*
 * Label that raises LongPress with the caller's args when OnLongPress is called; with no handlers
 * nothing happens.
 */
using System;

namespace Xamarin.Forms
{
    public class ProLabel : Label
    {
        public event EventHandler LongPress;

        public ProLabel()
        {

        }

        public void OnLongPress(EventArgs e)
        {
            LongPress?.Invoke(this, e);
        }
    }
}
