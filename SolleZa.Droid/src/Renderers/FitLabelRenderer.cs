/*
 * Renders FitLabel on Android and shrinks its font until the text fits the available width.
 * Measuring, a width change and OnTextChanged all call RefitText. RefitText binary-searches a
 * pixel size between 2 and an upper bound that Initialize sets. It probes with a separate Paint
 * copied from the control, so the shown text changes only when the final size is applied. A Text
 * property change clears the label's Redraw flag and invalidates the view.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(FitLabel), typeof(SolleZa.Droid.Renderers.FitLabelRenderer))]
namespace SolleZa.Droid.Renderers
{
	/// <summary>
	/// Label renderer for Android that scales down text that is too long to fit.
	/// </summary>
	public class FitLabelRenderer : LabelRenderer
	{
		/// <summary>
		/// Upper bound of the size search; Initialize replaces it with a value taken from the
		/// control's own paint.
		/// </summary>
		float initialTextSize = 100;
		Paint mTestPaint = new Paint();
		protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
		{
			base.OnElementChanged(e);
			if (Control != null)
			{
				this.Initialize();
			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == "Text")
			{
				(sender as FitLabel).Redraw = false;
				Invalidate();
			}
		}

		protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
		{
			base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

			// The full width allowed by the parent is used both for fitting and as the measured
			// width, while the height stays as the base renderer measured it.
			int parentWidth = MeasureSpec.GetSize(widthMeasureSpec);
			int height = MeasuredHeight;
			this.RefitText(Control.Text, parentWidth);
			this.SetMeasuredDimension(parentWidth, height);
		}

		protected void OnTextChanged(String text, int start, int lengthBefore, int lengthAfter)
		{
			this.RefitText(text, this.Width);
		}

		protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
		{

			if (w != oldw)
			{
				this.RefitText(Control.Text, w);
			}
		}

		public override SizeRequest GetDesiredSize(int widthConstraint, int heightConstraint)
		{
			return base.GetDesiredSize(widthConstraint, heightConstraint);
		}

		private void RefitText(string text, int textWidth)
		{
			if (textWidth <= 0)
				return;

			int targetWidth = textWidth - this.PaddingLeft - this.PaddingRight;
			float hi = initialTextSize;
			float lo = 2;
			mTestPaint.Set(Control.Paint);
			// Halves the interval until it is under 0.7px; from hi=100, lo=2 the width of 98
			// shrinks to about 0.38 after 8 passes.
			while ((hi - lo) > 0.7f)
			{
				float size = (hi + lo) / 2;
				mTestPaint.TextSize = size;
				if (mTestPaint.MeasureText(text) >= targetWidth)
					hi = size; // too big
				else
					lo = size; // too small
			}

			// lo is the largest probed size whose text measured narrower than the target; if none
			// fit, it stays at 2.
			var finalFontSize = lo;

			Control.SetTextSize(ComplexUnitType.Px, finalFontSize);
		}

		private void Initialize()
		{
			mTestPaint = new Paint();
			mTestPaint.Set(Control.Paint);
			// On screens with density above 1, the search starts from 80% of the control's current
			// text size.
			initialTextSize = Resources.DisplayMetrics.Density > 1 ? Control.Paint.TextSize * 0.8f : Control.Paint.TextSize;
		}
	}
}
