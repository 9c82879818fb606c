/*
 * Holds a menu entry's title and icon, both settable and unchecked.
 */
using Android.Graphics.Drawables;

namespace SolleZa.Droid.Libraries.QuickAction
{
    public class ActionItem
    {
        public string Title { get; set; }

        public Drawable Icon { get; set; }
    }
}
