using Android.Graphics;

namespace SolleZa.Droid.Helpers
{
    public static class UIImageHelper
    {
        const int ShadowRadius = 4;

        /// <summary>
        /// A copy of the bitmap with a soft dark shadow below it; the copy is ShadowRadius
        /// pixels larger on each side so the shadow fits.
        /// </summary>
        public static Bitmap AddShadowInBitmap(Bitmap bitmap)
        {
            var output = Bitmap.CreateBitmap(bitmap.Width + ShadowRadius * 2, bitmap.Height + ShadowRadius * 2, Bitmap.Config.Argb8888);
            var canvas = new Canvas(output);
            var paint = new Paint();
            paint.SetShadowLayer(ShadowRadius, 0, ShadowRadius / 2, Color.Argb(0x80, 0, 0, 0));
            canvas.DrawBitmap(bitmap, ShadowRadius, ShadowRadius, paint);
            return output;
        }
    }
}
