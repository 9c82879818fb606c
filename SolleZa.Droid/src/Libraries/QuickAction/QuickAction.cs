using System;
using System.Collections.Generic;

using Android.Views;
using Android.Widget;

namespace SolleZa.Droid.Libraries.QuickAction
{
    /// <summary>
    /// A small popup of action items over an anchor view; ItemClick tells the position of the
    /// item chosen, in the order the items were added.
    /// </summary>
    public class QuickAction
    {
        public class ItemClickEventArgs : EventArgs
        {
            public int Position { get; set; }
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        readonly View anchor;
        readonly List<ActionItem> items = new List<ActionItem>();
        PopupMenu popup;

        public QuickAction(View anchor)
        {
            this.anchor = anchor;
        }

        public void AddActionItem(ActionItem item)
        {
            items.Add(item);
        }

        public void Show(float x, float y)
        {
            popup = new PopupMenu(anchor.Context, anchor);
            for (int i = 0; i < items.Count; i++)
                popup.Menu.Add(0, i, i, items[i].Title).SetIcon(items[i].Icon);
            popup.MenuItemClick += (s, e) => ItemClick?.Invoke(this, new ItemClickEventArgs { Position = e.Item.ItemId });
            popup.Show();
        }

        public void Dismiss()
        {
            popup?.Dismiss();
        }
    }
}
