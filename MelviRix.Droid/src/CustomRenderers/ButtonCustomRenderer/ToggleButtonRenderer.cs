/*
 * Android renderer for ToggleButtonControl. On first attachment it gives the native button fixed
 * padding and restricts its text to one line. Afterwards, whenever the element's Padding changes,
 * it copies that padding onto the native button with the left and right sides doubled.
 */
using Android.Content;
using MelviRix.CustomControls.ButtonControl;
using MelviRix.Droid.CustomRenderers.ButtonCustomRenderer;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(ToggleButtonControl), typeof(ToggleButtonRenderer))]
namespace MelviRix.Droid.CustomRenderers.ButtonCustomRenderer
{
    public class ToggleButtonRenderer : Xamarin.Forms.Platform.Android.ButtonRenderer
    {
        public ToggleButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);
           
            // Setup runs only for a fresh attachment. It is skipped when an old element is being
            // replaced and when the element is cleared.
            if (e.OldElement != null || Element == null)
                return;

            // These values go straight to the native view and are treated as pixels.
            Control.SetPadding(10, 5, 10, 5);
            Control.SetLines(1);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Only a change to Padding is mirrored; any other property change leaves the native
            // padding alone.
            if (e.PropertyName == ToggleButtonControl.PaddingProperty.PropertyName)
            {
                SetPadding();
            }
        }

        private void SetPadding()
        {
            var toggleButtonControl = Element as ToggleButtonControl;
            // Left and right are doubled; for example, Padding 6,4,6,4 becomes 12,4,12,4.
            // Convert.ToInt32 rounds halves to the nearest even number, so 2.5 becomes 2 before
            // doubling.
            Control.SetPadding(Convert.ToInt32(toggleButtonControl.Padding.Left) * 2, Convert.ToInt32(toggleButtonControl.Padding.Top), Convert.ToInt32(toggleButtonControl.Padding.Right) * 2, Convert.ToInt32(toggleButtonControl.Padding.Bottom));
        }


    }
}
