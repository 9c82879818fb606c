/*
 * RelativeLayout subclass that adds nothing; its constructor only calls the base one.
 */
namespace Xamarin.Forms
{
    public class ProRelativeLayout : RelativeLayout
    {
        public ProRelativeLayout()
            : base()
        {
        }
    }
}
