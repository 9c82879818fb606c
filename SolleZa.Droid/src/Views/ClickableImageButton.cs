/*
 * Image button that darkens a solid-color background while pressed. Each constructor computes a
 * darker copy of the background color once. OnTouchEvent swaps that copy in on press and restores
 * the original on release or cancel. Buttons whose background is not a ColorDrawable get no
 * highlight and act as ordinary image buttons.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace SolleZa.Droid.Views
{
	public class ClickableImageButton : ImageButton
	{
		private Drawable OriginBackground;
		private Drawable HighlightBackground;

		public ClickableImageButton(Context context)
			: base(context)
		{
			InitSettings();
		}

		public ClickableImageButton(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
		{
			InitSettings();
		}

		public ClickableImageButton(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			InitSettings();
		}

		public ClickableImageButton(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			InitSettings();
		}

		private void InitSettings()
		{
			if (Background is ColorDrawable)
			{
				OriginBackground = Background as ColorDrawable;
				int R, G, B;
				// Each channel drops by 25 and is clamped at 0, while alpha is kept; for example,
				// (30, 10, 200) becomes (5, 0, 175).
				R = (OriginBackground as ColorDrawable).Color.R - 25;
				G = (OriginBackground as ColorDrawable).Color.G - 25;
				B = (OriginBackground as ColorDrawable).Color.B - 25;
				R = (R > 0 ? R : 0);
				G = (G > 0 ? G : 0);
				B = (B > 0 ? B : 0);
				Color color = new Color(R, G, B, (OriginBackground as ColorDrawable).Color.A);
				HighlightBackground = new ColorDrawable(color);
			}
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (HighlightBackground == null)
				return base.OnTouchEvent(e);
			// Move and other actions leave the background as it is. The base handler still runs
			// for every event, so normal click handling goes on.
			switch (e.Action)
			{
				case MotionEventActions.Down:
					Background = HighlightBackground;
					Invalidate();
					break;
				case MotionEventActions.Up:
				case MotionEventActions.Cancel:
					Background = OriginBackground;
					Invalidate();
					break;
			}
			return base.OnTouchEvent(e);
		}
	}
}
