/*
 * Binds a fixed list of SmsMsg items, given at construction, to SmsListItem rows for display only.
 * Address and date are formatted for the device's default locale language, and the body is shown
 * as is.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using SolleZa.Common;
using SolleZa.Droid.Helpers;
using SolleZa.Droid.Models;
using System.Collections.Generic;

namespace SolleZa.Droid.Activities.Adapters
{
  public class SmsMsgAdapter : BaseAdapter<SmsMsg>
  {
    Context context;
    List<SmsMsg> data;

    public SmsMsgAdapter(Context context, List<SmsMsg> data)
    {
      this.context = context;
      this.data = data;
    }

    public override SmsMsg this[int position]
    {
      get
      {
        return this.data[position];
      }
    }

    public override int Count
    {
      get
      {
        return this.data.Count;
      }
    }

    public override long GetItemId(int position)
    {
      return this.data[position].GetHashCode();
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
      // Only a null convertView is inflated; a recycled row is reused and its three text fields
      // are overwritten below.
      if (convertView == null)
        convertView = LayoutInflater.From(context).Inflate(Resource.Layout.SmsListItem, null);

      TextView address = convertView.FindViewById<TextView>(Resource.Id.SmsListItemAddressTxt);
      TextView date = convertView.FindViewById<TextView>(Resource.Id.SmsListItemDateTxt);
      TextView body = convertView.FindViewById<TextView>(Resource.Id.SmsListItemBodyTxt);

      var smsMsg = this.data[position];
      // DigitHelper formats the phone number using the current locale language.
      address.Text = DigitHelper.PhoneNumber(smsMsg.Address, Java.Util.Locale.Default.Language);
      date.Text = DateTimeHelper.DateTimeFormatMonDay(smsMsg.Date, Java.Util.Locale.Default.Language);
      body.Text = smsMsg.Body;
      return convertView;
    }
  }
}
