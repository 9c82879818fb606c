using System.Collections.Generic;
using System.Text;

using Android.OS;
using Android.Views;
using Android.Widget;

using SolleZa.Common;
using SolleZa.Droid.Activities.Adapters;
using SolleZa.Droid.Activities.Models;

namespace SolleZa.Droid.Fragments
{
    /// <summary>
    /// The history list of the main screen. Rows are the calculations completed with "=", kept
    /// through Global.SaveHistory and restored from it.
    /// </summary>
    public class MainFragment : Android.Support.V4.App.Fragment
    {
        internal ListView historyListView;

        readonly List<CalculationHistory> histories = new List<CalculationHistory>();

        public HistoryAdapter ListAdapter { get; private set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.MainFragmentView, container, false);

            historyListView = view.FindViewById<ListView>(Resource.Id.historyListView);
            ListAdapter = new HistoryAdapter(Activity, histories);
            historyListView.Adapter = ListAdapter;

            return view;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);

            histories.Clear();
            DisplayHelper.ParseHistory(Global.GetHistory(), (expression, result) =>
            {
                histories.Add(new CalculationHistory { Expression = expression, Result = result });
            });
            ListAdapter.NotifyDataSetChanged();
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
                historyBuilder.Append($"{history.Expression} ={history.Result}\n");
            }

            return historyBuilder.ToString();
        }

        /// <summary>
        /// The share key's menu for the current result; its items come with the history menu.
        /// </summary>
        public void ShowShareMenu(string expression, string result)
        {
        }
    }
}
