/*
 * Declares a distinct ListView type that keeps all base ListView behavior unchanged.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.ListViewRenderer
{
    public class DisabledListViewScrollCustomRenderer : ListView
    {
        public DisabledListViewScrollCustomRenderer()
        {
        }
    }
}
