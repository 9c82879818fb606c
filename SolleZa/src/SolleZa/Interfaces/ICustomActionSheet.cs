/*
 * Interface for an iOS action sheet with title, cancel, destruction and other buttons, awaiting a
 * string.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SolleZa.Interfaces
{
    public interface ICustomActionSheet
    {
        Task<string> DisplayActionSheetForiOS(string title, string cancel, string destruction, params string[] buttons);
    }
}
