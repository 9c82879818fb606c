/*
 * Interface for reading and replacing the text held on the clipboard.
 */
namespace SolleZa.Interfaces
{
    public interface IClipBoard
    {
        string GetText();
        void SetText(string text);
    }
}
