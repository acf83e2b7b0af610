/*
 * Android renderer for ExtendedEntry that forces a fixed look: white text on a white element
 * background, a grey placeholder, font size 15, width 190, right-aligned text, and a transparent,
 * padding-free native view. OnElementChanged applies all of it once. OnElementPropertyChanged
 * reapplies parts of it on every change: white text when enabled; gray text and hint plus right
 * alignment when disabled.
 */
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using MelviRix.CustomControls.EntryControl;
using MelviRix.Droid.CustomRenderers.Entry;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ExtendedEntry), typeof(ExtendedEntryRenderer))]
namespace MelviRix.Droid.CustomRenderers.Entry
{
    public class ExtendedEntryRenderer : EntryRenderer
    {
        public ExtendedEntryRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            var entry = (ExtendedEntry)Element;
            if (entry == null)
                return;
            // Element properties are set before the native tweaks, so the base renderer's reaction
            // to those properties happens before the native background and padding are overridden.
            SetFontColor(entry);
            SetPlaceHolder(entry);
            SetAlignment(entry);
            SetEntry();
            SetEntryBorder(entry);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var entry = (ExtendedEntry)Element;
            if (entry == null)
                return;
            // The helpers write to element properties, which raises further property changes and
            // re-enters this method. Because the values written are the same each time, no further
            // change is raised and the re-entry stops.
            if (entry.IsEnabled)
            {
                SetPlaceHolder(entry);
                SetFontColor(entry);
                // Sets the native text color directly, on top of the TextColor that SetFontColor
                // put on the element.
                Control.SetTextColor(Android.Graphics.Color.White);
            }
            else
            {
                // While disabled, the placeholder settings are not reapplied, and gray replaces
                // white for both the text and the hint.
                SetFontColor(entry);                
                Control.TextAlignment = Android.Views.TextAlignment.TextEnd;
                Control.SetTextColor(Android.Graphics.Color.Gray);
                Control.SetHintTextColor(Android.Graphics.Color.Gray);
            }
        }

        private void SetEntryBorder(ExtendedEntry entry)
        {          
            Control?.SetBackgroundColor(Android.Graphics.Color.Transparent);
        }

        private void SetEntry()
        {         
            // This is the renderer view's own background. It is separate from the native control's
            // background, which SetEntryBorder clears.
            Background = new ColorDrawable(Android.Graphics.Color.Transparent);
            Control.SetPadding(0, 0, 0, 0);
        }

        private void SetAlignment(ExtendedEntry entry)
        {
            Control.TextAlignment = Android.Views.TextAlignment.TextEnd;
        }

        private void SetPlaceHolder(ExtendedEntry entry)
        {
            // These values are written into the element itself, so they override any placeholder
            // color, font size or width given to this entry elsewhere.
            entry.PlaceholderColor = Xamarin.Forms.Color.FromHex("#8E8E8E");
            entry.FontSize = 15;
            entry.WidthRequest = 190;
        }

        private void SetFontColor(ExtendedEntry entry)
        {
            // The element background and its text are both white; visible contrast depends on the
            // native overrides that follow.
            entry.BackgroundColor = Xamarin.Forms.Color.White; 
            entry.TextColor = Xamarin.Forms.Color.White;
        }

    }
}
