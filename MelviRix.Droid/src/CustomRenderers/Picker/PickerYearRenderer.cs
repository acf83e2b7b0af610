/*
 * Gives a PickerYear's native field a white background and horizontally centred text the first
 * time the renderer is attached to an element.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using PickerYear = MelviRix.CustomControls.Picker.PickerYear;

[assembly: ExportRenderer(typeof(PickerYear), typeof(MelviRix.Droid.CustomRenderers.Picker.PickerYearRenderer))]
namespace MelviRix.Droid.CustomRenderers.Picker
{
    public class PickerYearRenderer : PickerRenderer
    {
        public PickerYearRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null)
            {
                // The Forms white is converted to an Android colour before it is applied to the
                // native view.
                Control.SetBackgroundColor(Xamarin.Forms.Color.White.ToAndroid());
                Control.TextAlignment = Android.Views.TextAlignment.Center;
                Control.Gravity = Android.Views.GravityFlags.CenterHorizontal;
            }
        }
    }
}
