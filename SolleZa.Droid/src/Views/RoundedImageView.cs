/*
 * Image view that draws its bitmap cropped to a circle. OnDraw copies the drawable's bitmap and
 * passes it, with the view width as the size, to GetCroppedBitmap. It then draws the result at the
 * top-left corner. GetCroppedBitmap scales the image so its shorter side equals that size, paints
 * a filled circle, and draws the image with SrcIn so only pixels inside the circle remain.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace SolleZa.Droid.Views
{
	public class RoundedImageView : ImageView
	{
		public RoundedImageView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			this.Initialize();
		}

		public RoundedImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			this.Initialize();
		}

		void Initialize()
		{
		}

		protected override void OnDraw(Android.Graphics.Canvas canvas)
		{
			var drawable = Drawable;
			if (drawable == null)
			{
				return;
			}

			// Before layout the size is zero, and no bitmap of that size can be built.
			if (Width == 0 || Height == 0)
			{
				return;
			}

			var originBitmap = ((BitmapDrawable)drawable).Bitmap;
			var copy = originBitmap.Copy(Bitmap.Config.Argb8888, true);
			var bitmap = GetCroppedBitmap(copy, Width);
			canvas.DrawBitmap(bitmap, 0, 0, null);
		}

		public static Bitmap GetCroppedBitmap(Bitmap bmp, int radius)
		{
			Bitmap scaledBitmap;

			if (bmp.Width != radius || bmp.Height != radius)
			{
				float smallest = Math.Min(bmp.Width, bmp.Height);
				// For a 200x100 bitmap and a size of 50, the factor is 2, giving 100x50, so the
				// shorter side matches the size.
				float scaleFactor = smallest / radius;
				scaledBitmap = Bitmap.CreateScaledBitmap(bmp,
						(int)(bmp.Width / scaleFactor), (int)(bmp.Height / scaleFactor), false);
			}
			else
				scaledBitmap = bmp;

			Bitmap output = Bitmap.CreateBitmap(radius, radius, Bitmap.Config.Argb8888);

			Canvas canvas = new Canvas(output);

			var borderColorHex = "#BAB399";
			Paint paint = new Paint();
			var dstRect = new Rect(0, 0, radius, radius);

			paint.AntiAlias = true;
			paint.FilterBitmap = true;
			paint.Dither = true;

			canvas.DrawARGB(0, 0, 0, 0);
			paint.Color = Color.ParseColor(borderColorHex);
			canvas.DrawCircle(radius / 2 + 0.7f, radius / 2 + 0.7f, radius / 2 + 0.1f, paint);
			paint.SetXfermode(new PorterDuffXfermode(PorterDuff.Mode.SrcIn));
			// Using the square as both source and destination keeps only the top-left size-by-size
			// part of the scaled image; SrcIn keeps it only where the circle was painted.
			canvas.DrawBitmap(scaledBitmap, dstRect, dstRect, paint);

			return output;
		}
	}
}
