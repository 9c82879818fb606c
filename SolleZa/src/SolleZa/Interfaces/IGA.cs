/*
 * Reports screen names, and events made of a category, an action and a label.
 */
namespace SolleZa.Interfaces
{
    public interface IGA
    {
        void SendScreen(string screenName);

        void SendAction(string category, string action, string label);
    }
}
