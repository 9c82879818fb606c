/*
 * Saves and loads whole text contents under a file name.
 */
namespace SolleZa.Interfaces
{
    public interface ISaveAndLoad
    {
        void SaveText(string filename, string text);

        string LoadText(string filename);
    }
}
