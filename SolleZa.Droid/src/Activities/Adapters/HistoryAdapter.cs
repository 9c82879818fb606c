/*
 * Backs a list of past calculations, each row showing an expression followed by " =" and its
 * result. The adapter keeps the list it is given rather than a copy. Add, RemoveAt and Clear each
 * change that list, refresh the attached view through NotifyDataSetChanged and then raise
 * OnChangedData. GetView reuses a recycled row when one is passed, fills both text views and
 * shades rows in alternating colours counted from the end of the list.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;

using SolleZa.Droid.Activities.Models;
using Android.Graphics;

namespace SolleZa.Droid.Activities.Adapters
{
    public class HistoryAdapter : BaseAdapter
    {
        private Context context;
        private List<CalculationHistory> data;

        /// <summary>
        /// Optional callback raised after every change made through this adapter; a RemoveAt that
        /// fails does not raise it.
        /// </summary>
        public System.Action OnChangedData { get; set; }

        public HistoryAdapter(Context context, List<CalculationHistory> data)
        {
            this.context = context;
            this.data = data;
        }

        public void Add(CalculationHistory history)
        {
            data.Add(history);

            this.NotifyDataSetChanged();

            OnChangedData?.Invoke();
        }

        /// <summary>
        /// Returns false and leaves the list, the view and the callback untouched when index is
        /// negative or not below Count.
        /// </summary>
        public bool RemoveAt(int index)
        {
            bool result = false;

            if (index >= 0 && data.Count > index)
            {
                data.RemoveAt(index);
                this.NotifyDataSetChanged();

                OnChangedData?.Invoke();

                result = true;
            }

            return result;
        }

        public void Clear()
        {
            data.Clear();
            this.NotifyDataSetChanged();

            OnChangedData?.Invoke();
        }

        public override int Count
        {
            get { return data.Count; }
        }

        public override global::Java.Lang.Object GetItem(int position)
        {
            return data[position];
        }

        public override long GetItemId(int position)
        {
            // Row ids come from the item's hash code, not from its position.
            return data[position].GetHashCode();
        }

        public override global::Android.Views.View GetView(int position, global::Android.Views.View convertView, global::Android.Views.ViewGroup parent)
        {
            View itemView = convertView;

            if (itemView == null)
            {
                itemView = LayoutInflater.From(context).Inflate(Resource.Layout.HistoryListItem, null);
            }

            ViewGroup itemLayout = itemView as ViewGroup;

            var item = GetItem(position) as CalculationHistory;

            if (item != null && itemLayout != null)
            {
                // The font is loaded from assets on every call and applied only to the result
                // text.
                var tf = Typeface.CreateFromAsset(context.Assets, "fonts/NotoSans-Regular.ttf");

                var textViewExpression = itemLayout.FindViewById<TextView>(Resource.Id.textViewExpression);
                var textViewResult = itemLayout.FindViewById<TextView>(Resource.Id.textViewResult);
                textViewResult.Typeface = tf;

                textViewExpression.Text = item.Expression + " =";
                textViewResult.Text = item.Result;
            }

            // Alternate Row Background Color
            if (this.Count % 2 != 0)
            {
                // The parity split keeps the last row #414141 whatever the count: with 3 rows
                // positions 0 and 2 get #414141, with 4 rows positions 1 and 3 do, so colours
                // alternate backwards from the bottom.
                if (position % 2 == 0)
                    itemLayout.SetBackgroundColor(Android.Graphics.Color.ParseColor("#414141"));
                else
                    itemLayout.SetBackgroundColor(Android.Graphics.Color.ParseColor("#222222"));
            }
            else
            {
                if (position % 2 == 0)
                    itemLayout.SetBackgroundColor(Android.Graphics.Color.ParseColor("#222222"));
                else
                    itemLayout.SetBackgroundColor(Android.Graphics.Color.ParseColor("#414141"));
            }

            return itemView;
        }
    }
}
