/*
 * A Xamarin.Forms ScrollView subclass that adds no members of its own.
 */
using Xamarin.Forms;

namespace SolleZa.Controls
{
    public class ScrollViewEx : ScrollView
    {
    }
}
