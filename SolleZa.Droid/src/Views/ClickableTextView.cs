/*
 * Text view that acts as a button and darkens its solid-color background while touched. The
 * constructors mark it clickable and precompute a darker copy of the background color.
 * OnTouchEvent shows that copy on press and restores the original on release or cancel. Views
 * without a ColorDrawable background keep default touch behavior.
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
	/// <summary>
	/// Sets the Java name under which this type is registered with Android.
	/// </summary>
	[Register("com.lanralio.SolleZa")]
	public class ClickableTextView : TextView
	{
		private Drawable OriginBackground;
		private Drawable HighlightBackground;

		public ClickableTextView(Context context) : base(context)
		{
			InitSettings();
		}

		public ClickableTextView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs)
		{
			InitSettings();
		}

		public ClickableTextView(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
		{
			InitSettings();
		}

		public ClickableTextView(Context context, Android.Util.IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes)
		{
			InitSettings();
		}

		private void InitSettings()
		{
			// Being clickable lets the base handler take the press, so the view goes on to receive
			// the Up or Cancel that restores the background.
			Clickable = true;
			if (Background is ColorDrawable)
			{
				OriginBackground = Background as ColorDrawable;
				int R, G, B;
				// Channels drop by 25 and are floored at 0 with alpha unchanged; (20, 100, 255)
				// becomes (0, 75, 230).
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
