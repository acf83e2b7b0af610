/*
 * Restyles a PINVerificationEntry on Android. It sets a white background, black text, grey
 * placeholder, font, size and width on the shared element, then centres the text and removes the
 * native padding and background. All styling happens once in OnElementChanged, through a fixed
 * sequence of helper calls.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Widget;
using MelviRix.CustomControls.EntryControl;
using MelviRix.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(PINVerificationEntry), typeof(PINVerificationRenderer))]
namespace MelviRix.Droid.CustomRenderers
{
    public class PINVerificationRenderer : EntryRenderer
    {
        public PINVerificationRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            var entry = (PINVerificationEntry)Element;
            // When the renderer is detached, Element is null, so no styling is applied.
            if (entry is null)
            {
                return;
            }

            SetFontColor(entry);
            SetPlaceHolder(entry);
            SetAlignment(entry);
            SetEntry();
            SetEntryBorder(entry);
        }

        private void SetEntryBorder(PINVerificationEntry entry)
        {
            Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);
        }

        private void SetEntry()
        {
            // Clearing the renderer's own background together with zero padding on the native
            // field leaves the text with no inset or frame.
            Background = new ColorDrawable(Android.Graphics.Color.Transparent);
            Control.SetPadding(0, 0, 0, 0);
        }

        private void SetAlignment(PINVerificationEntry entry)
        {
            Control.Gravity = GravityFlags.Center;
        }

        private void SetPlaceHolder(PINVerificationEntry entry)
        {
            // These values are written to the Forms element, so they replace whatever shared code
            // set for every PIN entry.
            entry.PlaceholderColor = Xamarin.Forms.Color.FromHex("#8E8E8E");
            entry.FontFamily = "Calibri Regular";
            entry.FontSize = 15;
            entry.WidthRequest = 190;
        }

        private void SetFontColor(PINVerificationEntry entry)
        {
            entry.BackgroundColor = Xamarin.Forms.Color.White;
            entry.TextColor = Xamarin.Forms.Color.Black;
        }
    }
}
