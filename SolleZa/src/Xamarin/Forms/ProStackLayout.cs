/*
 * StackLayout subclass with no added members; its constructor is empty.
 */
namespace Xamarin.Forms
{
    public class ProStackLayout : StackLayout
    {
        public ProStackLayout()
        {

        }
    }
}
