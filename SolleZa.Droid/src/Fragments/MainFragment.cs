/*
 * OnCreateView builds the list over the histories field with a HistoryAdapter. OnActivityCreated,
 * which Android calls after it, refills that list from Global.GetHistory through
 * DisplayHelper.ParseHistory. A tap or long press opens the menu from ShowMenu, and OnMenuItem
 * matches the chosen label to its action; the remove actions then save the remaining rows with
 * Global.SaveHistory. ShowShareMenu uses the same menu for the current result, without a row.
 */
using System.Collections.Generic;
using System.Text;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using SolleZa.Common;
using SolleZa.Droid.Activities.Adapters;
using SolleZa.Droid.Activities.Models;
using SolleZa.Droid.Helpers;
using SolleZa.Interfaces;
using SolleZa.Resourses;

namespace SolleZa.Droid.Fragments
{
    /// <summary>
    /// The history list of the main screen. Rows are the calculations completed with "=", kept
    /// through Global.SaveHistory and restored from it.
    /// </summary>
    public class MainFragment : Android.Support.V4.App.Fragment
    {
        internal ListView historyListView;
        TextView historyPlaceholder;

        /// <summary>
        /// The rows on screen; the adapter is built over this list.
        /// </summary>
        readonly List<CalculationHistory> histories = new List<CalculationHistory>();

        public HistoryAdapter ListAdapter { get; private set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.MainFragmentView, container, false);

            historyListView = view.FindViewById<ListView>(Resource.Id.historyListView);
            historyPlaceholder = view.FindViewById<TextView>(Resource.Id.historyPlaceholder);
            historyPlaceholder.Text = AppResources.Calculation + " " + AppResources.History;

            ListAdapter = new HistoryAdapter(Activity, histories);
            // Handed to the adapter as OnChangedData, so the adapter can show or hide the
            // placeholder.
            ListAdapter.OnChangedData = UpdateHistoryPlaceholder;
            historyListView.Adapter = ListAdapter;
            historyListView.ItemClick += (s, e) => ShowHistoryMenu(e.Position);
            // A tap and a long press open the same menu.
            historyListView.ItemLongClick += (s, e) => ShowHistoryMenu(e.Position);

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            // Cleared first, so a recreated view does not show each stored row twice.
            histories.Clear();
            DisplayHelper.ParseHistory(Global.GetHistory(), (expression, result) =>
            {
                histories.Add(new CalculationHistory { Expression = expression, Result = result });
            });
            ListAdapter.NotifyDataSetChanged();
            UpdateHistoryPlaceholder();
        }

        void UpdateHistoryPlaceholder()
        {
            // The placeholder shows only while the list is empty.
            historyPlaceholder.SetVisible(histories.Count <= 0);
        }

        /// <summary>
        /// One line per row, "expression =result", the format DisplayHelper.ParseHistory reads
        /// back (as the Forms page keeps it).
        /// </summary>
        public string GetAllHistory()
        {
            var historyBuilder = new StringBuilder();
            foreach (var history in histories)
            {
                // For example, expression "12+3" with result "15" gives the line "12+3 =15".
                historyBuilder.Append($"{history.Expression} ={history.Result}\n");
            }

            return historyBuilder.ToString();
        }

        /// <summary>
        /// The share key's menu for the current result: the row menu without Remove.
        /// </summary>
        public void ShowShareMenu(string expression, string result)
        {
            // -1 is not a row, so ShowMenu leaves out Remove.
            ShowMenu($"{expression} = {result}", -1);
        }

        void ShowHistoryMenu(int position)
        {
            var history = histories[position];
            ShowMenu($"{history.Expression} = {history.Result}", position);
        }

        /// <summary>
        /// The items, in the Forms page's order: copy, e-mail, remove (a row's menu only, when
        /// position is a row), remove all, share.
        /// </summary>
        void ShowMenu(string expressionString, int position)
        {
            // The copy item carries the text itself, and OnMenuItem recognizes it by this exact
            // string.
            string menuName = $"{AppResources.Copy}  {expressionString}";
            var items = new List<string> { menuName, AppResources.PopupMenu_HistoryMenu_ToEmail };
            if (position >= 0)
            {
                items.Add(AppResources.PopupMenu_HistoryMenu_Remove);
            }
            items.Add(AppResources.PopupMenu_HistoryMenu_RemoveAll);
            items.Add(AppResources.PopupMenu_HistoryMenu_Share);

            new AlertDialog.Builder(Activity)
                .SetTitle(AppResources.PopupMenu_HistoryMenu_Title)
                .SetItems(items.ToArray(), (s, e) => OnMenuItem(items[e.Which], menuName, expressionString, position))
                .SetNegativeButton(AppResources.Cancel, (s, e) => { })
                .Show();
        }

        async void OnMenuItem(string action, string menuName, string expressionString, int position)
        {
            var dataSharer = Xamarin.Forms.DependencyService.Get<IDataSharer>();

            // Items are matched by their label text, checked in this order.
            if (action == menuName)
            {
                ClipboardHelper.SetText(expressionString);
            }
            else if (action == AppResources.PopupMenu_HistoryMenu_ToEmail)
            {
                var subject = AppResources.Calculation + " " + AppResources.History;
                var sent = await dataSharer.SendMail(subject, DisplayHelper.GetStringForShare(GetAllHistory()));
                // After the mail is handed to an app, the list scrolls to its last row; the Count
                // check keeps SetSelection from getting -1.
                if (sent && histories.Count > 0)
                {
                    historyListView.SetSelection(histories.Count - 1);
                }
            }
            else if (action == AppResources.PopupMenu_HistoryMenu_Remove)
            {
                // position is the row the menu was opened for; only row menus offer Remove.
                ListAdapter.RemoveAt(position);
                // The saved text is rebuilt from histories after the removal, in the GetAllHistory
                // format.
                Global.SaveHistory(GetAllHistory());
            }
            else if (action == AppResources.PopupMenu_HistoryMenu_RemoveAll)
            {
                ListAdapter.Clear();
                // An empty string stores an empty history.
                Global.SaveHistory("");
            }
            else if (action == AppResources.PopupMenu_HistoryMenu_Share)
            {
                // The share chooser has no anchor on Android, so the bounds are left empty.
                dataSharer.ShowShareView(DisplayHelper.GetStringForShare(expressionString), new Xamarin.Forms.Rectangle());
            }
        }
    }
}
