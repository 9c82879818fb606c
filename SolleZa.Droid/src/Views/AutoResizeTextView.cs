/*
 * Shrinks a TextView's text size until the text fits the width between the paddings, searching
 * between 2 px and the size the view had when it was constructed. Every text change and every
 * width change reruns the search. A width change first empties the per-text cache, because the
 * sizes kept there hold only for the old width.
 */
using System.Collections.Generic;

using Android.Content;
using Android.Text;
using Android.Util;
using Android.Widget;

namespace SolleZa.Droid.Views
{
    /// <summary>
    /// A one-line TextView that shrinks its text size until the text fits its width, never
    /// above the size it started with. Sizes found can be kept per text (the size cache).
    /// </summary>
    public class AutoResizeTextView : TextView
    {
        const float MinTextSize = 2;

        /// <summary>
        /// Taken from TextSize in each constructor, in pixels, and never raised later; it is the
        /// upper bound of every search.
        /// </summary>
        float maxTextSize;
        bool enableSizeCache = true;
        readonly Dictionary<string, float> sizeCache = new Dictionary<string, float>();

        public AutoResizeTextView(Context context) : base(context)
        {
            maxTextSize = TextSize;
        }

        public AutoResizeTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            maxTextSize = TextSize;
        }

        public AutoResizeTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            maxTextSize = TextSize;
        }

        /// <summary>
        /// Clears the cache whether it is turned on or off, so sizes found before are never reused.
        /// </summary>
        public void EnableSizeCache(bool enable)
        {
            enableSizeCache = enable;
            sizeCache.Clear();
        }

        protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            base.OnTextChanged(text, start, lengthBefore, lengthAfter);
            AdjustTextSize();
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            if (w != oldw)
            {
                sizeCache.Clear();
                AdjustTextSize();
            }
        }

        void AdjustTextSize()
        {
            var text = Text ?? "";
            var targetWidth = Width - PaddingLeft - PaddingRight;
            // Before layout the width is zero, so no size is chosen until OnSizeChanged runs.
            if (targetWidth <= 0 || maxTextSize <= 0)
                return;

            float size;
            if (!enableSizeCache || !sizeCache.TryGetValue(text, out size))
            {
                // Binary search between the smallest size and the starting size, as
                // FitLabelRenderer does.
                var paint = new TextPaint(Paint);
                float lo = MinTextSize, hi = maxTextSize;
                paint.TextSize = hi;
                // Text that already fits at the largest size keeps that size, since lo becomes hi
                // and the loop is skipped.
                if (paint.MeasureText(text) <= targetWidth)
                    lo = hi;
                // Keeps lo at a fitting size, or at the 2 px floor, and hi at a too-wide one,
                // stopping once they are within half a pixel. Starting from 2 and 40, this takes
                // seven measurements, and text that is too wide even at 2 px gets 2.
                while (hi - lo > 0.5f)
                {
                    var mid = (hi + lo) / 2;
                    paint.TextSize = mid;
                    if (paint.MeasureText(text) > targetWidth)
                        hi = mid;
                    else
                        lo = mid;
                }
                size = lo;
                if (enableSizeCache)
                    sizeCache[text] = size;
            }

            if (size != TextSize)
                SetTextSize(ComplexUnitType.Px, size);
        }
    }
}
