/*
 * Entry renderer that removes the left, top and bottom padding, tints the background black and
 * makes it transparent. It also turns off input suggestions.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


namespace MelviRix.Droid.CustomRenderers.Entry
{
    public class CustomEntryNoPaddingRenderer : EntryRenderer
    {
        public CustomEntryNoPaddingRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement == null)
                return;
            Control.SetPadding(0, 0, Control.PaddingRight, 0);
            Control.BackgroundTintList = ColorStateList.ValueOf(Android.Graphics.Color.Black);
            // This replaces, rather than adds to, the input type set by the base renderer.
            Control.InputType = InputTypes.TextFlagNoSuggestions;
            Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);
        }


    }
}
