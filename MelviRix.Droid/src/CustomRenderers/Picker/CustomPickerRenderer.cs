/*
 * Restyles the native field of a CustomPicker when it is first attached. Vertical padding is
 * removed, the background gets a black tint and is made transparent, suggestions are turned off,
 * and the text is aligned left and centred vertically.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using MelviRix.Droid.CustomRenderers.Picker;
using CustomPicker = MelviRix.CustomControls.Picker.CustomPicker;

[assembly: ExportRenderer(typeof(CustomPicker), typeof(CustomPickerRenderer))]

namespace MelviRix.Droid.CustomRenderers.Picker
{
    public class CustomPickerRenderer : PickerRenderer
    {
        public CustomPickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);

            // Runs only when no earlier element was attached, that is, on the first attach.
            if (e.OldElement == null)
            {
                Control.SetPadding(Control.PaddingLeft, 0, Control.PaddingRight, 0);
                Control.BackgroundTintList = ColorStateList.ValueOf(Android.Graphics.Color.Black);
                Control.InputType = InputTypes.TextFlagNoSuggestions;
                Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);
                Control.TextAlignment = Android.Views.TextAlignment.TextStart;
                Control.Gravity = GravityFlags.CenterVertical | GravityFlags.Left;
            }
        }
    }
}
