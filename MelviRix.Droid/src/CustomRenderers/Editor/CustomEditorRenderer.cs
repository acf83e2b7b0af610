/*
 * Android renderer for CustomEditor. On first attachment it strips the native EditText's
 * background, vertical scroll bar, margins and padding, and limits its line count when Lines is
 * not -1. DroidTouchListener is a touch listener that asks the parent view not to intercept
 * touches during a gesture, then releases the parent when the gesture ends.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using MelviRix.CustomControls.EditorControl;
using MelviRix.Droid.CustomRenderers.Editor;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomEditor), typeof(CustomEditorRenderer))]
namespace MelviRix.Droid.CustomRenderers.Editor
{
    /// <summary>
    /// CustomEditorRenderer
    /// </summary>
    public class CustomEditorRenderer : EditorRenderer
    {
        /// <summary>
        /// CustomEditorRenderer
        /// </summary>
        public CustomEditorRenderer(Context context) : base(context)
        {

        }

        /// <summary>
        /// OnElementChanged event
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            base.OnElementChanged(e);           
            // Runs only for a first attachment, not when an existing renderer is reused for a new
            // element.
            if (e.OldElement == null)
            {
                this.Control.Background = null;
                this.Control.VerticalScrollBarEnabled = false;
                // Copies the control's current layout parameters and zeroes the margins. The same
                // object is then assigned to both the renderer and the control.
                var param = new Android.Views.ViewGroup.MarginLayoutParams(Control.LayoutParameters);
                param.SetMargins(0, 0, 0, 0);
                this.LayoutParameters = param;
                this.Control.LayoutParameters = param;
                this.Control.SetPadding(0, 0, 0, 0);
                this.SetPadding(0, 0, 0, 0);
                var result = (CustomEditor)this.Element;
                // A Lines value of -1 leaves the line count unlimited.
                if (result != null && result.Lines != -1)
                {
                    Control.SetMaxLines(result.Lines);
                }


            }
        }
    }

    public class DroidTouchListener : Java.Lang.Object, Android.Views.View.IOnTouchListener
    {
        public bool OnTouch(Android.Views.View v, MotionEvent e)
        {
            try
            {
                // Stops parent views, such as a surrounding scroll container, from taking over the
                // touch stream while it is in progress.
                v.Parent?.RequestDisallowInterceptTouchEvent(true);
                // When the gesture ends, the parent is allowed to intercept touches again.
                if ((e.Action & MotionEventActions.Up) != 0 && (e.ActionMasked & MotionEventActions.Up) != 0)
                {
                    v.Parent?.RequestDisallowInterceptTouchEvent(false);
                }
            }
            catch
            {
            }
            // Returning false leaves the event unconsumed, so the view's own touch handling still
            // runs. Exceptions from the parent calls are ignored.
            return false;
        }
    }
}
