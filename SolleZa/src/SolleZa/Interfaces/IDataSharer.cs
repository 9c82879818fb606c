/*
 * Platform hooks for sending mail and for showing a share view at a rectangle.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace SolleZa.Interfaces
{
    public interface IDataSharer
    {
        Task<bool> SendMail(string subject, string body);

        void ShowShareView(string text, Rectangle rect);
    }
}
