/*
 * Entry renderer that removes the left, top and bottom padding and tints the underline black. It
 * also makes the background transparent and asks for an email-address text keyboard.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


namespace MelviRix.Droid.CustomRenderers.Entry
{
    public class CustomEmailEntryNoPaddingRenderer : EntryRenderer
    {
        public CustomEmailEntryNoPaddingRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);
            // Nothing is configured when the entry is being detached.
            if (e.NewElement == null)
                return;
            // Only the existing right padding is kept.
            Control.SetPadding(0, 0, Control.PaddingRight, 0);
            Control.BackgroundTintList = ColorStateList.ValueOf(Android.Graphics.Color.Black);
            Control.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;
            Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);

        }


    }
}
