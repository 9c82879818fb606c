using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace SolleZa.Droid.Libraries.ResideMenu
{
    /// <summary>
    /// A side menu laid over the activity. ScrollViewRightMenu holds the right menu's views
    /// (scrollViewMenu and what the activity adds); Opened and Closed tell when it shows.
    /// </summary>
    public class ResideMenu : FrameLayout
    {
        public enum Direction
        {
            Left,
            Right
        }

        public event EventHandler Opened;
        public event EventHandler Closed;

        readonly List<Direction> disabledSwipeDirections = new List<Direction>();

        public bool Use3D { get; set; }

        public RelativeLayout ScrollViewRightMenu { get; private set; }

        public ResideMenu(Context context) : base(context)
        {
            LayoutInflater.From(context).Inflate(Resource.Layout.residemenu, this);
            ScrollViewRightMenu = FindViewById<RelativeLayout>(Resource.Id.sv_right_menu);
            // The menu shows only while it is open.
            ScrollViewRightMenu.Visibility = ViewStates.Gone;
        }

        public void AttachToActivity(Activity activity)
        {
            (activity.Window.DecorView as ViewGroup).AddView(this);
        }

        public void SetSwipeDirectionDisable(Direction direction)
        {
            disabledSwipeDirections.Add(direction);
        }
    }
}
