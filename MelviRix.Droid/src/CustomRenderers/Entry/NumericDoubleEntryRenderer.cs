/*
 * Entry renderer for signed decimal numbers. It removes the left, top and bottom padding, tints
 * the background black and makes it transparent, then switches the input type to a number class
 * that accepts a sign and a decimal point.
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
    /// NumericDoubleEntryRenderer
    /// </summary>
    public class NumericDoubleEntryRenderer : EntryRenderer
    {
        /// <summary>
        /// NumericDoubleEntryRenderer
        /// </summary>
        /// <param name="context">context</param>
        public NumericDoubleEntryRenderer(Context context) : base(context)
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
            // This no-suggestions input type is immediately overwritten by the number input type
            // two lines below, so it has no lasting effect.
            Control.InputType = InputTypes.TextFlagNoSuggestions;
            Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);
            // The final input type accepts values such as -12.5 or 0.75.
            Control.InputType = InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned | InputTypes.ClassNumber;
        }

    }

}
