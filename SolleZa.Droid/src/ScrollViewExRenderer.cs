using System;
using System.ComponentModel;
using Android.Widget;
using SolleZa.Controls;
using SolleZa.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Object = Java.Lang.Object;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Views;
using Android.Content.Res;
using Android.Runtime;
using Android.OS;
using Action = System.Action;

[assembly: ExportRenderer(typeof(ScrollViewEx), typeof(ScrollViewExRenderer))]
namespace SolleZa.Droid
{
    /// <summary>
    /// Renderer for the custom scroll view that hides the native scroll bars and keeps the native
    /// view scrolled to its bottom right whenever the content size changes.
    /// </summary>
    public class ScrollViewExRenderer : Xamarin.Forms.Platform.Android.ScrollViewRenderer
    {

        /// <summary>
        /// Called when the element changed
        /// </summary>
        /// <param name="e">Element that has changed</param>
        protected override void OnElementChanged(VisualElementChangedEventArgs e)
        {
            // The base call sets up the native view first, so the handlers below act on a built
            // control; handlers move from the old element to the new one so a reused renderer
            // never listens to both.
            base.OnElementChanged(e);
            //subscribe to element property changed events
            if (e.OldElement != null)
                e.OldElement.PropertyChanged -= this.OnElementPropertyChanged;
            if (e.NewElement != null)
                e.NewElement.PropertyChanged += this.OnElementPropertyChanged;
        }

        /// <summary>
        /// Called when the element property changes
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">Event data for the event of type <see cref="System.ComponentModel.PropertyChangedEventArgs"/></param>
        protected void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Disable\Hide scroll bar when scroll is set 
            try
            {
                // Only the first child is touched, and only when it exists; an empty scroll view
                // skips every step below.
                if (ChildCount > 0)
                {
                    GetChildAt(0).HorizontalScrollBarEnabled = false;
                    VerticalScrollBarEnabled = false;
                }

                // Set rendered view scroll at the same point as element view (only when ContentSize property change)
                if (ChildCount > 0 && e.PropertyName == "ContentSize")
                {
                    // The first child is a HorizontalScrollView only when the view scrolls
                    // horizontally; otherwise there is no inner child to scroll right.
                    var horizontalScrollView = GetChildAt(0) as HorizontalScrollView;
                    // The 100 ms delay lets the native layout take up the new content size before
                    // scrolling, so the scroll reaches the true end.
                    PostDelayed(new Java.Lang.Runnable(() =>
                    {
                        // Vertical scroll goes to the bottom on this view, horizontal scroll goes
                        // to the right on the inner child.
                        FullScroll(FocusSearchDirection.Down);
                        horizontalScrollView?.FullScroll(FocusSearchDirection.Right);
                    }), 100);
                }
            }
            catch (ObjectDisposedException)
            {
                // DO nothing
            }

        }
    }
}
