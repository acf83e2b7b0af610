/*
 * Default entry renderer style: keeps the horizontal padding, removes the vertical padding, tints
 * the background black and makes it transparent. It turns off suggestions, except that entries
 * with the Numeric keyboard get a signed decimal number input instead.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


namespace MelviRix.Droid.CustomRenderers.Entry
{
    public class CustomEntryRenderer : EntryRenderer
    {
        public CustomEntryRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            // The left and right padding are kept; only the top and bottom are set to zero.
            Control.SetPadding(Control.PaddingLeft, 0, Control.PaddingRight, 0);          
            Control.BackgroundTintList = ColorStateList.ValueOf(Android.Graphics.Color.Black);
            Control.InputType = InputTypes.TextFlagNoSuggestions;
            Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);

            // Numeric entries overwrite the no-suggestions input type, so they accept values such
            // as -3.75.
            if (Element.Keyboard == Xamarin.Forms.Keyboard.Numeric)
            {
                Control.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
            }


        }


    }
}
