/*
 * Entry renderer for signed whole numbers. It removes the left, top and bottom padding, tints the
 * background black, makes it transparent, and switches the input type to a number class.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace MelviRix.Droid.CustomRenderers.Entry
{
    /// <summary>
    /// NumericEntryRenderer
    /// </summary>
    public class NumericEntryRenderer : EntryRenderer
    {
        /// <summary>
        /// NumericEntryRenderer
        /// </summary>
        /// <param name="context">context</param>
        public NumericEntryRenderer(Context context) : base(context)
        {

        }
        /// <summary>
        /// OnElementChanged
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            Control.SetPadding(0, 0, Control.PaddingRight, 0);
            Control.BackgroundTintList = ColorStateList.ValueOf(Android.Graphics.Color.Black);
            Control.InputType = InputTypes.TextFlagNoSuggestions;
            Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);
            // Without NumberFlagDecimal no decimal point is accepted, so -42 can be typed but 4.2
            // cannot. This replaces the no-suggestions input type set above.
            Control.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagSigned;
        }
    }
}
