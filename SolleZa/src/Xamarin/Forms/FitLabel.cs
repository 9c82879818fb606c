/*
 * Label that adds a bindable Redraw flag, defaulting to false, which bindings can set.
 */
namespace Xamarin.Forms
{
    public class FitLabel : Label
    {
        #region Variables
        bool redraw = false;

        public bool Redraw
        {
            get
            {
                return (bool)GetValue(RedrawProperty);
            }
            set
            {
                // Raised before SetValue, so a handler reading Redraw here still sees the old
                // value.
                OnPropertyChanged("Redraw");
                SetValue(RedrawProperty, value);
            }
        }

        #endregion
        #region Properties

        public static readonly BindableProperty RedrawProperty =
            BindableProperty.Create<FitLabel, bool>(p => p.Redraw, false);


        #endregion

    }
}
