using System.Threading.Tasks;

using Android.App;
using Android.Views;

using SolleZa.Resourses;

namespace SolleZa.Droid.Helpers
{
    public static class UIHelper
    {
        public static int ScreenWidth
        {
            get { return Application.Context.Resources.DisplayMetrics.WidthPixels; }
        }

        public static int ScreenHeight
        {
            get { return Application.Context.Resources.DisplayMetrics.HeightPixels; }
        }

        /// <summary>
        /// The activity's content view, the parent for snackbars.
        /// </summary>
        public static View RootView(Activity activity)
        {
            return activity.FindViewById(Android.Resource.Id.Content);
        }

        /// <summary>
        /// Shows or hides the view; a hidden view takes no room (Gone).
        /// </summary>
        public static void SetVisible(this View view, bool visible)
        {
            view.Visibility = visible ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// A single-choice list starting on selectedIndex. Answers the chosen index, or -1 when
        /// the dialog is closed without a choice.
        /// </summary>
        public static Task<int> ShowPickerDialog(Activity activity, int selectedIndex, string[] items)
        {
            var result = new TaskCompletionSource<int>();
            var dialog = new AlertDialog.Builder(activity)
                .SetSingleChoiceItems(items, selectedIndex, (s, e) =>
                {
                    result.TrySetResult(e.Which);
                    (s as Dialog)?.Dismiss();
                })
                .Create();
            dialog.DismissEvent += (s, e) => result.TrySetResult(-1);
            dialog.Show();
            return result.Task;
        }

        /// <summary>
        /// OK / Cancel; answers true for OK. title may be null.
        /// </summary>
        public static Task<bool> ShowConfirm(Activity activity, string title, string message)
        {
            var result = new TaskCompletionSource<bool>();
            var dialog = new AlertDialog.Builder(activity)
                .SetTitle(title)
                .SetMessage(message)
                .SetPositiveButton(AppResources.OK, (s, e) => result.TrySetResult(true))
                .SetNegativeButton(AppResources.Cancel, (s, e) => result.TrySetResult(false))
                .Create();
            dialog.DismissEvent += (s, e) => result.TrySetResult(false);
            dialog.Show();
            return result.Task;
        }
    }
}
