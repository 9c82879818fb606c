/*
 * Binds a list of CurrencyMenu items to MenuListItem rows, showing flag, name, rate and the symbol
 * with current value. Each row's share button carries its row position in its Tag. A click looks
 * the item up by that position, copies symbol plus value to the clipboard, shows a toast and
 * raises that currency's priority in CurrencyManager. SetData swaps in new items and asks the list
 * to redraw.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using SolleZa.Common;
using SolleZa.Droid.Helpers;
using SolleZa.Droid.Models;
using SolleZa.Resourses;
using System;
using System.Collections.Generic;

namespace SolleZa.Droid.Activities.Adapters
{
  public class CurrencyMenuAdapter: BaseAdapter<CurrencyMenu>
  {
    Context context;
    List<CurrencyMenu> data;

    public CurrencyMenuAdapter(Context context, List<CurrencyMenu> data)
    {
      this.context = context;
      this.data = data;
    }

    /// <summary>
    /// An existing list is cleared and refilled in place rather than replaced, then
    /// NotifyDataSetChanged makes the view rebind every row.
    /// </summary>
    public void SetData(List<CurrencyMenu> data)
    {
      if (this.data != null)
      {
        this.data.Clear();
        this.data.AddRange(data);
      }
      else
      {
        this.data = data;
      }
      this.NotifyDataSetChanged();
    }

    public override CurrencyMenu this[int position]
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
      // Row ids come from the item's hash code, not from its position.
      return this.data[position].GetHashCode();
    }

    public override View GetView(int position, View convertView, ViewGroup parent)
    {
      if (convertView == null)
      {
        convertView = LayoutInflater.From(context).Inflate(Resource.Layout.MenuListItem, null);
      }

      var currency = this[position];
      convertView.FindViewById<ImageView>(Resource.Id.MenuListItemFlagImageView).SetImageResource(currency.ImageResId);
      convertView.FindViewById<TextView>(Resource.Id.MenuListItemRateLbl).Text = currency.Name;
      // Rate is rounded to four decimals, so 1.234567 shows as 1.2346.
      convertView.FindViewById<TextView>(Resource.Id.MenuListItemValueLbl).Text = Math.Round(currency.Rate, 4) + "";
      convertView.FindViewById<TextView>(Resource.Id.MenuListItemNameLbl).Text = currency.Symbol + DisplayHelper.FormatNumberString(currency.CurrentValue, 0);
      var shareButton = convertView.FindViewById<ImageButton>(Resource.Id.MenuListItemShareButton);
      // Each bind stores the current position, so a recycled row points at the item it now shows.
      shareButton.Tag = position;
      // Removing before adding keeps a recycled view to one handler, so one click triggers one
      // copy.
      shareButton.Click -= ShareButtonClick;
      shareButton.Click += ShareButtonClick;
      return convertView;
    }

    private void ShareButtonClick(object sender, EventArgs eventArgs)
    {
      var shareButton = sender as ImageButton;

      if (shareButton != null)
      {
        // GetView always stores an int in Tag, so this unboxing cast matches.
        var index = (int)shareButton.Tag;
        var currency = this.data[index];
        ClipboardHelper.SetText(currency.Symbol + currency.CurrentValue);
        Toast.MakeText(this.context, 
          string.Format(AppResources.ToastCopyToClipboard, currency.Name, currency.Symbol + currency.CurrentValue), 
          ToastLength.Short).Show();
        CurrencyManager.Instance.IncreasePriority(currency.Name);
      }
    }
  }
}
