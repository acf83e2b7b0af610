/*
 * ListView subtype that adds no behavior; its second constructor hands the caching strategy
 * straight to the base ListView.
 */
using Xamarin.Forms;

namespace MelviRix.CustomControls.ListViewRenderer
{
    public class NoRippleListView : ListView
    {
        public NoRippleListView()
        {
        }

        public NoRippleListView(ListViewCachingStrategy cachingStrategy)
            : base(cachingStrategy)
        {
        }
    }
}
