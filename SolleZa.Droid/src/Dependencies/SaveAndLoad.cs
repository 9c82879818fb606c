/*
 * Implements ISaveAndLoad for the shared code, passing the file name and text straight to
 * SaveAndLoadHelper.
 */
using SolleZa.Droid.Dependencies;
using SolleZa.Droid.Helpers;
using SolleZa.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(SaveAndLoad))]
namespace SolleZa.Droid.Dependencies
{
    public class SaveAndLoad : ISaveAndLoad
    {
        public void SaveText(string filename, string text) { SaveAndLoadHelper.SaveText(filename, text); }

        public string LoadText(string filename) { return SaveAndLoadHelper.LoadText(filename); }
    }
}
