/*
 * ScrollView subclass with no added members; its constructor is empty.
 */
namespace Xamarin.Forms
{
    public class ProScrollView : ScrollView
    {
        public ProScrollView()
        {

        }

    }
}
