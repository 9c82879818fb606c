/*
 * Both methods start an activity from the application context rather than from an Activity, which
 * is why each intent carries NewTask.
 */
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Xamarin.Forms;

using SolleZa.Droid.Dependencies;
using SolleZa.Interfaces;

[assembly: Dependency(typeof(DataSharer))]
namespace SolleZa.Droid.Dependencies
{
    /// <summary>
    /// E-mail and share as Android intents: a send-to for mail, a send chooser for sharing.
    /// </summary>
    public class DataSharer : IDataSharer
    {
        public Task<bool> SendMail(string subject, string body)
        {
            // A mailto: URI with ActionSendto leaves only e-mail apps to answer the intent.
            var intent = new Intent(Intent.ActionSendto, Android.Net.Uri.Parse("mailto:"));
            intent.PutExtra(Intent.ExtraSubject, subject);
            intent.PutExtra(Intent.ExtraText, body);
            intent.AddFlags(ActivityFlags.NewTask);
            try
            {
                // The task is already complete when it is returned: true once the activity starts,
                // false when no app handles the intent.
                Android.App.Application.Context.StartActivity(intent);
                return Task.FromResult(true);
            }
            catch (ActivityNotFoundException)
            {
                return Task.FromResult(false);
            }
        }

        /// <summary>
        /// rect plays no part here.
        /// </summary>
        public void ShowShareView(string text, Rectangle rect)
        {
            var intent = new Intent(Intent.ActionSend);
            intent.SetType("text/plain");
            intent.PutExtra(Intent.ExtraText, text);
            // The chooser's title is the share label from AppResources.
            var chooser = Intent.CreateChooser(intent, SolleZa.Resourses.AppResources.PopupMenu_HistoryMenu_Share);
            chooser.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(chooser);
        }
    }
}
