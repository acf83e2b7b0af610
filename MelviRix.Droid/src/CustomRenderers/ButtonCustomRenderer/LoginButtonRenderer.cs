/*
 * Android renderer for LoginButton. After every property change on the element, it turns off
 * all-caps text and applies the element's enabled or disabled background and text colors,
 * depending on IsEnabled.
 */
using System.ComponentModel;
using Android.Content;
using Android.Runtime;
using Android.Views;
using MelviRix.CustomControls.ButtonControl;
using MelviRix.Droid.CustomRenderers.ButtonCustomRenderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(LoginButton), typeof(LoginButtonRenderer))]
namespace MelviRix.Droid.CustomRenderers.ButtonCustomRenderer
{
    public class LoginButtonRenderer : ButtonRenderer
    {
        public LoginButtonRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);                   
        }

        /// <summary>
        /// OnElementChanged only calls the base, so these colors are set only after some property
        /// change has occurred. They are reapplied on every change, not just on IsEnabled changes.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            var loginButtonControl = (LoginButton)Element as LoginButton;
            // Returns early when no element is attached.
            if (loginButtonControl == null)
                return;
            // Keeps the text in the case it was given, instead of the button's default upper case.
            Control.SetAllCaps(false);
            if (loginButtonControl.IsEnabled)
            {
                Control.SetBackgroundColor(loginButtonControl.EnabledBackgroundColor.ToAndroid());
                Control.SetTextColor(loginButtonControl.EnabledTextColor.ToAndroid());
            }
            else
            {
                Control.SetBackgroundColor(loginButtonControl.DisabledBackgroundColor.ToAndroid());
                Control.SetTextColor(loginButtonControl.DisabledTextColor.ToAndroid());
            }
        }

    }
}
