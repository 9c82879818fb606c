using Android.Content;
using Android.App;
using Android.OS;
using Android.Widget;

namespace SolleZa.Droid.Helpers
{
    public class ClipboardHelper
    {
        public static string GetText()
        {
            var service =
                (ClipboardManager)Application.Context.GetSystemService(Context.ClipboardService);

            // Returns only the first item's text. This is null when that item holds a URI or
            // intent, or when the clipboard is empty.
            return service.PrimaryClip?.GetItemAt(0).Text;
        }

        public static void SetText(string text)
        {
            var service =
                (ClipboardManager)Application.Context.GetSystemService(Context.ClipboardService);
            // "text" is the clip's label, not its content.
            var clip = ClipData.NewPlainText("text", text);
            service.PrimaryClip = clip;
        }
    }
}
