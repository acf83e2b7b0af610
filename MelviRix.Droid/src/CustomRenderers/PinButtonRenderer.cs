/*
 * Gives PinButton a rounded background that darkens while pressed, and grey text. The drawables
 * are rebuilt from the element's BackgroundColor on every size change and installed on the native
 * button as a state list.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using MelviRix.CustomControls.ButtonControl;
using MelviRix.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(PinButton), typeof(PinButtonRenderer))]
namespace MelviRix.Droid.CustomRenderers
{
    public class PinButtonRenderer : ButtonRenderer
    {
        private GradientDrawable _normal;
        private GradientDrawable _pressed;

        public PinButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            if (Control != null && e.NewElement != null)
            {
                Control.SetTextColor(Android.Graphics.Color.ParseColor("#BCBCBC"));

                var button = (PinButton)e.NewElement;

                // The backgrounds are built inside the size-change handler, so none is applied
                // until the element is first given a size.
                button.SizeChanged += (s, args) =>
                {
                    // A fixed corner radius of 100 pixels is used whatever the size; a button up
                    // to 200 pixels high gets fully rounded ends.
                    var h = 100;
                    _normal = new GradientDrawable();

                    // An unset Forms colour has -1 in each component, so a button with no
                    // BackgroundColor gets the translucent default.
                    if (button.BackgroundColor.R == -1 && button.BackgroundColor.G == -1 && button.BackgroundColor.B == -1)
                    {
                        _normal.SetColor(Android.Graphics.Color.ParseColor("#15000000"));
                    }
                    else
                    {
                        _normal.SetColor(button.BackgroundColor.ToAndroid());
                    }

                    _normal.SetCornerRadius(h);

                    _pressed = new GradientDrawable();
                    _pressed.SetColor(Android.Graphics.Color.ParseColor("#45000000"));
                    _pressed.SetCornerRadius(h);

                    var states = new StateListDrawable();
                    // The pressed state goes first because a state list uses the first entry that
                    // matches; the empty state set matches any state and so must come last.
                    states.AddState(new[] { Android.Resource.Attribute.StatePressed }, _pressed);
                    states.AddState(new int[] { }, _normal);
                    Control.SetBackgroundDrawable(states);
                };
            }
        }
    }
}
