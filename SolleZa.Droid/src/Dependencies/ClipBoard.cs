/*
 * Implements IClipBoard for the shared code, passing both calls straight to ClipboardHelper.
 */
using SolleZa.Droid.Dependencies;
using SolleZa.Droid.Helpers;
using SolleZa.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(ClipBoard))]
namespace SolleZa.Droid.Dependencies
{
    public class ClipBoard : IClipBoard
    {
        public string GetText() { return ClipboardHelper.GetText(); }

        public void SetText(string text) { ClipboardHelper.SetText(text); }
    }
}
