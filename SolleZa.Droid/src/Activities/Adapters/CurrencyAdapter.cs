/*
 * Displays a list of currencies as rows, each showing the currency's text in the Noto Sans font
 * beside a flag image. The adapter reads the caller's list directly for counts, items and ids.
 * GetView reuses recycled rows, inflating a layout and setting the font only for new ones. It then
 * picks the flag by reflection on the generated drawable resource class.
 */
using SolleZa.Models;

using System.Collections.Generic;

using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Support.V4.Content;

using Debug = System.Diagnostics.Debug;


namespace SolleZa.Droid.Activities.Adapters
{
    public class CurrencyAdapter : BaseAdapter<CurrencyInfo>
    {
        Context context;
        /// <summary>
        /// Kept by reference, so Count and the rows follow changes the caller makes to this list.
        /// </summary>
        List<CurrencyInfo> data;

        public CurrencyAdapter (Context context, List<CurrencyInfo> data)
        {
            this.context = context;
            this.data = data;
        }

        public List<CurrencyInfo> Data
        {
            get { return data; }
        }

        public override CurrencyInfo this[int position]
        {
            get { return data[position]; }
        }

        public override int Count
        {
            get { return data.Count; }
        }

        public override long GetItemId(int position)
        {
            // Ids come from each item's hash code.
            return data[position].GetHashCode();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            // A recycled row already has its font set, so the font asset is loaded only when a row
            // is inflated.
            if (view == null)
            {
                view = LayoutInflater.From (context).Inflate (Resource.Layout.platform_currency_ui_input_small_item, null);

                var notoSans = Typeface.CreateFromAsset (context.Assets, "fonts/NotoSans-Regular.ttf");
                view.FindViewById<TextView>(Resource.Id.currency_tv).Typeface = notoSans;
            }

            var tv = view.FindViewById<TextView> (Resource.Id.currency_tv);
            var currencyInfo = this [position];
            tv.Text = currencyInfo.ToString ();

            var iv = view.FindViewById<ImageView> (Resource.Id.flag_iv);
            // Reads the drawable field named "flag_" plus the ISO symbol, so a symbol of USD
            // selects flag_USD.
            var resIdFlag = (int)typeof(Resource.Drawable)
                .GetField ("flag_" + currencyInfo.ISOCurrencySymbol)
                .GetValue (null);
            iv.SetImageDrawable (ContextCompat.GetDrawable (context, resIdFlag));


            return view;
        }
    }
}
