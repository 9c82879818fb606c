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
    /// (scrollViewMenu and what the activity adds); a swipe to the left from the right edge opens
    /// it, a swipe to the right closes it, and Opened and Closed tell when it shows.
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
        View viewActivity;
        bool isOpened;
        float downX;

        public bool Use3D { get; set; }

        public RelativeLayout ScrollViewRightMenu { get; private set; }

        public ResideMenu(Context context) : base(context)
        {
            LayoutInflater.From(context).Inflate(Resource.Layout.residemenu, this);
            ScrollViewRightMenu = FindViewById<RelativeLayout>(Resource.Id.sv_right_menu);
            // The menu shows only while it is open.
            ScrollViewRightMenu.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Takes the activity's content under the menu and the menu's place in the window, so the
        /// activity's touches pass through DispatchTouchEvent first.
        /// </summary>
        public void AttachToActivity(Activity activity)
        {
            var viewDecor = activity.Window.DecorView as ViewGroup;
            viewActivity = viewDecor.GetChildAt(0);
            viewDecor.RemoveView(viewActivity);
            AddView(viewActivity, 0);
            viewDecor.AddView(this, 0);
            var metrics = activity.Resources.DisplayMetrics;
            Layout(0, 0, metrics.WidthPixels, metrics.HeightPixels);
        }

        public void SetSwipeDirectionDisable(Direction direction)
        {
            disabledSwipeDirections.Add(direction);
        }

        /// <summary>
        /// A swipe counts when it moves a quarter of the width; to open, it starts on the right
        /// eighth of the screen. Example: on a 1080 px screen, from x 1000 to 80 opens the menu.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Down)
                downX = e.RawX;
            else if (e.Action == MotionEventActions.Up)
            {
                var moved = e.RawX - downX;
                if (!isOpened && moved < -Width / 4 && downX > Width - Width / 8 && !disabledSwipeDirections.Contains(Direction.Right))
                {
                    SetOpened(true);
                    return true;
                }
                if (isOpened && moved > Width / 4)
                {
                    SetOpened(false);
                    return true;
                }
            }
            return viewActivity?.DispatchTouchEvent(e) ?? false;
        }

        void SetOpened(bool opened)
        {
            isOpened = opened;
            ScrollViewRightMenu.Visibility = opened ? ViewStates.Visible : ViewStates.Gone;
            if (opened)
                Opened?.Invoke(this, EventArgs.Empty);
            else
                Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
