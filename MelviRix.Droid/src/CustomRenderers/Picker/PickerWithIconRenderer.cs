/*
 * Aligns the text of a PickerWithIcon's native field to its start edge when the renderer is first
 * attached to an element.
 */
using MelviRix.Droid.CustomRenderers.Picker;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using PickerWithIcon = MelviRix.CustomControls.Picker.PickerWithIcon;

[assembly: ExportRenderer(typeof(PickerWithIcon), typeof(PickerWithIconRenderer))]
namespace MelviRix.Droid.CustomRenderers.Picker
{
    public class PickerWithIconRenderer : PickerRenderer
    {
        public PickerWithIconRenderer(Android.Content.Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null)
            {                
                // ViewStart and Start both follow the layout direction, so in a right-to-left
                // layout the text begins at the right edge.
                Control.TextAlignment = Android.Views.TextAlignment.ViewStart;
                Control.Gravity = Android.Views.GravityFlags.Start;
                var tf = Android.Graphics.Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "Fonts/line-awesome.ttf");
            }
        }
    }
}
