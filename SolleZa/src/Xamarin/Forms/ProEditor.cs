/*
 * Editor subclass that adds nothing; its constructor is empty.
 */
namespace Xamarin.Forms
{
    public class ProEditor : Editor
    {
        public ProEditor()
        {

        }
    }
}
