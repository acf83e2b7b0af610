/*
 * Registers a renderer for ViewCell that adds nothing to the base ViewCellRenderer, so these cells
 * keep the platform's default rendering.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using MelviRix.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ViewCell), typeof(MelviRix.Droid.CustomRenderers.StandardViewCellRenderer))]
namespace MelviRix.Droid.CustomRenderers
{
    public class StandardViewCellRenderer : ViewCellRenderer
    {
        public StandardViewCellRenderer()
        {
        }
    }
}
